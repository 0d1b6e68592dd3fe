/*
 * Document element of the member file: three child elements for the exchange operator, the member
 * and the signer, plus КНД and КодНО attributes. It is nested in MemberFile under Документ, where
 * the parent's element name applies; the root name ФайлДокумент matters only when the type is
 * serialized on its own.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокумент")]
    [Serializable]
    public class FileDocument
    {

        private FileDocumentOperator _operator;

        private FileDocumentMember _member;

        private FileDocumentSigner _signer;

        private FileDocumentKnd _knd;

        private string _nocode;

        /// <summary>
        /// Each null child element is left out of the output.
        /// </summary>
        [XmlElement("ОперЭДО")]
        public FileDocumentOperator Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        [XmlElement("УчастЭДО")]
        public FileDocumentMember Member
        {
            get { return _member; }
            set { _member = value; }
        }

        [XmlElement("Подписант")]
        public FileDocumentSigner Signer
        {
            get { return _signer; }
            set { _signer = value; }
        }

        [XmlAttribute("КНД")]
        public FileDocumentKnd Knd
        {
            get { return _knd; }
            set { _knd = value; }
        }

        [XmlAttribute("КодНО")]
        public string NOCode
        {
            get { return _nocode; }
            set { _nocode = value; }
        }

    }
}
