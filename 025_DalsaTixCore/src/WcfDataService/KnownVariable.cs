namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Statements.Op" +
        "erands")]
    [System.SerializableAttribute()]
    public class KnownVariable : BaseOperand {

        private string variableIdField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string VariableId {
            get {
                return this.variableIdField;
            }
            set {
                this.variableIdField = value;
                this.RaisePropertyChanged("VariableId");
            }
        }
    }
}
