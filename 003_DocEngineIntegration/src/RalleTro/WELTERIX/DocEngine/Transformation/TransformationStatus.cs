/*
 * Result of a transformation, computed by TransformationProtocol from its error count.
 */
namespace RalleTro.WELTERIX.DocEngine.Transformation
{
    public enum TransformationStatus
    {
        Success,
        Errors
    }
}
