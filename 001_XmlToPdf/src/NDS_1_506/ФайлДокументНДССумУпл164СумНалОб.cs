namespace NDS_1_506
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class ФайлДокументНДССумУпл164СумНалОб {
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов20 реалТов20Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов18 реалТов18Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов10 реалТов10Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов120 реалТов120Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов118 реалТов118Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов110 реалТов110Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТов7164 реалТов7164Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалТовРознЧек реалТовРознЧекField;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_20 реалСрок1511_20Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_10 реалСрок1511_10Field;
        
        private ФайлДокументНДССумУпл164СумНалОбРеалПредИК реалПредИКField;
        
        private ФайлДокументНДССумУпл164СумНалОбВыпСМРСоб выпСМРСобField;
        
        private ФайлДокументНДССумУпл164СумНалОбОплПредПост оплПредПостField;
        
        private ФайлДокументНДССумУпл164СумНалОбСумНалВосст сумНалВосстField;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалТов корРеалТовField;
        
        private ФайлДокументНДССумУпл164СумНалОбКорРеалПредИК корРеалПредИКField;
        
        private string налВосстОбщField;
        
        private string уплДеклар1511Field;
        
        private string уплДеклар1736Field;
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТов20 РеалТов20 {
            get {
                return this.реалТов20Field;
            }
            set {
                this.реалТов20Field = value;
            }
        }
        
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
        public ФайлДокументНДССумУпл164СумНалОбРеалТов120 РеалТов120 {
            get {
                return this.реалТов120Field;
            }
            set {
                this.реалТов120Field = value;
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
        public ФайлДокументНДССумУпл164СумНалОбРеалТов7164 РеалТов7164 {
            get {
                return this.реалТов7164Field;
            }
            set {
                this.реалТов7164Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалТовРознЧек РеалТовРознЧек {
            get {
                return this.реалТовРознЧекField;
            }
            set {
                this.реалТовРознЧекField = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_20 РеалСрок1511_20 {
            get {
                return this.реалСрок1511_20Field;
            }
            set {
                this.реалСрок1511_20Field = value;
            }
        }
        
        /// <remarks/>
        public ФайлДокументНДССумУпл164СумНалОбРеалСрок1511_10 РеалСрок1511_10 {
            get {
                return this.реалСрок1511_10Field;
            }
            set {
                this.реалСрок1511_10Field = value;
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
        public ФайлДокументНДССумУпл164СумНалОбКорРеалТов КорРеалТов {
            get {
                return this.корРеалТовField;
            }
            set {
                this.корРеалТовField = value;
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
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string НалВосстОбщ {
            get {
                return this.налВосстОбщField;
            }
            set {
                this.налВосстОбщField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string УплДеклар1511 {
            get {
                return this.уплДеклар1511Field;
            }
            set {
                this.уплДеклар1511Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string УплДеклар1736 {
            get {
                return this.уплДеклар1736Field;
            }
            set {
                this.уплДеклар1736Field = value;
            }
        }
    }
}
