/*
 * Turns a string into a value of type T through the TypeDescriptor converter registered for T,
 * parsing with the invariant culture so that "1.5" reads as 1.5 whatever the current culture is.
 */
namespace RalleTro.WELTERIX.Common
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Common helper for convertation strings into specified type
    /// </summary>
    public static class StringConvertationHelper
    {
        public static T Convert<T>(string inputValue, T defaultValue = default(T))
        {
            // Only null falls back to defaultValue; an empty string still goes to the converter.
            if (inputValue == null)
            {
                return defaultValue;
            }

            var convertor = TypeDescriptor.GetConverter(typeof(T));
            if (!convertor.CanConvertFrom(typeof(string)))
            {
                throw new NotSupportedException(string.Format("There are no supported convertors for {0}", typeof(T).FullName));
            }

            // A string the converter cannot parse is not caught here and does not yield
            // defaultValue.
            var actualValue = (T)convertor.ConvertFromInvariantString(inputValue);
            return actualValue;
        }
    }
}
