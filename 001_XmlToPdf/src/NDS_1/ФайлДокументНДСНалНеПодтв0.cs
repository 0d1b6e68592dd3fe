namespace NDS_1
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
        
        private ФайлДокументНДСНалНеПодтв0СумОпер1010449 сумОпер1010449Field;
        
        private ФайлДокументНДСНалНеПодтв0СумОпер1010450 сумОпер1010450Field;
        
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
        public ФайлДокументНДСНалНеПодтв0СумОпер1010449 СумОпер1010449 {
            get {
                return this.сумОпер1010449Field;
            }
            set {
                this.сумОпер1010449Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалНеПодтв0СумОпер1010450 СумОпер1010450 {
            get {
                return this.сумОпер1010450Field;
            }
            set {
                this.сумОпер1010450Field = value;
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
