/*
 * Name and code pair for a product; data only.
 */
namespace RalleTro.WELTERIX.CRM.BE
{
    public class ProductCode
    {
        public  string Name { get; set; }
        public  string Code { get; set; }
    }
}
