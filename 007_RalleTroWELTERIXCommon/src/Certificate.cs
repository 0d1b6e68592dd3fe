namespace RalleTro.WELTERIX.Common
{
    /// <summary>
    /// Сертификат.
    /// </summary>
    public class Certificate
    {
    }
}
