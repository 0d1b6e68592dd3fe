/*
 * Operator entry with a string Id, a Name and an IsRoamingAvailable flag.
 */
namespace RalleTro.WELTERIX.CRM.BE
{
    public class EdxOperator
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool IsRoamingAvailable { get; set; }
    }
}
