namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Interfaces")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CaseStatement))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MathExpression))]
    [System.SerializableAttribute()]
    public class BaseStatement : BaseExpressionElement {

        private string definedVariableField;

        private ETypeKind valueTypeField;

        private bool valueTypeFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DefinedVariable {
            get {
                return this.definedVariableField;
            }
            set {
                this.definedVariableField = value;
                this.RaisePropertyChanged("DefinedVariable");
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
