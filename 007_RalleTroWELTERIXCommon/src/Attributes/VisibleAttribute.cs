/*
 * Property attribute that marks a property for display and stores the caption given to its
 * constructor, with no public setter.
 */
namespace RalleTro.WELTERIX.Common.Attributes
{
    using System;

    /// <summary>
    /// Отображаемое свойство и его заголовок.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VisibleAttribute : Attribute
    {
        public VisibleAttribute(string caption)
        {
            Caption = caption;
        }

        public string Caption { get; private set; }
    }
}
