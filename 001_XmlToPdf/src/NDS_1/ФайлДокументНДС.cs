namespace NDS_1
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДС {
        
        private ФайлДокументНДССумУплНП сумУплНПField;
        
        private ФайлДокументНДССумУплНА[] сумУплНАField;
        
        private ФайлДокументНДССумУпл164 сумУпл164Field;
        
        private ФайлДокументНДСНалПодтв0 налПодтв0Field;
        
        private ФайлДокументНДСНалВычПред0 налВычПред0Field;
        
        private ФайлДокументНДСНалНеПодтв0 налНеПодтв0Field;
        
        private ФайлДокументНДСОперНеНал оперНеНалField;
        
        private ФайлДокументНДСКнигаПокуп книгаПокупField;
        
        private ФайлДокументНДСКнигаПокупДЛ книгаПокупДЛField;
        
        private ФайлДокументНДСКнигаПрод книгаПродField;
        
        private ФайлДокументНДСКнигаПродДЛ книгаПродДЛField;
        
        private ФайлДокументНДСЖУчВыстСчФ жУчВыстСчФField;
        
        private ФайлДокументНДСЖУчПолучСчФ жУчПолучСчФField;
        
        private ФайлДокументНДСВыстСчФ_1735 выстСчФ_1735Field;
        
        /// <remarks/>
        public ФайлДокументНДССумУплНП СумУплНП {
            get {
                return this.сумУплНПField;
            }
            set {
                this.сумУплНПField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("СумУплНА")]
        public ФайлДокументНДССумУплНА[] СумУплНА {
            get {
                return this.сумУплНАField;
            }
            set {
                this.сумУплНАField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164 СумУпл164 {
            get {
                return this.сумУпл164Field;
            }
            set {
                this.сумУпл164Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалПодтв0 НалПодтв0 {
            get {
                return this.налПодтв0Field;
            }
            set {
                this.налПодтв0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалВычПред0 НалВычПред0 {
            get {
                return this.налВычПред0Field;
            }
            set {
                this.налВычПред0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСНалНеПодтв0 НалНеПодтв0 {
            get {
                return this.налНеПодтв0Field;
            }
            set {
                this.налНеПодтв0Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСОперНеНал ОперНеНал {
            get {
                return this.оперНеНалField;
            }
            set {
                this.оперНеНалField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСКнигаПокуп КнигаПокуп {
            get {
                return this.книгаПокупField;
            }
            set {
                this.книгаПокупField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСКнигаПокупДЛ КнигаПокупДЛ {
            get {
                return this.книгаПокупДЛField;
            }
            set {
                this.книгаПокупДЛField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСКнигаПрод КнигаПрод {
            get {
                return this.книгаПродField;
            }
            set {
                this.книгаПродField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСКнигаПродДЛ КнигаПродДЛ {
            get {
                return this.книгаПродДЛField;
            }
            set {
                this.книгаПродДЛField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСЖУчВыстСчФ ЖУчВыстСчФ {
            get {
                return this.жУчВыстСчФField;
            }
            set {
                this.жУчВыстСчФField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДСЖУчПолучСчФ ЖУчПолучСчФ {
            get {
                return this.жУчПолучСчФField;
            }
            set {
                this.жУчПолучСчФField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ВыстСчФ_173.5")]
        public ФайлДокументНДСВыстСчФ_1735 ВыстСчФ_1735 {
            get {
                return this.выстСчФ_1735Field;
            }
            set {
                this.выстСчФ_1735Field = value;
            }
        }
    }
}
