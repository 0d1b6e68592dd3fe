using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    /// <summary>
    /// Договор с контрагентом
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "Agreement")]
    public class ContactAgreement
    {
        /// <summary>
        /// Номер договора
        /// </summary>
        [XmlAttribute(AttributeName = "Number")]
        public string AgreementNumber { get; set; }
    }
}
