namespace NDS_9
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public enum ФайлДокументИндекс {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("0000090")]
        Item0000090,
    }
}
