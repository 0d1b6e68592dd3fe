namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалНеПодтв0 {
        
        private ФайлДокументНДСНалНеПодтв0СумОпер6[] сумОпер6Field;
        
        private ФайлДокументНДСНалНеПодтв0КорНалВозврТов[] корНалВозврТовField;
        
        private ФайлДокументНДСНалНеПодтв0КорНалИзмЦен[] корНалИзмЦенField;
        
        private string налИсчислИтField;
        
        private string сумНал164ИтField;
        
        private string налВычНеПодИтField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумОпер6")]
        public ФайлДокументНДСНалНеПодтв0СумОпер6[] СумОпер6 {
            get {
                return this.сумОпер6Field;
            }
            set {
                this.сумОпер6Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КорНалВозврТов")]
        public ФайлДокументНДСНалНеПодтв0КорНалВозврТов[] КорНалВозврТов {
            get {
                return this.корНалВозврТовField;
            }
            set {
                this.корНалВозврТовField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КорНалИзмЦен")]
        public ФайлДокументНДСНалНеПодтв0КорНалИзмЦен[] КорНалИзмЦен {
            get {
                return this.корНалИзмЦенField;
            }
            set {
                this.корНалИзмЦенField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалИсчислИт {
            get {
                return this.налИсчислИтField;
            }
            set {
                this.налИсчислИтField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНал164Ит {
            get {
                return this.сумНал164ИтField;
            }
            set {
                this.сумНал164ИтField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВычНеПодИт {
            get {
                return this.налВычНеПодИтField;
            }
            set {
                this.налВычНеПодИтField = value;
            }
        }
    }
}
