namespace NDS_9
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументКнигаПрод {
        
        private ФайлДокументКнигаПродКнПродСтр[] кнПродСтрField;
        
        private decimal стПродБезНДС18Field;
        
        private bool стПродБезНДС18FieldSpecified;
        
        private decimal стПродБезНДС10Field;
        
        private bool стПродБезНДС10FieldSpecified;
        
        private decimal стПродБезНДС0Field;
        
        private bool стПродБезНДС0FieldSpecified;
        
        private decimal сумНДСВсКПр18Field;
        
        private bool сумНДСВсКПр18FieldSpecified;
        
        private decimal сумНДСВсКПр10Field;
        
        private bool сумНДСВсКПр10FieldSpecified;
        
        private decimal стПродОсвВсКПрField;
        
        private bool стПродОсвВсКПрFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КнПродСтр")]
        public ФайлДокументКнигаПродКнПродСтр[] КнПродСтр {
            get {
                return this.кнПродСтрField;
            }
            set {
                this.кнПродСтрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродБезНДС18 {
            get {
                return this.стПродБезНДС18Field;
            }
            set {
                this.стПродБезНДС18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродБезНДС18Specified {
            get {
                return this.стПродБезНДС18FieldSpecified;
            }
            set {
                this.стПродБезНДС18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродБезНДС10 {
            get {
                return this.стПродБезНДС10Field;
            }
            set {
                this.стПродБезНДС10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродБезНДС10Specified {
            get {
                return this.стПродБезНДС10FieldSpecified;
            }
            set {
                this.стПродБезНДС10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродБезНДС0 {
            get {
                return this.стПродБезНДС0Field;
            }
            set {
                this.стПродБезНДС0Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродБезНДС0Specified {
            get {
                return this.стПродБезНДС0FieldSpecified;
            }
            set {
                this.стПродБезНДС0FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСВсКПр18 {
            get {
                return this.сумНДСВсКПр18Field;
            }
            set {
                this.сумНДСВсКПр18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСВсКПр18Specified {
            get {
                return this.сумНДСВсКПр18FieldSpecified;
            }
            set {
                this.сумНДСВсКПр18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСВсКПр10 {
            get {
                return this.сумНДСВсКПр10Field;
            }
            set {
                this.сумНДСВсКПр10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСВсКПр10Specified {
            get {
                return this.сумНДСВсКПр10FieldSpecified;
            }
            set {
                this.сумНДСВсКПр10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродОсвВсКПр {
            get {
                return this.стПродОсвВсКПрField;
            }
            set {
                this.стПродОсвВсКПрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродОсвВсКПрSpecified {
            get {
                return this.стПродОсвВсКПрFieldSpecified;
            }
            set {
                this.стПродОсвВсКПрFieldSpecified = value;
            }
        }
    }
}
