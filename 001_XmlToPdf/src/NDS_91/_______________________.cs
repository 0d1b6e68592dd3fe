namespace NDS_91
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументКнигаПродДЛ {
        
        private ФайлДокументКнигаПродДЛКнПродДЛСтр[] кнПродДЛСтрField;
        
        private decimal итСтПродКПр18Field;
        
        private bool итСтПродКПр18FieldSpecified;
        
        private decimal итСтПродКПр10Field;
        
        private bool итСтПродКПр10FieldSpecified;
        
        private decimal итСтПродКПр0Field;
        
        private bool итСтПродКПр0FieldSpecified;
        
        private decimal сумНДСИтКПр18Field;
        
        private bool сумНДСИтКПр18FieldSpecified;
        
        private decimal сумНДСИтКПр10Field;
        
        private bool сумНДСИтКПр10FieldSpecified;
        
        private decimal итСтПродОсвКПрField;
        
        private bool итСтПродОсвКПрFieldSpecified;
        
        private decimal стПродВсП1Р9_18Field;
        
        private bool стПродВсП1Р9_18FieldSpecified;
        
        private decimal стПродВсП1Р9_10Field;
        
        private bool стПродВсП1Р9_10FieldSpecified;
        
        private decimal стПродВсП1Р9_0Field;
        
        private bool стПродВсП1Р9_0FieldSpecified;
        
        private decimal сумНДСВсП1Р9_18Field;
        
        private bool сумНДСВсП1Р9_18FieldSpecified;
        
        private decimal сумНДСВсП1Р9_10Field;
        
        private bool сумНДСВсП1Р9_10FieldSpecified;
        
        private decimal стПродОсвП1Р9ВсField;
        
        private bool стПродОсвП1Р9ВсFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("КнПродДЛСтр")]
        public ФайлДокументКнигаПродДЛКнПродДЛСтр[] КнПродДЛСтр {
            get {
                return this.кнПродДЛСтрField;
            }
            set {
                this.кнПродДЛСтрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ИтСтПродКПр18 {
            get {
                return this.итСтПродКПр18Field;
            }
            set {
                this.итСтПродКПр18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ИтСтПродКПр18Specified {
            get {
                return this.итСтПродКПр18FieldSpecified;
            }
            set {
                this.итСтПродКПр18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ИтСтПродКПр10 {
            get {
                return this.итСтПродКПр10Field;
            }
            set {
                this.итСтПродКПр10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ИтСтПродКПр10Specified {
            get {
                return this.итСтПродКПр10FieldSpecified;
            }
            set {
                this.итСтПродКПр10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ИтСтПродКПр0 {
            get {
                return this.итСтПродКПр0Field;
            }
            set {
                this.итСтПродКПр0Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ИтСтПродКПр0Specified {
            get {
                return this.итСтПродКПр0FieldSpecified;
            }
            set {
                this.итСтПродКПр0FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСИтКПр18 {
            get {
                return this.сумНДСИтКПр18Field;
            }
            set {
                this.сумНДСИтКПр18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСИтКПр18Specified {
            get {
                return this.сумНДСИтКПр18FieldSpecified;
            }
            set {
                this.сумНДСИтКПр18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСИтКПр10 {
            get {
                return this.сумНДСИтКПр10Field;
            }
            set {
                this.сумНДСИтКПр10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСИтКПр10Specified {
            get {
                return this.сумНДСИтКПр10FieldSpecified;
            }
            set {
                this.сумНДСИтКПр10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal ИтСтПродОсвКПр {
            get {
                return this.итСтПродОсвКПрField;
            }
            set {
                this.итСтПродОсвКПрField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ИтСтПродОсвКПрSpecified {
            get {
                return this.итСтПродОсвКПрFieldSpecified;
            }
            set {
                this.итСтПродОсвКПрFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродВсП1Р9_18 {
            get {
                return this.стПродВсП1Р9_18Field;
            }
            set {
                this.стПродВсП1Р9_18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродВсП1Р9_18Specified {
            get {
                return this.стПродВсП1Р9_18FieldSpecified;
            }
            set {
                this.стПродВсП1Р9_18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродВсП1Р9_10 {
            get {
                return this.стПродВсП1Р9_10Field;
            }
            set {
                this.стПродВсП1Р9_10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродВсП1Р9_10Specified {
            get {
                return this.стПродВсП1Р9_10FieldSpecified;
            }
            set {
                this.стПродВсП1Р9_10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродВсП1Р9_0 {
            get {
                return this.стПродВсП1Р9_0Field;
            }
            set {
                this.стПродВсП1Р9_0Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродВсП1Р9_0Specified {
            get {
                return this.стПродВсП1Р9_0FieldSpecified;
            }
            set {
                this.стПродВсП1Р9_0FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСВсП1Р9_18 {
            get {
                return this.сумНДСВсП1Р9_18Field;
            }
            set {
                this.сумНДСВсП1Р9_18Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСВсП1Р9_18Specified {
            get {
                return this.сумНДСВсП1Р9_18FieldSpecified;
            }
            set {
                this.сумНДСВсП1Р9_18FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СумНДСВсП1Р9_10 {
            get {
                return this.сумНДСВсП1Р9_10Field;
            }
            set {
                this.сумНДСВсП1Р9_10Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СумНДСВсП1Р9_10Specified {
            get {
                return this.сумНДСВсП1Р9_10FieldSpecified;
            }
            set {
                this.сумНДСВсП1Р9_10FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal СтПродОсвП1Р9Вс {
            get {
                return this.стПродОсвП1Р9ВсField;
            }
            set {
                this.стПродОсвП1Р9ВсField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool СтПродОсвП1Р9ВсSpecified {
            get {
                return this.стПродОсвП1Р9ВсFieldSpecified;
            }
            set {
                this.стПродОсвП1Р9ВсFieldSpecified = value;
            }
        }
    }
}
