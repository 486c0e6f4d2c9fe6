using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService {
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Alerts")]
    public class AlertSendCondition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private DateTimeDuration fromSameIntervalField;

        private bool sameIssuedEnabledField;

        private bool sameIssuedEnabledFieldSpecified;

        private bool untilSameResolvedEnabledField;

        private bool untilSameResolvedEnabledFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public DateTimeDuration FromSameInterval {
            get {
                return this.fromSameIntervalField;
            }
            set {
                this.fromSameIntervalField = value;
                this.RaisePropertyChanged("FromSameInterval");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool SameIssuedEnabled {
            get {
                return this.sameIssuedEnabledField;
            }
            set {
                this.sameIssuedEnabledField = value;
                this.RaisePropertyChanged("SameIssuedEnabled");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SameIssuedEnabledSpecified {
            get {
                return this.sameIssuedEnabledFieldSpecified;
            }
            set {
                this.sameIssuedEnabledFieldSpecified = value;
                this.RaisePropertyChanged("SameIssuedEnabledSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool UntilSameResolvedEnabled {
            get {
                return this.untilSameResolvedEnabledField;
            }
            set {
                this.untilSameResolvedEnabledField = value;
                this.RaisePropertyChanged("UntilSameResolvedEnabled");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UntilSameResolvedEnabledSpecified {
            get {
                return this.untilSameResolvedEnabledFieldSpecified;
            }
            set {
                this.untilSameResolvedEnabledFieldSpecified = value;
                this.RaisePropertyChanged("UntilSameResolvedEnabledSpecified");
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

    #pragma warning restore 1591
}
