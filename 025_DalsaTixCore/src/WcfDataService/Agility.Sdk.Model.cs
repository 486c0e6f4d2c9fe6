namespace DalsaTix.Core.WcfDataService {
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordSeries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessAttributeSeries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TTSeries))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetricSeries))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public partial class BaseSeries : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SeriesAppearance appearanceField;
        
        private bool chartSeriesOnlyField;
        
        private bool chartSeriesOnlyFieldSpecified;
        
        private ECombineChart combineChartField;
        
        private bool combineChartFieldSpecified;
        
        private SeriesDataDefinition dataDefinitionField;
        
        private bool gridSeriesOnlyField;
        
        private bool gridSeriesOnlyFieldSpecified;
        
        private bool groupCellsField;
        
        private bool groupCellsFieldSpecified;
        
        private bool inUseField;
        
        private bool inUseFieldSpecified;
        
        private int levelField;
        
        private bool levelFieldSpecified;
        
        private bool noExcelExportField;
        
        private bool noExcelExportFieldSpecified;
        
        private bool requestDataField;
        
        private bool requestDataFieldSpecified;
        
        private string seriesIdField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SeriesAppearance Appearance {
            get {
                return this.appearanceField;
            }
            set {
                this.appearanceField = value;
                this.RaisePropertyChanged("Appearance");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool ChartSeriesOnly {
            get {
                return this.chartSeriesOnlyField;
            }
            set {
                this.chartSeriesOnlyField = value;
                this.RaisePropertyChanged("ChartSeriesOnly");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ChartSeriesOnlySpecified {
            get {
                return this.chartSeriesOnlyFieldSpecified;
            }
            set {
                this.chartSeriesOnlyFieldSpecified = value;
                this.RaisePropertyChanged("ChartSeriesOnlySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public SeriesDataDefinition DataDefinition {
            get {
                return this.dataDefinitionField;
            }
            set {
                this.dataDefinitionField = value;
                this.RaisePropertyChanged("DataDefinition");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool GridSeriesOnly {
            get {
                return this.gridSeriesOnlyField;
            }
            set {
                this.gridSeriesOnlyField = value;
                this.RaisePropertyChanged("GridSeriesOnly");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GridSeriesOnlySpecified {
            get {
                return this.gridSeriesOnlyFieldSpecified;
            }
            set {
                this.gridSeriesOnlyFieldSpecified = value;
                this.RaisePropertyChanged("GridSeriesOnlySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool GroupCells {
            get {
                return this.groupCellsField;
            }
            set {
                this.groupCellsField = value;
                this.RaisePropertyChanged("GroupCells");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GroupCellsSpecified {
            get {
                return this.groupCellsFieldSpecified;
            }
            set {
                this.groupCellsFieldSpecified = value;
                this.RaisePropertyChanged("GroupCellsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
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
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public int Level {
            get {
                return this.levelField;
            }
            set {
                this.levelField = value;
                this.RaisePropertyChanged("Level");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LevelSpecified {
            get {
                return this.levelFieldSpecified;
            }
            set {
                this.levelFieldSpecified = value;
                this.RaisePropertyChanged("LevelSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool NoExcelExport {
            get {
                return this.noExcelExportField;
            }
            set {
                this.noExcelExportField = value;
                this.RaisePropertyChanged("NoExcelExport");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NoExcelExportSpecified {
            get {
                return this.noExcelExportFieldSpecified;
            }
            set {
                this.noExcelExportFieldSpecified = value;
                this.RaisePropertyChanged("NoExcelExportSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool RequestData {
            get {
                return this.requestDataField;
            }
            set {
                this.requestDataField = value;
                this.RaisePropertyChanged("RequestData");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RequestDataSpecified {
            get {
                return this.requestDataFieldSpecified;
            }
            set {
                this.requestDataFieldSpecified = value;
                this.RaisePropertyChanged("RequestDataSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string SeriesId {
            get {
                return this.seriesIdField;
            }
            set {
                this.seriesIdField = value;
                this.RaisePropertyChanged("SeriesId");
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
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public partial class SeriesDataDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private string absentFixedValueField;
        
        private EAbsentValuesFillType absentValuesFillTypeField;
        
        private bool absentValuesFillTypeFieldSpecified;
        
        private BulletSettings bulletSettingsField;
        
        private CellPaintingItem[] cellPaintingItemsField;
        
        private ECellType cellTypeField;
        
        private bool cellTypeFieldSpecified;
        
        private bool cumulativeField;
        
        private bool cumulativeFieldSpecified;
        
        private bool displayHistoricDataAsPercentageField;
        
        private bool displayHistoricDataAsPercentageFieldSpecified;
        
        private bool displayHistoricDeltaField;
        
        private bool displayHistoricDeltaFieldSpecified;
        
        private bool displayPercentOfTotalField;
        
        private bool displayPercentOfTotalFieldSpecified;
        
        private FilterItem filterItemField;
        
        private bool historyDeltaFromOriginalField;
        
        private bool historyDeltaFromOriginalFieldSpecified;
        
        private DateTimeDuration historyDurationField;
        
        private bool historyPercentFromOriginalField;
        
        private bool historyPercentFromOriginalFieldSpecified;
        
        private bool isMandatoryField;
        
        private bool isMandatoryFieldSpecified;
        
        private bool movingAverageField;
        
        private bool movingAverageFieldSpecified;
        
        private DateTimeDuration movingAveragePeriodField;
        
        private bool showHistoryField;
        
        private bool showHistoryFieldSpecified;
        
        private SparkSettings sparkSettingsField;
        
        private ESummaryType summaryTypeField;
        
        private bool summaryTypeFieldSpecified;
        
        private bool trendlineField;
        
        private bool trendlineFieldSpecified;
        
        private int trendlineProjectField;
        
        private bool trendlineProjectFieldSpecified;
        
        private bool useSummaryField;
        
        private bool useSummaryFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string AbsentFixedValue {
            get {
                return this.absentFixedValueField;
            }
            set {
                this.absentFixedValueField = value;
                this.RaisePropertyChanged("AbsentFixedValue");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public EAbsentValuesFillType AbsentValuesFillType {
            get {
                return this.absentValuesFillTypeField;
            }
            set {
                this.absentValuesFillTypeField = value;
                this.RaisePropertyChanged("AbsentValuesFillType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AbsentValuesFillTypeSpecified {
            get {
                return this.absentValuesFillTypeFieldSpecified;
            }
            set {
                this.absentValuesFillTypeFieldSpecified = value;
                this.RaisePropertyChanged("AbsentValuesFillTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public BulletSettings BulletSettings {
            get {
                return this.bulletSettingsField;
            }
            set {
                this.bulletSettingsField = value;
                this.RaisePropertyChanged("BulletSettings");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=3)]
        public CellPaintingItem[] CellPaintingItems {
            get {
                return this.cellPaintingItemsField;
            }
            set {
                this.cellPaintingItemsField = value;
                this.RaisePropertyChanged("CellPaintingItems");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public ECellType CellType {
            get {
                return this.cellTypeField;
            }
            set {
                this.cellTypeField = value;
                this.RaisePropertyChanged("CellType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CellTypeSpecified {
            get {
                return this.cellTypeFieldSpecified;
            }
            set {
                this.cellTypeFieldSpecified = value;
                this.RaisePropertyChanged("CellTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool Cumulative {
            get {
                return this.cumulativeField;
            }
            set {
                this.cumulativeField = value;
                this.RaisePropertyChanged("Cumulative");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CumulativeSpecified {
            get {
                return this.cumulativeFieldSpecified;
            }
            set {
                this.cumulativeFieldSpecified = value;
                this.RaisePropertyChanged("CumulativeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool DisplayHistoricDataAsPercentage {
            get {
                return this.displayHistoricDataAsPercentageField;
            }
            set {
                this.displayHistoricDataAsPercentageField = value;
                this.RaisePropertyChanged("DisplayHistoricDataAsPercentage");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayHistoricDataAsPercentageSpecified {
            get {
                return this.displayHistoricDataAsPercentageFieldSpecified;
            }
            set {
                this.displayHistoricDataAsPercentageFieldSpecified = value;
                this.RaisePropertyChanged("DisplayHistoricDataAsPercentageSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool DisplayHistoricDelta {
            get {
                return this.displayHistoricDeltaField;
            }
            set {
                this.displayHistoricDeltaField = value;
                this.RaisePropertyChanged("DisplayHistoricDelta");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayHistoricDeltaSpecified {
            get {
                return this.displayHistoricDeltaFieldSpecified;
            }
            set {
                this.displayHistoricDeltaFieldSpecified = value;
                this.RaisePropertyChanged("DisplayHistoricDeltaSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool DisplayPercentOfTotal {
            get {
                return this.displayPercentOfTotalField;
            }
            set {
                this.displayPercentOfTotalField = value;
                this.RaisePropertyChanged("DisplayPercentOfTotal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DisplayPercentOfTotalSpecified {
            get {
                return this.displayPercentOfTotalFieldSpecified;
            }
            set {
                this.displayPercentOfTotalFieldSpecified = value;
                this.RaisePropertyChanged("DisplayPercentOfTotalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public FilterItem FilterItem {
            get {
                return this.filterItemField;
            }
            set {
                this.filterItemField = value;
                this.RaisePropertyChanged("FilterItem");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public bool HistoryDeltaFromOriginal {
            get {
                return this.historyDeltaFromOriginalField;
            }
            set {
                this.historyDeltaFromOriginalField = value;
                this.RaisePropertyChanged("HistoryDeltaFromOriginal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HistoryDeltaFromOriginalSpecified {
            get {
                return this.historyDeltaFromOriginalFieldSpecified;
            }
            set {
                this.historyDeltaFromOriginalFieldSpecified = value;
                this.RaisePropertyChanged("HistoryDeltaFromOriginalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public DateTimeDuration HistoryDuration {
            get {
                return this.historyDurationField;
            }
            set {
                this.historyDurationField = value;
                this.RaisePropertyChanged("HistoryDuration");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool HistoryPercentFromOriginal {
            get {
                return this.historyPercentFromOriginalField;
            }
            set {
                this.historyPercentFromOriginalField = value;
                this.RaisePropertyChanged("HistoryPercentFromOriginal");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HistoryPercentFromOriginalSpecified {
            get {
                return this.historyPercentFromOriginalFieldSpecified;
            }
            set {
                this.historyPercentFromOriginalFieldSpecified = value;
                this.RaisePropertyChanged("HistoryPercentFromOriginalSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool IsMandatory {
            get {
                return this.isMandatoryField;
            }
            set {
                this.isMandatoryField = value;
                this.RaisePropertyChanged("IsMandatory");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsMandatorySpecified {
            get {
                return this.isMandatoryFieldSpecified;
            }
            set {
                this.isMandatoryFieldSpecified = value;
                this.RaisePropertyChanged("IsMandatorySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool MovingAverage {
            get {
                return this.movingAverageField;
            }
            set {
                this.movingAverageField = value;
                this.RaisePropertyChanged("MovingAverage");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MovingAverageSpecified {
            get {
                return this.movingAverageFieldSpecified;
            }
            set {
                this.movingAverageFieldSpecified = value;
                this.RaisePropertyChanged("MovingAverageSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public DateTimeDuration MovingAveragePeriod {
            get {
                return this.movingAveragePeriodField;
            }
            set {
                this.movingAveragePeriodField = value;
                this.RaisePropertyChanged("MovingAveragePeriod");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool ShowHistory {
            get {
                return this.showHistoryField;
            }
            set {
                this.showHistoryField = value;
                this.RaisePropertyChanged("ShowHistory");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowHistorySpecified {
            get {
                return this.showHistoryFieldSpecified;
            }
            set {
                this.showHistoryFieldSpecified = value;
                this.RaisePropertyChanged("ShowHistorySpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=17)]
        public SparkSettings SparkSettings {
            get {
                return this.sparkSettingsField;
            }
            set {
                this.sparkSettingsField = value;
                this.RaisePropertyChanged("SparkSettings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public ESummaryType SummaryType {
            get {
                return this.summaryTypeField;
            }
            set {
                this.summaryTypeField = value;
                this.RaisePropertyChanged("SummaryType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SummaryTypeSpecified {
            get {
                return this.summaryTypeFieldSpecified;
            }
            set {
                this.summaryTypeFieldSpecified = value;
                this.RaisePropertyChanged("SummaryTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public bool Trendline {
            get {
                return this.trendlineField;
            }
            set {
                this.trendlineField = value;
                this.RaisePropertyChanged("Trendline");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TrendlineSpecified {
            get {
                return this.trendlineFieldSpecified;
            }
            set {
                this.trendlineFieldSpecified = value;
                this.RaisePropertyChanged("TrendlineSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public int TrendlineProject {
            get {
                return this.trendlineProjectField;
            }
            set {
                this.trendlineProjectField = value;
                this.RaisePropertyChanged("TrendlineProject");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TrendlineProjectSpecified {
            get {
                return this.trendlineProjectFieldSpecified;
            }
            set {
                this.trendlineProjectFieldSpecified = value;
                this.RaisePropertyChanged("TrendlineProjectSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public bool UseSummary {
            get {
                return this.useSummaryField;
            }
            set {
                this.useSummaryField = value;
                this.RaisePropertyChanged("UseSummary");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseSummarySpecified {
            get {
                return this.useSummaryFieldSpecified;
            }
            set {
                this.useSummaryFieldSpecified = value;
                this.RaisePropertyChanged("UseSummarySpecified");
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
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public partial class BulletSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private BulletSeriesSettings goodSeriesField;
        
        private double heightField;
        
        private bool heightFieldSpecified;
        
        private bool lineUpTargetForAllRowsField;
        
        private bool lineUpTargetForAllRowsFieldSpecified;
        
        private BulletSeriesSettings poorSeriesField;
        
        private BulletSeriesSettings projectedSeriesField;
        
        private BulletSeriesSettings satisfactorySeriesField;
        
        private BulletSeriesSettings targetSeriesField;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public BulletSeriesSettings GoodSeries {
            get {
                return this.goodSeriesField;
            }
            set {
                this.goodSeriesField = value;
                this.RaisePropertyChanged("GoodSeries");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double Height {
            get {
                return this.heightField;
            }
            set {
                this.heightField = value;
                this.RaisePropertyChanged("Height");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HeightSpecified {
            get {
                return this.heightFieldSpecified;
            }
            set {
                this.heightFieldSpecified = value;
                this.RaisePropertyChanged("HeightSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool LineUpTargetForAllRows {
            get {
                return this.lineUpTargetForAllRowsField;
            }
            set {
                this.lineUpTargetForAllRowsField = value;
                this.RaisePropertyChanged("LineUpTargetForAllRows");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LineUpTargetForAllRowsSpecified {
            get {
                return this.lineUpTargetForAllRowsFieldSpecified;
            }
            set {
                this.lineUpTargetForAllRowsFieldSpecified = value;
                this.RaisePropertyChanged("LineUpTargetForAllRowsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public BulletSeriesSettings PoorSeries {
            get {
                return this.poorSeriesField;
            }
            set {
                this.poorSeriesField = value;
                this.RaisePropertyChanged("PoorSeries");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public BulletSeriesSettings ProjectedSeries {
            get {
                return this.projectedSeriesField;
            }
            set {
                this.projectedSeriesField = value;
                this.RaisePropertyChanged("ProjectedSeries");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public BulletSeriesSettings SatisfactorySeries {
            get {
                return this.satisfactorySeriesField;
            }
            set {
                this.satisfactorySeriesField = value;
                this.RaisePropertyChanged("SatisfactorySeries");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public BulletSeriesSettings TargetSeries {
            get {
                return this.targetSeriesField;
            }
            set {
                this.targetSeriesField = value;
                this.RaisePropertyChanged("TargetSeries");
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
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public partial class BulletSeriesSettings : object, System.ComponentModel.INotifyPropertyChanged {
        
        private SolidBackground customColorField;
        
        private string seriesIdField;
        
        private bool useCustomColorField;
        
        private bool useCustomColorFieldSpecified;
        
        private double valueField;
        
        private bool valueFieldSpecified;
        
        private EValueType valueTypeField;
        
        private bool valueTypeFieldSpecified;
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public SolidBackground CustomColor {
            get {
                return this.customColorField;
            }
            set {
                this.customColorField = value;
                this.RaisePropertyChanged("CustomColor");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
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
        public bool UseCustomColor {
            get {
                return this.useCustomColorField;
            }
            set {
                this.useCustomColorField = value;
                this.RaisePropertyChanged("UseCustomColor");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCustomColorSpecified {
            get {
                return this.useCustomColorFieldSpecified;
            }
            set {
                this.useCustomColorFieldSpecified = value;
                this.RaisePropertyChanged("UseCustomColorSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
                this.RaisePropertyChanged("Value");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueSpecified {
            get {
                return this.valueFieldSpecified;
            }
            set {
                this.valueFieldSpecified = value;
                this.RaisePropertyChanged("ValueSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public EValueType ValueType {
            get {
                return this.valueTypeField;
            }
            set {
                this.valueTypeField = value;
                this.RaisePropertyChanged("ValueType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValueTypeSpecified {
            get {
                return this.valueTypeFieldSpecified;
            }
            set {
                this.valueTypeFieldSpecified = value;
                this.RaisePropertyChanged("ValueTypeSpecified");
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
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(FieldCondition))]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    public partial class FilterItem : object, System.ComponentModel.INotifyPropertyChanged {
        
        private EFilterType operatorTypeField;
        
        private bool operatorTypeFieldSpecified;
        
        private object[] valuesField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EFilterType OperatorType {
            get {
                return this.operatorTypeField;
            }
            set {
                this.operatorTypeField = value;
                this.RaisePropertyChanged("OperatorType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OperatorTypeSpecified {
            get {
                return this.operatorTypeFieldSpecified;
            }
            set {
                this.operatorTypeFieldSpecified = value;
                this.RaisePropertyChanged("OperatorTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
        public object[] Values {
            get {
                return this.valuesField;
            }
            set {
                this.valuesField = value;
                this.RaisePropertyChanged("Values");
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
