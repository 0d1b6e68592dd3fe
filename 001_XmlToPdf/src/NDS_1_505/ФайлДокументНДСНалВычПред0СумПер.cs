namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСНалВычПред0СумПер {
        
        private ФайлДокументНДСНалВычПред0СумПерСумОпер5[] сумОпер5Field;
        
        private string отчетГодField;
        
        private string периодField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумОпер5")]
        public ФайлДокументНДСНалВычПред0СумПерСумОпер5[] СумОпер5 {
            get {
                return this.сумОпер5Field;
            }
            set {
                this.сумОпер5Field = value;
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
        public string Период {
            get {
                return this.периодField;
            }
            set {
                this.периодField = value;
            }
        }
    }
}
