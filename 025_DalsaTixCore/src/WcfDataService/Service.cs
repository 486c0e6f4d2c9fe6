using System.CodeDom.Compiler;
using System.Diagnostics;

namespace DalsaTix.Core.WcfDataService {
    using System.Runtime.Serialization;
    using System;
    using System.ComponentModel;


    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    [CLSCompliant(false)]
    public class InsightAuthenticationData : InsightObject {
        
        private TooltipFormat[] allTooltipFormatsField;
        
        private ConnectionInformation authenticationConnectionInformationField;
        
        private AuthenticationType authenticationTypeField;
        
        private CalendarObject[] calendarsField;
        
        private System.DateTime concurrentTimeField;
        
        private bool concurrentTimeFieldSpecified;
        
        private int concurrentUsersField;
        
        private bool concurrentUsersFieldSpecified;
        
        private ArrayOfKeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1KeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1[] dataBaseOptionsField;
        
        private DateTimeFormat[] dateTimeFormatsField;
        
        private DistributionOptions distributionOptionsField;
        
        private object[] driverGroupsField;
        
        private EMailNotificationsSettings eMailSettingsField;
        
        private Filter[] filtersField;
        
        private Format[] formatsField;
        
        private GeoDatabaseObject geoDatabaseObjectField;
        
        private InsightUser[] insightUsersField;
        
        private LogSettingsInfo logSettingsInfoField;
        
        private MapAggregation[] mapAggregationsField;
        
        private MappingRules mappingRulesField;
        
        private int namedUsersField;
        
        private bool namedUsersFieldSpecified;
        
        private NodeOptimizationPlan nodeOptimizationPlanField;
        
        private int nodeServiceDefaultPortField;
        
        private bool nodeServiceDefaultPortFieldSpecified;
        
        private NodeObject[] nodesField;
        
        private NodeObjectPlan[] objectPlansField;
        
        private ProjectDefinition[] projectsField;
        
        private Role[] rolesField;
        
        private Connection[] sharedConnectionsField;
        
        private DashboardTheme[] themesField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public TooltipFormat[] AllTooltipFormats {
            get {
                return this.allTooltipFormatsField;
            }
            set {
                this.allTooltipFormatsField = value;
                this.RaisePropertyChanged("AllTooltipFormats");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public ConnectionInformation AuthenticationConnectionInformation {
            get {
                return this.authenticationConnectionInformationField;
            }
            set {
                this.authenticationConnectionInformationField = value;
                this.RaisePropertyChanged("AuthenticationConnectionInformation");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public AuthenticationType AuthenticationType {
            get {
                return this.authenticationTypeField;
            }
            set {
                this.authenticationTypeField = value;
                this.RaisePropertyChanged("AuthenticationType");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=3, IsNullable=true)]
        public CalendarObject[] Calendars {
            get {
                return this.calendarsField;
            }
            set {
                this.calendarsField = value;
                this.RaisePropertyChanged("Calendars");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public System.DateTime ConcurrentTime {
            get {
                return this.concurrentTimeField;
            }
            set {
                this.concurrentTimeField = value;
                this.RaisePropertyChanged("ConcurrentTime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConcurrentTimeSpecified {
            get {
                return this.concurrentTimeFieldSpecified;
            }
            set {
                this.concurrentTimeFieldSpecified = value;
                this.RaisePropertyChanged("ConcurrentTimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int ConcurrentUsers {
            get {
                return this.concurrentUsersField;
            }
            set {
                this.concurrentUsersField = value;
                this.RaisePropertyChanged("ConcurrentUsers");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ConcurrentUsersSpecified {
            get {
                return this.concurrentUsersFieldSpecified;
            }
            set {
                this.concurrentUsersFieldSpecified = value;
                this.RaisePropertyChanged("ConcurrentUsersSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=6, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("KeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public ArrayOfKeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1KeyValueOfstringArrayOfKeyValueOfstringstringty7Ep6D1[] DataBaseOptions {
            get {
                return this.dataBaseOptionsField;
            }
            set {
                this.dataBaseOptionsField = value;
                this.RaisePropertyChanged("DataBaseOptions");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=7, IsNullable=true)]
        public DateTimeFormat[] DateTimeFormats {
            get {
                return this.dateTimeFormatsField;
            }
            set {
                this.dateTimeFormatsField = value;
                this.RaisePropertyChanged("DateTimeFormats");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8, IsNullable=true)]
        public DistributionOptions DistributionOptions {
            get {
                return this.distributionOptionsField;
            }
            set {
                this.distributionOptionsField = value;
                this.RaisePropertyChanged("DistributionOptions");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=9, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public object[] DriverGroups {
            get {
                return this.driverGroupsField;
            }
            set {
                this.driverGroupsField = value;
                this.RaisePropertyChanged("DriverGroups");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10, IsNullable=true)]
        public EMailNotificationsSettings EMailSettings {
            get {
                return this.eMailSettingsField;
            }
            set {
                this.eMailSettingsField = value;
                this.RaisePropertyChanged("EMailSettings");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=11, IsNullable=true)]
        public Filter[] Filters {
            get {
                return this.filtersField;
            }
            set {
                this.filtersField = value;
                this.RaisePropertyChanged("Filters");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=12, IsNullable=true)]
        public Format[] Formats {
            get {
                return this.formatsField;
            }
            set {
                this.formatsField = value;
                this.RaisePropertyChanged("Formats");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13, IsNullable=true)]
        public GeoDatabaseObject GeoDatabaseObject {
            get {
                return this.geoDatabaseObjectField;
            }
            set {
                this.geoDatabaseObjectField = value;
                this.RaisePropertyChanged("GeoDatabaseObject");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=14, IsNullable=true)]
        public InsightUser[] InsightUsers {
            get {
                return this.insightUsersField;
            }
            set {
                this.insightUsersField = value;
                this.RaisePropertyChanged("InsightUsers");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15, IsNullable=true)]
        public LogSettingsInfo LogSettingsInfo {
            get {
                return this.logSettingsInfoField;
            }
            set {
                this.logSettingsInfoField = value;
                this.RaisePropertyChanged("LogSettingsInfo");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=16, IsNullable=true)]
        public MapAggregation[] MapAggregations {
            get {
                return this.mapAggregationsField;
            }
            set {
                this.mapAggregationsField = value;
                this.RaisePropertyChanged("MapAggregations");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17, IsNullable=true)]
        public MappingRules MappingRules {
            get {
                return this.mappingRulesField;
            }
            set {
                this.mappingRulesField = value;
                this.RaisePropertyChanged("MappingRules");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int NamedUsers {
            get {
                return this.namedUsersField;
            }
            set {
                this.namedUsersField = value;
                this.RaisePropertyChanged("NamedUsers");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NamedUsersSpecified {
            get {
                return this.namedUsersFieldSpecified;
            }
            set {
                this.namedUsersFieldSpecified = value;
                this.RaisePropertyChanged("NamedUsersSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19, IsNullable=true)]
        public NodeOptimizationPlan NodeOptimizationPlan {
            get {
                return this.nodeOptimizationPlanField;
            }
            set {
                this.nodeOptimizationPlanField = value;
                this.RaisePropertyChanged("NodeOptimizationPlan");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int NodeServiceDefaultPort {
            get {
                return this.nodeServiceDefaultPortField;
            }
            set {
                this.nodeServiceDefaultPortField = value;
                this.RaisePropertyChanged("NodeServiceDefaultPort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NodeServiceDefaultPortSpecified {
            get {
                return this.nodeServiceDefaultPortFieldSpecified;
            }
            set {
                this.nodeServiceDefaultPortFieldSpecified = value;
                this.RaisePropertyChanged("NodeServiceDefaultPortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=21, IsNullable=true)]
        public NodeObject[] Nodes {
            get {
                return this.nodesField;
            }
            set {
                this.nodesField = value;
                this.RaisePropertyChanged("Nodes");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=22, IsNullable=true)]
        public NodeObjectPlan[] ObjectPlans {
            get {
                return this.objectPlansField;
            }
            set {
                this.objectPlansField = value;
                this.RaisePropertyChanged("ObjectPlans");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=23, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="LoginServiceNS")]
        public ProjectDefinition[] Projects {
            get {
                return this.projectsField;
            }
            set {
                this.projectsField = value;
                this.RaisePropertyChanged("Projects");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=24, IsNullable=true)]
        public Role[] Roles {
            get {
                return this.rolesField;
            }
            set {
                this.rolesField = value;
                this.RaisePropertyChanged("Roles");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=25, IsNullable=true)]
        public Connection[] SharedConnections {
            get {
                return this.sharedConnectionsField;
            }
            set {
                this.sharedConnectionsField = value;
                this.RaisePropertyChanged("SharedConnections");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=26, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.StylesAndThem" +
            "es")]
        public DashboardTheme[] Themes {
            get {
                return this.themesField;
            }
            set {
                this.themesField = value;
                this.RaisePropertyChanged("Themes");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class CalendarObject : InsightObject {
        
        private CalendarException[] exceptionsField;
        
        private CalendarSchedule mainScheduleField;
        
        private CalendarSchedule[] tempSchedulesField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0, IsNullable=true)]
        public CalendarException[] Exceptions {
            get {
                return this.exceptionsField;
            }
            set {
                this.exceptionsField = value;
                this.RaisePropertyChanged("Exceptions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public CalendarSchedule MainSchedule {
            get {
                return this.mainScheduleField;
            }
            set {
                this.mainScheduleField = value;
                this.RaisePropertyChanged("MainSchedule");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=2, IsNullable=true)]
        public CalendarSchedule[] TempSchedules {
            get {
                return this.tempSchedulesField;
            }
            set {
                this.tempSchedulesField = value;
                this.RaisePropertyChanged("TempSchedules");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class InsightUser : InsightObject {
        
        private bool canChangePasswordField;
        
        private bool canChangePasswordFieldSpecified;
        
        private string eMailField;
        
        private bool isAdminField;
        
        private bool isAdminFieldSpecified;
        
        private System.DateTime lastChangeTimeField;
        
        private bool lastChangeTimeFieldSpecified;
        
        private string loginField;
        
        private string p1Field;
        
        private string p2Field;
        
        private string p3Field;
        
        private string p4Field;
        
        private string p5Field;
        
        private string passwordField;
        
        private EPasswordChangeFrequency passwordChangeFrequencyField;
        
        private bool passwordChangeFrequencyFieldSpecified;
        
        private string[] userRolesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool CanChangePassword {
            get {
                return this.canChangePasswordField;
            }
            set {
                this.canChangePasswordField = value;
                this.RaisePropertyChanged("CanChangePassword");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanChangePasswordSpecified {
            get {
                return this.canChangePasswordFieldSpecified;
            }
            set {
                this.canChangePasswordFieldSpecified = value;
                this.RaisePropertyChanged("CanChangePasswordSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1, IsNullable=true)]
        public string EMail {
            get {
                return this.eMailField;
            }
            set {
                this.eMailField = value;
                this.RaisePropertyChanged("EMail");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool IsAdmin {
            get {
                return this.isAdminField;
            }
            set {
                this.isAdminField = value;
                this.RaisePropertyChanged("IsAdmin");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsAdminSpecified {
            get {
                return this.isAdminFieldSpecified;
            }
            set {
                this.isAdminFieldSpecified = value;
                this.RaisePropertyChanged("IsAdminSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public System.DateTime LastChangeTime {
            get {
                return this.lastChangeTimeField;
            }
            set {
                this.lastChangeTimeField = value;
                this.RaisePropertyChanged("LastChangeTime");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LastChangeTimeSpecified {
            get {
                return this.lastChangeTimeFieldSpecified;
            }
            set {
                this.lastChangeTimeFieldSpecified = value;
                this.RaisePropertyChanged("LastChangeTimeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4, IsNullable=true)]
        public string Login {
            get {
                return this.loginField;
            }
            set {
                this.loginField = value;
                this.RaisePropertyChanged("Login");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5, IsNullable=true)]
        public string P1 {
            get {
                return this.p1Field;
            }
            set {
                this.p1Field = value;
                this.RaisePropertyChanged("P1");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6, IsNullable=true)]
        public string P2 {
            get {
                return this.p2Field;
            }
            set {
                this.p2Field = value;
                this.RaisePropertyChanged("P2");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7, IsNullable=true)]
        public string P3 {
            get {
                return this.p3Field;
            }
            set {
                this.p3Field = value;
                this.RaisePropertyChanged("P3");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8, IsNullable=true)]
        public string P4 {
            get {
                return this.p4Field;
            }
            set {
                this.p4Field = value;
                this.RaisePropertyChanged("P4");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9, IsNullable=true)]
        public string P5 {
            get {
                return this.p5Field;
            }
            set {
                this.p5Field = value;
                this.RaisePropertyChanged("P5");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10, IsNullable=true)]
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
                this.RaisePropertyChanged("Password");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public EPasswordChangeFrequency PasswordChangeFrequency {
            get {
                return this.passwordChangeFrequencyField;
            }
            set {
                this.passwordChangeFrequencyField = value;
                this.RaisePropertyChanged("PasswordChangeFrequency");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PasswordChangeFrequencySpecified {
            get {
                return this.passwordChangeFrequencyFieldSpecified;
            }
            set {
                this.passwordChangeFrequencyFieldSpecified = value;
                this.RaisePropertyChanged("PasswordChangeFrequencySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=12, IsNullable=true)]
        [System.Xml.Serialization.XmlArrayItemAttribute("guid", Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays", IsNullable=false)]
        public string[] UserRoles {
            get {
                return this.userRolesField;
            }
            set {
                this.userRolesField = value;
                this.RaisePropertyChanged("UserRoles");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class MapAggregation : InsightObject {
        
        private bool isActiveField;
        
        private bool isActiveFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool IsActive {
            get {
                return this.isActiveField;
            }
            set {
                this.isActiveField = value;
                this.RaisePropertyChanged("IsActive");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsActiveSpecified {
            get {
                return this.isActiveFieldSpecified;
            }
            set {
                this.isActiveFieldSpecified = value;
                this.RaisePropertyChanged("IsActiveSpecified");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class MappingRules : InsightObject {
        
        private bool denyUndefinedUsersField;
        
        private bool denyUndefinedUsersFieldSpecified;
        
        private MappingRule[] rulesField;
        
        private bool useEmailAsUserNameField;
        
        private bool useEmailAsUserNameFieldSpecified;
        
        private bool useUserNameAsUserIdField;
        
        private bool useUserNameAsUserIdFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool DenyUndefinedUsers {
            get {
                return this.denyUndefinedUsersField;
            }
            set {
                this.denyUndefinedUsersField = value;
                this.RaisePropertyChanged("DenyUndefinedUsers");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DenyUndefinedUsersSpecified {
            get {
                return this.denyUndefinedUsersFieldSpecified;
            }
            set {
                this.denyUndefinedUsersFieldSpecified = value;
                this.RaisePropertyChanged("DenyUndefinedUsersSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1, IsNullable=true)]
        public MappingRule[] Rules {
            get {
                return this.rulesField;
            }
            set {
                this.rulesField = value;
                this.RaisePropertyChanged("Rules");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool UseEmailAsUserName {
            get {
                return this.useEmailAsUserNameField;
            }
            set {
                this.useEmailAsUserNameField = value;
                this.RaisePropertyChanged("UseEmailAsUserName");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseEmailAsUserNameSpecified {
            get {
                return this.useEmailAsUserNameFieldSpecified;
            }
            set {
                this.useEmailAsUserNameFieldSpecified = value;
                this.RaisePropertyChanged("UseEmailAsUserNameSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool UseUserNameAsUserId {
            get {
                return this.useUserNameAsUserIdField;
            }
            set {
                this.useUserNameAsUserIdField = value;
                this.RaisePropertyChanged("UseUserNameAsUserId");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseUserNameAsUserIdSpecified {
            get {
                return this.useUserNameAsUserIdFieldSpecified;
            }
            set {
                this.useUserNameAsUserIdFieldSpecified = value;
                this.RaisePropertyChanged("UseUserNameAsUserIdSpecified");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class MappingRule : InsightObject {
        
        private string keyField;
        
        private string sourceIdField;
        
        private string valueField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public string Key {
            get {
                return this.keyField;
            }
            set {
                this.keyField = value;
                this.RaisePropertyChanged("Key");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string SourceId {
            get {
                return this.sourceIdField;
            }
            set {
                this.sourceIdField = value;
                this.RaisePropertyChanged("SourceId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
    }

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
    public class NodeObject : InsightObject {
        
        private string descriptionField;
        
        private bool disableField;
        
        private bool disableFieldSpecified;
        
        private string hostField;
        
        private System.Nullable<int> portField;
        
        private bool portFieldSpecified;
        
        private bool useDefaultPortField;
        
        private bool useDefaultPortFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0, IsNullable=true)]
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
                this.RaisePropertyChanged("Description");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool Disable {
            get {
                return this.disableField;
            }
            set {
                this.disableField = value;
                this.RaisePropertyChanged("Disable");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisableSpecified {
            get {
                return this.disableFieldSpecified;
            }
            set {
                this.disableFieldSpecified = value;
                this.RaisePropertyChanged("DisableSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2, IsNullable=true)]
        public string Host {
            get {
                return this.hostField;
            }
            set {
                this.hostField = value;
                this.RaisePropertyChanged("Host");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3, IsNullable=true)]
        public System.Nullable<int> Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
                this.RaisePropertyChanged("Port");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PortSpecified {
            get {
                return this.portFieldSpecified;
            }
            set {
                this.portFieldSpecified = value;
                this.RaisePropertyChanged("PortSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool UseDefaultPort {
            get {
                return this.useDefaultPortField;
            }
            set {
                this.useDefaultPortField = value;
                this.RaisePropertyChanged("UseDefaultPort");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseDefaultPortSpecified {
            get {
                return this.useDefaultPortFieldSpecified;
            }
            set {
                this.useDefaultPortFieldSpecified = value;
                this.RaisePropertyChanged("UseDefaultPortSpecified");
            }
        }
    }
}
