using System;

namespace RalleTro.WELTERIX.CRM.BE
{
    /// <summary>
    /// Описание направления обмена
    /// </summary>
    public class ExchangeDirectionInfo
    {
        /// <summary>
        ///ID
        /// </summary>
        public Guid ID { get; set; }
        /// <summary>
        /// ID субъекта обмена
        /// </summary>
        public Guid AbonentID { get; set; }
        /// <summary>
        /// ID контролирующего органа
        /// </summary>
        public Guid ControllingUnitID {get; set;}
        /// <summary>
        /// Регистрационный номер
        /// </summary>
        public string RegistrationNumber { get; set; }
        /// <summary>
        /// Название контролирующего регистрационного номера
        /// </summary>
        public string ControlingUnitName { get; set; }
        /// <summary>
        /// Код контролирующего регистрационного номера
        /// </summary>
        public string ControlingUnitCode { get; set; }
        /// <summary>
        /// ID кода контролирующего регистрационного номера
        /// </summary>
        public Guid ControllingUnitTypeId { get; set; }
        /// <summary>
        /// true - если разрешено только редактирование атрибутов
        /// </summary>
        public bool IsEditOnly { get; set; }
    }
}
