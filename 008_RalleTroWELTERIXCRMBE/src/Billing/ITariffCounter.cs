/*
 * Contracts for tariff counters. ITariffCounter is the common shape, and ITariffMasterCounter adds
 * an external id. ITariffSlaveCounter belongs to one abonent, points back to its master both by
 * numeric id and by external id, and carries its own Limit and Consumed. Counter types,
 * tariff-to-counter links, old Consumed and Limit pairs and counter descriptions are separate
 * views. Every member is get-only.
 */
using Jalmevo.WELTERIX.CRM.Billing.BE;

namespace RalleTro.WELTERIX.CRM.BE.Billing
{
    public interface ITariffCounter
    {
        Period Period { get; }

        long Id { get; }

        ITariffCounterType Type { get; }

        string GroupId { get; }

        TariffCounterDirection Direction { get; }
    }

    public interface ITariffMasterCounter : ITariffCounter
    {
        string ExternalId { get; }
    }

    public interface ITariffSlaveCounter : ITariffCounter
    {
        long TariffMasterCounterId { get; }
        string TariffMasterCounterExternalId { get; }
        System.Guid AbonentId { get; }
        int Limit { get; }
        int Consumed { get; }
    }

    public interface ITariffCounterType
    {
        TariffCounterType CounterType { get; }
        string CounterCode { get; }
        string TariffType { get; }
        int Limit { get; }
        TariffCounterDirection Direction { get; }

        /// <summary>
        /// This is an int, while ITariffTariffCounter.TariffCounterId and ITariffCounter.Id are
        /// long, so assigning one of those to it needs an explicit cast.
        /// </summary>
        int TariffTariffCounterId { get; }
        bool IsActive { get; }
        string Description { get; }
    }

    public interface ITariffTariffCounter
    {
        long TariffCounterId { get; }
        string TariffType { get; }
        string TariffDescription { get; }
        System.DateTime StartDate { get; }
        System.DateTime EndDate { get; }
        /// <summary>
        /// Тип счетчика
        /// </summary>
        TariffCounterType Type { get; }
        /// <summary>
        /// Пометка на удаление
        /// </summary>
        bool IsDeleted { get; }
    }

    /// <summary>
    /// Holds the same Consumed and Limit pair as ITariffSlaveCounter, without any ids.
    /// </summary>
    public interface ITariffCounterOldValues
    {
        int Consumed { get; }
        int Limit { get; }
    }

    public interface ITariffCounterDescription
    {
        /// <summary>
        /// Тип счетчика тарифа
        /// </summary>
        TariffCounterType CounterType { get; }
        /// <summary>
        /// Код счетчика тарифа
        /// </summary>
        string CounterCode { get; }
        /// <summary>
        /// Описание
        /// </summary>
        string Description { get; }
    }
}
