/*
 * Person variant of the document member, chosen through the ИП element of FileDocumentMember.Item.
 * It mirrors the organization variant but carries a ФИО element instead of an organization name,
 * and ИННФЛ and ОГРНИП attributes in place of ИННЮЛ, КПП and ОГРН; address, connection date and
 * phone have the same shape.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокументУчастЭДОИП")]
    [Serializable]
    public class FileDocumentMemberPerson
    {

        private AddressType _address;

        private FioType _fio;

        private string _inn;

        private string _personogrn;

        private string _connectiondate;

        private string _telephone;

        [XmlElement("АдрРФ")]
        public AddressType Address
        {
            get { return _address; }
            set { _address = value; }
        }

        [XmlElement("ФИО")]
        public FioType Fio
        {
            get { return _fio; }
            set { _fio = value; }
        }

        [XmlAttribute("ИННФЛ")]
        public string Inn
        {
            get { return _inn; }
            set { _inn = value; }
        }

        [XmlAttribute("ОГРНИП")]
        public string PersonOgrn
        {
            get { return _personogrn; }
            set { _personogrn = value; }
        }

        /// <summary>
        /// Same ДатаПодклЭДО attribute name as the organization variant, kept as a caller-formatted
        /// string.
        /// </summary>
        [XmlAttribute("ДатаПодклЭДО")]
        public string ConnectionDate
        {
            get { return _connectiondate; }
            set { _connectiondate = value; }
        }

        [XmlAttribute("Тлф")]
        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; }
        }

    }
}
