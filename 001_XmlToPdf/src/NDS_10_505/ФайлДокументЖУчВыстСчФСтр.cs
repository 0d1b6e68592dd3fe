namespace NDS_10_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументЖУчВыстСчФСтр {
        
        private string[] кодВидОперField;
        
        private СвУчСдТип свПокупField;
        
        private ФайлДокументЖУчВыстСчФСтрСвСчФОтПрод[] свСчФОтПродField;
        
        private string номерПорField;
        
        private string номСчФПродField;
        
        private string датаСчФПродField;
        
        private string номИспрСчФField;
        
        private string датаИспрСчФField;
        
        private string номКСчФПродField;
        
        private string датаКСчФПродField;
        
        private string номИспрКСчФField;
        
        private string датаИспрКСчФField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КодВидОпер")]
        public string[] КодВидОпер {
            get {
                return this.кодВидОперField;
            }
            set {
                this.кодВидОперField = value;
            }
        }
        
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
        [System.Xml.Serialization.XmlElementAttribute("СвСчФОтПрод")]
        public ФайлДокументЖУчВыстСчФСтрСвСчФОтПрод[] СвСчФОтПрод {
            get {
                return this.свСчФОтПродField;
            }
            set {
                this.свСчФОтПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string НомерПор {
            get {
                return this.номерПорField;
            }
            set {
                this.номерПорField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомСчФПрод {
            get {
                return this.номСчФПродField;
            }
            set {
                this.номСчФПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаСчФПрод {
            get {
                return this.датаСчФПродField;
            }
            set {
                this.датаСчФПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string НомИспрСчФ {
            get {
                return this.номИспрСчФField;
            }
            set {
                this.номИспрСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаИспрСчФ {
            get {
                return this.датаИспрСчФField;
            }
            set {
                this.датаИспрСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомКСчФПрод {
            get {
                return this.номКСчФПродField;
            }
            set {
                this.номКСчФПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаКСчФПрод {
            get {
                return this.датаКСчФПродField;
            }
            set {
                this.датаКСчФПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string НомИспрКСчФ {
            get {
                return this.номИспрКСчФField;
            }
            set {
                this.номИспрКСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаИспрКСчФ {
            get {
                return this.датаИспрКСчФField;
            }
            set {
                this.датаИспрКСчФField = value;
            }
        }
    }
}
