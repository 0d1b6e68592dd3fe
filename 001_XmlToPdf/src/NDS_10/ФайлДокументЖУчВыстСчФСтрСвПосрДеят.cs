namespace NDS_10
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументЖУчВыстСчФСтрСвПосрДеят {
        
        private СвУчСдТип свПродField;
        
        private string номСчФОтПродField;
        
        private string датаСчФОтПродField;
        
        private string оКВField;
        
        private string стоимТовСчФВсField;
        
        private string сумНДССчФField;
        
        private string разСтКСчФУмField;
        
        private string разСтКСчФУвField;
        
        private string разНДСКСчФУмField;
        
        private string разНДСКСчФУвField;
        
        /// <remarks/>
        public СвУчСдТип СвПрод {
            get {
                return this.свПродField;
            }
            set {
                this.свПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомСчФОтПрод {
            get {
                return this.номСчФОтПродField;
            }
            set {
                this.номСчФОтПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаСчФОтПрод {
            get {
                return this.датаСчФОтПродField;
            }
            set {
                this.датаСчФОтПродField = value;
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
        public string СтоимТовСчФВс {
            get {
                return this.стоимТовСчФВсField;
            }
            set {
                this.стоимТовСчФВсField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНДССчФ {
            get {
                return this.сумНДССчФField;
            }
            set {
                this.сумНДССчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РазСтКСчФУм {
            get {
                return this.разСтКСчФУмField;
            }
            set {
                this.разСтКСчФУмField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РазСтКСчФУв {
            get {
                return this.разСтКСчФУвField;
            }
            set {
                this.разСтКСчФУвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РазНДСКСчФУм {
            get {
                return this.разНДСКСчФУмField;
            }
            set {
                this.разНДСКСчФУмField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string РазНДСКСчФУв {
            get {
                return this.разНДСКСчФУвField;
            }
            set {
                this.разНДСКСчФУвField = value;
            }
        }
    }
}
