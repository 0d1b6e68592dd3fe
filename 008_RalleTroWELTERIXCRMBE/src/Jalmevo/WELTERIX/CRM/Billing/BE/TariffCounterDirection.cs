namespace Jalmevo.WELTERIX.CRM.Billing.BE
{
    /// <summary>
    /// Направление счетчика тарифа
    /// </summary>
    public enum TariffCounterDirection
    {
    }
}
