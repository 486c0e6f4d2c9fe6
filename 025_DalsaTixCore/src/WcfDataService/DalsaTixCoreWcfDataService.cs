namespace DalsaTix.Core.WcfDataService {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process")]
    public partial class AgingSectorSelection : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> rangeIndexField;
        
        private bool rangeIndexFieldSpecified;
        
        private System.Nullable<System.DateTime> rangeTimeField;
        
        private bool rangeTimeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> RangeIndex {
            get {
                return this.rangeIndexField;
            }
            set {
                this.rangeIndexField = value;
                this.RaisePropertyChanged("RangeIndex");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeIndexSpecified {
            get {
                return this.rangeIndexFieldSpecified;
            }
            set {
                this.rangeIndexFieldSpecified = value;
                this.RaisePropertyChanged("RangeIndexSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public System.Nullable<System.DateTime> RangeTime {
            get {
                return this.rangeTimeField;
            }
            set {
                this.rangeTimeField = value;
                this.RaisePropertyChanged("RangeTime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RangeTimeSpecified {
            get {
                return this.rangeTimeFieldSpecified;
            }
            set {
                this.rangeTimeFieldSpecified = value;
                this.RaisePropertyChanged("RangeTimeSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Process")]
    public partial class ProcessFilterOptions : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool anyViolationsField;
        
        private bool anyViolationsFieldSpecified;
        
        private FieldCondition[] conditionsField;
        
        private bool finishedProcessedField;
        
        private bool finishedProcessedFieldSpecified;
        
        private System.Nullable<int> hasntReachStepField;
        
        private bool hasntReachStepFieldSpecified;
        
        private DateTimeDuration hasntReachStepMoreThanField;
        
        private System.Nullable<int> missingStepField;
        
        private bool missingStepFieldSpecified;
        
        private DateTimeDuration noActionsMoreThanField;
        
        private bool ongoingProcessesField;
        
        private bool ongoingProcessesFieldSpecified;
        
        private DateTimeDuration openMoreThanField;
        
        private bool perfectProcessesField;
        
        private bool perfectProcessesFieldSpecified;
        
        private bool reOpenedField;
        
        private bool reOpenedFieldSpecified;
        
        private System.Nullable<int> stepExistsField;
        
        private bool stepExistsFieldSpecified;
        
        private System.Nullable<int> stepExistsMoreThanField;
        
        private bool stepExistsMoreThanFieldSpecified;
        
        private System.Nullable<int> transitionBetweenStepFromField;
        
        private bool transitionBetweenStepFromFieldSpecified;
        
        private System.Nullable<int> transitionBetweenStepToField;
        
        private bool transitionBetweenStepToFieldSpecified;
        
        private DateTimeDuration transitionBetweenStepsTookMoreThanField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AnyViolations {
            get {
                return this.anyViolationsField;
            }
            set {
                this.anyViolationsField = value;
                this.RaisePropertyChanged("AnyViolations");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AnyViolationsSpecified {
            get {
                return this.anyViolationsFieldSpecified;
            }
            set {
                this.anyViolationsFieldSpecified = value;
                this.RaisePropertyChanged("AnyViolationsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Alerts")]
        public FieldCondition[] Conditions {
            get {
                return this.conditionsField;
            }
            set {
                this.conditionsField = value;
                this.RaisePropertyChanged("Conditions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool FinishedProcessed {
            get {
                return this.finishedProcessedField;
            }
            set {
                this.finishedProcessedField = value;
                this.RaisePropertyChanged("FinishedProcessed");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FinishedProcessedSpecified {
            get {
                return this.finishedProcessedFieldSpecified;
            }
            set {
                this.finishedProcessedFieldSpecified = value;
                this.RaisePropertyChanged("FinishedProcessedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public System.Nullable<int> HasntReachStep {
            get {
                return this.hasntReachStepField;
            }
            set {
                this.hasntReachStepField = value;
                this.RaisePropertyChanged("HasntReachStep");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HasntReachStepSpecified {
            get {
                return this.hasntReachStepFieldSpecified;
            }
            set {
                this.hasntReachStepFieldSpecified = value;
                this.RaisePropertyChanged("HasntReachStepSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public DateTimeDuration HasntReachStepMoreThan {
            get {
                return this.hasntReachStepMoreThanField;
            }
            set {
                this.hasntReachStepMoreThanField = value;
                this.RaisePropertyChanged("HasntReachStepMoreThan");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public System.Nullable<int> MissingStep {
            get {
                return this.missingStepField;
            }
            set {
                this.missingStepField = value;
                this.RaisePropertyChanged("MissingStep");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MissingStepSpecified {
            get {
                return this.missingStepFieldSpecified;
            }
            set {
                this.missingStepFieldSpecified = value;
                this.RaisePropertyChanged("MissingStepSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public DateTimeDuration NoActionsMoreThan {
            get {
                return this.noActionsMoreThanField;
            }
            set {
                this.noActionsMoreThanField = value;
                this.RaisePropertyChanged("NoActionsMoreThan");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool OngoingProcesses {
            get {
                return this.ongoingProcessesField;
            }
            set {
                this.ongoingProcessesField = value;
                this.RaisePropertyChanged("OngoingProcesses");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OngoingProcessesSpecified {
            get {
                return this.ongoingProcessesFieldSpecified;
            }
            set {
                this.ongoingProcessesFieldSpecified = value;
                this.RaisePropertyChanged("OngoingProcessesSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public DateTimeDuration OpenMoreThan {
            get {
                return this.openMoreThanField;
            }
            set {
                this.openMoreThanField = value;
                this.RaisePropertyChanged("OpenMoreThan");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool PerfectProcesses {
            get {
                return this.perfectProcessesField;
            }
            set {
                this.perfectProcessesField = value;
                this.RaisePropertyChanged("PerfectProcesses");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PerfectProcessesSpecified {
            get {
                return this.perfectProcessesFieldSpecified;
            }
            set {
                this.perfectProcessesFieldSpecified = value;
                this.RaisePropertyChanged("PerfectProcessesSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool ReOpened {
            get {
                return this.reOpenedField;
            }
            set {
                this.reOpenedField = value;
                this.RaisePropertyChanged("ReOpened");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReOpenedSpecified {
            get {
                return this.reOpenedFieldSpecified;
            }
            set {
                this.reOpenedFieldSpecified = value;
                this.RaisePropertyChanged("ReOpenedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public System.Nullable<int> StepExists {
            get {
                return this.stepExistsField;
            }
            set {
                this.stepExistsField = value;
                this.RaisePropertyChanged("StepExists");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StepExistsSpecified {
            get {
                return this.stepExistsFieldSpecified;
            }
            set {
                this.stepExistsFieldSpecified = value;
                this.RaisePropertyChanged("StepExistsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<int> StepExistsMoreThan {
            get {
                return this.stepExistsMoreThanField;
            }
            set {
                this.stepExistsMoreThanField = value;
                this.RaisePropertyChanged("StepExistsMoreThan");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StepExistsMoreThanSpecified {
            get {
                return this.stepExistsMoreThanFieldSpecified;
            }
            set {
                this.stepExistsMoreThanFieldSpecified = value;
                this.RaisePropertyChanged("StepExistsMoreThanSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public System.Nullable<int> TransitionBetweenStepFrom {
            get {
                return this.transitionBetweenStepFromField;
            }
            set {
                this.transitionBetweenStepFromField = value;
                this.RaisePropertyChanged("TransitionBetweenStepFrom");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransitionBetweenStepFromSpecified {
            get {
                return this.transitionBetweenStepFromFieldSpecified;
            }
            set {
                this.transitionBetweenStepFromFieldSpecified = value;
                this.RaisePropertyChanged("TransitionBetweenStepFromSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public System.Nullable<int> TransitionBetweenStepTo {
            get {
                return this.transitionBetweenStepToField;
            }
            set {
                this.transitionBetweenStepToField = value;
                this.RaisePropertyChanged("TransitionBetweenStepTo");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransitionBetweenStepToSpecified {
            get {
                return this.transitionBetweenStepToFieldSpecified;
            }
            set {
                this.transitionBetweenStepToFieldSpecified = value;
                this.RaisePropertyChanged("TransitionBetweenStepToSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public DateTimeDuration TransitionBetweenStepsTookMoreThan {
            get {
                return this.transitionBetweenStepsTookMoreThanField;
            }
            set {
                this.transitionBetweenStepsTookMoreThanField = value;
                this.RaisePropertyChanged("TransitionBetweenStepsTookMoreThan");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Proce" +
        "ss")]
    public partial class ProcessSelectionOptions : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string instanceIdField;
        
        private int[] pathField;
        
        private System.Nullable<int> stepField;
        
        private bool stepFieldSpecified;
        
        private SelectiedTransition transitionField;
        
        private System.Nullable<int> transitionStartIndexField;
        
        private bool transitionStartIndexFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string InstanceId {
            get {
                return this.instanceIdField;
            }
            set {
                this.instanceIdField = value;
                this.RaisePropertyChanged("InstanceId");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public int[] Path {
            get {
                return this.pathField;
            }
            set {
                this.pathField = value;
                this.RaisePropertyChanged("Path");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<int> Step {
            get {
                return this.stepField;
            }
            set {
                this.stepField = value;
                this.RaisePropertyChanged("Step");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StepSpecified {
            get {
                return this.stepFieldSpecified;
            }
            set {
                this.stepFieldSpecified = value;
                this.RaisePropertyChanged("StepSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public SelectiedTransition Transition {
            get {
                return this.transitionField;
            }
            set {
                this.transitionField = value;
                this.RaisePropertyChanged("Transition");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public System.Nullable<int> TransitionStartIndex {
            get {
                return this.transitionStartIndexField;
            }
            set {
                this.transitionStartIndexField = value;
                this.RaisePropertyChanged("TransitionStartIndex");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransitionStartIndexSpecified {
            get {
                return this.transitionStartIndexFieldSpecified;
            }
            set {
                this.transitionStartIndexFieldSpecified = value;
                this.RaisePropertyChanged("TransitionStartIndexSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Proce" +
        "ss")]
    public partial class SelectiedTransition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private System.Nullable<int> fromField;
        
        private bool fromFieldSpecified;
        
        private bool onlyFirstStepField;
        
        private bool onlyFirstStepFieldSpecified;
        
        private System.Nullable<int> toField;
        
        private bool toFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public System.Nullable<int> From {
            get {
                return this.fromField;
            }
            set {
                this.fromField = value;
                this.RaisePropertyChanged("From");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FromSpecified {
            get {
                return this.fromFieldSpecified;
            }
            set {
                this.fromFieldSpecified = value;
                this.RaisePropertyChanged("FromSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool OnlyFirstStep {
            get {
                return this.onlyFirstStepField;
            }
            set {
                this.onlyFirstStepField = value;
                this.RaisePropertyChanged("OnlyFirstStep");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OnlyFirstStepSpecified {
            get {
                return this.onlyFirstStepFieldSpecified;
            }
            set {
                this.onlyFirstStepFieldSpecified = value;
                this.RaisePropertyChanged("OnlyFirstStepSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public System.Nullable<int> To {
            get {
                return this.toField;
            }
            set {
                this.toField = value;
                this.RaisePropertyChanged("To");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ToSpecified {
            get {
                return this.toFieldSpecified;
            }
            set {
                this.toFieldSpecified = value;
                this.RaisePropertyChanged("ToSpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Map")]
    public partial class MapPinComponent : Component {
        
        private GeoLayerDetails geoLayerDetailsField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public GeoLayerDetails GeoLayerDetails {
            get {
                return this.geoLayerDetailsField;
            }
            set {
                this.geoLayerDetailsField = value;
                this.RaisePropertyChanged("GeoLayerDetails");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Map")]
    public partial class GeoLayerDetails : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string countryFieldPathField;
        
        private string geoLayerLocationIdField;
        
        private bool isValueColorPinField;
        
        private bool isValueColorPinFieldSpecified;
        
        private bool isValueSizedPinField;
        
        private bool isValueSizedPinFieldSpecified;
        
        private int maxScaleField;
        
        private bool maxScaleFieldSpecified;
        
        private EPinLocationType pinLocationTypeField;
        
        private bool pinLocationTypeFieldSpecified;
        
        private bool referenceCountryByNameField;
        
        private bool referenceCountryByNameFieldSpecified;
        
        private bool useShapeTimeSettingsField;
        
        private bool useShapeTimeSettingsFieldSpecified;
        
        private string valueColoredFieldPathField;
        
        private string valueSizedFieldPathField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string CountryFieldPath {
            get {
                return this.countryFieldPathField;
            }
            set {
                this.countryFieldPathField = value;
                this.RaisePropertyChanged("CountryFieldPath");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string GeoLayerLocationId {
            get {
                return this.geoLayerLocationIdField;
            }
            set {
                this.geoLayerLocationIdField = value;
                this.RaisePropertyChanged("GeoLayerLocationId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool IsValueColorPin {
            get {
                return this.isValueColorPinField;
            }
            set {
                this.isValueColorPinField = value;
                this.RaisePropertyChanged("IsValueColorPin");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsValueColorPinSpecified {
            get {
                return this.isValueColorPinFieldSpecified;
            }
            set {
                this.isValueColorPinFieldSpecified = value;
                this.RaisePropertyChanged("IsValueColorPinSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool IsValueSizedPin {
            get {
                return this.isValueSizedPinField;
            }
            set {
                this.isValueSizedPinField = value;
                this.RaisePropertyChanged("IsValueSizedPin");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsValueSizedPinSpecified {
            get {
                return this.isValueSizedPinFieldSpecified;
            }
            set {
                this.isValueSizedPinFieldSpecified = value;
                this.RaisePropertyChanged("IsValueSizedPinSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int MaxScale {
            get {
                return this.maxScaleField;
            }
            set {
                this.maxScaleField = value;
                this.RaisePropertyChanged("MaxScale");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxScaleSpecified {
            get {
                return this.maxScaleFieldSpecified;
            }
            set {
                this.maxScaleFieldSpecified = value;
                this.RaisePropertyChanged("MaxScaleSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public EPinLocationType PinLocationType {
            get {
                return this.pinLocationTypeField;
            }
            set {
                this.pinLocationTypeField = value;
                this.RaisePropertyChanged("PinLocationType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PinLocationTypeSpecified {
            get {
                return this.pinLocationTypeFieldSpecified;
            }
            set {
                this.pinLocationTypeFieldSpecified = value;
                this.RaisePropertyChanged("PinLocationTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool ReferenceCountryByName {
            get {
                return this.referenceCountryByNameField;
            }
            set {
                this.referenceCountryByNameField = value;
                this.RaisePropertyChanged("ReferenceCountryByName");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ReferenceCountryByNameSpecified {
            get {
                return this.referenceCountryByNameFieldSpecified;
            }
            set {
                this.referenceCountryByNameFieldSpecified = value;
                this.RaisePropertyChanged("ReferenceCountryByNameSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool UseShapeTimeSettings {
            get {
                return this.useShapeTimeSettingsField;
            }
            set {
                this.useShapeTimeSettingsField = value;
                this.RaisePropertyChanged("UseShapeTimeSettings");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseShapeTimeSettingsSpecified {
            get {
                return this.useShapeTimeSettingsFieldSpecified;
            }
            set {
                this.useShapeTimeSettingsFieldSpecified = value;
                this.RaisePropertyChanged("UseShapeTimeSettingsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string ValueColoredFieldPath {
            get {
                return this.valueColoredFieldPathField;
            }
            set {
                this.valueColoredFieldPathField = value;
                this.RaisePropertyChanged("ValueColoredFieldPath");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string ValueSizedFieldPath {
            get {
                return this.valueSizedFieldPathField;
            }
            set {
                this.valueSizedFieldPathField = value;
                this.RaisePropertyChanged("ValueSizedFieldPath");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Map")]
    public partial class MapComponent : Component {
        
        private LayerCollection defaultLayersField;
        
        private PairOfstringbase64Binary[] imagesField;
        
        private LayerFilter layerFilterField;
        
        private MapPinComponent[] pinLayersField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public LayerCollection DefaultLayers {
            get {
                return this.defaultLayersField;
            }
            set {
                this.defaultLayersField = value;
                this.RaisePropertyChanged("DefaultLayers");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.Common")]
        public PairOfstringbase64Binary[] Images {
            get {
                return this.imagesField;
            }
            set {
                this.imagesField = value;
                this.RaisePropertyChanged("Images");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public LayerFilter LayerFilter {
            get {
                return this.layerFilterField;
            }
            set {
                this.layerFilterField = value;
                this.RaisePropertyChanged("LayerFilter");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public MapPinComponent[] PinLayers {
            get {
                return this.pinLayersField;
            }
            set {
                this.pinLayersField = value;
                this.RaisePropertyChanged("PinLayers");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.SpatialTypes")]
    public partial class LayerCollection : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string dataLayerIdField;
        
        private string[] informationLayersField;
        
        private string[] pinLayersField;
        
        private bool showDataLayerOnlyField;
        
        private bool showDataLayerOnlyFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DataLayerId {
            get {
                return this.dataLayerIdField;
            }
            set {
                this.dataLayerIdField = value;
                this.RaisePropertyChanged("DataLayerId");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] InformationLayers {
            get {
                return this.informationLayersField;
            }
            set {
                this.informationLayersField = value;
                this.RaisePropertyChanged("InformationLayers");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        [System.Xml.Serialization.XmlArrayItemAttribute("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] PinLayers {
            get {
                return this.pinLayersField;
            }
            set {
                this.pinLayersField = value;
                this.RaisePropertyChanged("PinLayers");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool ShowDataLayerOnly {
            get {
                return this.showDataLayerOnlyField;
            }
            set {
                this.showDataLayerOnlyField = value;
                this.RaisePropertyChanged("ShowDataLayerOnly");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowDataLayerOnlySpecified {
            get {
                return this.showDataLayerOnlyFieldSpecified;
            }
            set {
                this.showDataLayerOnlyFieldSpecified = value;
                this.RaisePropertyChanged("ShowDataLayerOnlySpecified");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.Common")]
    public partial class PairOfstringbase64Binary : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string firstField;
        
        private byte[] secondField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string First {
            get {
                return this.firstField;
            }
            set {
                this.firstField = value;
                this.RaisePropertyChanged("First");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", IsNullable=true, Order=1)]
        public byte[] Second {
            get {
                return this.secondField;
            }
            set {
                this.secondField = value;
                this.RaisePropertyChanged("Second");
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
