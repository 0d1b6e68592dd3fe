/*
 * A serializable pair of a success flag and a file path.
 */
namespace Jalmevo.WELTERIX.DocEngine.Interaction
{
    [System.Serializable]
    public class DocumentConverterResult : IDocumentConverterResult
    {
        public bool Result { get; set; }

        public string FilePath { get; set; }
    }
}
