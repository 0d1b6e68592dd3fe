/*
 * Person name as three string attributes, reused by the certificate, signer and member blocks. The
 * LastName property is backed by _secondname, and both hold the value written as Фамилия.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [Serializable]
    [XmlRootAttribute("ФИОТип", Namespace = "", IsNullable = true)]
    public class FioType
    {
        private string _secondname;    
        private string _firstname;    
        private string _patronymic;

        [XmlAttribute("Фамилия")]
        public string LastName
        {
            get { return _secondname; }
            set { _secondname = value; }
        }

        [XmlAttribute("Имя")]
        public string FirstName
        {
            get { return _firstname; }
            set { _firstname = value; }
        }

        [XmlAttribute("Отчество")]
        public string Patronymic
        {
            get { return _patronymic; }
            set { _patronymic = value; }
        }
    }
}
