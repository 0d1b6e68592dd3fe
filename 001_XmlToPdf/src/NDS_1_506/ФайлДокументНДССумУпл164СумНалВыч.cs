namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумНалВыч {
        
        private string налПредНППриобField;
        
        private string налПредНПКапСтрField;
        
        private string налПредНППокField;
        
        private string налИсчСМРField;
        
        private string налУплТаможField;
        
        private string налУплНОТовТСField;
        
        private string налИсчПродField;
        
        private string налИсчРознField;
        
        private string налУплПокНАField;
        
        private string налВыч17114Field;
        
        private string налВычОбщField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалПредНППриоб {
            get {
                return this.налПредНППриобField;
            }
            set {
                this.налПредНППриобField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалПредНПКапСтр {
            get {
                return this.налПредНПКапСтрField;
            }
            set {
                this.налПредНПКапСтрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалПредНППок {
            get {
                return this.налПредНППокField;
            }
            set {
                this.налПредНППокField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалИсчСМР {
            get {
                return this.налИсчСМРField;
            }
            set {
                this.налИсчСМРField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалУплТамож {
            get {
                return this.налУплТаможField;
            }
            set {
                this.налУплТаможField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалУплНОТовТС {
            get {
                return this.налУплНОТовТСField;
            }
            set {
                this.налУплНОТовТСField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалИсчПрод {
            get {
                return this.налИсчПродField;
            }
            set {
                this.налИсчПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалИсчРозн {
            get {
                return this.налИсчРознField;
            }
            set {
                this.налИсчРознField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалУплПокНА {
            get {
                return this.налУплПокНАField;
            }
            set {
                this.налУплПокНАField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("НалВыч171.14")]
        public string НалВыч17114 {
            get {
                return this.налВыч17114Field;
            }
            set {
                this.налВыч17114Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычОбщ {
            get {
                return this.налВычОбщField;
            }
            set {
                this.налВычОбщField = value;
            }
        }
    }
}
