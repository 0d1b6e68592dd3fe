/*
 * XML enum of document form codes, written as 1166102, its only value.
 */
using System;
using System.Xml.Serialization;

namespace RalleTro.WELTERIX.CRM.BE.Serialization
{
    [Serializable]
    [XmlTypeAttribute(AnonymousType = true)]
    public enum FileDocumentKnd
    {
        [XmlEnum("1166102")] Item1166102
    }
}
