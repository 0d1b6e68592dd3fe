/*
 * Signals that a controlling authority already exists; a CRMException subtype with the standard
 * four constructors.
 */
using System;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    /// <summary>
    /// Контролирующий орган уже существует
    /// </summary>
    [Serializable()]
    public class ControllingUnitAlreadyExistsException : CRMException
    {
         public ControllingUnitAlreadyExistsException() { }

         public ControllingUnitAlreadyExistsException(string message) : base(message) { }

         public ControllingUnitAlreadyExistsException(string message, Exception inner) : base(message, inner) { }

         /// <summary>
         /// Rebuilds the exception from serialized data, which a [Serializable] exception needs in
         /// order to cross serialization boundaries.
         /// </summary>
         protected ControllingUnitAlreadyExistsException(
            SerializationInfo info,
            StreamingContext context)
             : base(info, context) { }
    }
}
