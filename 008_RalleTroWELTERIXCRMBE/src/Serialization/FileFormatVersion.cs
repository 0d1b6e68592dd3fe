/*
 * XML enum of file format versions, written as 5.01, its only value.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public enum FileFormatVersion
    {
        [XmlEnum("5.01")] Item501
    }
}
