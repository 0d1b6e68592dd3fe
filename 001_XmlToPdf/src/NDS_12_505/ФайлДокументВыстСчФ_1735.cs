namespace NDS_12_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументВыстСчФ_1735 {
        
        private СвУчСдТип свПокупField;
        
        private string номСчФField;
        
        private string датаСчФField;
        
        private string оКВField;
        
        private string стоимТовБНалВсField;
        
        private string сумНалПокупField;
        
        private string стоимТовСНалВсField;
        
        /// <remarks/>
        public СвУчСдТип СвПокуп {
            get {
                return this.свПокупField;
            }
            set {
                this.свПокупField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомСчФ {
            get {
                return this.номСчФField;
            }
            set {
                this.номСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаСчФ {
            get {
                return this.датаСчФField;
            }
            set {
                this.датаСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОКВ {
            get {
                return this.оКВField;
            }
            set {
                this.оКВField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СтоимТовБНалВс {
            get {
                return this.стоимТовБНалВсField;
            }
            set {
                this.стоимТовБНалВсField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНалПокуп {
            get {
                return this.сумНалПокупField;
            }
            set {
                this.сумНалПокупField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СтоимТовСНалВс {
            get {
                return this.стоимТовСНалВсField;
            }
            set {
                this.стоимТовСНалВсField = value;
            }
        }
    }
}
