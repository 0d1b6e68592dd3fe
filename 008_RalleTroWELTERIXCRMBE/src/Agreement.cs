/*
 * Represents an agreement for contact-list code, and only its number is real data, sent both as a
 * data member and as XML attribute Number. The IContactAgreement members are stubs kept out of
 * XML: AgreementId returns a new Guid on every read, and IsDefault is always false.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using RalleTro.WELTERIX.Common.BE.ContactList;

namespace RalleTro.WELTERIX.CRM.BE
{
    [DataContract]
    [XmlTypeAttribute(AnonymousType = true)]
    public class Agreement : IContactAgreement
    {
        [DataMember]
        [XmlAttribute(AttributeName = "Number")]
        public string AgreementName { get; set; }

        /// <summary>
        /// Идентификатор договора. Заглушка
        /// </summary>
        [XmlIgnore]
        public Guid AgreementId { get { return Guid.NewGuid(); } }

        /// <summary>
        /// Договор по умолчанию. Не используется в данном контексте. Заглушка
        /// </summary>
        [XmlIgnore]
        public bool IsDefault { get { return false; } }
    }
} 
