namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумНалОбСумНалВосст {
        
        private string сумНалВсField;
        
        private string сумНал17033Field;
        
        private string сумНалОперСт0Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНалВс {
            get {
                return this.сумНалВсField;
            }
            set {
                this.сумНалВсField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("СумНал170.3.3")]
        public string СумНал17033 {
            get {
                return this.сумНал17033Field;
            }
            set {
                this.сумНал17033Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string СумНалОперСт0 {
            get {
                return this.сумНалОперСт0Field;
            }
            set {
                this.сумНалОперСт0Field = value;
            }
        }
    }
}
