namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалВычПред0СумПерСумОпер5 {
        
        private string кодОперField;
        
        private string налБазаПодField;
        
        private string налВычПодField;
        
        private string налБазаНеПодField;
        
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
        public string НалБазаПод {
            get {
                return this.налБазаПодField;
            }
            set {
                this.налБазаПодField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычПод {
            get {
                return this.налВычПодField;
            }
            set {
                this.налВычПодField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалБазаНеПод {
            get {
                return this.налБазаНеПодField;
            }
            set {
                this.налБазаНеПодField = value;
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
