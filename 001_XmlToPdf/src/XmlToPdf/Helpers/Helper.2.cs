/*
 * Reflection and parsing helpers: read an enum value's XmlEnum name, read a property along a
 * dotted path, build an error message from an exception, and parse a flag string without throwing.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace XmlToPdf.Helpers
{
    public static class Helper
    {
        /// <summary>
        /// Получение значения атрибута Xml Enum из значения Enum
        /// </summary>
        public static string GetXmlEnumAttributeValueFromEnum<TEnum>(this TEnum value)
            where TEnum : struct, IConvertible
        {
            // Every failure yields an empty string: a non-enum type, a value that names no member
            // (such as (TEnum)42, which renders as "42"), or a member without XmlEnumAttribute.
            var type = typeof(TEnum);
            if (!type.IsEnum)
            {
                return string.Empty;
            }

            var info = type.GetMember(value.ToString(CultureInfo.InvariantCulture)).FirstOrDefault();
            if (info == null)
            {
                return string.Empty;
            }

            var attribute = info.GetCustomAttributes(false)
                .OfType<XmlEnumAttribute>()
                .FirstOrDefault();

            if (attribute == null)
            {
                return string.Empty;
            }

            return attribute.Name;
        }

        /// <summary>
        /// Получить значение свойства объекта по имени
        /// </summary>
        public static object GetPropValue(this object obj, String name)
        {
            // Each dot-separated part is read from the previous result, so "A.B" reads A and then
            // B on that value; a null along the way or a missing public property gives null.
            foreach (var part in name.Split('.'))
            {
                if (obj == null) { return null; }

                var type = obj.GetType();
                var info = type.GetProperty(part);
                if (info == null) { return null; }

                obj = info.GetValue(obj, null);
            }
            return obj;
        }

        /// <summary>
        /// Получить значение свойства объекта по имени
        /// </summary>
        public static T GetPropValue<T>(this object obj, String name)
        {
            var retval = GetPropValue(obj, name);
            if (retval == null) { return default(T); }

            // throws InvalidCastException if types are incompatible
            return (T)retval;
        }

        /// <summary>
        /// Формирование сообщения об ошибке
        /// </summary>
        public static string ProcException(string errMsg, Exception ex)
        {
            // Without an inner exception the result ends in a trailing space, e.g. "Failed Bad ".
            return String.Format("{0} {1} {2}", errMsg, ex.Message, ex.InnerException == null ? String.Empty : ex.InnerException.Message);
        }

        /// <summary>
        /// Получение значения true/false
        /// </summary>
        public static bool GetBool(string str)
        {
            try
            {
                // Accepts "true" or "false" in any case; other text such as "1" throws
                // FormatException, which is caught below to give false.
                return Convert.ToBoolean(str);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
