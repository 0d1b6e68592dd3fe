namespace NDS_1_505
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
        
        private ФайлДокументНДСНалПодтв0КорНБВозврТов[] корНБВозврТовField;
        
        private ФайлДокументНДСНалПодтв0КорНБИзмЦен[] корНБИзмЦенField;
        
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
        [System.Xml.Serialization.XmlElementAttribute("КорНБВозврТов")]
        public ФайлДокументНДСНалПодтв0КорНБВозврТов[] КорНБВозврТов {
            get {
                return this.корНБВозврТовField;
            }
            set {
                this.корНБВозврТовField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КорНБИзмЦен")]
        public ФайлДокументНДСНалПодтв0КорНБИзмЦен[] КорНБИзмЦен {
            get {
                return this.корНБИзмЦенField;
            }
            set {
                this.корНБИзмЦенField = value;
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
