namespace NDS_1_505
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумНалОб {
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов18 реалТов18Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов10 реалТов10Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов118 реалТов118Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов110 реалТов110Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_118 реалСрок1511_118Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_110 реалСрок1511_110Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалПредИК реалПредИКField;
        
        private ФайлДокументНДССумУпл164СумНалОбВыпСМРСоб выпСМРСобField;
        
        private ФайлДокументНДССумУпл164СумНалОбОплПредПост оплПредПостField;
        
        private ФайлДокументНДССумУпл164СумНалОбСумНалВосст сумНалВосстField;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалТов18 корРеалТов18Field;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалТов10 корРеалТов10Field;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалТов118 корРеалТов118Field;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалТов110 корРеалТов110Field;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалПредИК корРеалПредИКField;
        
        private ФайлДокументНДССумУпл164СумНалОбУплДеклар1511 уплДеклар1511Field;
        
        private ФайлДокументНДССумУпл164СумНалОбУплДеклар1736 уплДеклар1736Field;
        
        private string налВосстОбщField;
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТов18 РеалТов18 {
            get {
                return this.реалТов18Field;
            }
            set {
                this.реалТов18Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТов10 РеалТов10 {
            get {
                return this.реалТов10Field;
            }
            set {
                this.реалТов10Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТов118 РеалТов118 {
            get {
                return this.реалТов118Field;
            }
            set {
                this.реалТов118Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТов110 РеалТов110 {
            get {
                return this.реалТов110Field;
            }
            set {
                this.реалТов110Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_118 РеалСрок1511_118 {
            get {
                return this.реалСрок1511_118Field;
            }
            set {
                this.реалСрок1511_118Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_110 РеалСрок1511_110 {
            get {
                return this.реалСрок1511_110Field;
            }
            set {
                this.реалСрок1511_110Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалПредИК РеалПредИК {
            get {
                return this.реалПредИКField;
            }
            set {
                this.реалПредИКField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбВыпСМРСоб ВыпСМРСоб {
            get {
                return this.выпСМРСобField;
            }
            set {
                this.выпСМРСобField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбОплПредПост ОплПредПост {
            get {
                return this.оплПредПостField;
            }
            set {
                this.оплПредПостField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбСумНалВосст СумНалВосст {
            get {
                return this.сумНалВосстField;
            }
            set {
                this.сумНалВосстField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбКорРеалТов18 КорРеалТов18 {
            get {
                return this.корРеалТов18Field;
            }
            set {
                this.корРеалТов18Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбКорРеалТов10 КорРеалТов10 {
            get {
                return this.корРеалТов10Field;
            }
            set {
                this.корРеалТов10Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбКорРеалТов118 КорРеалТов118 {
            get {
                return this.корРеалТов118Field;
            }
            set {
                this.корРеалТов118Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбКорРеалТов110 КорРеалТов110 {
            get {
                return this.корРеалТов110Field;
            }
            set {
                this.корРеалТов110Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбКорРеалПредИК КорРеалПредИК {
            get {
                return this.корРеалПредИКField;
            }
            set {
                this.корРеалПредИКField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбУплДеклар1511 УплДеклар1511 {
            get {
                return this.уплДеклар1511Field;
            }
            set {
                this.уплДеклар1511Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбУплДеклар1736 УплДеклар1736 {
            get {
                return this.уплДеклар1736Field;
            }
            set {
                this.уплДеклар1736Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВосстОбщ {
            get {
                return this.налВосстОбщField;
            }
            set {
                this.налВосстОбщField = value;
            }
        }
    }
}
