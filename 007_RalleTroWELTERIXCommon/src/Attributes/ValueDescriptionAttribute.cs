/*
 * Field attribute for enum values that stores the description string passed to its constructor;
 * code outside the class cannot change it.
 */
namespace RalleTro.WELTERIX.Common.Attributes
{
    using System;

    /// <summary>
    /// Описание значения перечисления.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ValueDescriptionAttribute : Attribute
    {
        public ValueDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
