namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСОперНеНалСумОпер7 {
        
        private string кодОперField;
        
        private string стРеалТовField;
        
        private string стПриобТовField;
        
        private string налНеВычField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодОпер {
            get {
                return this.кодОперField;
            }
            set {
                this.кодОперField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СтРеалТов {
            get {
                return this.стРеалТовField;
            }
            set {
                this.стРеалТовField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СтПриобТов {
            get {
                return this.стПриобТовField;
            }
            set {
                this.стПриобТовField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалНеВыч {
            get {
                return this.налНеВычField;
            }
            set {
                this.налНеВычField = value;
            }
        }
    }
}
