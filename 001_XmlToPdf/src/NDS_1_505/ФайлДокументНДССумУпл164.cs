namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164 {
        
        private ФайлДокументНДССумУпл164СумНалОб сумНалОбField;
        
        private ФайлДокументНДССумУпл164СумНалВыч сумНалВычField;
        
        private ФайлДокументНДССумУпл164СумВосУпл[] сумВосУплField;
        
        private ФайлДокументНДССумУпл164СведНалГодИ[] сумВычИнField;
        
        private string налПУ164Field;
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОб СумНалОб {
            get {
                return this.сумНалОбField;
            }
            set {
                this.сумНалОбField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалВыч СумНалВыч {
            get {
                return this.сумНалВычField;
            }
            set {
                this.сумНалВычField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумВосУпл")]
        public ФайлДокументНДССумУпл164СумВосУпл[] СумВосУпл {
            get {
                return this.сумВосУплField;
            }
            set {
                this.сумВосУплField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумВычИн")]
        public ФайлДокументНДССумУпл164СведНалГодИ[] СумВычИн {
            get {
                return this.сумВычИнField;
            }
            set {
                this.сумВычИнField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалПУ164 {
            get {
                return this.налПУ164Field;
            }
            set {
                this.налПУ164Field = value;
            }
        }
    }
}
