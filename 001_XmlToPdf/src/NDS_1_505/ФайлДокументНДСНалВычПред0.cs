namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалВычПред0 {
        
        private ФайлДокументНДСНалВычПред0СумПер[] сумПерField;
        
        private string сумВозмПдтвField;
        
        private string сумВозмНеПдтвField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумПер")]
        public ФайлДокументНДСНалВычПред0СумПер[] СумПер {
            get {
                return this.сумПерField;
            }
            set {
                this.сумПерField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумВозмПдтв {
            get {
                return this.сумВозмПдтвField;
            }
            set {
                this.сумВозмПдтвField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумВозмНеПдтв {
            get {
                return this.сумВозмНеПдтвField;
            }
            set {
                this.сумВозмНеПдтвField = value;
            }
        }
    }
}
