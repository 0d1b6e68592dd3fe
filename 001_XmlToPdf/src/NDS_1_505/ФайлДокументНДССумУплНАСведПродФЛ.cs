namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУплНАСведПродФЛ {
        
        private ФайлДокументНДССумУплНАСведПродФЛФИОПрод фИОПродField;
        
        private string иННФЛПродField;
        
        /// <remarks/>
        public ФайлДокументНДССумУплНАСведПродФЛФИОПрод ФИОПрод {
            get {
                return this.фИОПродField;
            }
            set {
                this.фИОПродField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ИННФЛПрод {
            get {
                return this.иННФЛПродField;
            }
            set {
                this.иННФЛПродField = value;
            }
        }
    }
}
