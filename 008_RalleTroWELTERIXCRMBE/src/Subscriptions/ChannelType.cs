namespace RalleTro.WELTERIX.CRM.BE.Subscriptions
{
	/// <summary>
	/// Тип канала рассылки
	/// </summary>
	public enum ChannelType
	{
	}
}
