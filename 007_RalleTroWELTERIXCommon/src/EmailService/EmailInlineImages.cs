namespace RalleTro.WELTERIX.Common.EmailService
{
    /// <summary>
    /// Изображения, встраиваемые в письма.
    /// </summary>
    public enum EmailInlineImages
    {
    }
}
