namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалНеПодтв0СумОпер6 {
        
        private string кодОперField;
        
        private string налБазаField;
        
        private string сумНал164Field;
        
        private string налВычНеПодField;
        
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
        public string НалБаза {
            get {
                return this.налБазаField;
            }
            set {
                this.налБазаField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНал164 {
            get {
                return this.сумНал164Field;
            }
            set {
                this.сумНал164Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычНеПод {
            get {
                return this.налВычНеПодField;
            }
            set {
                this.налВычНеПодField = value;
            }
        }
    }
}
