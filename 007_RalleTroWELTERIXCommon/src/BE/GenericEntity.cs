namespace RalleTro.WELTERIX.Common.BE
{
    /// <summary>
    /// Общая сущность.
    /// </summary>
    public class GenericEntity
    {
    }
}
