namespace Jalmevo.WELTERIX.CRM.Billing.BE
{
    /// <summary>
    /// Тип счетчика тарифа
    /// </summary>
    public enum TariffCounterType
    {
    }
}
