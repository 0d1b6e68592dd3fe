namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумВосУпл {
        
        private ФайлДокументНДССумУпл164СумВосУплСведНалГод[] сведНалГодField;
        
        private string наимООСField;
        
        private string кодОпООСField;
        
        private string датаВводООСField;
        
        private string датаНачАмОтчField;
        
        private string стВводООСField;
        
        private string налВычООСField;
        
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
        public string НаимООС {
            get {
                return this.наимООСField;
            }
            set {
                this.наимООСField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодОпООС {
            get {
                return this.кодОпООСField;
            }
            set {
                this.кодОпООСField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаВводООС {
            get {
                return this.датаВводООСField;
            }
            set {
                this.датаВводООСField = value;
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
        public string СтВводООС {
            get {
                return this.стВводООСField;
            }
            set {
                this.стВводООСField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычООС {
            get {
                return this.налВычООСField;
            }
            set {
                this.налВычООСField = value;
            }
        }
    }
}
