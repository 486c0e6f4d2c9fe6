using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService {
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class GeoDrillDown : DimensionDrillDown {
        private bool byNameField;
        private bool byNameFieldSpecified;
        private string layerIdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool ByName {
            get {
                return this.byNameField;
            }
            set {
                this.byNameField = value;
                this.RaisePropertyChanged("ByName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ByNameSpecified {
            get {
                return this.byNameFieldSpecified;
            }
            set {
                this.byNameFieldSpecified = value;
                this.RaisePropertyChanged("ByNameSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string LayerId {
            get {
                return this.layerIdField;
            }
            set {
                this.layerIdField = value;
                this.RaisePropertyChanged("LayerId");
            }
        }
    }
}
