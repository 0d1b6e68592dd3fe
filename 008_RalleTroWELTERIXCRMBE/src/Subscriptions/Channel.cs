/*
 * Subscription channel: type, display name, active flag, a regex pattern with format text, and an
 * optional per-subscriber maximum.
 */
namespace RalleTro.WELTERIX.CRM.BE.Subscriptions
{
	public class Channel
	{
		public int Id { get; set; }

		public ChannelType Type { get; set; }

		public string DispayName { get; set; }

		public bool IsActive { get; set; }

		public string RegExPattern { get; set; }

		public string FormatDescription { get; set; }

		public int? MaxNumberForAbonent { get; set; }
	}
}
