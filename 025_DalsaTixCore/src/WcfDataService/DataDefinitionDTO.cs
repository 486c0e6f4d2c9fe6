namespace DalsaTix.Core.WcfDataService {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="DataServiceNamespace")]
    public class BaseDataDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private bool autoChangeBreakdownField;
        
        private bool autoChangeBreakdownFieldSpecified;
        
        private bool autoZoomField;
        
        private bool autoZoomFieldSpecified;
        
        private string breakdownSeriesIdField;
        
        private bool customDisplaySettingsField;
        
        private bool customDisplaySettingsFieldSpecified;
        
        private EDateTimeFormatType dateTimeFormatField;
        
        private bool dateTimeFormatFieldSpecified;
        
        private bool disableInMemoryProcessingField;
        
        private bool disableInMemoryProcessingFieldSpecified;
        
        private bool disableSeriesOptimizationField;
        
        private bool disableSeriesOptimizationFieldSpecified;
        
        private bool displayAllRecordsOnLatestLevelField;
        
        private bool displayAllRecordsOnLatestLevelFieldSpecified;
        
        private DrillDownFilter drillDownFilterField;
        
        private string drillDownToRecordSeriesIdField;
        
        private BaseDrillDown[] drillDownsField;
        
        private string emptyDimensionNameField;
        
        private FilterItem filterItemField;
        
        private bool hideDataUntilSpecialDimensionSetField;
        
        private bool hideDataUntilSpecialDimensionSetFieldSpecified;
        
        private bool hideDataUntilSpecialGroupFilterSetField;
        
        private bool hideDataUntilSpecialGroupFilterSetFieldSpecified;
        
        private bool ignoreCacheField;
        
        private bool ignoreCacheFieldSpecified;
        
        private bool isLoggingEnabledField;
        
        private bool isLoggingEnabledFieldSpecified;
        
        private int maxDataPointsField;

        private bool maxDataPointsFieldSpecified;

        private int maxScatterChunksField;

        private bool maxScatterChunksFieldSpecified;

        private ProcessAgingRanges processAgingRangesField;

        private ChartRange[] rangesField;

        private DimensionFilter selectedFilterField;

        private BaseSeries[] seriesField;

        private EShowAllDimensionValues showAllDimensionValuesField;

        private bool showAllDimensionValuesFieldSpecified;

        private EShowAllTimeIntervals showAllTimeIntervalsField;

        private bool showAllTimeIntervalsFieldSpecified;

        private bool showUndefinedBreakdownField;

        private bool showUndefinedBreakdownFieldSpecified;
        
        private SortParameter[] sortingField;
        
        private string specialDimensionIdField;
        
        private string specialFilterGroupField;

        private EShowSummaryMode summaryModeField;

        private bool summaryModeFieldSpecified;

        private TimeSettings timeSettingsField;

        private bool useParallelGroupingOnNodeField;

        private bool useParallelGroupingOnNodeFieldSpecified;

        private string xAxisSeriesIdField;

        private string yAxisSeriesIdField;
        
        private ZoomInfo[] zoomStackField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AutoChangeBreakdown {
            get {
                return this.autoChangeBreakdownField;
            }
            set {
                this.autoChangeBreakdownField = value;
                this.RaisePropertyChanged("AutoChangeBreakdown");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoChangeBreakdownSpecified {
            get {
                return this.autoChangeBreakdownFieldSpecified;
            }
            set {
                this.autoChangeBreakdownFieldSpecified = value;
                this.RaisePropertyChanged("AutoChangeBreakdownSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool AutoZoom {
            get {
                return this.autoZoomField;
            }
            set {
                this.autoZoomField = value;
                this.RaisePropertyChanged("AutoZoom");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoZoomSpecified {
            get {
                return this.autoZoomFieldSpecified;
            }
            set {
                this.autoZoomFieldSpecified = value;
                this.RaisePropertyChanged("AutoZoomSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string BreakdownSeriesId {
            get {
                return this.breakdownSeriesIdField;
            }
            set {
                this.breakdownSeriesIdField = value;
                this.RaisePropertyChanged("BreakdownSeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool CustomDisplaySettings {
            get {
                return this.customDisplaySettingsField;
            }
            set {
                this.customDisplaySettingsField = value;
                this.RaisePropertyChanged("CustomDisplaySettings");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CustomDisplaySettingsSpecified {
            get {
                return this.customDisplaySettingsFieldSpecified;
            }
            set {
                this.customDisplaySettingsFieldSpecified = value;
                this.RaisePropertyChanged("CustomDisplaySettingsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public EDateTimeFormatType DateTimeFormat {
            get {
                return this.dateTimeFormatField;
            }
            set {
                this.dateTimeFormatField = value;
                this.RaisePropertyChanged("DateTimeFormat");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DateTimeFormatSpecified {
            get {
                return this.dateTimeFormatFieldSpecified;
            }
            set {
                this.dateTimeFormatFieldSpecified = value;
                this.RaisePropertyChanged("DateTimeFormatSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool DisableInMemoryProcessing {
            get {
                return this.disableInMemoryProcessingField;
            }
            set {
                this.disableInMemoryProcessingField = value;
                this.RaisePropertyChanged("DisableInMemoryProcessing");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisableInMemoryProcessingSpecified {
            get {
                return this.disableInMemoryProcessingFieldSpecified;
            }
            set {
                this.disableInMemoryProcessingFieldSpecified = value;
                this.RaisePropertyChanged("DisableInMemoryProcessingSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool DisableSeriesOptimization {
            get {
                return this.disableSeriesOptimizationField;
            }
            set {
                this.disableSeriesOptimizationField = value;
                this.RaisePropertyChanged("DisableSeriesOptimization");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisableSeriesOptimizationSpecified {
            get {
                return this.disableSeriesOptimizationFieldSpecified;
            }
            set {
                this.disableSeriesOptimizationFieldSpecified = value;
                this.RaisePropertyChanged("DisableSeriesOptimizationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool DisplayAllRecordsOnLatestLevel {
            get {
                return this.displayAllRecordsOnLatestLevelField;
            }
            set {
                this.displayAllRecordsOnLatestLevelField = value;
                this.RaisePropertyChanged("DisplayAllRecordsOnLatestLevel");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayAllRecordsOnLatestLevelSpecified {
            get {
                return this.displayAllRecordsOnLatestLevelFieldSpecified;
            }
            set {
                this.displayAllRecordsOnLatestLevelFieldSpecified = value;
                this.RaisePropertyChanged("DisplayAllRecordsOnLatestLevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public DrillDownFilter DrillDownFilter {
            get {
                return this.drillDownFilterField;
            }
            set {
                this.drillDownFilterField = value;
                this.RaisePropertyChanged("DrillDownFilter");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public string DrillDownToRecordSeriesId {
            get {
                return this.drillDownToRecordSeriesIdField;
            }
            set {
                this.drillDownToRecordSeriesIdField = value;
                this.RaisePropertyChanged("DrillDownToRecordSeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=10)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components" +
            "")]
        public BaseDrillDown[] DrillDowns {
            get {
                return this.drillDownsField;
            }
            set {
                this.drillDownsField = value;
                this.RaisePropertyChanged("DrillDowns");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string EmptyDimensionName {
            get {
                return this.emptyDimensionNameField;
            }
            set {
                this.emptyDimensionNameField = value;
                this.RaisePropertyChanged("EmptyDimensionName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public FilterItem FilterItem {
            get {
                return this.filterItemField;
            }
            set {
                this.filterItemField = value;
                this.RaisePropertyChanged("FilterItem");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool HideDataUntilSpecialDimensionSet {
            get {
                return this.hideDataUntilSpecialDimensionSetField;
            }
            set {
                this.hideDataUntilSpecialDimensionSetField = value;
                this.RaisePropertyChanged("HideDataUntilSpecialDimensionSet");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideDataUntilSpecialDimensionSetSpecified {
            get {
                return this.hideDataUntilSpecialDimensionSetFieldSpecified;
            }
            set {
                this.hideDataUntilSpecialDimensionSetFieldSpecified = value;
                this.RaisePropertyChanged("HideDataUntilSpecialDimensionSetSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool HideDataUntilSpecialGroupFilterSet {
            get {
                return this.hideDataUntilSpecialGroupFilterSetField;
            }
            set {
                this.hideDataUntilSpecialGroupFilterSetField = value;
                this.RaisePropertyChanged("HideDataUntilSpecialGroupFilterSet");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideDataUntilSpecialGroupFilterSetSpecified {
            get {
                return this.hideDataUntilSpecialGroupFilterSetFieldSpecified;
            }
            set {
                this.hideDataUntilSpecialGroupFilterSetFieldSpecified = value;
                this.RaisePropertyChanged("HideDataUntilSpecialGroupFilterSetSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public bool IgnoreCache {
            get {
                return this.ignoreCacheField;
            }
            set {
                this.ignoreCacheField = value;
                this.RaisePropertyChanged("IgnoreCache");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IgnoreCacheSpecified {
            get {
                return this.ignoreCacheFieldSpecified;
            }
            set {
                this.ignoreCacheFieldSpecified = value;
                this.RaisePropertyChanged("IgnoreCacheSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool IsLoggingEnabled {
            get {
                return this.isLoggingEnabledField;
            }
            set {
                this.isLoggingEnabledField = value;
                this.RaisePropertyChanged("IsLoggingEnabled");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsLoggingEnabledSpecified {
            get {
                return this.isLoggingEnabledFieldSpecified;
            }
            set {
                this.isLoggingEnabledFieldSpecified = value;
                this.RaisePropertyChanged("IsLoggingEnabledSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public int MaxDataPoints {
            get {
                return this.maxDataPointsField;
            }
            set {
                this.maxDataPointsField = value;
                this.RaisePropertyChanged("MaxDataPoints");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxDataPointsSpecified {
            get {
                return this.maxDataPointsFieldSpecified;
            }
            set {
                this.maxDataPointsFieldSpecified = value;
                this.RaisePropertyChanged("MaxDataPointsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int MaxScatterChunks {
            get {
                return this.maxScatterChunksField;
            }
            set {
                this.maxScatterChunksField = value;
                this.RaisePropertyChanged("MaxScatterChunks");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MaxScatterChunksSpecified {
            get {
                return this.maxScatterChunksFieldSpecified;
            }
            set {
                this.maxScatterChunksFieldSpecified = value;
                this.RaisePropertyChanged("MaxScatterChunksSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public ProcessAgingRanges ProcessAgingRanges {
            get {
                return this.processAgingRangesField;
            }
            set {
                this.processAgingRangesField = value;
                this.RaisePropertyChanged("ProcessAgingRanges");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=20)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components" +
            "")]
        public ChartRange[] Ranges {
            get {
                return this.rangesField;
            }
            set {
                this.rangesField = value;
                this.RaisePropertyChanged("Ranges");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=21)]
        public DimensionFilter SelectedFilter {
            get {
                return this.selectedFilterField;
            }
            set {
                this.selectedFilterField = value;
                this.RaisePropertyChanged("SelectedFilter");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=22)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components" +
            "")]
        public BaseSeries[] Series {
            get {
                return this.seriesField;
            }
            set {
                this.seriesField = value;
                this.RaisePropertyChanged("Series");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=23)]
        public EShowAllDimensionValues ShowAllDimensionValues {
            get {
                return this.showAllDimensionValuesField;
            }
            set {
                this.showAllDimensionValuesField = value;
                this.RaisePropertyChanged("ShowAllDimensionValues");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowAllDimensionValuesSpecified {
            get {
                return this.showAllDimensionValuesFieldSpecified;
            }
            set {
                this.showAllDimensionValuesFieldSpecified = value;
                this.RaisePropertyChanged("ShowAllDimensionValuesSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=24)]
        public EShowAllTimeIntervals ShowAllTimeIntervals {
            get {
                return this.showAllTimeIntervalsField;
            }
            set {
                this.showAllTimeIntervalsField = value;
                this.RaisePropertyChanged("ShowAllTimeIntervals");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowAllTimeIntervalsSpecified {
            get {
                return this.showAllTimeIntervalsFieldSpecified;
            }
            set {
                this.showAllTimeIntervalsFieldSpecified = value;
                this.RaisePropertyChanged("ShowAllTimeIntervalsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public bool ShowUndefinedBreakdown {
            get {
                return this.showUndefinedBreakdownField;
            }
            set {
                this.showUndefinedBreakdownField = value;
                this.RaisePropertyChanged("ShowUndefinedBreakdown");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowUndefinedBreakdownSpecified {
            get {
                return this.showUndefinedBreakdownFieldSpecified;
            }
            set {
                this.showUndefinedBreakdownFieldSpecified = value;
                this.RaisePropertyChanged("ShowUndefinedBreakdownSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=26)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components" +
            "")]
        public SortParameter[] Sorting {
            get {
                return this.sortingField;
            }
            set {
                this.sortingField = value;
                this.RaisePropertyChanged("Sorting");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public string SpecialDimensionId {
            get {
                return this.specialDimensionIdField;
            }
            set {
                this.specialDimensionIdField = value;
                this.RaisePropertyChanged("SpecialDimensionId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public string SpecialFilterGroup {
            get {
                return this.specialFilterGroupField;
            }
            set {
                this.specialFilterGroupField = value;
                this.RaisePropertyChanged("SpecialFilterGroup");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public EShowSummaryMode SummaryMode {
            get {
                return this.summaryModeField;
            }
            set {
                this.summaryModeField = value;
                this.RaisePropertyChanged("SummaryMode");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummaryModeSpecified {
            get {
                return this.summaryModeFieldSpecified;
            }
            set {
                this.summaryModeFieldSpecified = value;
                this.RaisePropertyChanged("SummaryModeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=30)]
        public TimeSettings TimeSettings {
            get {
                return this.timeSettingsField;
            }
            set {
                this.timeSettingsField = value;
                this.RaisePropertyChanged("TimeSettings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public bool UseParallelGroupingOnNode {
            get {
                return this.useParallelGroupingOnNodeField;
            }
            set {
                this.useParallelGroupingOnNodeField = value;
                this.RaisePropertyChanged("UseParallelGroupingOnNode");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseParallelGroupingOnNodeSpecified {
            get {
                return this.useParallelGroupingOnNodeFieldSpecified;
            }
            set {
                this.useParallelGroupingOnNodeFieldSpecified = value;
                this.RaisePropertyChanged("UseParallelGroupingOnNodeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public string XAxisSeriesId {
            get {
                return this.xAxisSeriesIdField;
            }
            set {
                this.xAxisSeriesIdField = value;
                this.RaisePropertyChanged("XAxisSeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public string YAxisSeriesId {
            get {
                return this.yAxisSeriesIdField;
            }
            set {
                this.yAxisSeriesIdField = value;
                this.RaisePropertyChanged("YAxisSeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=34)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components" +
            "")]
        public ZoomInfo[] ZoomStack {
            get {
                return this.zoomStackField;
            }
            set {
                this.zoomStackField = value;
                this.RaisePropertyChanged("ZoomStack");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class DrillDownFilter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string drillDownIdField;
        
        private EDrillDownFillType drillDownTypeField;
        
        private bool drillDownTypeFieldSpecified;
        
        private string filterBySeriesIdField;
        
        private int valuesCountField;
        
        private bool valuesCountFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DrillDownId {
            get {
                return this.drillDownIdField;
            }
            set {
                this.drillDownIdField = value;
                this.RaisePropertyChanged("DrillDownId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EDrillDownFillType DrillDownType {
            get {
                return this.drillDownTypeField;
            }
            set {
                this.drillDownTypeField = value;
                this.RaisePropertyChanged("DrillDownType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillDownTypeSpecified {
            get {
                return this.drillDownTypeFieldSpecified;
            }
            set {
                this.drillDownTypeFieldSpecified = value;
                this.RaisePropertyChanged("DrillDownTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string FilterBySeriesId {
            get {
                return this.filterBySeriesIdField;
            }
            set {
                this.filterBySeriesIdField = value;
                this.RaisePropertyChanged("FilterBySeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public int ValuesCount {
            get {
                return this.valuesCountField;
            }
            set {
                this.valuesCountField = value;
                this.RaisePropertyChanged("ValuesCount");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValuesCountSpecified {
            get {
                return this.valuesCountFieldSpecified;
            }
            set {
                this.valuesCountFieldSpecified = value;
                this.RaisePropertyChanged("ValuesCountSpecified");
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

    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SeriesDrillDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeDrillDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DimensionDrillDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetricNameDrillDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GeoDrillDown))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordsDrillDown))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class BaseDrillDown : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string chartDimensionIdField;
        
        private ECombineChart combineChartField;
        
        private bool combineChartFieldSpecified;
        
        private bool expandByDefaultField;
        
        private bool expandByDefaultFieldSpecified;
        
        private bool inUseField;
        
        private bool inUseFieldSpecified;
        
        private SortParameter sortParameterField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string ChartDimensionId {
            get {
                return this.chartDimensionIdField;
            }
            set {
                this.chartDimensionIdField = value;
                this.RaisePropertyChanged("ChartDimensionId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ECombineChart CombineChart {
            get {
                return this.combineChartField;
            }
            set {
                this.combineChartField = value;
                this.RaisePropertyChanged("CombineChart");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CombineChartSpecified {
            get {
                return this.combineChartFieldSpecified;
            }
            set {
                this.combineChartFieldSpecified = value;
                this.RaisePropertyChanged("CombineChartSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ExpandByDefault {
            get {
                return this.expandByDefaultField;
            }
            set {
                this.expandByDefaultField = value;
                this.RaisePropertyChanged("ExpandByDefault");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExpandByDefaultSpecified {
            get {
                return this.expandByDefaultFieldSpecified;
            }
            set {
                this.expandByDefaultFieldSpecified = value;
                this.RaisePropertyChanged("ExpandByDefaultSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool InUse {
            get {
                return this.inUseField;
            }
            set {
                this.inUseField = value;
                this.RaisePropertyChanged("InUse");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool InUseSpecified {
            get {
                return this.inUseFieldSpecified;
            }
            set {
                this.inUseFieldSpecified = value;
                this.RaisePropertyChanged("InUseSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public SortParameter SortParameter {
            get {
                return this.sortParameterField;
            }
            set {
                this.sortParameterField = value;
                this.RaisePropertyChanged("SortParameter");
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

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public class SortParameter : object, System.ComponentModel.INotifyPropertyChanged {
        
        private EOrderByDirection directionField;
        
        private bool directionFieldSpecified;
        
        private string seriesIdField;
        
        private bool sortByTranslationField;
        
        private bool sortByTranslationFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EOrderByDirection Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
                this.RaisePropertyChanged("Direction");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DirectionSpecified {
            get {
                return this.directionFieldSpecified;
            }
            set {
                this.directionFieldSpecified = value;
                this.RaisePropertyChanged("DirectionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string SeriesId {
            get {
                return this.seriesIdField;
            }
            set {
                this.seriesIdField = value;
                this.RaisePropertyChanged("SeriesId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool SortByTranslation {
            get {
                return this.sortByTranslationField;
            }
            set {
                this.sortByTranslationField = value;
                this.RaisePropertyChanged("SortByTranslation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SortByTranslationSpecified {
            get {
                return this.sortByTranslationFieldSpecified;
            }
            set {
                this.sortByTranslationFieldSpecified = value;
                this.RaisePropertyChanged("SortByTranslationSpecified");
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
}
