/*
 * Certificate description for XML: a nested ФИО element with the holder's name parts, plus
 * attributes for the validity begin and end dates, the thumbprint and the certificate itself. The
 * dates are strings, so XmlSerializer copies them as given without parsing or formatting, and any
 * required date format must be produced by the caller.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [Serializable]
    [XmlRootAttribute("СертифТип", Namespace = "", IsNullable = true)]
    public class CertificateType
    {
        private FioType _fio;
        private string _certificatebegindate;
        private string _certificateenddate;
        private string _certificatethumbprint;
        private string _certificate;
        
        /// <summary>
        /// Written as a child element, unlike the other properties, which are attributes; null
        /// omits it.
        /// </summary>
        [XmlElement("ФИО")]
        public FioType Fio
        {
            get { return _fio; }
            set { _fio = value; }
        }

        [XmlAttribute("ДатаНачСертиф")]
        public string CertificateBeginDate
        {
            get { return _certificatebegindate; }
            set { _certificatebegindate = value; }
        }

        [XmlAttribute("ДатаКонСертиф")]
        public string CertificateEndDate
        {
            get { return _certificateenddate; }
            set { _certificateenddate = value; }
        }

        [XmlAttribute("ОтпСертиф")]
        public string CertificateThumbprint
        {
            get { return _certificatethumbprint; }
            set { _certificatethumbprint = value; }
        }

        [XmlAttribute("Сертификат")]
        public string Certificate
        {
            get { return _certificate; }
            set { _certificate = value; }
        }

    }
}
