/*
 * Signer of the document: the name parts as a nested ФИО element via FioType, and the position as
 * the Должность attribute; each is omitted when null.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("ФайлДокументПодписант")]
    [Serializable]
    public class FileDocumentSigner
    {

        private FioType _fio;

        private string _position;

        [XmlElement("ФИО")]
        public FioType Fio
        {
            get { return _fio; }
            set { _fio = value; }
        }

        [XmlAttribute("Должность")]
        public string Position
        {
            get { return _position; }
            set { _position = value; }
        }
    }
}
