/*
 * One billing entry for a subscriber: consumption and limit values with their deltas, the linked
 * tariff counter, exchange message and docflow ids, an OperationType and a description, with no
 * logic.
 */
using System;

namespace RalleTro.WELTERIX.CRM.BE.Billing
{
    public class BillingRecord : IBillingRecord
    {
        #region Public Properties

        public Guid AbonentId { get; set; }

        public int Consumed { get; set; }

        public int ConsumedDelta { get; set; }

        public int Limit { get; set; }

        public int LimitDelta { get; set; }

        public DateTime Created { get; set; }

        public long TariffCounterId {get; set;}

        public Guid ExchangeMessageId {get; set;}

        public Guid DocflowId {get; set;}

        public OperationType Type { get; set; }

        public string Description { get; set; }

        #endregion
    }
}
