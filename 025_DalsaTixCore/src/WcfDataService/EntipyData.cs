namespace DalsaTix.Core.WcfDataService {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.FileP" +
        "rocessor")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class HierarchicalElementDS : DocumentBase {
        
        private string batchIdField;
        
        private System.DateTime createDateField;
        
        private bool createDateFieldSpecified;
        
        private RepositoryElementType elementTypeField;
        
        private bool elementTypeFieldSpecified;
        
        private bool isDefaultField;
        
        private bool isDefaultFieldSpecified;
        
        private bool isDeletedField;
        
        private bool isDeletedFieldSpecified;
        
        private System.DateTime modifyDateField;
        
        private bool modifyDateFieldSpecified;
        
        private int sortOrderField;
        
        private bool sortOrderFieldSpecified;
        
        private ElementState stateField;
        
        private bool stateFieldSpecified;
        
        private string templateIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string BatchId {
            get {
                return this.batchIdField;
            }
            set {
                this.batchIdField = value;
                this.RaisePropertyChanged("BatchId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.DateTime CreateDate {
            get {
                return this.createDateField;
            }
            set {
                this.createDateField = value;
                this.RaisePropertyChanged("CreateDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CreateDateSpecified {
            get {
                return this.createDateFieldSpecified;
            }
            set {
                this.createDateFieldSpecified = value;
                this.RaisePropertyChanged("CreateDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public RepositoryElementType ElementType {
            get {
                return this.elementTypeField;
            }
            set {
                this.elementTypeField = value;
                this.RaisePropertyChanged("ElementType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ElementTypeSpecified {
            get {
                return this.elementTypeFieldSpecified;
            }
            set {
                this.elementTypeFieldSpecified = value;
                this.RaisePropertyChanged("ElementTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool IsDefault {
            get {
                return this.isDefaultField;
            }
            set {
                this.isDefaultField = value;
                this.RaisePropertyChanged("IsDefault");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDefaultSpecified {
            get {
                return this.isDefaultFieldSpecified;
            }
            set {
                this.isDefaultFieldSpecified = value;
                this.RaisePropertyChanged("IsDefaultSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool IsDeleted {
            get {
                return this.isDeletedField;
            }
            set {
                this.isDeletedField = value;
                this.RaisePropertyChanged("IsDeleted");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDeletedSpecified {
            get {
                return this.isDeletedFieldSpecified;
            }
            set {
                this.isDeletedFieldSpecified = value;
                this.RaisePropertyChanged("IsDeletedSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public System.DateTime ModifyDate {
            get {
                return this.modifyDateField;
            }
            set {
                this.modifyDateField = value;
                this.RaisePropertyChanged("ModifyDate");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ModifyDateSpecified {
            get {
                return this.modifyDateFieldSpecified;
            }
            set {
                this.modifyDateFieldSpecified = value;
                this.RaisePropertyChanged("ModifyDateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int SortOrder {
            get {
                return this.sortOrderField;
            }
            set {
                this.sortOrderField = value;
                this.RaisePropertyChanged("SortOrder");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SortOrderSpecified {
            get {
                return this.sortOrderFieldSpecified;
            }
            set {
                this.sortOrderFieldSpecified = value;
                this.RaisePropertyChanged("SortOrderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public ElementState State {
            get {
                return this.stateField;
            }
            set {
                this.stateField = value;
                this.RaisePropertyChanged("State");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StateSpecified {
            get {
                return this.stateFieldSpecified;
            }
            set {
                this.stateFieldSpecified = value;
                this.RaisePropertyChanged("StateSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string TemplateId {
            get {
                return this.templateIdField;
            }
            set {
                this.templateIdField = value;
                this.RaisePropertyChanged("TemplateId");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.FileP" +
        "rocessor")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TaskDS : DocumentBase {
        
        private bool downloadAgainField;
        
        private bool downloadAgainFieldSpecified;
        
        private string fileMaskField;
        
        private string localFolderField;
        
        private string passPhraseField;
        
        private TaskDSSchedule schedulePeriodField;
        
        private string serverIdField;
        
        private System.Nullable<long> taskIdField;
        
        private bool taskIdFieldSpecified;
        
        private bool usePassPhraseField;
        
        private bool usePassPhraseFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool DownloadAgain {
            get {
                return this.downloadAgainField;
            }
            set {
                this.downloadAgainField = value;
                this.RaisePropertyChanged("DownloadAgain");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DownloadAgainSpecified {
            get {
                return this.downloadAgainFieldSpecified;
            }
            set {
                this.downloadAgainFieldSpecified = value;
                this.RaisePropertyChanged("DownloadAgainSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string FileMask {
            get {
                return this.fileMaskField;
            }
            set {
                this.fileMaskField = value;
                this.RaisePropertyChanged("FileMask");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string LocalFolder {
            get {
                return this.localFolderField;
            }
            set {
                this.localFolderField = value;
                this.RaisePropertyChanged("LocalFolder");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string PassPhrase {
            get {
                return this.passPhraseField;
            }
            set {
                this.passPhraseField = value;
                this.RaisePropertyChanged("PassPhrase");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public TaskDSSchedule SchedulePeriod {
            get {
                return this.schedulePeriodField;
            }
            set {
                this.schedulePeriodField = value;
                this.RaisePropertyChanged("SchedulePeriod");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string ServerId {
            get {
                return this.serverIdField;
            }
            set {
                this.serverIdField = value;
                this.RaisePropertyChanged("ServerId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public System.Nullable<long> TaskId {
            get {
                return this.taskIdField;
            }
            set {
                this.taskIdField = value;
                this.RaisePropertyChanged("TaskId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TaskIdSpecified {
            get {
                return this.taskIdFieldSpecified;
            }
            set {
                this.taskIdFieldSpecified = value;
                this.RaisePropertyChanged("TaskIdSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool UsePassPhrase {
            get {
                return this.usePassPhraseField;
            }
            set {
                this.usePassPhraseField = value;
                this.RaisePropertyChanged("UsePassPhrase");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UsePassPhraseSpecified {
            get {
                return this.usePassPhraseFieldSpecified;
            }
            set {
                this.usePassPhraseFieldSpecified = value;
                this.RaisePropertyChanged("UsePassPhraseSpecified");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Regression")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class RegressionDocument : DocumentBase {
        
        private string analyzeMetricIdField;
        
        private ETimeInterval maxTimeLagField;
        
        private bool maxTimeLagFieldSpecified;
        
        private RegressionParameter[] parametersField;
        
        private string[] selectedDimensionsField;
        
        private ETimeInterval timeBreakdownField;
        
        private bool timeBreakdownFieldSpecified;
        
        private DateTimeInterval timeIntervalField;
        
        private DocumentVisibility visibilityField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string AnalyzeMetricId {
            get {
                return this.analyzeMetricIdField;
            }
            set {
                this.analyzeMetricIdField = value;
                this.RaisePropertyChanged("AnalyzeMetricId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ETimeInterval MaxTimeLag {
            get {
                return this.maxTimeLagField;
            }
            set {
                this.maxTimeLagField = value;
                this.RaisePropertyChanged("MaxTimeLag");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxTimeLagSpecified {
            get {
                return this.maxTimeLagFieldSpecified;
            }
            set {
                this.maxTimeLagFieldSpecified = value;
                this.RaisePropertyChanged("MaxTimeLagSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=2)]
        public RegressionParameter[] Parameters {
            get {
                return this.parametersField;
            }
            set {
                this.parametersField = value;
                this.RaisePropertyChanged("Parameters");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] SelectedDimensions {
            get {
                return this.selectedDimensionsField;
            }
            set {
                this.selectedDimensionsField = value;
                this.RaisePropertyChanged("SelectedDimensions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ETimeInterval TimeBreakdown {
            get {
                return this.timeBreakdownField;
            }
            set {
                this.timeBreakdownField = value;
                this.RaisePropertyChanged("TimeBreakdown");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeBreakdownSpecified {
            get {
                return this.timeBreakdownFieldSpecified;
            }
            set {
                this.timeBreakdownFieldSpecified = value;
                this.RaisePropertyChanged("TimeBreakdownSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public DateTimeInterval TimeInterval {
            get {
                return this.timeIntervalField;
            }
            set {
                this.timeIntervalField = value;
                this.RaisePropertyChanged("TimeInterval");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public DocumentVisibility Visibility {
            get {
                return this.visibilityField;
            }
            set {
                this.visibilityField = value;
                this.RaisePropertyChanged("Visibility");
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Process")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class Process : DocumentBase {
        
        private string dBNameField;
        
        private string dBNameSimField;
        
        private int forwardSimulationPeriodField;
        
        private bool forwardSimulationPeriodFieldSpecified;
        
        private int historyMetricPeriodField;
        
        private bool historyMetricPeriodFieldSpecified;
        
        private int historySimulationPeriodField;
        
        private bool historySimulationPeriodFieldSpecified;
        
        private DimensionItem[] itemsField;
        
        private bool roundToMidnightField;
        
        private bool roundToMidnightFieldSpecified;
        
        private string stepDBNameField;
        
        private string stepDBNameSimField;
        
        private ProcessStep[] stepsField;
        
        private double timeoutIntervalField;
        
        private bool timeoutIntervalFieldSpecified;
        
        private ProcessStepTransition[] transitionsField;
        
        private bool useClusteredIndexField;
        
        private bool useClusteredIndexFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DBName {
            get {
                return this.dBNameField;
            }
            set {
                this.dBNameField = value;
                this.RaisePropertyChanged("DBName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string DBNameSim {
            get {
                return this.dBNameSimField;
            }
            set {
                this.dBNameSimField = value;
                this.RaisePropertyChanged("DBNameSim");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int ForwardSimulationPeriod {
            get {
                return this.forwardSimulationPeriodField;
            }
            set {
                this.forwardSimulationPeriodField = value;
                this.RaisePropertyChanged("ForwardSimulationPeriod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ForwardSimulationPeriodSpecified {
            get {
                return this.forwardSimulationPeriodFieldSpecified;
            }
            set {
                this.forwardSimulationPeriodFieldSpecified = value;
                this.RaisePropertyChanged("ForwardSimulationPeriodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int HistoryMetricPeriod {
            get {
                return this.historyMetricPeriodField;
            }
            set {
                this.historyMetricPeriodField = value;
                this.RaisePropertyChanged("HistoryMetricPeriod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HistoryMetricPeriodSpecified {
            get {
                return this.historyMetricPeriodFieldSpecified;
            }
            set {
                this.historyMetricPeriodFieldSpecified = value;
                this.RaisePropertyChanged("HistoryMetricPeriodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int HistorySimulationPeriod {
            get {
                return this.historySimulationPeriodField;
            }
            set {
                this.historySimulationPeriodField = value;
                this.RaisePropertyChanged("HistorySimulationPeriod");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HistorySimulationPeriodSpecified {
            get {
                return this.historySimulationPeriodFieldSpecified;
            }
            set {
                this.historySimulationPeriodFieldSpecified = value;
                this.RaisePropertyChanged("HistorySimulationPeriodSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
        public DimensionItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool RoundToMidnight {
            get {
                return this.roundToMidnightField;
            }
            set {
                this.roundToMidnightField = value;
                this.RaisePropertyChanged("RoundToMidnight");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoundToMidnightSpecified {
            get {
                return this.roundToMidnightFieldSpecified;
            }
            set {
                this.roundToMidnightFieldSpecified = value;
                this.RaisePropertyChanged("RoundToMidnightSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string StepDBName {
            get {
                return this.stepDBNameField;
            }
            set {
                this.stepDBNameField = value;
                this.RaisePropertyChanged("StepDBName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string StepDBNameSim {
            get {
                return this.stepDBNameSimField;
            }
            set {
                this.stepDBNameSimField = value;
                this.RaisePropertyChanged("StepDBNameSim");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=9)]
        public ProcessStep[] Steps {
            get {
                return this.stepsField;
            }
            set {
                this.stepsField = value;
                this.RaisePropertyChanged("Steps");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double TimeoutInterval {
            get {
                return this.timeoutIntervalField;
            }
            set {
                this.timeoutIntervalField = value;
                this.RaisePropertyChanged("TimeoutInterval");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeoutIntervalSpecified {
            get {
                return this.timeoutIntervalFieldSpecified;
            }
            set {
                this.timeoutIntervalFieldSpecified = value;
                this.RaisePropertyChanged("TimeoutIntervalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=11)]
        public ProcessStepTransition[] Transitions {
            get {
                return this.transitionsField;
            }
            set {
                this.transitionsField = value;
                this.RaisePropertyChanged("Transitions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool UseClusteredIndex {
            get {
                return this.useClusteredIndexField;
            }
            set {
                this.useClusteredIndexField = value;
                this.RaisePropertyChanged("UseClusteredIndex");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseClusteredIndexSpecified {
            get {
                return this.useClusteredIndexFieldSpecified;
            }
            set {
                this.useClusteredIndexFieldSpecified = value;
                this.RaisePropertyChanged("UseClusteredIndexSpecified");
            }
        }
    }
}
