/*
 * Four constructors forward unchanged to the shared base exception; the protected
 * SerializationInfo one, together with [Serializable], lets the exception be rebuilt by runtime
 * serialization, so subclasses need the same constructor.
 */
using System;
using System.Runtime.Serialization;
using Jalmevo.Shared.Exceptions;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    /// <summary>
    /// Базовый класс для исключений в модуле CRM
    /// </summary>
    [Serializable]
    public class CRMException:WelterixException
    {

        public CRMException()
	    {
	    }

        public CRMException(string message)
            : base(message)
	    {
	    }

        public CRMException(string message, Exception inner)
            : base(message, inner)
	    {
	    }

        protected CRMException(
        SerializationInfo info,
        StreamingContext context)
            : base(info, context)
        {
        }
    }
}
