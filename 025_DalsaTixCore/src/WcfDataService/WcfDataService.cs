using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService
{
    [DebuggerStepThrough]
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    [DesignerCategory("code")]
    public class ViewHolder : BaseComponent
    {
        private string definitionIdField;
        private DefinitionType definitionTtypeField;
        private bool definitionTtypeFieldSpecified;
        private bool forceGroupToAllComponentsField;
        private bool forceGroupToAllComponentsFieldSpecified;
        private DocumentReferenceOfRecordDocumentwqKHTvmF recordField;
        private string recordFieldIdField;
        private string subDefinitionIdField;
        private string urlField;
        private ViewComponent viewComponentField;
        private EViewHolderContent viewHolderContentField;
        private bool viewHolderContentFieldSpecified;
        private ViewItem[] viewsField;

        [XmlElement(Order = 0)]
        public string DefinitionId
        {
            get
            {
                return this.definitionIdField;
            }
            set
            {
                this.definitionIdField = value;
                this.RaisePropertyChanged("DefinitionId");
            }
        }

        [XmlElement(Order = 1)]
        public DefinitionType DefinitionTtype
        {
            get
            {
                return this.definitionTtypeField;
            }
            set
            {
                this.definitionTtypeField = value;
                this.RaisePropertyChanged("DefinitionTtype");
            }
        }

        [XmlIgnore]
        public bool DefinitionTtypeSpecified
        {
            get
            {
                return this.definitionTtypeFieldSpecified;
            }
            set
            {
                this.definitionTtypeFieldSpecified = value;
                this.RaisePropertyChanged("DefinitionTtypeSpecified");
            }
        }

        [XmlElement(Order = 2)]
        public bool ForceGroupToAllComponents
        {
            get
            {
                return this.forceGroupToAllComponentsField;
            }
            set
            {
                this.forceGroupToAllComponentsField = value;
                this.RaisePropertyChanged("ForceGroupToAllComponents");
            }
        }

        [XmlIgnore]
        public bool ForceGroupToAllComponentsSpecified
        {
            get
            {
                return this.forceGroupToAllComponentsFieldSpecified;
            }
            set
            {
                this.forceGroupToAllComponentsFieldSpecified = value;
                this.RaisePropertyChanged("ForceGroupToAllComponentsSpecified");
            }
        }

        [XmlElement(IsNullable = true, Order = 3)]
        public DocumentReferenceOfRecordDocumentwqKHTvmF Record
        {
            get
            {
                return this.recordField;
            }
            set
            {
                this.recordField = value;
                this.RaisePropertyChanged("Record");
            }
        }

        [XmlElement(IsNullable = true, Order = 4)]
        public string RecordFieldId
        {
            get
            {
                return this.recordFieldIdField;
            }
            set
            {
                this.recordFieldIdField = value;
                this.RaisePropertyChanged("RecordFieldId");
            }
        }

        [XmlElement(IsNullable = true, Order = 5)]
        public string SubDefinitionId
        {
            get
            {
                return this.subDefinitionIdField;
            }
            set
            {
                this.subDefinitionIdField = value;
                this.RaisePropertyChanged("SubDefinitionId");
            }
        }

        [XmlElement(IsNullable = true, Order = 6)]
        public string Url
        {
            get
            {
                return this.urlField;
            }
            set
            {
                this.urlField = value;
                this.RaisePropertyChanged("Url");
            }
        }

        [XmlElement(IsNullable = true, Order = 7)]
        public ViewComponent ViewComponent
        {
            get
            {
                return this.viewComponentField;
            }
            set
            {
                this.viewComponentField = value;
                this.RaisePropertyChanged("ViewComponent");
            }
        }

        [XmlElement(Order = 8)]
        public EViewHolderContent ViewHolderContent
        {
            get
            {
                return this.viewHolderContentField;
            }
            set
            {
                this.viewHolderContentField = value;
                this.RaisePropertyChanged("ViewHolderContent");
            }
        }

        [XmlIgnore]
        public bool ViewHolderContentSpecified
        {
            get
            {
                return this.viewHolderContentFieldSpecified;
            }
            set
            {
                this.viewHolderContentFieldSpecified = value;
                this.RaisePropertyChanged("ViewHolderContentSpecified");
            }
        }

        [XmlArray(IsNullable = true, Order = 9)]
        public ViewItem[] Views
        {
            get
            {
                return this.viewsField;
            }
            set
            {
                this.viewsField = value;
                this.RaisePropertyChanged("Views");
            }
        }
    }

    [DebuggerStepThrough]
    [Serializable]
    [XmlType(Namespace = "http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [GeneratedCode("System.Xml", "4.0.30319.18408")]
    [DesignerCategory("code")]
    public class MetricDimensionItem : DimensionItem
    {
        private bool inheritedField;
        private bool inheritedFieldSpecified;
        private bool isVirtualField;
        private bool isVirtualFieldSpecified;
        private string mPATDBNameField;
        private string metricIdField;
        private bool preAggregateField;
        private bool preAggregateFieldSpecified;
        private TimeAggregationKind timeAggregationField;
        private bool timeAggregationFieldSpecified;

        [XmlElement(Order = 0)]
        public bool Inherited
        {
            get
            {
                return this.inheritedField;
            }
            set
            {
                this.inheritedField = value;
                this.RaisePropertyChanged("Inherited");
            }
        }

        [XmlIgnore]
        public bool InheritedSpecified
        {
            get
            {
                return this.inheritedFieldSpecified;
            }
            set
            {
                this.inheritedFieldSpecified = value;
                this.RaisePropertyChanged("InheritedSpecified");
            }
        }

        [XmlElement(Order = 1)]
        public bool IsVirtual
        {
            get
            {
                return this.isVirtualField;
            }
            set
            {
                this.isVirtualField = value;
                this.RaisePropertyChanged("IsVirtual");
            }
        }

        [XmlIgnore]
        public bool IsVirtualSpecified
        {
            get
            {
                return this.isVirtualFieldSpecified;
            }
            set
            {
                this.isVirtualFieldSpecified = value;
                this.RaisePropertyChanged("IsVirtualSpecified");
            }
        }

        [XmlElement(IsNullable = true, Order = 2)]
        public string MPATDBName
        {
            get
            {
                return this.mPATDBNameField;
            }
            set
            {
                this.mPATDBNameField = value;
                this.RaisePropertyChanged("MPATDBName");
            }
        }

        [XmlElement(Order = 3)]
        public string MetricId
        {
            get
            {
                return this.metricIdField;
            }
            set
            {
                this.metricIdField = value;
                this.RaisePropertyChanged("MetricId");
            }
        }

        [XmlElement(Order = 4)]
        public bool PreAggregate
        {
            get
            {
                return this.preAggregateField;
            }
            set
            {
                this.preAggregateField = value;
                this.RaisePropertyChanged("PreAggregate");
            }
        }

        [XmlIgnore]
        public bool PreAggregateSpecified
        {
            get
            {
                return this.preAggregateFieldSpecified;
            }
            set
            {
                this.preAggregateFieldSpecified = value;
                this.RaisePropertyChanged("PreAggregateSpecified");
            }
        }

        [XmlElement(Order = 5)]
        public TimeAggregationKind TimeAggregation
        {
            get
            {
                return this.timeAggregationField;
            }
            set
            {
                this.timeAggregationField = value;
                this.RaisePropertyChanged("TimeAggregation");
            }
        }

        [XmlIgnore]
        public bool TimeAggregationSpecified
        {
            get
            {
                return this.timeAggregationFieldSpecified;
            }
            set
            {
                this.timeAggregationFieldSpecified = value;
                this.RaisePropertyChanged("TimeAggregationSpecified");
            }
        }
    }
}
