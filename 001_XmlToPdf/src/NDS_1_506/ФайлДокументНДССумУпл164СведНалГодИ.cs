namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СведНалГодИ {
        
        private string кППИнУчField;
        
        private string сумНалИсчField;
        
        private string сумНалВычField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КППИнУч {
            get {
                return this.кППИнУчField;
            }
            set {
                this.кППИнУчField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНалИсч {
            get {
                return this.сумНалИсчField;
            }
            set {
                this.сумНалИсчField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНалВыч {
            get {
                return this.сумНалВычField;
            }
            set {
                this.сумНалВычField = value;
            }
        }
    }
}
