namespace DalsaTix.Core.WcfDataService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class RecordSeries : BaseSeries {
        
        private bool allowEditField;
        
        private bool allowEditFieldSpecified;
        
        private string fieldPathField;
        
        private bool inGroupField;
        
        private bool inGroupFieldSpecified;
        
        private DocumentReferenceOfRecordDocumentwqKHTvmF recordField;
        
        private RecordRollUpMethod rollUpMethodField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AllowEdit {
            get {
                return this.allowEditField;
            }
            set {
                this.allowEditField = value;
                this.RaisePropertyChanged("AllowEdit");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowEditSpecified {
            get {
                return this.allowEditFieldSpecified;
            }
            set {
                this.allowEditFieldSpecified = value;
                this.RaisePropertyChanged("AllowEditSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string FieldPath {
            get {
                return this.fieldPathField;
            }
            set {
                this.fieldPathField = value;
                this.RaisePropertyChanged("FieldPath");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool InGroup {
            get {
                return this.inGroupField;
            }
            set {
                this.inGroupField = value;
                this.RaisePropertyChanged("InGroup");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InGroupSpecified {
            get {
                return this.inGroupFieldSpecified;
            }
            set {
                this.inGroupFieldSpecified = value;
                this.RaisePropertyChanged("InGroupSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public DocumentReferenceOfRecordDocumentwqKHTvmF Record {
            get {
                return this.recordField;
            }
            set {
                this.recordField = value;
                this.RaisePropertyChanged("Record");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public RecordRollUpMethod RollUpMethod {
            get {
                return this.rollUpMethodField;
            }
            set {
                this.rollUpMethodField = value;
                this.RaisePropertyChanged("RollUpMethod");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class ProcessAttributeSeries : BaseSeries {
        
        private string attributePathField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string AttributePath {
            get {
                return this.attributePathField;
            }
            set {
                this.attributePathField = value;
                this.RaisePropertyChanged("AttributePath");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class TTSeries : BaseSeries {
        
        private string tTAttributeNameField;
        
        private DocumentReferenceOfTranslationTablewqKHTvmF translationTableField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string TTAttributeName {
            get {
                return this.tTAttributeNameField;
            }
            set {
                this.tTAttributeNameField = value;
                this.RaisePropertyChanged("TTAttributeName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public DocumentReferenceOfTranslationTablewqKHTvmF TranslationTable {
            get {
                return this.translationTableField;
            }
            set {
                this.translationTableField = value;
                this.RaisePropertyChanged("TranslationTable");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class MenuComponent : SimpleActionComponent {
        
        private bool hideIfNoActionAndNoVisibleChildrenField;
        
        private bool hideIfNoActionAndNoVisibleChildrenFieldSpecified;
        
        private bool hideIfNoRightsField;
        
        private bool hideIfNoRightsFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool HideIfNoActionAndNoVisibleChildren {
            get {
                return this.hideIfNoActionAndNoVisibleChildrenField;
            }
            set {
                this.hideIfNoActionAndNoVisibleChildrenField = value;
                this.RaisePropertyChanged("HideIfNoActionAndNoVisibleChildren");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideIfNoActionAndNoVisibleChildrenSpecified {
            get {
                return this.hideIfNoActionAndNoVisibleChildrenFieldSpecified;
            }
            set {
                this.hideIfNoActionAndNoVisibleChildrenFieldSpecified = value;
                this.RaisePropertyChanged("HideIfNoActionAndNoVisibleChildrenSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool HideIfNoRights {
            get {
                return this.hideIfNoRightsField;
            }
            set {
                this.hideIfNoRightsField = value;
                this.RaisePropertyChanged("HideIfNoRights");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideIfNoRightsSpecified {
            get {
                return this.hideIfNoRightsFieldSpecified;
            }
            set {
                this.hideIfNoRightsFieldSpecified = value;
                this.RaisePropertyChanged("HideIfNoRightsSpecified");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class LabelComponent : SimpleActionComponent {
        
        private string dateTimeFormatField;
        
        private string htmlField;
        
        private LabelFilter[] labelFiltersField;
        
        private LabelTimeFilter[] labelTimeFiltersField;
        
        private Component[] templateComponentsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DateTimeFormat {
            get {
                return this.dateTimeFormatField;
            }
            set {
                this.dateTimeFormatField = value;
                this.RaisePropertyChanged("DateTimeFormat");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Html {
            get {
                return this.htmlField;
            }
            set {
                this.htmlField = value;
                this.RaisePropertyChanged("Html");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public LabelFilter[] LabelFilters {
            get {
                return this.labelFiltersField;
            }
            set {
                this.labelFiltersField = value;
                this.RaisePropertyChanged("LabelFilters");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public LabelTimeFilter[] LabelTimeFilters {
            get {
                return this.labelTimeFiltersField;
            }
            set {
                this.labelTimeFiltersField = value;
                this.RaisePropertyChanged("LabelTimeFilters");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=4)]
        public Component[] TemplateComponents {
            get {
                return this.templateComponentsField;
            }
            set {
                this.templateComponentsField = value;
                this.RaisePropertyChanged("TemplateComponents");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessControlComponent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PeriodDriverComponent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SearchPanel))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessComponent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MapPinComponent))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MapComponent))]
    public class Component : BaseComponent {
        
        private BaseDataDefinition dataDefinitionField;
        
        private Component drilledFromComponentField;
        
        private Component parentMetricComponentField;
        
        private Component recordComponentField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BaseDataDefinition DataDefinition {
            get {
                return this.dataDefinitionField;
            }
            set {
                this.dataDefinitionField = value;
                this.RaisePropertyChanged("DataDefinition");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public Component DrilledFromComponent {
            get {
                return this.drilledFromComponentField;
            }
            set {
                this.drilledFromComponentField = value;
                this.RaisePropertyChanged("DrilledFromComponent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public Component ParentMetricComponent {
            get {
                return this.parentMetricComponentField;
            }
            set {
                this.parentMetricComponentField = value;
                this.RaisePropertyChanged("ParentMetricComponent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public Component RecordComponent {
            get {
                return this.recordComponentField;
            }
            set {
                this.recordComponentField = value;
                this.RaisePropertyChanged("RecordComponent");
            }
        }
    }
}
