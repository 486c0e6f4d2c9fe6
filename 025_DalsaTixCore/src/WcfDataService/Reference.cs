namespace DalsaTix.Core.WcfDataService {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appear" +
        "ances")]
    public class MetricGridAppearance : GridAppearance {
        
        private bool columnForEachDimensionField;
        
        private bool columnForEachDimensionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool ColumnForEachDimension {
            get {
                return this.columnForEachDimensionField;
            }
            set {
                this.columnForEachDimensionField = value;
                this.RaisePropertyChanged("ColumnForEachDimension");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ColumnForEachDimensionSpecified {
            get {
                return this.columnForEachDimensionFieldSpecified;
            }
            set {
                this.columnForEachDimensionFieldSpecified = value;
                this.RaisePropertyChanged("ColumnForEachDimensionSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessSimulationAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessAgingChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessStepChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SwimlaneChartAppearance))]
    public class BaseProcessAppearance : BaseComponentAppearance {
        
        private GridAppearance gridAppearanceField;
        
        private EGridPosition gridPositionField;
        
        private bool gridPositionFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public GridAppearance GridAppearance {
            get {
                return this.gridAppearanceField;
            }
            set {
                this.gridAppearanceField = value;
                this.RaisePropertyChanged("GridAppearance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EGridPosition GridPosition {
            get {
                return this.gridPositionField;
            }
            set {
                this.gridPositionField = value;
                this.RaisePropertyChanged("GridPosition");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GridPositionSpecified {
            get {
                return this.gridPositionFieldSpecified;
            }
            set {
                this.gridPositionFieldSpecified = value;
                this.RaisePropertyChanged("GridPositionSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    public class ProcessSimulationAppearance : BaseProcessAppearance {
        
        private bool allowManualAdjustmentsField;
        
        private bool allowManualAdjustmentsFieldSpecified;
        
        private bool averageTimesField;
        
        private bool averageTimesFieldSpecified;
        
        private ChartAppearance chartAppearanceField;
        
        private bool cumulativeComplitedInstancesField;
        
        private bool cumulativeComplitedInstancesFieldSpecified;
        
        private int defaultAverageFromStepField;
        
        private bool defaultAverageFromStepFieldSpecified;
        
        private int defaultAverageToStepField;
        
        private bool defaultAverageToStepFieldSpecified;
        
        private int defaultQueueStepField;
        
        private bool defaultQueueStepFieldSpecified;
        
        private int notComplitedInHoursField;
        
        private bool notComplitedInHoursFieldSpecified;
        
        private bool notComplitedInstancesField;
        
        private bool notComplitedInstancesFieldSpecified;
        
        private bool stepsQueueSizesField;
        
        private bool stepsQueueSizesFieldSpecified;
        
        private bool turnaroundTimesField;
        
        private bool turnaroundTimesFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AllowManualAdjustments {
            get {
                return this.allowManualAdjustmentsField;
            }
            set {
                this.allowManualAdjustmentsField = value;
                this.RaisePropertyChanged("AllowManualAdjustments");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowManualAdjustmentsSpecified {
            get {
                return this.allowManualAdjustmentsFieldSpecified;
            }
            set {
                this.allowManualAdjustmentsFieldSpecified = value;
                this.RaisePropertyChanged("AllowManualAdjustmentsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool AverageTimes {
            get {
                return this.averageTimesField;
            }
            set {
                this.averageTimesField = value;
                this.RaisePropertyChanged("AverageTimes");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AverageTimesSpecified {
            get {
                return this.averageTimesFieldSpecified;
            }
            set {
                this.averageTimesFieldSpecified = value;
                this.RaisePropertyChanged("AverageTimesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public ChartAppearance ChartAppearance {
            get {
                return this.chartAppearanceField;
            }
            set {
                this.chartAppearanceField = value;
                this.RaisePropertyChanged("ChartAppearance");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool CumulativeComplitedInstances {
            get {
                return this.cumulativeComplitedInstancesField;
            }
            set {
                this.cumulativeComplitedInstancesField = value;
                this.RaisePropertyChanged("CumulativeComplitedInstances");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CumulativeComplitedInstancesSpecified {
            get {
                return this.cumulativeComplitedInstancesFieldSpecified;
            }
            set {
                this.cumulativeComplitedInstancesFieldSpecified = value;
                this.RaisePropertyChanged("CumulativeComplitedInstancesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int DefaultAverageFromStep {
            get {
                return this.defaultAverageFromStepField;
            }
            set {
                this.defaultAverageFromStepField = value;
                this.RaisePropertyChanged("DefaultAverageFromStep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultAverageFromStepSpecified {
            get {
                return this.defaultAverageFromStepFieldSpecified;
            }
            set {
                this.defaultAverageFromStepFieldSpecified = value;
                this.RaisePropertyChanged("DefaultAverageFromStepSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int DefaultAverageToStep {
            get {
                return this.defaultAverageToStepField;
            }
            set {
                this.defaultAverageToStepField = value;
                this.RaisePropertyChanged("DefaultAverageToStep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultAverageToStepSpecified {
            get {
                return this.defaultAverageToStepFieldSpecified;
            }
            set {
                this.defaultAverageToStepFieldSpecified = value;
                this.RaisePropertyChanged("DefaultAverageToStepSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int DefaultQueueStep {
            get {
                return this.defaultQueueStepField;
            }
            set {
                this.defaultQueueStepField = value;
                this.RaisePropertyChanged("DefaultQueueStep");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultQueueStepSpecified {
            get {
                return this.defaultQueueStepFieldSpecified;
            }
            set {
                this.defaultQueueStepFieldSpecified = value;
                this.RaisePropertyChanged("DefaultQueueStepSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int NotComplitedInHours {
            get {
                return this.notComplitedInHoursField;
            }
            set {
                this.notComplitedInHoursField = value;
                this.RaisePropertyChanged("NotComplitedInHours");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NotComplitedInHoursSpecified {
            get {
                return this.notComplitedInHoursFieldSpecified;
            }
            set {
                this.notComplitedInHoursFieldSpecified = value;
                this.RaisePropertyChanged("NotComplitedInHoursSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool NotComplitedInstances {
            get {
                return this.notComplitedInstancesField;
            }
            set {
                this.notComplitedInstancesField = value;
                this.RaisePropertyChanged("NotComplitedInstances");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NotComplitedInstancesSpecified {
            get {
                return this.notComplitedInstancesFieldSpecified;
            }
            set {
                this.notComplitedInstancesFieldSpecified = value;
                this.RaisePropertyChanged("NotComplitedInstancesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool StepsQueueSizes {
            get {
                return this.stepsQueueSizesField;
            }
            set {
                this.stepsQueueSizesField = value;
                this.RaisePropertyChanged("StepsQueueSizes");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool StepsQueueSizesSpecified {
            get {
                return this.stepsQueueSizesFieldSpecified;
            }
            set {
                this.stepsQueueSizesFieldSpecified = value;
                this.RaisePropertyChanged("StepsQueueSizesSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool TurnaroundTimes {
            get {
                return this.turnaroundTimesField;
            }
            set {
                this.turnaroundTimesField = value;
                this.RaisePropertyChanged("TurnaroundTimes");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TurnaroundTimesSpecified {
            get {
                return this.turnaroundTimesFieldSpecified;
            }
            set {
                this.turnaroundTimesFieldSpecified = value;
                this.RaisePropertyChanged("TurnaroundTimesSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    public class ProcessAgingChartAppearance : BaseProcessAppearance {
        
        private ChartAppearance chartAppearanceField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public ChartAppearance ChartAppearance {
            get {
                return this.chartAppearanceField;
            }
            set {
                this.chartAppearanceField = value;
                this.RaisePropertyChanged("ChartAppearance");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessStepChartAppearance))]
    public class ProcessChartAppearance : BaseProcessAppearance {
        
        private string countFormatNameField;
        
        private string exceptionTransitionStyleField;
        
        private string exceptionTransitionsCountStyleField;
        
        private string finishStepBorderStyleField;
        
        private string finishStepTextStyleField;
        
        private ELabelPanelPosition labelPanelPositionField;
        
        private bool labelPanelPositionFieldSpecified;
        
        private int maxThicknessField;
        
        private bool maxThicknessFieldSpecified;
        
        private double scaleField;
        
        private bool scaleFieldSpecified;
        
        private string selectedStepBorderStyleField;
        
        private string selectedTransitionStyleField;
        
        private string selectedTransitionsCountStyleField;
        
        private bool showStepInstancesCountField;
        
        private bool showStepInstancesCountFieldSpecified;
        
        private bool showTransitionLabelsField;
        
        private bool showTransitionLabelsFieldSpecified;
        
        private string startStepBorderStyleField;
        
        private string startStepTextStyleField;
        
        private string stepBorderStyleField;
        
        private string stepInstancesCountStyleField;
        
        private string stepTextStyleField;
        
        private ETimeType timeTypeField;
        
        private bool timeTypeFieldSpecified;
        
        private ETransitionTimeData[] tooltipTimeDataItemsField;
        
        private string transitionStyleField;
        
        private ETransitionTimeData transitionTimeDataField;
        
        private bool transitionTimeDataFieldSpecified;
        
        private string transitionsCountStyleField;
        
        private string transitionsTimeStyleField;
        
        private bool useLineThicknessField;
        
        private bool useLineThicknessFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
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
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string ExceptionTransitionStyle {
            get {
                return this.exceptionTransitionStyleField;
            }
            set {
                this.exceptionTransitionStyleField = value;
                this.RaisePropertyChanged("ExceptionTransitionStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string ExceptionTransitionsCountStyle {
            get {
                return this.exceptionTransitionsCountStyleField;
            }
            set {
                this.exceptionTransitionsCountStyleField = value;
                this.RaisePropertyChanged("ExceptionTransitionsCountStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string FinishStepBorderStyle {
            get {
                return this.finishStepBorderStyleField;
            }
            set {
                this.finishStepBorderStyleField = value;
                this.RaisePropertyChanged("FinishStepBorderStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string FinishStepTextStyle {
            get {
                return this.finishStepTextStyleField;
            }
            set {
                this.finishStepTextStyleField = value;
                this.RaisePropertyChanged("FinishStepTextStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public ELabelPanelPosition LabelPanelPosition {
            get {
                return this.labelPanelPositionField;
            }
            set {
                this.labelPanelPositionField = value;
                this.RaisePropertyChanged("LabelPanelPosition");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LabelPanelPositionSpecified {
            get {
                return this.labelPanelPositionFieldSpecified;
            }
            set {
                this.labelPanelPositionFieldSpecified = value;
                this.RaisePropertyChanged("LabelPanelPositionSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int MaxThickness {
            get {
                return this.maxThicknessField;
            }
            set {
                this.maxThicknessField = value;
                this.RaisePropertyChanged("MaxThickness");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxThicknessSpecified {
            get {
                return this.maxThicknessFieldSpecified;
            }
            set {
                this.maxThicknessFieldSpecified = value;
                this.RaisePropertyChanged("MaxThicknessSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public double Scale {
            get {
                return this.scaleField;
            }
            set {
                this.scaleField = value;
                this.RaisePropertyChanged("Scale");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ScaleSpecified {
            get {
                return this.scaleFieldSpecified;
            }
            set {
                this.scaleFieldSpecified = value;
                this.RaisePropertyChanged("ScaleSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string SelectedStepBorderStyle {
            get {
                return this.selectedStepBorderStyleField;
            }
            set {
                this.selectedStepBorderStyleField = value;
                this.RaisePropertyChanged("SelectedStepBorderStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public string SelectedTransitionStyle {
            get {
                return this.selectedTransitionStyleField;
            }
            set {
                this.selectedTransitionStyleField = value;
                this.RaisePropertyChanged("SelectedTransitionStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public string SelectedTransitionsCountStyle {
            get {
                return this.selectedTransitionsCountStyleField;
            }
            set {
                this.selectedTransitionsCountStyleField = value;
                this.RaisePropertyChanged("SelectedTransitionsCountStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool ShowStepInstancesCount {
            get {
                return this.showStepInstancesCountField;
            }
            set {
                this.showStepInstancesCountField = value;
                this.RaisePropertyChanged("ShowStepInstancesCount");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowStepInstancesCountSpecified {
            get {
                return this.showStepInstancesCountFieldSpecified;
            }
            set {
                this.showStepInstancesCountFieldSpecified = value;
                this.RaisePropertyChanged("ShowStepInstancesCountSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool ShowTransitionLabels {
            get {
                return this.showTransitionLabelsField;
            }
            set {
                this.showTransitionLabelsField = value;
                this.RaisePropertyChanged("ShowTransitionLabels");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowTransitionLabelsSpecified {
            get {
                return this.showTransitionLabelsFieldSpecified;
            }
            set {
                this.showTransitionLabelsFieldSpecified = value;
                this.RaisePropertyChanged("ShowTransitionLabelsSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string StartStepBorderStyle {
            get {
                return this.startStepBorderStyleField;
            }
            set {
                this.startStepBorderStyleField = value;
                this.RaisePropertyChanged("StartStepBorderStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public string StartStepTextStyle {
            get {
                return this.startStepTextStyleField;
            }
            set {
                this.startStepTextStyleField = value;
                this.RaisePropertyChanged("StartStepTextStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public string StepBorderStyle {
            get {
                return this.stepBorderStyleField;
            }
            set {
                this.stepBorderStyleField = value;
                this.RaisePropertyChanged("StepBorderStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=16)]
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
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public string StepTextStyle {
            get {
                return this.stepTextStyleField;
            }
            set {
                this.stepTextStyleField = value;
                this.RaisePropertyChanged("StepTextStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public ETimeType TimeType {
            get {
                return this.timeTypeField;
            }
            set {
                this.timeTypeField = value;
                this.RaisePropertyChanged("TimeType");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TimeTypeSpecified {
            get {
                return this.timeTypeFieldSpecified;
            }
            set {
                this.timeTypeFieldSpecified = value;
                this.RaisePropertyChanged("TimeTypeSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=19)]
        public ETransitionTimeData[] TooltipTimeDataItems {
            get {
                return this.tooltipTimeDataItemsField;
            }
            set {
                this.tooltipTimeDataItemsField = value;
                this.RaisePropertyChanged("TooltipTimeDataItems");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public string TransitionStyle {
            get {
                return this.transitionStyleField;
            }
            set {
                this.transitionStyleField = value;
                this.RaisePropertyChanged("TransitionStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public ETransitionTimeData TransitionTimeData {
            get {
                return this.transitionTimeDataField;
            }
            set {
                this.transitionTimeDataField = value;
                this.RaisePropertyChanged("TransitionTimeData");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TransitionTimeDataSpecified {
            get {
                return this.transitionTimeDataFieldSpecified;
            }
            set {
                this.transitionTimeDataFieldSpecified = value;
                this.RaisePropertyChanged("TransitionTimeDataSpecified");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public string TransitionsCountStyle {
            get {
                return this.transitionsCountStyleField;
            }
            set {
                this.transitionsCountStyleField = value;
                this.RaisePropertyChanged("TransitionsCountStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public string TransitionsTimeStyle {
            get {
                return this.transitionsTimeStyleField;
            }
            set {
                this.transitionsTimeStyleField = value;
                this.RaisePropertyChanged("TransitionsTimeStyle");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public bool UseLineThickness {
            get {
                return this.useLineThicknessField;
            }
            set {
                this.useLineThicknessField = value;
                this.RaisePropertyChanged("UseLineThickness");
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseLineThicknessSpecified {
            get {
                return this.useLineThicknessFieldSpecified;
            }
            set {
                this.useLineThicknessFieldSpecified = value;
                this.RaisePropertyChanged("UseLineThicknessSpecified");
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Process" +
        "")]
    public class ProcessStepChartAppearance : ProcessChartAppearance {
    }
}
