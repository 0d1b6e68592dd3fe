namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументПодписант {
        
        private ФайлДокументПодписантФИО фИОField;
        
        private ФайлДокументПодписантСвПред свПредField;
        
        private string прПодпField;
        
        /// <remarks/>
        public ФайлДокументПодписантФИО ФИО {
            get {
                return this.фИОField;
            }
            set {
                this.фИОField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументПодписантСвПред СвПред {
            get {
                return this.свПредField;
            }
            set {
                this.свПредField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ПрПодп {
            get {
                return this.прПодпField;
            }
            set {
                this.прПодпField = value;
            }
        }
    }
}
