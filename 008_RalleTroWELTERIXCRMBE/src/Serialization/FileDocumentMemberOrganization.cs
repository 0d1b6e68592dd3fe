/*
 * Organization variant of the document member, chosen through the ЮЛ element of
 * FileDocumentMember.Item. Address and responsible person are child elements reusing AddressType
 * and FioType; the name, ИНН, КПП, ОГРН, connection date and phone are string attributes, so
 * values are written verbatim and null ones are omitted.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокументУчастЭДОЮЛ")]
    [Serializable]
    public class FileDocumentMemberOrganization
    {

        private AddressType _address;

        /// <summary>
        /// Written as the ФИООтв child element, using FioType's name attributes.
        /// </summary>
        private FioType _fiootv;

        private string _organizationname;

        private string _inn;

        private string _kpp;

        private string _ogrn;

        /// <summary>
        /// The connection date is a string, so its format is whatever the caller supplies.
        /// </summary>
        private string _connectiondate;

        private string _telephone;

        [XmlElement("АдрРФ")]
        public AddressType Address
        {
            get { return _address; }
            set { _address = value; }
        }

        [XmlElement("ФИООтв")]
        public FioType FioOtv
        {
            get { return _fiootv; }
            set { _fiootv = value; }
        }

        [XmlAttribute("НаимОрг")]
        public string OrganizationName
        {
            get { return _organizationname; }
            set { _organizationname = value; }
        }

        [XmlAttribute("ИННЮЛ")]
        public string Inn
        {
            get { return _inn; }
            set { _inn = value; }
        }

        [XmlAttribute("КПП")]
        public string Kpp
        {
            get { return _kpp; }
            set { _kpp = value; }
        }

        [XmlAttribute("ОГРН")]
        public string Ogrn
        {
            get { return _ogrn; }
            set { _ogrn = value; }
        }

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
