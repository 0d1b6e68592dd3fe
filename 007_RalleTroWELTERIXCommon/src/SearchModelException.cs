/*
 * Exception type derived from WelterixException that adds nothing of its own; each constructor
 * hands its arguments to the matching base constructor, and the protected one restores state when
 * the exception is deserialized.
 */
namespace RalleTro.WELTERIX.Common
{
    using System;
    using System.Runtime.Serialization;

    using Jalmevo.Shared.Exceptions;

    [Serializable]
    public class SearchModelException : WelterixException
    {
        public SearchModelException()
        {
        }

        public SearchModelException(string message)
            : base(message)
        {
        }

        public SearchModelException(string message, Exception inner)
            : base(message, inner)
        {
        }

        protected SearchModelException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
