/*
 * Signals that a controlling authority was not found; a CRMException subtype with only the
 * standard constructors.
 */
using System;
using System.Runtime.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Exceptions
{
    [Serializable()]
    public class ControllingUnitNotFoundException : CRMException
    {         
         public ControllingUnitNotFoundException() { }
         
         public ControllingUnitNotFoundException(string message) : base(message) { }
         
         public ControllingUnitNotFoundException(string message, Exception inner) : base(message, inner) { }

         /// <summary>
         /// Serialization constructor, needed so that this [Serializable] exception can be
         /// deserialized.
         /// </summary>
         protected ControllingUnitNotFoundException(
            SerializationInfo info,
            StreamingContext context)
             : base(info, context) { }
    }
}
