/*
 * Operator part of the document, written under ОперЭДО: organization requisites and the operator
 * id as string attributes, plus certificates as repeated СертифДолжн child elements. Unlike the
 * member classes it has no address or person block, and its id attribute is ИдОперЭДО rather than
 * ИдУчастЭДО.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокументОперЭДО")]
    [Serializable]
    public class FileDocumentOperator
    {

        private CertificateType[] _certificateposition;

        private string _organizationname;

        private string _inn;

        private string _kpp;

        private string _ogrn;

        private string _operatorid;

        /// <summary>
        /// An array without XmlArray is written as one СертифДолжн element per entry, with no
        /// wrapper; a null or empty array writes none.
        /// </summary>
        [XmlElement("СертифДолжн")]
        public CertificateType[] CertificatePosition
        {
            get { return _certificateposition; }
            set { _certificateposition = value; }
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

        [XmlAttribute("ИдОперЭДО")]
        public string OperatorId
        {
            get { return _operatorid; }
            set { _operatorid = value; }
        }
    }
}
