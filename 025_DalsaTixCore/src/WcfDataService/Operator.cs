namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Statements")]
    [System.SerializableAttribute()]
    public class Operator : BaseExpressionElement {

        private EOperatorType operatorTypeField;

        private bool operatorTypeFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EOperatorType OperatorType {
            get {
                return this.operatorTypeField;
            }
            set {
                this.operatorTypeField = value;
                this.RaisePropertyChanged("OperatorType");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperatorTypeSpecified {
            get {
                return this.operatorTypeFieldSpecified;
            }
            set {
                this.operatorTypeFieldSpecified = value;
                this.RaisePropertyChanged("OperatorTypeSpecified");
            }
        }
    }
}
