namespace DalsaTix.Core.WcfDataService {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    public class SwimlaneChartAppearance : BaseProcessAppearance {
        
        private string altPathStyleNameField;
        
        private int columnIndentField;
        
        private bool columnIndentFieldSpecified;
        
        private string correctTransitionStyleNameField;
        
        private string countFormatNameField;
        
        private int minLinesDistanceField;
        
        private bool minLinesDistanceFieldSpecified;
        
        private string partialTransitionStyleNameField;
        
        private string pathInstancesCountStyleField;
        
        private string pathInstancesPercentStyleField;
        
        private string pathStyleNameField;
        
        private string selectedPathStyleNameField;
        
        private string selectedStepLabelStyleField;
        
        private string selectedTransitionStyleNameField;
        
        private string stepInstancesCountStyleField;
        
        private string stepLabelStyleField;
        
        private SwimlaneConfiguration swimlaneConfigurationField;
        
        private string wrongTransitionStyleNameField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string AltPathStyleName {
            get {
                return this.altPathStyleNameField;
            }
            set {
                this.altPathStyleNameField = value;
                this.RaisePropertyChanged("AltPathStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int ColumnIndent {
            get {
                return this.columnIndentField;
            }
            set {
                this.columnIndentField = value;
                this.RaisePropertyChanged("ColumnIndent");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnIndentSpecified {
            get {
                return this.columnIndentFieldSpecified;
            }
            set {
                this.columnIndentFieldSpecified = value;
                this.RaisePropertyChanged("ColumnIndentSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string CorrectTransitionStyleName {
            get {
                return this.correctTransitionStyleNameField;
            }
            set {
                this.correctTransitionStyleNameField = value;
                this.RaisePropertyChanged("CorrectTransitionStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string CountFormatName {
            get {
                return this.countFormatNameField;
            }
            set {
                this.countFormatNameField = value;
                this.RaisePropertyChanged("CountFormatName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int MinLinesDistance {
            get {
                return this.minLinesDistanceField;
            }
            set {
                this.minLinesDistanceField = value;
                this.RaisePropertyChanged("MinLinesDistance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MinLinesDistanceSpecified {
            get {
                return this.minLinesDistanceFieldSpecified;
            }
            set {
                this.minLinesDistanceFieldSpecified = value;
                this.RaisePropertyChanged("MinLinesDistanceSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public string PartialTransitionStyleName {
            get {
                return this.partialTransitionStyleNameField;
            }
            set {
                this.partialTransitionStyleNameField = value;
                this.RaisePropertyChanged("PartialTransitionStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public string PathInstancesCountStyle {
            get {
                return this.pathInstancesCountStyleField;
            }
            set {
                this.pathInstancesCountStyleField = value;
                this.RaisePropertyChanged("PathInstancesCountStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string PathInstancesPercentStyle {
            get {
                return this.pathInstancesPercentStyleField;
            }
            set {
                this.pathInstancesPercentStyleField = value;
                this.RaisePropertyChanged("PathInstancesPercentStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string PathStyleName {
            get {
                return this.pathStyleNameField;
            }
            set {
                this.pathStyleNameField = value;
                this.RaisePropertyChanged("PathStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string SelectedPathStyleName {
            get {
                return this.selectedPathStyleNameField;
            }
            set {
                this.selectedPathStyleNameField = value;
                this.RaisePropertyChanged("SelectedPathStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string SelectedStepLabelStyle {
            get {
                return this.selectedStepLabelStyleField;
            }
            set {
                this.selectedStepLabelStyleField = value;
                this.RaisePropertyChanged("SelectedStepLabelStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string SelectedTransitionStyleName {
            get {
                return this.selectedTransitionStyleNameField;
            }
            set {
                this.selectedTransitionStyleNameField = value;
                this.RaisePropertyChanged("SelectedTransitionStyleName");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public string StepInstancesCountStyle {
            get {
                return this.stepInstancesCountStyleField;
            }
            set {
                this.stepInstancesCountStyleField = value;
                this.RaisePropertyChanged("StepInstancesCountStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string StepLabelStyle {
            get {
                return this.stepLabelStyleField;
            }
            set {
                this.stepLabelStyleField = value;
                this.RaisePropertyChanged("StepLabelStyle");
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public SwimlaneConfiguration SwimlaneConfiguration {
            get {
                return this.swimlaneConfigurationField;
            }
            set {
                this.swimlaneConfigurationField = value;
                this.RaisePropertyChanged("SwimlaneConfiguration");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public string WrongTransitionStyleName {
            get {
                return this.wrongTransitionStyleNameField;
            }
            set {
                this.wrongTransitionStyleNameField = value;
                this.RaisePropertyChanged("WrongTransitionStyleName");
            }
        }
    }
}
