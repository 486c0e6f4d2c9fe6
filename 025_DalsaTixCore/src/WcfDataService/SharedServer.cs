#pragma warning disable 1591

namespace DalsaTix.Core.WcfDataService {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Xml.Schema;
    using System.Xml;
    

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    public class DataCacheAccelerator : DocumentBase {
        
        private ECreateLifecycle createLifecycleField;
        
        private bool createLifecycleFieldSpecified;
        
        private EExpireLifecycle expireLifecycleField;
        
        private bool expireLifecycleFieldSpecified;
        
        private string[] keyNamesField;
        
        private BaseStatement qualifierStatementField;

        private AcceleratorQueryMap queriesField;
        
        private TableGroupKey tableGroupKeyField;

        private EUpdateLifecycle updateLifecycleField;
        
        private bool updateLifecycleFieldSpecified;

        private UsedInEventInfo[] usedInEventsField;

        private string[] valueNamesField;
        
        /// <remarks/>
        [XmlElementAttribute(Order=0)]
        public ECreateLifecycle CreateLifecycle {
            get {
                return this.createLifecycleField;
            }
            set {
                this.createLifecycleField = value;
                this.RaisePropertyChanged("CreateLifecycle");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool CreateLifecycleSpecified {
            get {
                return this.createLifecycleFieldSpecified;
            }
            set {
                this.createLifecycleFieldSpecified = value;
                this.RaisePropertyChanged("CreateLifecycleSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=1)]
        public EExpireLifecycle ExpireLifecycle {
            get {
                return this.expireLifecycleField;
            }
            set {
                this.expireLifecycleField = value;
                this.RaisePropertyChanged("ExpireLifecycle");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool ExpireLifecycleSpecified {
            get {
                return this.expireLifecycleFieldSpecified;
            }
            set {
                this.expireLifecycleFieldSpecified = value;
                this.RaisePropertyChanged("ExpireLifecycleSpecified");
            }
        }
        
        /// <remarks/>
        [XmlArrayAttribute(IsNullable=true, Order=2)]
        [XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] KeyNames {
            get {
                return this.keyNamesField;
            }
            set {
                this.keyNamesField = value;
                this.RaisePropertyChanged("KeyNames");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=3)]
        public BaseStatement QualifierStatement {
            get {
                return this.qualifierStatementField;
            }
            set {
                this.qualifierStatementField = value;
                this.RaisePropertyChanged("QualifierStatement");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=4)]
        public AcceleratorQueryMap Queries {
            get {
                return this.queriesField;
            }
            set {
                this.queriesField = value;
                this.RaisePropertyChanged("Queries");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=5)]
        public TableGroupKey TableGroupKey {
            get {
                return this.tableGroupKeyField;
            }
            set {
                this.tableGroupKeyField = value;
                this.RaisePropertyChanged("TableGroupKey");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(Order=6)]
        public EUpdateLifecycle UpdateLifecycle {
            get {
                return this.updateLifecycleField;
            }
            set {
                this.updateLifecycleField = value;
                this.RaisePropertyChanged("UpdateLifecycle");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool UpdateLifecycleSpecified {
            get {
                return this.updateLifecycleFieldSpecified;
            }
            set {
                this.updateLifecycleFieldSpecified = value;
                this.RaisePropertyChanged("UpdateLifecycleSpecified");
            }
        }
        
        /// <remarks/>
        [XmlArrayAttribute(IsNullable=true, Order=7)]
        [XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.QueryOptimizers")]
        public UsedInEventInfo[] UsedInEvents {
            get {
                return this.usedInEventsField;
            }
            set {
                this.usedInEventsField = value;
                this.RaisePropertyChanged("UsedInEvents");
            }
        }
        
        /// <remarks/>
        [XmlArrayAttribute(IsNullable=true, Order=8)]
        [XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] ValueNames {
            get {
                return this.valueNamesField;
            }
            set {
                this.valueNamesField = value;
                this.RaisePropertyChanged("ValueNames");
            }
        }
    }

    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    public class ConfigurationSettings : DocumentBase {
        
        private bool allowNullsInDimensionValuesField;
        
        private bool allowNullsInDimensionValuesFieldSpecified;
        
        private string dataLoadEmailRecipientField;

        private string dataLoadErrorsEmailRecipientField;

        private string emptyDimensionNameField;
        
        private FtpDownloaderSettings ftpDownloaderField;

        private FtpDownloaderServiceSettings ftpDownloaderServiceField;
        
        private bool logKPIReadersField;
        
        private bool logKPIReadersFieldSpecified;
        
        private bool logQueryField;
        
        private bool logQueryFieldSpecified;
        
        private bool logResultsField;
        
        private bool logResultsFieldSpecified;
        
        private bool logTempObjectsField;
        
        private bool logTempObjectsFieldSpecified;
        
        private bool logToDatabaseField;
        
        private bool logToDatabaseFieldSpecified;
        
        private int maxAdapterThreadsCountField;
        
        private bool maxAdapterThreadsCountFieldSpecified;
        
        private bool noLoggingField;
        
        private bool noLoggingFieldSpecified;
        
        private ParsingEngineSettings parsingEngineField;

        private ParsingManagerSettings parsingManagerField;
        
        private int queryTimeoutField;
        
        private bool queryTimeoutFieldSpecified;
        
        private bool saveGeneratedKPIModulesField;
        
        private bool saveGeneratedKPIModulesFieldSpecified;
        
        private bool storeStringsAsAsciiOnNodesField;
        
        private bool storeStringsAsAsciiOnNodesFieldSpecified;

        private string[] supportedLanguagesField;

        private TemplateEditorSettings templateEditorField;
        
        private bool useOracle10FeaturesField;
        
        private bool useOracle10FeaturesFieldSpecified;

        /// <remarks/>
        [XmlElementAttribute(Order=0)]
        public bool AllowNullsInDimensionValues {
            get {
                return this.allowNullsInDimensionValuesField;
            }
            set {
                this.allowNullsInDimensionValuesField = value;
                this.RaisePropertyChanged("AllowNullsInDimensionValues");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool AllowNullsInDimensionValuesSpecified {
            get {
                return this.allowNullsInDimensionValuesFieldSpecified;
            }
            set {
                this.allowNullsInDimensionValuesFieldSpecified = value;
                this.RaisePropertyChanged("AllowNullsInDimensionValuesSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=1)]
        public string DataLoadEmailRecipient {
            get {
                return this.dataLoadEmailRecipientField;
            }
            set {
                this.dataLoadEmailRecipientField = value;
                this.RaisePropertyChanged("DataLoadEmailRecipient");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=2)]
        public string DataLoadErrorsEmailRecipient {
            get {
                return this.dataLoadErrorsEmailRecipientField;
            }
            set {
                this.dataLoadErrorsEmailRecipientField = value;
                this.RaisePropertyChanged("DataLoadErrorsEmailRecipient");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=3)]
        public string EmptyDimensionName {
            get {
                return this.emptyDimensionNameField;
            }
            set {
                this.emptyDimensionNameField = value;
                this.RaisePropertyChanged("EmptyDimensionName");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=4)]
        public FtpDownloaderSettings FtpDownloader {
            get {
                return this.ftpDownloaderField;
            }
            set {
                this.ftpDownloaderField = value;
                this.RaisePropertyChanged("FtpDownloader");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=5)]
        public FtpDownloaderServiceSettings FtpDownloaderService {
            get {
                return this.ftpDownloaderServiceField;
            }
            set {
                this.ftpDownloaderServiceField = value;
                this.RaisePropertyChanged("FtpDownloaderService");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=6)]
        public bool LogKPIReaders {
            get {
                return this.logKPIReadersField;
            }
            set {
                this.logKPIReadersField = value;
                this.RaisePropertyChanged("LogKPIReaders");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LogKPIReadersSpecified {
            get {
                return this.logKPIReadersFieldSpecified;
            }
            set {
                this.logKPIReadersFieldSpecified = value;
                this.RaisePropertyChanged("LogKPIReadersSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=7)]
        public bool LogQuery {
            get {
                return this.logQueryField;
            }
            set {
                this.logQueryField = value;
                this.RaisePropertyChanged("LogQuery");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LogQuerySpecified {
            get {
                return this.logQueryFieldSpecified;
            }
            set {
                this.logQueryFieldSpecified = value;
                this.RaisePropertyChanged("LogQuerySpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=8)]
        public bool LogResults {
            get {
                return this.logResultsField;
            }
            set {
                this.logResultsField = value;
                this.RaisePropertyChanged("LogResults");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LogResultsSpecified {
            get {
                return this.logResultsFieldSpecified;
            }
            set {
                this.logResultsFieldSpecified = value;
                this.RaisePropertyChanged("LogResultsSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=9)]
        public bool LogTempObjects {
            get {
                return this.logTempObjectsField;
            }
            set {
                this.logTempObjectsField = value;
                this.RaisePropertyChanged("LogTempObjects");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LogTempObjectsSpecified {
            get {
                return this.logTempObjectsFieldSpecified;
            }
            set {
                this.logTempObjectsFieldSpecified = value;
                this.RaisePropertyChanged("LogTempObjectsSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=10)]
        public bool LogToDatabase {
            get {
                return this.logToDatabaseField;
            }
            set {
                this.logToDatabaseField = value;
                this.RaisePropertyChanged("LogToDatabase");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool LogToDatabaseSpecified {
            get {
                return this.logToDatabaseFieldSpecified;
            }
            set {
                this.logToDatabaseFieldSpecified = value;
                this.RaisePropertyChanged("LogToDatabaseSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=11)]
        public int MaxAdapterThreadsCount {
            get {
                return this.maxAdapterThreadsCountField;
            }
            set {
                this.maxAdapterThreadsCountField = value;
                this.RaisePropertyChanged("MaxAdapterThreadsCount");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool MaxAdapterThreadsCountSpecified {
            get {
                return this.maxAdapterThreadsCountFieldSpecified;
            }
            set {
                this.maxAdapterThreadsCountFieldSpecified = value;
                this.RaisePropertyChanged("MaxAdapterThreadsCountSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=12)]
        public bool NoLogging {
            get {
                return this.noLoggingField;
            }
            set {
                this.noLoggingField = value;
                this.RaisePropertyChanged("NoLogging");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool NoLoggingSpecified {
            get {
                return this.noLoggingFieldSpecified;
            }
            set {
                this.noLoggingFieldSpecified = value;
                this.RaisePropertyChanged("NoLoggingSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=13)]
        public ParsingEngineSettings ParsingEngine {
            get {
                return this.parsingEngineField;
            }
            set {
                this.parsingEngineField = value;
                this.RaisePropertyChanged("ParsingEngine");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=14)]
        public ParsingManagerSettings ParsingManager {
            get {
                return this.parsingManagerField;
            }
            set {
                this.parsingManagerField = value;
                this.RaisePropertyChanged("ParsingManager");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=15)]
        public int QueryTimeout {
            get {
                return this.queryTimeoutField;
            }
            set {
                this.queryTimeoutField = value;
                this.RaisePropertyChanged("QueryTimeout");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool QueryTimeoutSpecified {
            get {
                return this.queryTimeoutFieldSpecified;
            }
            set {
                this.queryTimeoutFieldSpecified = value;
                this.RaisePropertyChanged("QueryTimeoutSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=16)]
        public bool SaveGeneratedKPIModules {
            get {
                return this.saveGeneratedKPIModulesField;
            }
            set {
                this.saveGeneratedKPIModulesField = value;
                this.RaisePropertyChanged("SaveGeneratedKPIModules");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool SaveGeneratedKPIModulesSpecified {
            get {
                return this.saveGeneratedKPIModulesFieldSpecified;
            }
            set {
                this.saveGeneratedKPIModulesFieldSpecified = value;
                this.RaisePropertyChanged("SaveGeneratedKPIModulesSpecified");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=17)]
        public bool StoreStringsAsAsciiOnNodes {
            get {
                return this.storeStringsAsAsciiOnNodesField;
            }
            set {
                this.storeStringsAsAsciiOnNodesField = value;
                this.RaisePropertyChanged("StoreStringsAsAsciiOnNodes");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool StoreStringsAsAsciiOnNodesSpecified {
            get {
                return this.storeStringsAsAsciiOnNodesFieldSpecified;
            }
            set {
                this.storeStringsAsAsciiOnNodesFieldSpecified = value;
                this.RaisePropertyChanged("StoreStringsAsAsciiOnNodesSpecified");
            }
        }
        
        /// <remarks/>
        [XmlArrayAttribute(IsNullable=true, Order=18)]
        [XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.AuthenticationCore")]
        public string[] SupportedLanguages {
            get {
                return this.supportedLanguagesField;
            }
            set {
                this.supportedLanguagesField = value;
                this.RaisePropertyChanged("SupportedLanguages");
            }
        }

        /// <remarks/>
        [XmlElementAttribute(IsNullable=true, Order=19)]
        public TemplateEditorSettings TemplateEditor {
            get {
                return this.templateEditorField;
            }
            set {
                this.templateEditorField = value;
                this.RaisePropertyChanged("TemplateEditor");
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(Order=20)]
        public bool UseOracle10Features {
            get {
                return this.useOracle10FeaturesField;
            }
            set {
                this.useOracle10FeaturesField = value;
                this.RaisePropertyChanged("UseOracle10Features");
            }
        }
        
        /// <remarks/>
        [XmlIgnoreAttribute()]
        public bool UseOracle10FeaturesSpecified {
            get {
                return this.useOracle10FeaturesFieldSpecified;
            }
            set {
                this.useOracle10FeaturesFieldSpecified = value;
                this.RaisePropertyChanged("UseOracle10FeaturesSpecified");
            }
        }
    }
}

#pragma warning restore 1591
