namespace NDS_9_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументКнигаПродКнПродСтрДокПдтвОпл {
        
        private string номДокПдтвОплField;
        
        private string датаДокПдтвОплField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомДокПдтвОпл {
            get {
                return this.номДокПдтвОплField;
            }
            set {
                this.номДокПдтвОплField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаДокПдтвОпл {
            get {
                return this.датаДокПдтвОплField;
            }
            set {
                this.датаДокПдтвОплField = value;
            }
        }
    }
}
