namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСОперНеНал {
        
        private ФайлДокументНДСОперНеНалСумОпер7[] сумОпер7Field;
        
        private string оплПостСв6МесField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумОпер7")]
        public ФайлДокументНДСОперНеНалСумОпер7[] СумОпер7 {
            get {
                return this.сумОпер7Field;
            }
            set {
                this.сумОпер7Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОплПостСв6Мес {
            get {
                return this.оплПостСв6МесField;
            }
            set {
                this.оплПостСв6МесField = value;
            }
        }
    }
}
