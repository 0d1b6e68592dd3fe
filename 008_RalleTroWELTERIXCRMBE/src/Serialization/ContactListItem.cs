using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    /// <summary>
    /// Контрагент в списке контрагентов
    /// </summary>
    [Serializable]
    public class ContactListItem
    {
        /// <summary>
        /// Договор с контрагентом
        /// </summary>
        [XmlElement(ElementName = "Agreement")]
        public ContactAgreement Agreement { get; set; }

        /// <summary>
        /// Состояние контрагента
        /// </summary>
        [XmlElement(ElementName = "State")]
        public ContactState State { get; set; }
    }
}
