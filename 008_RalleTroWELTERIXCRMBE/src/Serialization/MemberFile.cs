/*
 * Root Файл element of the member file and the entry point for XmlSerializer: the Документ child
 * carries the FileDocument tree, whose operator, member and signer parts nest below it under the
 * names set on each property. File id and program version are string attributes, and FormatVersion
 * is written as the ВерсФорм attribute.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute("Файл", Namespace = "", IsNullable = false)]
    [Serializable]
    public class MemberFile
    {

        private FileDocument _document;
        private string _fileidentifier;
        private string _programversion;
        private FileFormatVersion _formatversion;

        [XmlElement("Документ")]
        public FileDocument Document
        {
            get { return _document; }
            set { _document = value; }
        }

        [XmlAttribute("ИдФайл")]
        public string FileIdentifier
        {
            get { return _fileidentifier; }
            set { _fileidentifier = value; }
        }

        [XmlAttribute("ВерсПрог")]
        public string ProgramVersion
        {
            get { return _programversion; }
            set { _programversion = value; }
        }

        [XmlAttribute("ВерсФорм")]
        public FileFormatVersion FormatVersion
        {
            get { return _formatversion; }
            set { _formatversion = value; }
        }

    }
}
