using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService {
    #pragma warning disable 1591

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels.Configur" +
        "ation")]
    public class SchedulerConfiguration : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool allowAutomaticExctactEventField;

        private bool allowAutomaticExctactEventFieldSpecified;

        private string hostField;

        private int portField;

        private bool portFieldSpecified;

        private LastEventTime saveLastEventTimeAsFromField;

        private bool saveLastEventTimeAsFromFieldSpecified;

        private int timeShiftField;

        private bool timeShiftFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AllowAutomaticExctactEvent {
            get {
                return this.allowAutomaticExctactEventField;
            }
            set {
                this.allowAutomaticExctactEventField = value;
                this.RaisePropertyChanged("AllowAutomaticExctactEvent");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowAutomaticExctactEventSpecified {
            get {
                return this.allowAutomaticExctactEventFieldSpecified;
            }
            set {
                this.allowAutomaticExctactEventFieldSpecified = value;
                this.RaisePropertyChanged("AllowAutomaticExctactEventSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string Host {
            get {
                return this.hostField;
            }
            set {
                this.hostField = value;
                this.RaisePropertyChanged("Host");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int Port {
            get {
                return this.portField;
            }
            set {
                this.portField = value;
                this.RaisePropertyChanged("Port");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PortSpecified {
            get {
                return this.portFieldSpecified;
            }
            set {
                this.portFieldSpecified = value;
                this.RaisePropertyChanged("PortSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public LastEventTime SaveLastEventTimeAsFrom {
            get {
                return this.saveLastEventTimeAsFromField;
            }
            set {
                this.saveLastEventTimeAsFromField = value;
                this.RaisePropertyChanged("SaveLastEventTimeAsFrom");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SaveLastEventTimeAsFromSpecified {
            get {
                return this.saveLastEventTimeAsFromFieldSpecified;
            }
            set {
                this.saveLastEventTimeAsFromFieldSpecified = value;
                this.RaisePropertyChanged("SaveLastEventTimeAsFromSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int TimeShift {
            get {
                return this.timeShiftField;
            }
            set {
                this.timeShiftField = value;
                this.RaisePropertyChanged("TimeShift");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeShiftSpecified {
            get {
                return this.timeShiftFieldSpecified;
            }
            set {
                this.timeShiftFieldSpecified = value;
                this.RaisePropertyChanged("TimeShiftSpecified");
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
