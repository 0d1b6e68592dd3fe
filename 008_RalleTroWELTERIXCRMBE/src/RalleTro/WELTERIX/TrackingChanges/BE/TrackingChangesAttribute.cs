using System;

namespace RalleTro.WELTERIX.TrackingChanges.BE
{
    /// <summary>
    /// Свойство, изменения которого отслеживаются
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class TrackingChangesAttribute : Attribute
    {
        public TrackingChangesAttribute()
        {
        }

        /// <summary>
        /// Тип, по которому расшифровывается значение свойства
        /// </summary>
        public TrackingChangesAttribute(Type type)
        {
            Type = type;
        }

        public Type Type { get; private set; }
    }
}
