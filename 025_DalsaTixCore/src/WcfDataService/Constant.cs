namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.KPITypeData.Statements.Op" +
        "erands")]
    [System.SerializableAttribute()]
    public class Constant : BaseOperand {

        private string directValueField;

        private bool directlyField;

        private bool directlyFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DirectValue {
            get {
                return this.directValueField;
            }
            set {
                this.directValueField = value;
                this.RaisePropertyChanged("DirectValue");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool Directly {
            get {
                return this.directlyField;
            }
            set {
                this.directlyField = value;
                this.RaisePropertyChanged("Directly");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DirectlySpecified {
            get {
                return this.directlyFieldSpecified;
            }
            set {
                this.directlyFieldSpecified = value;
                this.RaisePropertyChanged("DirectlySpecified");
            }
        }
    }
}
