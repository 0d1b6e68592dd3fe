namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУплНП {
        
        private string оКТМОField;
        
        private string кБКField;
        
        private string сумПУ_1735Field;
        
        private string сумПУ_1731Field;
        
        private string номДогИТField;
        
        private string датаНачДогИТField;
        
        private string датаКонДогИТField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОКТМО {
            get {
                return this.оКТМОField;
            }
            set {
                this.оКТМОField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КБК {
            get {
                return this.кБКField;
            }
            set {
                this.кБКField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("СумПУ_173.5")]
        public string СумПУ_1735 {
            get {
                return this.сумПУ_1735Field;
            }
            set {
                this.сумПУ_1735Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("СумПУ_173.1")]
        public string СумПУ_1731 {
            get {
                return this.сумПУ_1731Field;
            }
            set {
                this.сумПУ_1731Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НомДогИТ {
            get {
                return this.номДогИТField;
            }
            set {
                this.номДогИТField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаНачДогИТ {
            get {
                return this.датаНачДогИТField;
            }
            set {
                this.датаНачДогИТField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаКонДогИТ {
            get {
                return this.датаКонДогИТField;
            }
            set {
                this.датаКонДогИТField = value;
            }
        }
    }
}
