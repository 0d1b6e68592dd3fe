namespace NDS_9
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокумент {
        
        private ФайлДокументКнигаПрод книгаПродField;
        
        private ФайлДокументИндекс индексField;
        
        private string номКоррField;
        
        private ФайлДокументПризнСвед9 признСвед9Field;
        
        private bool признСвед9FieldSpecified;
        
        /// <remarks/>
        public ФайлДокументКнигаПрод КнигаПрод {
            get {
                return this.книгаПродField;
            }
            set {
                this.книгаПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументИндекс Индекс {
            get {
                return this.индексField;
            }
            set {
                this.индексField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="integer")]
        public string НомКорр {
            get {
                return this.номКоррField;
            }
            set {
                this.номКоррField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ФайлДокументПризнСвед9 ПризнСвед9 {
            get {
                return this.признСвед9Field;
            }
            set {
                this.признСвед9Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ПризнСвед9Specified {
            get {
                return this.признСвед9FieldSpecified;
            }
            set {
                this.признСвед9FieldSpecified = value;
            }
        }
    }
}
