/*
 * CRMException subtype named for operator removal, with only the standard four constructors and no
 * extra state.
 */
using System;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    [Serializable()]
    public class CRMOperatorRemovingException : CRMException
    {
         public CRMOperatorRemovingException() { }
         
         public CRMOperatorRemovingException(string message) : base(message) { }
         
         public CRMOperatorRemovingException(string message, Exception inner) : base(message, inner) { }

         /// <summary>
         /// Serialization constructor for the [Serializable] type.
         /// </summary>
         protected CRMOperatorRemovingException(
            SerializationInfo info,
            StreamingContext context)
             : base(info, context) { }
    }
}
