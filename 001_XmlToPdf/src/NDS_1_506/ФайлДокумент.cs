namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокумент {
        
        private ФайлДокументСвНП свНПField;
        
        private ФайлДокументПодписант подписантField;
        
        private ФайлДокументНДС нДСField;
        
        private string датаДокField;
        
        private string периодField;
        
        private string отчетГодField;
        
        private string кодНОField;
        
        private string номКоррField;
        
        private string поМестуField;
        
        /// <remarks/>
        public ФайлДокументСвНП СвНП {
            get {
                return this.свНПField;
            }
            set {
                this.свНПField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументПодписант Подписант {
            get {
                return this.подписантField;
            }
            set {
                this.подписантField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДС НДС {
            get {
                return this.нДСField;
            }
            set {
                this.нДСField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаДок {
            get {
                return this.датаДокField;
            }
            set {
                this.датаДокField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Период {
            get {
                return this.периодField;
            }
            set {
                this.периодField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ОтчетГод {
            get {
                return this.отчетГодField;
            }
            set {
                this.отчетГодField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string КодНО {
            get {
                return this.кодНОField;
            }
            set {
                this.кодНОField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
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
        public string ПоМесту {
            get {
                return this.поМестуField;
            }
            set {
                this.поМестуField = value;
            }
        }
    }
}
