namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалНеПодтв0СумОпер1010449 {
        
        private string налБазаField;
        
        private string корИсч16423Field;
        
        private string налВосстField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалБаза {
            get {
                return this.налБазаField;
            }
            set {
                this.налБазаField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("КорИсч.164.23")]
        public string КорИсч16423 {
            get {
                return this.корИсч16423Field;
            }
            set {
                this.корИсч16423Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВосст {
            get {
                return this.налВосстField;
            }
            set {
                this.налВосстField = value;
            }
        }
    }
}
