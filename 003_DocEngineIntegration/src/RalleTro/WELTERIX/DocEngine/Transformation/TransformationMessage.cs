/*
 * Holds the text of a single error in the Errors list of a TransformationProtocol.
 */
namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    public class TransformationMessage
    {
        public string MessageText { get; set; }
    }
}
