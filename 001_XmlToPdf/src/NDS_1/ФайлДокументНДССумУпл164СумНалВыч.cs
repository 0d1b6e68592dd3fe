namespace NDS_1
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
        
        private string налПредНППокField;
        
        private string налИсчСМРField;
        
        private string налУплТаможField;
        
        private string налУплНОТовТСField;
        
        private string налИсчПродField;
        
        private string налУплПокНАField;
        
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
        public string НалУплПокНА {
            get {
                return this.налУплПокНАField;
            }
            set {
                this.налУплПокНАField = value;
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
