/*
 * Process type entry with nullable ParentId and ProcessTypeId links, a name, a system name and a
 * description.
 */
namespace RalleTro.WELTERIX.CRM.BE.Subscriptions
{
	public class MegaLogProcessType
	{
		public int Id { get; set; }

		public int? ParentId { get; set; }

		public int? ProcessTypeId { get; set; }

		public string Name { get; set; }

		public string SysName { get; set; }

		public string Description { get; set; }
	}
}
