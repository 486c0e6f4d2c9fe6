using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService
{
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [XmlInclude(typeof(MetricDimensionItem))]
    public class DimensionItem : INotifyPropertyChanged
    {
        private bool categoryFieldField;

        private bool categoryFieldFieldSpecified;

        private string dBNameField;

        private bool displayFieldField;

        private bool displayFieldFieldSpecified;

        private string displayNameField;

        private InsightObjectReferenceOfFilterVV0nBBdb filterField;

        private string idField;

        private bool indexFieldField;

        private bool indexFieldFieldSpecified;

        private bool isEditableField;

        private bool isEditableFieldSpecified;

        private bool keyFieldField;

        private bool keyFieldFieldSpecified;

        private int lengthField;

        private bool lengthFieldSpecified;

        private bool overwriteFieldField;

        private bool overwriteFieldFieldSpecified;

        private DimensionPurpose purposeField;

        private bool purposeFieldSpecified;

        private InsightObjectReferenceOfFormatVV0nBBdb resultFormatField;

        private DocumentReferenceOfTranslationTablewqKHTvmF translationTableField;

        private ETypeKind typeField;

        private bool typeFieldSpecified;

        private bool uRLFieldField;

        private bool uRLFieldFieldSpecified;

        [XmlElement(Order=0)]
        public bool CategoryField
        {
            get
            {
                return this.categoryFieldField;
            }
            set
            {
                this.categoryFieldField = value;
                this.RaisePropertyChanged("CategoryField");
            }
        }

        [XmlIgnore()]
        public bool CategoryFieldSpecified
        {
            get
            {
                return this.categoryFieldFieldSpecified;
            }
            set
            {
                this.categoryFieldFieldSpecified = value;
                this.RaisePropertyChanged("CategoryFieldSpecified");
            }
        }

        [XmlElement(IsNullable=true, Order=1)]
        public string DBName
        {
            get
            {
                return this.dBNameField;
            }
            set
            {
                this.dBNameField = value;
                this.RaisePropertyChanged("DBName");
            }
        }

        [XmlElement(Order=2)]
        public bool DisplayField
        {
            get
            {
                return this.displayFieldField;
            }
            set
            {
                this.displayFieldField = value;
                this.RaisePropertyChanged("DisplayField");
            }
        }

        [XmlIgnore()]
        public bool DisplayFieldSpecified
        {
            get
            {
                return this.displayFieldFieldSpecified;
            }
            set
            {
                this.displayFieldFieldSpecified = value;
                this.RaisePropertyChanged("DisplayFieldSpecified");
            }
        }

        [XmlElement(IsNullable=true, Order=3)]
        public string DisplayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
                this.RaisePropertyChanged("DisplayName");
            }
        }

        [XmlElement(IsNullable=true, Order=4)]
        public InsightObjectReferenceOfFilterVV0nBBdb Filter
        {
            get
            {
                return this.filterField;
            }
            set
            {
                this.filterField = value;
                this.RaisePropertyChanged("Filter");
            }
        }

        [XmlElement(IsNullable=true, Order=5)]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }

        [XmlElement(Order=6)]
        public bool IndexField
        {
            get
            {
                return this.indexFieldField;
            }
            set
            {
                this.indexFieldField = value;
                this.RaisePropertyChanged("IndexField");
            }
        }

        [XmlIgnore()]
        public bool IndexFieldSpecified
        {
            get
            {
                return this.indexFieldFieldSpecified;
            }
            set
            {
                this.indexFieldFieldSpecified = value;
                this.RaisePropertyChanged("IndexFieldSpecified");
            }
        }

        [XmlElement(Order=7)]
        public bool IsEditable
        {
            get
            {
                return this.isEditableField;
            }
            set
            {
                this.isEditableField = value;
                this.RaisePropertyChanged("IsEditable");
            }
        }

        [XmlIgnore()]
        public bool IsEditableSpecified
        {
            get
            {
                return this.isEditableFieldSpecified;
            }
            set
            {
                this.isEditableFieldSpecified = value;
                this.RaisePropertyChanged("IsEditableSpecified");
            }
        }

        [XmlElement(Order=8)]
        public bool KeyField
        {
            get
            {
                return this.keyFieldField;
            }
            set
            {
                this.keyFieldField = value;
                this.RaisePropertyChanged("KeyField");
            }
        }

        [XmlIgnore()]
        public bool KeyFieldSpecified
        {
            get
            {
                return this.keyFieldFieldSpecified;
            }
            set
            {
                this.keyFieldFieldSpecified = value;
                this.RaisePropertyChanged("KeyFieldSpecified");
            }
        }

        [XmlElement(Order=9)]
        public int Length
        {
            get
            {
                return this.lengthField;
            }
            set
            {
                this.lengthField = value;
                this.RaisePropertyChanged("Length");
            }
        }

        [XmlIgnore()]
        public bool LengthSpecified
        {
            get
            {
                return this.lengthFieldSpecified;
            }
            set
            {
                this.lengthFieldSpecified = value;
                this.RaisePropertyChanged("LengthSpecified");
            }
        }

        [XmlElement(Order=10)]
        public bool OverwriteField
        {
            get
            {
                return this.overwriteFieldField;
            }
            set
            {
                this.overwriteFieldField = value;
                this.RaisePropertyChanged("OverwriteField");
            }
        }

        [XmlIgnore()]
        public bool OverwriteFieldSpecified
        {
            get
            {
                return this.overwriteFieldFieldSpecified;
            }
            set
            {
                this.overwriteFieldFieldSpecified = value;
                this.RaisePropertyChanged("OverwriteFieldSpecified");
            }
        }

        [XmlElement(Order=11)]
        public DimensionPurpose Purpose
        {
            get
            {
                return this.purposeField;
            }
            set
            {
                this.purposeField = value;
                this.RaisePropertyChanged("Purpose");
            }
        }

        [XmlIgnore()]
        public bool PurposeSpecified
        {
            get
            {
                return this.purposeFieldSpecified;
            }
            set
            {
                this.purposeFieldSpecified = value;
                this.RaisePropertyChanged("PurposeSpecified");
            }
        }

        [XmlElement(IsNullable=true, Order=12)]
        public InsightObjectReferenceOfFormatVV0nBBdb ResultFormat
        {
            get
            {
                return this.resultFormatField;
            }
            set
            {
                this.resultFormatField = value;
                this.RaisePropertyChanged("ResultFormat");
            }
        }

        [XmlElement(IsNullable=true, Order=13)]
        public DocumentReferenceOfTranslationTablewqKHTvmF TranslationTable
        {
            get
            {
                return this.translationTableField;
            }
            set
            {
                this.translationTableField = value;
                this.RaisePropertyChanged("TranslationTable");
            }
        }

        [XmlElement(Order=14)]
        public ETypeKind Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
                this.RaisePropertyChanged("Type");
            }
        }

        [XmlIgnore()]
        public bool TypeSpecified
        {
            get
            {
                return this.typeFieldSpecified;
            }
            set
            {
                this.typeFieldSpecified = value;
                this.RaisePropertyChanged("TypeSpecified");
            }
        }

        [XmlElement(Order=15)]
        public bool URLField
        {
            get
            {
                return this.uRLFieldField;
            }
            set
            {
                this.uRLFieldField = value;
                this.RaisePropertyChanged("URLField");
            }
        }

        [XmlIgnore()]
        public bool URLFieldSpecified
        {
            get
            {
                return this.uRLFieldFieldSpecified;
            }
            set
            {
                this.uRLFieldFieldSpecified = value;
                this.RaisePropertyChanged("URLFieldSpecified");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    public class InsightObjectReferenceOfFilterVV0nBBdb : DocumentReferenceBase
    {
        private Filter document1Field;
        
        [XmlElement("Document", IsNullable=true, Order=0)]
        public Filter Document1
        {
            get
            {
                return this.document1Field;
            }
            set
            {
                this.document1Field = value;
                this.RaisePropertyChanged("Document1");
            }
        }
    }

    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class Filter : InsightObject
    {
        
        private string queryField;
        
        private string sourceIdField;
        
        [XmlElement(IsNullable=true, Order=0)]
        public string Query
        {
            get
            {
                return this.queryField;
            }
            set
            {
                this.queryField = value;
                this.RaisePropertyChanged("Query");
            }
        }
        
        [XmlElement(Order=1)]
        public string SourceId
        {
            get
            {
                return this.sourceIdField;
            }
            set
            {
                this.sourceIdField = value;
                this.RaisePropertyChanged("SourceId");
            }
        }
    }
    
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    [XmlInclude(typeof(NodeOptimizationPlan))]
    [XmlInclude(typeof(DateTimeNamedFormat))]
    [XmlInclude(typeof(DateTimeFormat))]
    [XmlInclude(typeof(TooltipFormat))]
    [XmlInclude(typeof(Role))]
    [XmlInclude(typeof(BookmarkDocument))]
    [XmlInclude(typeof(InsightUser))]
    [XmlInclude(typeof(CalendarObject))]
    [XmlInclude(typeof(GlobalDriverGroup))]
    [XmlInclude(typeof(MappingRules))]
    [XmlInclude(typeof(MappingRule))]
    [XmlInclude(typeof(Condition))]
    [XmlInclude(typeof(NodeObjectPlan))]
    [XmlInclude(typeof(Connection))]
    [XmlInclude(typeof(NodeObject))]
    [XmlInclude(typeof(GeoDatabaseObject))]
    [XmlInclude(typeof(PaletteStyle))]
    [XmlInclude(typeof(TextStyle))]
    [XmlInclude(typeof(BorderStyle))]
    [XmlInclude(typeof(BaseStyle))]
    [XmlInclude(typeof(DashboardTheme))]
    [XmlInclude(typeof(AlertOwnerServiceRecord))]
    [XmlInclude(typeof(EscalationAlertMessage))]
    [XmlInclude(typeof(GroupAlertMessage))]
    [XmlInclude(typeof(ProcessAlertMessage))]
    [XmlInclude(typeof(DashboardSettings))]
    [XmlInclude(typeof(InsightSettings))]
    [XmlInclude(typeof(MetricAlertMessage))]
    [XmlInclude(typeof(LogSettingsInfo))]
    [XmlInclude(typeof(RecordAlertMessage))]
    [XmlInclude(typeof(CriticalAlertMessage))]
    [XmlInclude(typeof(RoleUsers))]
    [XmlInclude(typeof(GroupProcessAlertMessage))]
    [XmlInclude(typeof(AlertMessageWithFields))]
    [XmlInclude(typeof(NotResolvedAlertMessage))]
    [XmlInclude(typeof(MarkerDocument))]
    [XmlInclude(typeof(DistributionOptions))]
    [XmlInclude(typeof(BaseAlertMessage))]
    [XmlInclude(typeof(AuthenticationType))]
    [XmlInclude(typeof(InsightAuthenticationData))]
    [XmlInclude(typeof(Format))]
    [XmlInclude(typeof(DashboardSnapshot))]
    [XmlInclude(typeof(Filter))]
    [XmlInclude(typeof(EMailNotificationsSettings))]
    [XmlInclude(typeof(ProjectDefinition))]
    [XmlInclude(typeof(MapAggregation))]
    public class InsightObject : INotifyPropertyChanged
    {
        
        private string idField;
        
        private string nameField;
        
        private string ownerIdField;
        
        private string ownerNameField;
        
        private string parentIdField;
        
        private EInsightObjectVisibility visibilityField;
        
        private bool visibilityFieldSpecified;
        
        private string[] visibleForRolesField;
        
        [XmlElement(Order=0)]
        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
                this.RaisePropertyChanged("Id");
            }
        }
        
        [XmlElement(IsNullable=true, Order=1)]
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }
        
        [XmlElement(IsNullable=true, Order=2)]
        public string OwnerId
        {
            get
            {
                return this.ownerIdField;
            }
            set
            {
                this.ownerIdField = value;
                this.RaisePropertyChanged("OwnerId");
            }
        }
        
        [XmlElement(IsNullable=true, Order=3)]
        public string OwnerName
        {
            get
            {
                return this.ownerNameField;
            }
            set
            {
                this.ownerNameField = value;
                this.RaisePropertyChanged("OwnerName");
            }
        }
        
        [XmlElement(Order=4)]
        public string ParentId
        {
            get
            {
                return this.parentIdField;
            }
            set
            {
                this.parentIdField = value;
                this.RaisePropertyChanged("ParentId");
            }
        }
        
        [XmlElement(Order=5)]
        public EInsightObjectVisibility Visibility
        {
            get
            {
                return this.visibilityField;
            }
            set
            {
                this.visibilityField = value;
                this.RaisePropertyChanged("Visibility");
            }
        }
        
        [XmlIgnore()]
        public bool VisibilitySpecified
        {
            get
            {
                return this.visibilityFieldSpecified;
            }
            set
            {
                this.visibilityFieldSpecified = value;
                this.RaisePropertyChanged("VisibilitySpecified");
            }
        }
        
        [XmlArray(IsNullable=true, Order=6)]
        [XmlArrayItem("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] VisibleForRoles
        {
            get
            {
                return this.visibleForRolesField;
            }
            set
            {
                this.visibleForRolesField = value;
                this.RaisePropertyChanged("VisibleForRoles");
            }
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AlertMessages")]
    public class NotResolvedAlertMessage : InsightObject
    {
        
        private BaseAlertMessage alertMessageField;
        
        [XmlElement(IsNullable=true, Order=0)]
        public BaseAlertMessage AlertMessage
        {
            get
            {
                return this.alertMessageField;
            }
            set
            {
                this.alertMessageField = value;
                this.RaisePropertyChanged("AlertMessage");
            }
        }
    }

    

    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AlertMessages")]
    [XmlInclude(typeof(MetricAlertMessage))]
    [XmlInclude(typeof(ProcessAlertMessage))]
    [XmlInclude(typeof(AlertMessageWithFields))]
    [XmlInclude(typeof(RecordAlertMessage))]
    public class BaseAlertMessage : InsightObject
    {
        
        private string alertIdField;
        
        private string[] deliverToRolesField;
        
        private string descriptionField;
        
        private EMailSettings eMailSettingsField;
        
        private string[] escalationEmailsField;
        
        private string[] escalationRolesField;
        
        private string escalationServiceField;
        
        private System.Nullable<System.DateTime> escalationTimeField;
        
        private bool escalationTimeFieldSpecified;
        
        private string historyAndCommentsField;
        
        private System.DateTime momentField;
        
        private bool momentFieldSpecified;
        
        private string projectIdField;
        
        private System.Nullable<System.DateTime> resolvedTimeField;
        
        private bool resolvedTimeFieldSpecified;
        
        private string resolvedUserField;

        private bool sendRecordDataField;
        
        private bool sendRecordDataFieldSpecified;
        
        private EAlertSeverityType severityField;
        
        private bool severityFieldSpecified;
        
        private EAlertStatus stateField;
        
        private bool stateFieldSpecified;
        
        [XmlElement(Order=0)]
        public string AlertId
        {
            get
            {
                return this.alertIdField;
            }
            set
            {
                this.alertIdField = value;
                this.RaisePropertyChanged("AlertId");
            }
        }
        
        [XmlArray(IsNullable=true, Order=1)]
        [XmlArrayItem("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] DeliverToRoles
        {
            get
            {
                return this.deliverToRolesField;
            }
            set
            {
                this.deliverToRolesField = value;
                this.RaisePropertyChanged("DeliverToRoles");
            }
        }
        
        [XmlElement(IsNullable=true, Order=2)]
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
                this.RaisePropertyChanged("Description");
            }
        }
        
        [XmlElement(IsNullable=true, Order=3)]
        public EMailSettings EMailSettings
        {
            get
            {
                return this.eMailSettingsField;
            }
            set
            {
                this.eMailSettingsField = value;
                this.RaisePropertyChanged("EMailSettings");
            }
        }
        
        [XmlArray(IsNullable=true, Order=4)]
        [XmlArrayItem(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] EscalationEmails
        {
            get
            {
                return this.escalationEmailsField;
            }
            set
            {
                this.escalationEmailsField = value;
                this.RaisePropertyChanged("EscalationEmails");
            }
        }
        
        [XmlArray(IsNullable=true, Order=5)]
        [XmlArrayItem("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] EscalationRoles
        {
            get
            {
                return this.escalationRolesField;
            }
            set
            {
                this.escalationRolesField = value;
                this.RaisePropertyChanged("EscalationRoles");
            }
        }
        
        [XmlElement(IsNullable=true, Order=6)]
        public string EscalationService
        {
            get
            {
                return this.escalationServiceField;
            }
            set
            {
                this.escalationServiceField = value;
                this.RaisePropertyChanged("EscalationService");
            }
        }
        
        [XmlElement(IsNullable=true, Order=7)]
        public System.Nullable<System.DateTime> EscalationTime
        {
            get
            {
                return this.escalationTimeField;
            }
            set
            {
                this.escalationTimeField = value;
                this.RaisePropertyChanged("EscalationTime");
            }
        }
        
        [XmlIgnore()]
        public bool EscalationTimeSpecified
        {
            get
            {
                return this.escalationTimeFieldSpecified;
            }
            set
            {
                this.escalationTimeFieldSpecified = value;
                this.RaisePropertyChanged("EscalationTimeSpecified");
            }
        }
        
        [XmlElement(IsNullable=true, Order=8)]
        public string HistoryAndComments
        {
            get
            {
                return this.historyAndCommentsField;
            }
            set
            {
                this.historyAndCommentsField = value;
                this.RaisePropertyChanged("HistoryAndComments");
            }
        }
        
        [XmlElement(Order=9)]
        public System.DateTime Moment
        {
            get
            {
                return this.momentField;
            }
            set
            {
                this.momentField = value;
                this.RaisePropertyChanged("Moment");
            }
        }
        
        [XmlIgnore()]
        public bool MomentSpecified
        {
            get
            {
                return this.momentFieldSpecified;
            }
            set
            {
                this.momentFieldSpecified = value;
                this.RaisePropertyChanged("MomentSpecified");
            }
        }
        
        [XmlElement(Order=10)]
        public string ProjectId
        {
            get
            {
                return this.projectIdField;
            }
            set
            {
                this.projectIdField = value;
                this.RaisePropertyChanged("ProjectId");
            }
        }
        
        [XmlElement(IsNullable=true, Order=11)]
        public System.Nullable<System.DateTime> ResolvedTime
        {
            get
            {
                return this.resolvedTimeField;
            }
            set
            {
                this.resolvedTimeField = value;
                this.RaisePropertyChanged("ResolvedTime");
            }
        }
        
        [XmlIgnore()]
        public bool ResolvedTimeSpecified
        {
            get
            {
                return this.resolvedTimeFieldSpecified;
            }
            set
            {
                this.resolvedTimeFieldSpecified = value;
                this.RaisePropertyChanged("ResolvedTimeSpecified");
            }
        }
        
        [XmlElement(IsNullable=true, Order=12)]
        public string ResolvedUser
        {
            get
            {
                return this.resolvedUserField;
            }
            set
            {
                this.resolvedUserField = value;
                this.RaisePropertyChanged("ResolvedUser");
            }
        }

        [XmlElement(Order=13)]
        public bool SendRecordData
        {
            get
            {
                return this.sendRecordDataField;
            }
            set
            {
                this.sendRecordDataField = value;
                this.RaisePropertyChanged("SendRecordData");
            }
        }
        
        [XmlIgnore()]
        public bool SendRecordDataSpecified
        {
            get
            {
                return this.sendRecordDataFieldSpecified;
            }
            set
            {
                this.sendRecordDataFieldSpecified = value;
                this.RaisePropertyChanged("SendRecordDataSpecified");
            }
        }
        
        [XmlElement(Order=14)]
        public EAlertSeverityType Severity
        {
            get
            {
                return this.severityField;
            }
            set
            {
                this.severityField = value;
                this.RaisePropertyChanged("Severity");
            }
        }
        
        [XmlIgnore()]
        public bool SeveritySpecified
        {
            get
            {
                return this.severityFieldSpecified;
            }
            set
            {
                this.severityFieldSpecified = value;
                this.RaisePropertyChanged("SeveritySpecified");
            }
        }
        
        [XmlElement(Order=15)]
        public EAlertStatus State
        {
            get
            {
                return this.stateField;
            }
            set
            {
                this.stateField = value;
                this.RaisePropertyChanged("State");
            }
        }
        
        [XmlIgnore()]
        public bool StateSpecified
        {
            get
            {
                return this.stateFieldSpecified;
            }
            set
            {
                this.stateFieldSpecified = value;
                this.RaisePropertyChanged("StateSpecified");
            }
        }
    }
    
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AlertMessages")]
    public class MetricAlertMessage : BaseAlertMessage
    {
        
        private string baseValueField;
        
        private AlertMessageField dimensionField;
        
        private System.DateTime intervalEndTimeField;
        
        private bool intervalEndTimeFieldSpecified;
        
        private System.DateTime intervalStartTimeField;
        
        private bool intervalStartTimeFieldSpecified;
        
        private bool isTotalField;
        
        private bool isTotalFieldSpecified;
        
        private string marginValueField;
        
        private string metricNameField;
        
        private EFilterType operatorField;
        
        private bool operatorFieldSpecified;
        
        [XmlElement(IsNullable=true, Order=0)]
        public string BaseValue
        {
            get
            {
                return this.baseValueField;
            }
            set
            {
                this.baseValueField = value;
                this.RaisePropertyChanged("BaseValue");
            }
        }
        
        [XmlElement(IsNullable=true, Order=1)]
        public AlertMessageField Dimension
        {
            get
            {
                return this.dimensionField;
            }
            set
            {
                this.dimensionField = value;
                this.RaisePropertyChanged("Dimension");
            }
        }
        
        [XmlElement(Order=2)]
        public System.DateTime IntervalEndTime
        {
            get
            {
                return this.intervalEndTimeField;
            }
            set
            {
                this.intervalEndTimeField = value;
                this.RaisePropertyChanged("IntervalEndTime");
            }
        }
        
        [XmlIgnore()]
        public bool IntervalEndTimeSpecified
        {
            get
            {
                return this.intervalEndTimeFieldSpecified;
            }
            set
            {
                this.intervalEndTimeFieldSpecified = value;
                this.RaisePropertyChanged("IntervalEndTimeSpecified");
            }
        }
        
        [XmlElement(Order=3)]
        public System.DateTime IntervalStartTime
        {
            get
            {
                return this.intervalStartTimeField;
            }
            set
            {
                this.intervalStartTimeField = value;
                this.RaisePropertyChanged("IntervalStartTime");
            }
        }
        
        [XmlIgnore()]
        public bool IntervalStartTimeSpecified
        {
            get
            {
                return this.intervalStartTimeFieldSpecified;
            }
            set
            {
                this.intervalStartTimeFieldSpecified = value;
                this.RaisePropertyChanged("IntervalStartTimeSpecified");
            }
        }
        
        [XmlElement(Order=4)]
        public bool IsTotal
        {
            get
            {
                return this.isTotalField;
            }
            set
            {
                this.isTotalField = value;
                this.RaisePropertyChanged("IsTotal");
            }
        }
        
        [XmlIgnore()]
        public bool IsTotalSpecified
        {
            get
            {
                return this.isTotalFieldSpecified;
            }
            set
            {
                this.isTotalFieldSpecified = value;
                this.RaisePropertyChanged("IsTotalSpecified");
            }
        }
        
        [XmlElement(IsNullable=true, Order=5)]
        public string MarginValue
        {
            get
            {
                return this.marginValueField;
            }
            set
            {
                this.marginValueField = value;
                this.RaisePropertyChanged("MarginValue");
            }
        }
        
        [XmlElement(IsNullable=true, Order=6)]
        public string MetricName
        {
            get
            {
                return this.metricNameField;
            }
            set
            {
                this.metricNameField = value;
                this.RaisePropertyChanged("MetricName");
            }
        }
        
        [XmlElement(Order=7)]
        public EFilterType Operator
        {
            get
            {
                return this.operatorField;
            }
            set
            {
                this.operatorField = value;
                this.RaisePropertyChanged("Operator");
            }
        }
        
        [XmlIgnore()]
        public bool OperatorSpecified
        {
            get
            {
                return this.operatorFieldSpecified;
            }
            set
            {
                this.operatorFieldSpecified = value;
                this.RaisePropertyChanged("OperatorSpecified");
            }
        }
    }
    
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AlertMessages")]
    [XmlInclude(typeof(ProcessAlertMessage))]
    [XmlInclude(typeof(RecordAlertMessage))]
    public class AlertMessageWithFields : BaseAlertMessage
    {
        
        private AlertMessageField[] fieldsField;
        
        [XmlArray(IsNullable=true, Order=0)]
        public AlertMessageField[] Fields
        {
            get
            {
                return this.fieldsField;
            }
            set
            {
                this.fieldsField = value;
                this.RaisePropertyChanged("Fields");
            }
        }
    }

    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AlertMessages")]
    public class ProcessAlertMessage : AlertMessageWithFields
    {
        
        private string processIdField;
        
        private string processInstanceIdField;
        
        [XmlElement(Order=0)]
        public string ProcessId
        {
            get
            {
                return this.processIdField;
            }
            set
            {
                this.processIdField = value;
                this.RaisePropertyChanged("ProcessId");
            }
        }
        
        [XmlElement(Order=1)]
        public string ProcessInstanceId
        {
            get
            {
                return this.processInstanceIdField;
            }
            set
            {
                this.processInstanceIdField = value;
                this.RaisePropertyChanged("ProcessInstanceId");
            }
        }
    }
}
