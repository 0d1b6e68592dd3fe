namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДС {
        
        private ФайлДокументНДССумУплНП сумУплНПField;
        
        private ФайлДокументНДССумУплНА[] сумУплНАField;
        
        private ФайлДокументНДССумУпл164 сумУпл164Field;
        
        private ФайлДокументНДСНалПодтв0 налПодтв0Field;
        
        private ФайлДокументНДСНалВычПред0 налВычПред0Field;
        
        private ФайлДокументНДСНалНеПодтв0 налНеПодтв0Field;
        
        private ФайлДокументНДСОперНеНал оперНеНалField;
        
        /// <remarks/>
        public ФайлДокументНДССумУплНП СумУплНП {
            get {
                return this.сумУплНПField;
            }
            set {
                this.сумУплНПField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумУплНА")]
        public ФайлДокументНДССумУплНА[] СумУплНА {
            get {
                return this.сумУплНАField;
            }
            set {
                this.сумУплНАField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164 СумУпл164 {
            get {
                return this.сумУпл164Field;
            }
            set {
                this.сумУпл164Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалПодтв0 НалПодтв0 {
            get {
                return this.налПодтв0Field;
            }
            set {
                this.налПодтв0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалВычПред0 НалВычПред0 {
            get {
                return this.налВычПред0Field;
            }
            set {
                this.налВычПред0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалНеПодтв0 НалНеПодтв0 {
            get {
                return this.налНеПодтв0Field;
            }
            set {
                this.налНеПодтв0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСОперНеНал ОперНеНал {
            get {
                return this.оперНеНалField;
            }
            set {
                this.оперНеНалField = value;
            }
        }
    }
}
