namespace DalsaTix.Core.WcfDataService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DerivedMetric))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PreProcessedMetric))]
    public partial class StatementMetric : Metric {
        
        private BaseStatement statementField;
        
        private BaseStatement timeStatementField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BaseStatement Statement {
            get {
                return this.statementField;
            }
            set {
                this.statementField = value;
                this.RaisePropertyChanged("Statement");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public BaseStatement TimeStatement {
            get {
                return this.timeStatementField;
            }
            set {
                this.timeStatementField = value;
                this.RaisePropertyChanged("TimeStatement");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    public partial class DerivedMetric : StatementMetric {
        
        private DerivedMetricDimensionInfo[] allDimensionsInfoField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public DerivedMetricDimensionInfo[] AllDimensionsInfo {
            get {
                return this.allDimensionsInfoField;
            }
            set {
                this.allDimensionsInfoField = value;
                this.RaisePropertyChanged("AllDimensionsInfo");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    public partial class PreProcessedMetric : StatementMetric {
        
        private DocumentReferenceBase basedOnDocumentField;
        
        private ETimeInterval calculationIntervalField;
        
        private bool calculationIntervalFieldSpecified;
        
        private ETimeInterval deleteAfterIntervalField;
        
        private bool deleteAfterIntervalFieldSpecified;
        
        private int deleteAfterIntervalCountField;
        
        private bool deleteAfterIntervalCountFieldSpecified;
        
        private ETimeInterval granulationFirstField;
        
        private bool granulationFirstFieldSpecified;
        
        private ETimeInterval granulationFirstIntervalField;
        
        private bool granulationFirstIntervalFieldSpecified;
        
        private int granulationFirstIntervalCountField;
        
        private bool granulationFirstIntervalCountFieldSpecified;
        
        private ETimeInterval granulationSecondField;
        
        private bool granulationSecondFieldSpecified;
        
        private ETimeInterval granulationSecondIntervalField;
        
        private bool granulationSecondIntervalFieldSpecified;
        
        private int granulationSecondIntervalCountField;
        
        private bool granulationSecondIntervalCountFieldSpecified;
        
        private bool overwriteExistingValuesField;
        
        private bool overwriteExistingValuesFieldSpecified;
        
        private MetricPreAggregation preAggregationField;
        
        private System.Nullable<System.DateTime> timeFixedValueField;
        
        private bool timeFixedValueFieldSpecified;
        
        private bool useClusteredIndexField;
        
        private bool useClusteredIndexFieldSpecified;
        
        private bool useDeleteAfterField;
        
        private bool useDeleteAfterFieldSpecified;
        
        private bool useGranulationFirstField;
        
        private bool useGranulationFirstFieldSpecified;
        
        private bool useGranulationSecondField;
        
        private bool useGranulationSecondFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DocumentReferenceBase BasedOnDocument {
            get {
                return this.basedOnDocumentField;
            }
            set {
                this.basedOnDocumentField = value;
                this.RaisePropertyChanged("BasedOnDocument");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ETimeInterval CalculationInterval {
            get {
                return this.calculationIntervalField;
            }
            set {
                this.calculationIntervalField = value;
                this.RaisePropertyChanged("CalculationInterval");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CalculationIntervalSpecified {
            get {
                return this.calculationIntervalFieldSpecified;
            }
            set {
                this.calculationIntervalFieldSpecified = value;
                this.RaisePropertyChanged("CalculationIntervalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ETimeInterval DeleteAfterInterval {
            get {
                return this.deleteAfterIntervalField;
            }
            set {
                this.deleteAfterIntervalField = value;
                this.RaisePropertyChanged("DeleteAfterInterval");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeleteAfterIntervalSpecified {
            get {
                return this.deleteAfterIntervalFieldSpecified;
            }
            set {
                this.deleteAfterIntervalFieldSpecified = value;
                this.RaisePropertyChanged("DeleteAfterIntervalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int DeleteAfterIntervalCount {
            get {
                return this.deleteAfterIntervalCountField;
            }
            set {
                this.deleteAfterIntervalCountField = value;
                this.RaisePropertyChanged("DeleteAfterIntervalCount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeleteAfterIntervalCountSpecified {
            get {
                return this.deleteAfterIntervalCountFieldSpecified;
            }
            set {
                this.deleteAfterIntervalCountFieldSpecified = value;
                this.RaisePropertyChanged("DeleteAfterIntervalCountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ETimeInterval GranulationFirst {
            get {
                return this.granulationFirstField;
            }
            set {
                this.granulationFirstField = value;
                this.RaisePropertyChanged("GranulationFirst");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationFirstSpecified {
            get {
                return this.granulationFirstFieldSpecified;
            }
            set {
                this.granulationFirstFieldSpecified = value;
                this.RaisePropertyChanged("GranulationFirstSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ETimeInterval GranulationFirstInterval {
            get {
                return this.granulationFirstIntervalField;
            }
            set {
                this.granulationFirstIntervalField = value;
                this.RaisePropertyChanged("GranulationFirstInterval");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationFirstIntervalSpecified {
            get {
                return this.granulationFirstIntervalFieldSpecified;
            }
            set {
                this.granulationFirstIntervalFieldSpecified = value;
                this.RaisePropertyChanged("GranulationFirstIntervalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int GranulationFirstIntervalCount {
            get {
                return this.granulationFirstIntervalCountField;
            }
            set {
                this.granulationFirstIntervalCountField = value;
                this.RaisePropertyChanged("GranulationFirstIntervalCount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationFirstIntervalCountSpecified {
            get {
                return this.granulationFirstIntervalCountFieldSpecified;
            }
            set {
                this.granulationFirstIntervalCountFieldSpecified = value;
                this.RaisePropertyChanged("GranulationFirstIntervalCountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public ETimeInterval GranulationSecond {
            get {
                return this.granulationSecondField;
            }
            set {
                this.granulationSecondField = value;
                this.RaisePropertyChanged("GranulationSecond");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationSecondSpecified {
            get {
                return this.granulationSecondFieldSpecified;
            }
            set {
                this.granulationSecondFieldSpecified = value;
                this.RaisePropertyChanged("GranulationSecondSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public ETimeInterval GranulationSecondInterval {
            get {
                return this.granulationSecondIntervalField;
            }
            set {
                this.granulationSecondIntervalField = value;
                this.RaisePropertyChanged("GranulationSecondInterval");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationSecondIntervalSpecified {
            get {
                return this.granulationSecondIntervalFieldSpecified;
            }
            set {
                this.granulationSecondIntervalFieldSpecified = value;
                this.RaisePropertyChanged("GranulationSecondIntervalSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public int GranulationSecondIntervalCount {
            get {
                return this.granulationSecondIntervalCountField;
            }
            set {
                this.granulationSecondIntervalCountField = value;
                this.RaisePropertyChanged("GranulationSecondIntervalCount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GranulationSecondIntervalCountSpecified {
            get {
                return this.granulationSecondIntervalCountFieldSpecified;
            }
            set {
                this.granulationSecondIntervalCountFieldSpecified = value;
                this.RaisePropertyChanged("GranulationSecondIntervalCountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool OverwriteExistingValues {
            get {
                return this.overwriteExistingValuesField;
            }
            set {
                this.overwriteExistingValuesField = value;
                this.RaisePropertyChanged("OverwriteExistingValues");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverwriteExistingValuesSpecified {
            get {
                return this.overwriteExistingValuesFieldSpecified;
            }
            set {
                this.overwriteExistingValuesFieldSpecified = value;
                this.RaisePropertyChanged("OverwriteExistingValuesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public MetricPreAggregation PreAggregation {
            get {
                return this.preAggregationField;
            }
            set {
                this.preAggregationField = value;
                this.RaisePropertyChanged("PreAggregation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public System.Nullable<System.DateTime> TimeFixedValue {
            get {
                return this.timeFixedValueField;
            }
            set {
                this.timeFixedValueField = value;
                this.RaisePropertyChanged("TimeFixedValue");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeFixedValueSpecified {
            get {
                return this.timeFixedValueFieldSpecified;
            }
            set {
                this.timeFixedValueFieldSpecified = value;
                this.RaisePropertyChanged("TimeFixedValueSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool UseClusteredIndex {
            get {
                return this.useClusteredIndexField;
            }
            set {
                this.useClusteredIndexField = value;
                this.RaisePropertyChanged("UseClusteredIndex");
            }
        }
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool UseDeleteAfter {
            get {
                return this.useDeleteAfterField;
            }
            set {
                this.useDeleteAfterField = value;
                this.RaisePropertyChanged("UseDeleteAfter");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseDeleteAfterSpecified {
            get {
                return this.useDeleteAfterFieldSpecified;
            }
            set {
                this.useDeleteAfterFieldSpecified = value;
                this.RaisePropertyChanged("UseDeleteAfterSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool UseGranulationFirst {
            get {
                return this.useGranulationFirstField;
            }
            set {
                this.useGranulationFirstField = value;
                this.RaisePropertyChanged("UseGranulationFirst");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseGranulationFirstSpecified {
            get {
                return this.useGranulationFirstFieldSpecified;
            }
            set {
                this.useGranulationFirstFieldSpecified = value;
                this.RaisePropertyChanged("UseGranulationFirstSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool UseGranulationSecond {
            get {
                return this.useGranulationSecondField;
            }
            set {
                this.useGranulationSecondField = value;
                this.RaisePropertyChanged("UseGranulationSecond");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseGranulationSecondSpecified {
            get {
                return this.useGranulationSecondFieldSpecified;
            }
            set {
                this.useGranulationSecondFieldSpecified = value;
                this.RaisePropertyChanged("UseGranulationSecondSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CLSCompliantAttribute(false)]
    public partial class OnDemandMetric : Metric {
        
        private DBMapping dBMappingField;
        
        private SpecialQueryDefinition[] optimizedQueriesField;
        
        private ECalculationMethod optimizedQueryStrategyField;
        
        private bool optimizedQueryStrategyFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DBMapping DBMapping {
            get {
                return this.dBMappingField;
            }
            set {
                this.dBMappingField = value;
                this.RaisePropertyChanged("DBMapping");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.EngineStorageSchem" +
            "a.ExternalData.ExternalKPI")]
        public SpecialQueryDefinition[] OptimizedQueries {
            get {
                return this.optimizedQueriesField;
            }
            set {
                this.optimizedQueriesField = value;
                this.RaisePropertyChanged("OptimizedQueries");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public ECalculationMethod OptimizedQueryStrategy {
            get {
                return this.optimizedQueryStrategyField;
            }
            set {
                this.optimizedQueryStrategyField = value;
                this.RaisePropertyChanged("OptimizedQueryStrategy");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OptimizedQueryStrategySpecified {
            get {
                return this.optimizedQueryStrategyFieldSpecified;
            }
            set {
                this.optimizedQueryStrategyFieldSpecified = value;
                this.RaisePropertyChanged("OptimizedQueryStrategySpecified");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordDocument))]
    public partial class LightRecordDocument : RepositoryDocument {
        
        private string dBNameField;
        
        private DimensionItem[] itemsField;
        
        private DocumentStorageSettings storageSettingsField;
        
        private string timeDimensionIdField;
        
        /// <remarks/>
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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        public DimensionItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public DocumentStorageSettings StorageSettings {
            get {
                return this.storageSettingsField;
            }
            set {
                this.storageSettingsField = value;
                this.RaisePropertyChanged("StorageSettings");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string TimeDimensionId {
            get {
                return this.timeDimensionIdField;
            }
            set {
                this.timeDimensionIdField = value;
                this.RaisePropertyChanged("TimeDimensionId");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CLSCompliantAttribute(false)]
    public partial class RecordDocument : LightRecordDocument {
        
        private DBMapping dBMappingField;
        
        private bool isDirectQueryField;
        
        private bool isDirectQueryFieldSpecified;
        
        private bool overwriteByRecordTimeOnlyField;
        
        private bool overwriteByRecordTimeOnlyFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DBMapping DBMapping {
            get {
                return this.dBMappingField;
            }
            set {
                this.dBMappingField = value;
                this.RaisePropertyChanged("DBMapping");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool IsDirectQuery {
            get {
                return this.isDirectQueryField;
            }
            set {
                this.isDirectQueryField = value;
                this.RaisePropertyChanged("IsDirectQuery");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsDirectQuerySpecified {
            get {
                return this.isDirectQueryFieldSpecified;
            }
            set {
                this.isDirectQueryFieldSpecified = value;
                this.RaisePropertyChanged("IsDirectQuerySpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool OverwriteByRecordTimeOnly {
            get {
                return this.overwriteByRecordTimeOnlyField;
            }
            set {
                this.overwriteByRecordTimeOnlyField = value;
                this.RaisePropertyChanged("OverwriteByRecordTimeOnly");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OverwriteByRecordTimeOnlySpecified {
            get {
                return this.overwriteByRecordTimeOnlyFieldSpecified;
            }
            set {
                this.overwriteByRecordTimeOnlyFieldSpecified = value;
                this.RaisePropertyChanged("OverwriteByRecordTimeOnlySpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    public partial class OlapDocument : RepositoryDocument {
        
        private string dateFormatNameField;
        
        private string dateLevelNameField;
        
        private string dateTimeFieldField;
        
        private DimensionItem[] dimensionsField;
        
        private OlapMeasure[] measuresField;
        
        private OlapReference[] metricsField;
        
        private DocumentReferenceOfDataSourcewqKHTvmF olapConnectionField;
        
        private DocumentReferenceOfOlapDataSourceTablewqKHTvmF olapCubeField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DateFormatName {
            get {
                return this.dateFormatNameField;
            }
            set {
                this.dateFormatNameField = value;
                this.RaisePropertyChanged("DateFormatName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string DateLevelName {
            get {
                return this.dateLevelNameField;
            }
            set {
                this.dateLevelNameField = value;
                this.RaisePropertyChanged("DateLevelName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string DateTimeField {
            get {
                return this.dateTimeFieldField;
            }
            set {
                this.dateTimeFieldField = value;
                this.RaisePropertyChanged("DateTimeField");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public DimensionItem[] Dimensions {
            get {
                return this.dimensionsField;
            }
            set {
                this.dimensionsField = value;
                this.RaisePropertyChanged("Dimensions");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=4)]
        public OlapMeasure[] Measures {
            get {
                return this.measuresField;
            }
            set {
                this.measuresField = value;
                this.RaisePropertyChanged("Measures");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        public OlapReference[] Metrics {
            get {
                return this.metricsField;
            }
            set {
                this.metricsField = value;
                this.RaisePropertyChanged("Metrics");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public DocumentReferenceOfDataSourcewqKHTvmF OlapConnection {
            get {
                return this.olapConnectionField;
            }
            set {
                this.olapConnectionField = value;
                this.RaisePropertyChanged("OlapConnection");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public DocumentReferenceOfOlapDataSourceTablewqKHTvmF OlapCube {
            get {
                return this.olapCubeField;
            }
            set {
                this.olapCubeField = value;
                this.RaisePropertyChanged("OlapCube");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CLSCompliantAttribute(false)]
    public partial class TranslationTable : RepositoryDocument {
        
        private DBMapping dBMappingField;
        
        private string dBNameField;
        
        private bool incompleteField;
        
        private bool incompleteFieldSpecified;
        
        private bool isLocalizableField;
        
        private bool isLocalizableFieldSpecified;
        
        private DimensionItem[] itemsField;
        
        private string orderByFieldField;
        
        private bool showAllValuesField;
        
        private bool showAllValuesFieldSpecified;
        
        private ETranslationTableKind tableKindField;
        
        private bool tableKindFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DBMapping DBMapping {
            get {
                return this.dBMappingField;
            }
            set {
                this.dBMappingField = value;
                this.RaisePropertyChanged("DBMapping");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string DBName {
            get {
                return this.dBNameField;
            }
            set {
                this.dBNameField = value;
                this.RaisePropertyChanged("DBName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Incomplete {
            get {
                return this.incompleteField;
            }
            set {
                this.incompleteField = value;
                this.RaisePropertyChanged("Incomplete");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IncompleteSpecified {
            get {
                return this.incompleteFieldSpecified;
            }
            set {
                this.incompleteFieldSpecified = value;
                this.RaisePropertyChanged("IncompleteSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool IsLocalizable {
            get {
                return this.isLocalizableField;
            }
            set {
                this.isLocalizableField = value;
                this.RaisePropertyChanged("IsLocalizable");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsLocalizableSpecified {
            get {
                return this.isLocalizableFieldSpecified;
            }
            set {
                this.isLocalizableFieldSpecified = value;
                this.RaisePropertyChanged("IsLocalizableSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=4)]
        public DimensionItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string OrderByField {
            get {
                return this.orderByFieldField;
            }
            set {
                this.orderByFieldField = value;
                this.RaisePropertyChanged("OrderByField");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool ShowAllValues {
            get {
                return this.showAllValuesField;
            }
            set {
                this.showAllValuesField = value;
                this.RaisePropertyChanged("ShowAllValues");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowAllValuesSpecified {
            get {
                return this.showAllValuesFieldSpecified;
            }
            set {
                this.showAllValuesFieldSpecified = value;
                this.RaisePropertyChanged("ShowAllValuesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public ETranslationTableKind TableKind {
            get {
                return this.tableKindField;
            }
            set {
                this.tableKindField = value;
                this.RaisePropertyChanged("TableKind");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TableKindSpecified {
            get {
                return this.tableKindFieldSpecified;
            }
            set {
                this.tableKindFieldSpecified = value;
                this.RaisePropertyChanged("TableKindSpecified");
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    public partial class ProcessTimingDefinition : ProcessMetricDefinition {
        
        private AggregationType aggregationField;
        
        private bool aggregationFieldSpecified;
        
        private int fromStepField;
        
        private bool fromStepFieldSpecified;
        
        private int toStepField;
        
        private bool toStepFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public AggregationType Aggregation {
            get {
                return this.aggregationField;
            }
            set {
                this.aggregationField = value;
                this.RaisePropertyChanged("Aggregation");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AggregationSpecified {
            get {
                return this.aggregationFieldSpecified;
            }
            set {
                this.aggregationFieldSpecified = value;
                this.RaisePropertyChanged("AggregationSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int FromStep {
            get {
                return this.fromStepField;
            }
            set {
                this.fromStepField = value;
                this.RaisePropertyChanged("FromStep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FromStepSpecified {
            get {
                return this.fromStepFieldSpecified;
            }
            set {
                this.fromStepFieldSpecified = value;
                this.RaisePropertyChanged("FromStepSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int ToStep {
            get {
                return this.toStepField;
            }
            set {
                this.toStepField = value;
                this.RaisePropertyChanged("ToStep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ToStepSpecified {
            get {
                return this.toStepFieldSpecified;
            }
            set {
                this.toStepFieldSpecified = value;
                this.RaisePropertyChanged("ToStepSpecified");
            }
        }
    }
}
