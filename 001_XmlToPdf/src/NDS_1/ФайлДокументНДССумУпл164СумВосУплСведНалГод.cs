namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумВосУплСведНалГод {
        
        private string годОтчField;
        
        private string датаИсп170Field;
        
        private string доляНеОблField;
        
        private string налГодField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ГодОтч {
            get {
                return this.годОтчField;
            }
            set {
                this.годОтчField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДатаИсп170 {
            get {
                return this.датаИсп170Field;
            }
            set {
                this.датаИсп170Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ДоляНеОбл {
            get {
                return this.доляНеОблField;
            }
            set {
                this.доляНеОблField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалГод {
            get {
                return this.налГодField;
            }
            set {
                this.налГодField = value;
            }
        }
    }
}
