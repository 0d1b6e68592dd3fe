namespace RalleTro.WELTERIX.Common.BE
{
    /// <summary>
    /// Правовая форма абонента.
    /// </summary>
    public enum AbonentLegalFormTypes
    {
    }
}
