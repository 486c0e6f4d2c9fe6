namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Operator))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseOperand))]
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
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseStatement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CaseStatement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MathExpression))]
    [System.SerializableAttribute()]
    public class BaseExpressionElement : object, System.ComponentModel.INotifyPropertyChanged {

        private string representationField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string Representation {
            get {
                return this.representationField;
            }
            set {
                this.representationField = value;
                this.RaisePropertyChanged("Representation");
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
