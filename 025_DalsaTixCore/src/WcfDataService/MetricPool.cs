namespace DalsaTix.Core.WcfDataService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.DocumentModels")]
    [System.CLSCompliantAttribute(false)]
    [System.SerializableAttribute()]
    public class MetricPool : RepositoryDocument {

        private DocumentReferenceOfStandardMetricwqKHTvmF[] generatedMetricsField;

        private StandardMetric templateField;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.Common.RepositoryInterfaces")]
        public DocumentReferenceOfStandardMetricwqKHTvmF[] GeneratedMetrics {
            get {
                return this.generatedMetricsField;
            }
            set {
                this.generatedMetricsField = value;
                this.RaisePropertyChanged("GeneratedMetrics");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public StandardMetric Template {
            get {
                return this.templateField;
            }
            set {
                this.templateField = value;
                this.RaisePropertyChanged("Template");
            }
        }
    }
}
