namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДСВыстСчФ_1735 {
        
        private string наимВыстСчФ_1735Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute("НаимВыстСчФ_173.5")]
        public string НаимВыстСчФ_1735 {
            get {
                return this.наимВыстСчФ_1735Field;
            }
            set {
                this.наимВыстСчФ_1735Field = value;
            }
        }
    }
}
