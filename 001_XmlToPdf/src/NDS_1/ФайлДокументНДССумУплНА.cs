namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУплНА {
        
        private object itemField;
        
        private string кППИноField;
        
        private string кБКField;
        
        private string оКТМОField;
        
        private string сумИсчислField;
        
        private string кодОперField;
        
        private string сумИсчислОтгрField;
        
        private string сумИсчислОплField;
        
        private string сумИсчислНАField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СведПродЮЛ", typeof(ФайлДокументНДССумУплНАСведПродЮЛ))]
        [System.Xml.Serialization.XmlElementAttribute("СведПродФЛ", typeof(ФайлДокументНДССумУплНАСведПродФЛ))]
        public object Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КППИно {
            get {
                return this.кППИноField;
            }
            set {
                this.кППИноField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КБК {
            get {
                return this.кБКField;
            }
            set {
                this.кБКField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОКТМО {
            get {
                return this.оКТМОField;
            }
            set {
                this.оКТМОField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумИсчисл {
            get {
                return this.сумИсчислField;
            }
            set {
                this.сумИсчислField = value;
            }
        }
        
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
        public string СумИсчислОтгр {
            get {
                return this.сумИсчислОтгрField;
            }
            set {
                this.сумИсчислОтгрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумИсчислОпл {
            get {
                return this.сумИсчислОплField;
            }
            set {
                this.сумИсчислОплField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумИсчислНА {
            get {
                return this.сумИсчислНАField;
            }
            set {
                this.сумИсчислНАField = value;
            }
        }
    }
}
