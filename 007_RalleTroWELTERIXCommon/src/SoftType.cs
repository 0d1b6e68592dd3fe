namespace RalleTro.WELTERIX.Common
{
    /// <summary>
    /// Тип программного обеспечения.
    /// </summary>
    public enum SoftType
    {
    }
}
