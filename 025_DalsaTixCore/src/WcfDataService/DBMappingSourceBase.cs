namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.DBMappings")]
    [System.CLSCompliantAttribute(false)]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfOnDemandMetricwqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfTranslationTablewqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfRecordDocumentwqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingDataSource))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfDerivedMetricwqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfPreProcessedMetricwqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfMetricPoolwqKHTvmF))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DBMappingSourceOfProcessJ1_SardUY))]
    public class DBMappingSourceBase : object, System.ComponentModel.INotifyPropertyChanged {

        private AdditionalParameters[] additionalParametersField;

        private string aliasField;

        private BaseStatement dataFilterField;

        private DerivedField[] derivedFieldsField;

        private BaseStatement joinConditionField;

        private DBMappingSourceBase[] joinedSourcesField;

        private EJoinType joiningTypeField;

        private bool joiningTypeFieldSpecified;

        private string[] keyFieldsField;

        private MappingSourceLink[] linksField;

        private QueryOrderByField[] orderByFieldsField;

        private ERelationContentType relationTypeField;

        private bool relationTypeFieldSpecified;

        private BaseStatement timeFilterField;

        private FieldTransformation[] transformationsField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        public AdditionalParameters[] AdditionalParameters {
            get {
                return this.additionalParametersField;
            }
            set {
                this.additionalParametersField = value;
                this.RaisePropertyChanged("AdditionalParameters");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Alias {
            get {
                return this.aliasField;
            }
            set {
                this.aliasField = value;
                this.RaisePropertyChanged("Alias");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public BaseStatement DataFilter {
            get {
                return this.dataFilterField;
            }
            set {
                this.dataFilterField = value;
                this.RaisePropertyChanged("DataFilter");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.EventMapper")]
        public DerivedField[] DerivedFields {
            get {
                return this.derivedFieldsField;
            }
            set {
                this.derivedFieldsField = value;
                this.RaisePropertyChanged("DerivedFields");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public BaseStatement JoinCondition {
            get {
                return this.joinConditionField;
            }
            set {
                this.joinConditionField = value;
                this.RaisePropertyChanged("JoinCondition");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=5)]
        public DBMappingSourceBase[] JoinedSources {
            get {
                return this.joinedSourcesField;
            }
            set {
                this.joinedSourcesField = value;
                this.RaisePropertyChanged("JoinedSources");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public EJoinType JoiningType {
            get {
                return this.joiningTypeField;
            }
            set {
                this.joiningTypeField = value;
                this.RaisePropertyChanged("JoiningType");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JoiningTypeSpecified {
            get {
                return this.joiningTypeFieldSpecified;
            }
            set {
                this.joiningTypeFieldSpecified = value;
                this.RaisePropertyChanged("JoiningTypeSpecified");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=7)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public string[] KeyFields {
            get {
                return this.keyFieldsField;
            }
            set {
                this.keyFieldsField = value;
                this.RaisePropertyChanged("KeyFields");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=8)]
        public MappingSourceLink[] Links {
            get {
                return this.linksField;
            }
            set {
                this.linksField = value;
                this.RaisePropertyChanged("Links");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=9)]
        public QueryOrderByField[] OrderByFields {
            get {
                return this.orderByFieldsField;
            }
            set {
                this.orderByFieldsField = value;
                this.RaisePropertyChanged("OrderByFields");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public ERelationContentType RelationType {
            get {
                return this.relationTypeField;
            }
            set {
                this.relationTypeField = value;
                this.RaisePropertyChanged("RelationType");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RelationTypeSpecified {
            get {
                return this.relationTypeFieldSpecified;
            }
            set {
                this.relationTypeFieldSpecified = value;
                this.RaisePropertyChanged("RelationTypeSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public BaseStatement TimeFilter {
            get {
                return this.timeFilterField;
            }
            set {
                this.timeFilterField = value;
                this.RaisePropertyChanged("TimeFilter");
            }
        }

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=12)]
        public FieldTransformation[] Transformations {
            get {
                return this.transformationsField;
            }
            set {
                this.transformationsField = value;
                this.RaisePropertyChanged("Transformations");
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
