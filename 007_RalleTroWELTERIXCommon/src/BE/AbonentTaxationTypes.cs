namespace RalleTro.WELTERIX.Common.BE
{
    /// <summary>
    /// Система налогообложения абонента.
    /// </summary>
    public enum AbonentTaxationTypes
    {
    }
}
