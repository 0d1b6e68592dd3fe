namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалПодтв0 {
        
        private ФайлДокументНДСНалПодтв0СумОпер4[] сумОпер4Field;
        
        private ФайлДокументНДСНалПодтв0СумОпер1010447 сумОпер1010447Field;
        
        private ФайлДокументНДСНалПодтв0СумОпер1010448 сумОпер1010448Field;
        
        private string сумИсчислИтогField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумОпер4")]
        public ФайлДокументНДСНалПодтв0СумОпер4[] СумОпер4 {
            get {
                return this.сумОпер4Field;
            }
            set {
                this.сумОпер4Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалПодтв0СумОпер1010447 СумОпер1010447 {
            get {
                return this.сумОпер1010447Field;
            }
            set {
                this.сумОпер1010447Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалПодтв0СумОпер1010448 СумОпер1010448 {
            get {
                return this.сумОпер1010448Field;
            }
            set {
                this.сумОпер1010448Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумИсчислИтог {
            get {
                return this.сумИсчислИтогField;
            }
            set {
                this.сумИсчислИтогField = value;
            }
        }
    }
}
