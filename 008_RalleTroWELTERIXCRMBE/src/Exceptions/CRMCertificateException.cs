/*
 * Raised when registering a certificate fails; a CRMException subtype with the standard
 * constructor set.
 */
using System;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    /// <summary>
    /// Ошибка при попытке регистрации сертификата
    /// </summary>
    [Serializable()]
    public class CRMCertificateException : CRMException
    {
        public CRMCertificateException() { }
        
        public CRMCertificateException(string message) : base(message) { }
        
        public CRMCertificateException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Serialization constructor; without it, deserializing this [Serializable] exception would
        /// fail.
        /// </summary>
        protected CRMCertificateException(
           SerializationInfo info,
           StreamingContext context)
            : base(info, context) { }
    }
}
