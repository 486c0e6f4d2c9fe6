namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CLSCompliantAttribute(false)]
    [System.SerializableAttribute()]
    public class StandardMetric : Metric {

        private DBMapping dBMappingField;

        private SpecialQueryDefinition[] optimizedQueriesField;

        private ECalculationMethod optimizedQueryStrategyField;

        private bool optimizedQueryStrategyFieldSpecified;

        private MetricPreAggregation preAggregationField;

        private DocumentStorageSettings storageSettingsField;

        private bool useClusteredIndexField;

        private bool useClusteredIndexFieldSpecified;

        private string valueDimensionIdField;

        private string weightDimensionIdField;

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

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.EngineStorageSchema" +
            ".ExternalData.ExternalKPI")]
        public SpecialQueryDefinition[] OptimizedQueries {
            get {
                return this.optimizedQueriesField;
            }
            set {
                this.optimizedQueriesField = value;
                this.RaisePropertyChanged("OptimizedQueries");
            }
        }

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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public MetricPreAggregation PreAggregation {
            get {
                return this.preAggregationField;
            }
            set {
                this.preAggregationField = value;
                this.RaisePropertyChanged("PreAggregation");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public DocumentStorageSettings StorageSettings {
            get {
                return this.storageSettingsField;
            }
            set {
                this.storageSettingsField = value;
                this.RaisePropertyChanged("StorageSettings");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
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

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string ValueDimensionId {
            get {
                return this.valueDimensionIdField;
            }
            set {
                this.valueDimensionIdField = value;
                this.RaisePropertyChanged("ValueDimensionId");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string WeightDimensionId {
            get {
                return this.weightDimensionIdField;
            }
            set {
                this.weightDimensionIdField = value;
                this.RaisePropertyChanged("WeightDimensionId");
            }
        }
    }
}
