/*
 * Member part of the document: Item holds either an organization or a person block, and the member
 * id is an attribute.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокументУчастЭДО")]
    [Serializable]
    public class FileDocumentMember
    {

        private object _item;

        private CertificateType[] _certificateposition;

        private string _memberid;

        /// <summary>
        /// The runtime type of Item picks the element name: a FileDocumentMemberOrganization is
        /// written as ЮЛ, a FileDocumentMemberPerson as ИП, and any other type makes XmlSerializer
        /// fail.
        /// </summary>
        [XmlElement("ЮЛ", typeof(FileDocumentMemberOrganization))]
        [XmlElement("ИП", typeof(FileDocumentMemberPerson))]
        public object Item
        {
            get { return _item; }
            set { _item = value; }
        }

        /// <summary>
        /// Each array entry becomes its own СертифДолжн element, with no wrapper element.
        /// </summary>
        [XmlElement("СертифДолжн")]
        public CertificateType[] CertificatePosition
        {
            get { return _certificateposition; }
            set { _certificateposition = value; }
        }

        [XmlAttribute("ИдУчастЭДО")]
        public string MemberId
        {
            get { return _memberid; }
            set { _memberid = value; }
        }

    }
}
