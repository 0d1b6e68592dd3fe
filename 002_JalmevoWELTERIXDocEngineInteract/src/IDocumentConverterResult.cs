/*
 * Exposes a success flag and a file path, both settable by callers.
 */
namespace Jalmevo.WELTERIX.DocEngine.Interaction
{
    public interface IDocumentConverterResult
    {
        bool Result { get; set; }

        string FilePath { get; set; }
    }
}
