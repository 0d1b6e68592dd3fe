namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумВосУпл {
        
        private ФайлДокументНДССумУпл164СумВосУплАдрМННед адрМННедField;
        
        private ФайлДокументНДССумУпл164СумВосУплСведНалГод[] сведНалГодField;
        
        private string наимНедвField;
        
        private string кодОпНедвField;
        
        private string датаВводОНField;
        
        private string датаНачАмОтчField;
        
        private string стВводОНField;
        
        private string налВычОНField;
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумВосУплАдрМННед АдрМННед {
            get {
                return this.адрМННедField;
            }
            set {
                this.адрМННедField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведНалГод")]
        public ФайлДокументНДССумУпл164СумВосУплСведНалГод[] СведНалГод {
            get {
                return this.сведНалГодField;
            }
            set {
                this.сведНалГодField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НаимНедв {
            get {
                return this.наимНедвField;
            }
            set {
                this.наимНедвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодОпНедв {
            get {
                return this.кодОпНедвField;
            }
            set {
                this.кодОпНедвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаВводОН {
            get {
                return this.датаВводОНField;
            }
            set {
                this.датаВводОНField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаНачАмОтч {
            get {
                return this.датаНачАмОтчField;
            }
            set {
                this.датаНачАмОтчField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СтВводОН {
            get {
                return this.стВводОНField;
            }
            set {
                this.стВводОНField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычОН {
            get {
                return this.налВычОНField;
            }
            set {
                this.налВычОНField = value;
            }
        }
    }
}
