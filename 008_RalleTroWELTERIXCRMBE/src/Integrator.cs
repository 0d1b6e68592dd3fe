using System;
using RalleTro.WELTERIX.Common;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Информация об интеграторе программного обеспечения
    /// </summary>
    public class Integrator
    {
        /// <summary>
        /// Идентификатор
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Идентификатор интегратора
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Имя
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Тип поставляемого программного обеспечения
        /// </summary>
        public SoftType SoftType { get; set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; set; }
    }
}
