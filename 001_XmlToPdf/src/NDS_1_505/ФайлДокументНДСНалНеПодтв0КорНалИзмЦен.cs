namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалНеПодтв0КорНалИзмЦен {
        
        private string кодОперField;
        
        private string корНалБазаУвField;
        
        private string корИсч16423УвField;
        
        private string корНалБазаУмField;
        
        private string корИсч16423УмField;
        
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
        public string КорНалБазаУв {
            get {
                return this.корНалБазаУвField;
            }
            set {
                this.корНалБазаУвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("КорИсч.164.23Ув")]
        public string КорИсч16423Ув {
            get {
                return this.корИсч16423УвField;
            }
            set {
                this.корИсч16423УвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КорНалБазаУм {
            get {
                return this.корНалБазаУмField;
            }
            set {
                this.корНалБазаУмField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("КорИсч.164.23Ум")]
        public string КорИсч16423Ум {
            get {
                return this.корИсч16423УмField;
            }
            set {
                this.корИсч16423УмField = value;
            }
        }
    }
}
