namespace DalsaTix.Core.WcfDataService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances" +
        "")]
    public class RecordGridAppearance : GridAppearance
    {
        private bool editModeFieldSpecified;
        private EEditMode editModeField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EEditMode EditMode
        {
            get
            {
                return this.editModeField;
            }
            set
            {
                this.editModeField = value;
                this.RaisePropertyChanged("EditMode");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EditModeSpecified
        {
            get
            {
                return this.editModeFieldSpecified;
            }
            set
            {
                this.editModeFieldSpecified = value;
                this.RaisePropertyChanged("EditModeSpecified");
            }
        }
    }
}
