/*
 * Subclass of CRMException that adds no members; catching it narrows handling to this type, while
 * catch blocks for CRMException still receive it. Its constructors forward unchanged, including
 * the protected serialization one.
 */
using System;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    [Serializable]
    public class CRMSubscriptionExseption : CRMException
    {
        public CRMSubscriptionExseption()
        {
        }

        public CRMSubscriptionExseption(string message)
            : base(message)
        {
        }

        public CRMSubscriptionExseption(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected CRMSubscriptionExseption(
        SerializationInfo info,
        StreamingContext context)
            : base(info, context)
        {
        }
    }
}
