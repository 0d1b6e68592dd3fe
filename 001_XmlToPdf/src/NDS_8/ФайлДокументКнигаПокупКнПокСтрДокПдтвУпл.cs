namespace NDS_8
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументКнигаПокупКнПокСтрДокПдтвУпл {
        
        private string номДокПдтвУплField;
        
        private string датаДокПдтвУплField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомДокПдтвУпл {
            get {
                return this.номДокПдтвУплField;
            }
            set {
                this.номДокПдтвУплField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаДокПдтвУпл {
            get {
                return this.датаДокПдтвУплField;
            }
            set {
                this.датаДокПдтвУплField = value;
            }
        }
    }
}
