/*
 * XML agreement entry with Number and DateTime attributes; Date is kept as a string, so
 * deserialization never parses or checks it.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.CL
{
    [Serializable()]
    public class Agreement
    {
        //Номер документа без року в імені файлу.
        [XmlAttribute(AttributeName = "Number")]
        public string AgreementName { get; set; }

        //Дата операции дополнительного соглашения. Он обязательно присутствует в файле
        [XmlAttribute(AttributeName = "DateTime")]
        public string Date { get; set; }
    }
}
