/*
 * Read-only billing record of a counter change for an abonent, with consumed and limit values and
 * their deltas; OperationType lists send, receive and counter create, update and delete
 * operations.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE.Billing
{
    public interface IBillingRecord
    {
        System.Guid AbonentId { get; }

        int Consumed { get; }
        int ConsumedDelta { get; }

        int Limit { get; }
        int LimitDelta { get; }

        DateTime Created { get; }

        long TariffCounterId { get; }

        Guid ExchangeMessageId { get; }
        Guid DocflowId { get; }

        string Description { get; }


        #region Стыдные свойства

        /// <summary>
        /// The only settable member.
        /// </summary>
        OperationType Type { get; set; }

        #endregion
    }

    public enum OperationType
    {
        SendDocument,
        CreateCounter,
        DeleteCounter,
        UpdateCounter,
        ReceiveDocument,
    }
}
