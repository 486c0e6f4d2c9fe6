namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(KnownVariable))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Constant))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NewVariableOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StoredConstant))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CalendarOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AnotherKPIOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FunctionOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SQLFunctionOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ExpressionFunctionOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpecialFunctionOperandBase))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpecialAggregationFunctionOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DateDiffBusinessFunctionOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FieldOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ConditionalOperand))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CustomQueryParameterOperand))]
    [System.SerializableAttribute()]
    public class BaseOperand : BaseExpressionElement {

        private string nameField;

        private ETypeKind valueTypeField;

        private bool valueTypeFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
                this.RaisePropertyChanged("Name");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ETypeKind ValueType {
            get {
                return this.valueTypeField;
            }
            set {
                this.valueTypeField = value;
                this.RaisePropertyChanged("ValueType");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueTypeSpecified {
            get {
                return this.valueTypeFieldSpecified;
            }
            set {
                this.valueTypeFieldSpecified = value;
                this.RaisePropertyChanged("ValueTypeSpecified");
            }
        }
    }
}
