/*
 * Defines an exception, derived from WelterixException, that records the name and type of the
 * violated contract; every constructor sets both values and differs only in the message and inner
 * exception passed to the base.
 */
using System;
using System.Runtime.Serialization;
using Jalmevo.Shared.Exceptions;

namespace Jalmevo.Shared.AsyncTasks
{
    /// <summary>
    /// Нарушение контракта
    /// </summary>
    [Serializable]
    public class ContractViolationException : WelterixException
    {
        /// <summary>
        /// Both properties are publicly settable, so handlers may fill or change them after
        /// construction.
        /// </summary>
        public String ContractName { get; set; }
        public Type ContractType { get; set; }

        public ContractViolationException(String contractName, Type contractType)
        {
            ContractName = contractName;
            ContractType = contractType;
        }

        public ContractViolationException(String contractName, Type contractType, String message) : base(message)
        {
            ContractName = contractName;
            ContractType = contractType;
        }

        public ContractViolationException(String contractName, Type contractType, String message, Exception inner) : base(message,
                                                                                                                           inner)
        {
            ContractName = contractName;
            ContractType = contractType;
        }

        /// <summary>
        /// Restores only base state; ContractName and ContractType are not read from the
        /// serialization info here.
        /// </summary>
        protected ContractViolationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {

        }
    }
}
