namespace DalsaTix.Core.WcfDataService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="DataServiceNamespace")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LanguageSelectionAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParameterDriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LogViewerAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TreeMapAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RegressionAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(UILineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SparkLineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SearchPanelAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordFormAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MarkerGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlertMessagesGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AlertsGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeWindowAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GlobalFiltersAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MenuAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PeriodDriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TimeDriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityDriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AggregationDriverAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ViewHolderAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ButtonAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LabelAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GaugeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LinearGaugeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DialGaugeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseMapAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MapAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MapPinAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ReportSubscriptionAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ViewAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CombineChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordTimeChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ScatterChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RadialChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DoughnutAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PieAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(TrafficLightAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CategorizedChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ParetoAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HorizontalGroupBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HorizontalRangeBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HorizontalBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StickAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(CandleStickAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SplineRangeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RangeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedSplineArea100Appearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedSplineAreaAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedSplineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedLineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedAreaAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SplineAreaAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SplineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(AreaAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedBar100Appearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GroupBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RangeBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(LineAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ChartWithRangeAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HorizontalStackedBar100Appearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HorizontalStackedBarAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(StackedArea100Appearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessControlAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BubbleAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(GridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetricGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(BaseProcessAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessSimulationAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessAgingChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessStepChartAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SwimlaneChartAppearance))]
    public class BaseComponentAppearance : object, System.ComponentModel.INotifyPropertyChanged {
        
        private ActionDefinition[] actionsField;
        
        private bool autoDrillDownField;
        
        private bool autoDrillDownFieldSpecified;
        
        private string borderStyleNameField;
        
        private bool canEditField;
        
        private bool canEditFieldSpecified;
        
        private string componentStyleNameField;
        
        private ComponentCoordinates coordinatesField;
        
        private HeaderButtonsVisibility headerButtonsVisibilityField;
        
        private bool horizontalResizingField;
        
        private bool horizontalResizingFieldSpecified;
        
        private bool isNegativeField;
        
        private bool isNegativeFieldSpecified;
        
        private LegendSettings legendSettingsField;
        
        private double loadingPanelTimeoutField;
        
        private bool loadingPanelTimeoutFieldSpecified;
        
        private int pageSizeField;
        
        private bool pageSizeFieldSpecified;
        
        private string paletteStyleNameField;
        
        private bool pivotInDialogField;
        
        private bool pivotInDialogFieldSpecified;
        
        private PrintSettings printSettingsField;
        
        private DimensionFilterValues selectedValuesField;
        
        private bool showAnimationField;
        
        private bool showAnimationFieldSpecified;
        
        private bool showBorderField;
        
        private bool showBorderFieldSpecified;
        
        private bool showMarkersField;
        
        private bool showMarkersFieldSpecified;
        
        private bool showPivotTableHeaderField;
        
        private bool showPivotTableHeaderFieldSpecified;
        
        private bool showTitleField;
        
        private bool showTitleFieldSpecified;
        
        private bool showTooltipField;
        
        private bool showTooltipFieldSpecified;
        
        private string titleBorderStyleNameField;
        
        private string titleHtmlField;
        
        private string titleStyleNameField;
        
        private double titleWidthField;
        
        private bool titleWidthFieldSpecified;
        
        private string tooltipFormatNameField;
        
        private string tooltipStyleNameField;
        
        private string totalNameField;
        
        private bool useCustomTitleField;
        
        private bool useCustomTitleFieldSpecified;
        
        private bool useDefaultTitleStyleField;
        
        private bool useDefaultTitleStyleFieldSpecified;
        
        private bool useSeriesColorsField;
        
        private bool useSeriesColorsFieldSpecified;
        
        private bool verticalResizingField;
        
        private bool verticalResizingFieldSpecified;
        
        private int zOrderField;
        
        private bool zOrderFieldSpecified;

        [System.Xml.Serialization.XmlArrayAttribute(IsNullable=true, Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appear" +
            "ances")]
        public ActionDefinition[] Actions {
            get {
                return this.actionsField;
            }
            set {
                this.actionsField = value;
                this.RaisePropertyChanged("Actions");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool AutoDrillDown {
            get {
                return this.autoDrillDownField;
            }
            set {
                this.autoDrillDownField = value;
                this.RaisePropertyChanged("AutoDrillDown");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AutoDrillDownSpecified {
            get {
                return this.autoDrillDownFieldSpecified;
            }
            set {
                this.autoDrillDownFieldSpecified = value;
                this.RaisePropertyChanged("AutoDrillDownSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string BorderStyleName {
            get {
                return this.borderStyleNameField;
            }
            set {
                this.borderStyleNameField = value;
                this.RaisePropertyChanged("BorderStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool CanEdit {
            get {
                return this.canEditField;
            }
            set {
                this.canEditField = value;
                this.RaisePropertyChanged("CanEdit");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CanEditSpecified {
            get {
                return this.canEditFieldSpecified;
            }
            set {
                this.canEditFieldSpecified = value;
                this.RaisePropertyChanged("CanEditSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public string ComponentStyleName {
            get {
                return this.componentStyleNameField;
            }
            set {
                this.componentStyleNameField = value;
                this.RaisePropertyChanged("ComponentStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=5)]
        public ComponentCoordinates Coordinates {
            get {
                return this.coordinatesField;
            }
            set {
                this.coordinatesField = value;
                this.RaisePropertyChanged("Coordinates");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=6)]
        public HeaderButtonsVisibility HeaderButtonsVisibility {
            get {
                return this.headerButtonsVisibilityField;
            }
            set {
                this.headerButtonsVisibilityField = value;
                this.RaisePropertyChanged("HeaderButtonsVisibility");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool HorizontalResizing {
            get {
                return this.horizontalResizingField;
            }
            set {
                this.horizontalResizingField = value;
                this.RaisePropertyChanged("HorizontalResizing");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HorizontalResizingSpecified {
            get {
                return this.horizontalResizingFieldSpecified;
            }
            set {
                this.horizontalResizingFieldSpecified = value;
                this.RaisePropertyChanged("HorizontalResizingSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool IsNegative {
            get {
                return this.isNegativeField;
            }
            set {
                this.isNegativeField = value;
                this.RaisePropertyChanged("IsNegative");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsNegativeSpecified {
            get {
                return this.isNegativeFieldSpecified;
            }
            set {
                this.isNegativeFieldSpecified = value;
                this.RaisePropertyChanged("IsNegativeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=9)]
        public LegendSettings LegendSettings {
            get {
                return this.legendSettingsField;
            }
            set {
                this.legendSettingsField = value;
                this.RaisePropertyChanged("LegendSettings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public double LoadingPanelTimeout {
            get {
                return this.loadingPanelTimeoutField;
            }
            set {
                this.loadingPanelTimeoutField = value;
                this.RaisePropertyChanged("LoadingPanelTimeout");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LoadingPanelTimeoutSpecified {
            get {
                return this.loadingPanelTimeoutFieldSpecified;
            }
            set {
                this.loadingPanelTimeoutFieldSpecified = value;
                this.RaisePropertyChanged("LoadingPanelTimeoutSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public int PageSize {
            get {
                return this.pageSizeField;
            }
            set {
                this.pageSizeField = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PageSizeSpecified {
            get {
                return this.pageSizeFieldSpecified;
            }
            set {
                this.pageSizeFieldSpecified = value;
                this.RaisePropertyChanged("PageSizeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public string PaletteStyleName {
            get {
                return this.paletteStyleNameField;
            }
            set {
                this.paletteStyleNameField = value;
                this.RaisePropertyChanged("PaletteStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool PivotInDialog {
            get {
                return this.pivotInDialogField;
            }
            set {
                this.pivotInDialogField = value;
                this.RaisePropertyChanged("PivotInDialog");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PivotInDialogSpecified {
            get {
                return this.pivotInDialogFieldSpecified;
            }
            set {
                this.pivotInDialogFieldSpecified = value;
                this.RaisePropertyChanged("PivotInDialogSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public PrintSettings PrintSettings {
            get {
                return this.printSettingsField;
            }
            set {
                this.printSettingsField = value;
                this.RaisePropertyChanged("PrintSettings");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=15)]
        public DimensionFilterValues SelectedValues {
            get {
                return this.selectedValuesField;
            }
            set {
                this.selectedValuesField = value;
                this.RaisePropertyChanged("SelectedValues");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool ShowAnimation {
            get {
                return this.showAnimationField;
            }
            set {
                this.showAnimationField = value;
                this.RaisePropertyChanged("ShowAnimation");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowAnimationSpecified {
            get {
                return this.showAnimationFieldSpecified;
            }
            set {
                this.showAnimationFieldSpecified = value;
                this.RaisePropertyChanged("ShowAnimationSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public bool ShowBorder {
            get {
                return this.showBorderField;
            }
            set {
                this.showBorderField = value;
                this.RaisePropertyChanged("ShowBorder");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowBorderSpecified {
            get {
                return this.showBorderFieldSpecified;
            }
            set {
                this.showBorderFieldSpecified = value;
                this.RaisePropertyChanged("ShowBorderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public bool ShowMarkers {
            get {
                return this.showMarkersField;
            }
            set {
                this.showMarkersField = value;
                this.RaisePropertyChanged("ShowMarkers");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowMarkersSpecified {
            get {
                return this.showMarkersFieldSpecified;
            }
            set {
                this.showMarkersFieldSpecified = value;
                this.RaisePropertyChanged("ShowMarkersSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public bool ShowPivotTableHeader {
            get {
                return this.showPivotTableHeaderField;
            }
            set {
                this.showPivotTableHeaderField = value;
                this.RaisePropertyChanged("ShowPivotTableHeader");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowPivotTableHeaderSpecified {
            get {
                return this.showPivotTableHeaderFieldSpecified;
            }
            set {
                this.showPivotTableHeaderFieldSpecified = value;
                this.RaisePropertyChanged("ShowPivotTableHeaderSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public bool ShowTitle {
            get {
                return this.showTitleField;
            }
            set {
                this.showTitleField = value;
                this.RaisePropertyChanged("ShowTitle");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowTitleSpecified {
            get {
                return this.showTitleFieldSpecified;
            }
            set {
                this.showTitleFieldSpecified = value;
                this.RaisePropertyChanged("ShowTitleSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public bool ShowTooltip {
            get {
                return this.showTooltipField;
            }
            set {
                this.showTooltipField = value;
                this.RaisePropertyChanged("ShowTooltip");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowTooltipSpecified {
            get {
                return this.showTooltipFieldSpecified;
            }
            set {
                this.showTooltipFieldSpecified = value;
                this.RaisePropertyChanged("ShowTooltipSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public string TitleBorderStyleName {
            get {
                return this.titleBorderStyleNameField;
            }
            set {
                this.titleBorderStyleNameField = value;
                this.RaisePropertyChanged("TitleBorderStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public string TitleHtml {
            get {
                return this.titleHtmlField;
            }
            set {
                this.titleHtmlField = value;
                this.RaisePropertyChanged("TitleHtml");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public string TitleStyleName {
            get {
                return this.titleStyleNameField;
            }
            set {
                this.titleStyleNameField = value;
                this.RaisePropertyChanged("TitleStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=25)]
        public double TitleWidth {
            get {
                return this.titleWidthField;
            }
            set {
                this.titleWidthField = value;
                this.RaisePropertyChanged("TitleWidth");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TitleWidthSpecified {
            get {
                return this.titleWidthFieldSpecified;
            }
            set {
                this.titleWidthFieldSpecified = value;
                this.RaisePropertyChanged("TitleWidthSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=26)]
        public string TooltipFormatName {
            get {
                return this.tooltipFormatNameField;
            }
            set {
                this.tooltipFormatNameField = value;
                this.RaisePropertyChanged("TooltipFormatName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=27)]
        public string TooltipStyleName {
            get {
                return this.tooltipStyleNameField;
            }
            set {
                this.tooltipStyleNameField = value;
                this.RaisePropertyChanged("TooltipStyleName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=28)]
        public string TotalName {
            get {
                return this.totalNameField;
            }
            set {
                this.totalNameField = value;
                this.RaisePropertyChanged("TotalName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=29)]
        public bool UseCustomTitle {
            get {
                return this.useCustomTitleField;
            }
            set {
                this.useCustomTitleField = value;
                this.RaisePropertyChanged("UseCustomTitle");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCustomTitleSpecified {
            get {
                return this.useCustomTitleFieldSpecified;
            }
            set {
                this.useCustomTitleFieldSpecified = value;
                this.RaisePropertyChanged("UseCustomTitleSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=30)]
        public bool UseDefaultTitleStyle {
            get {
                return this.useDefaultTitleStyleField;
            }
            set {
                this.useDefaultTitleStyleField = value;
                this.RaisePropertyChanged("UseDefaultTitleStyle");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseDefaultTitleStyleSpecified {
            get {
                return this.useDefaultTitleStyleFieldSpecified;
            }
            set {
                this.useDefaultTitleStyleFieldSpecified = value;
                this.RaisePropertyChanged("UseDefaultTitleStyleSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=31)]
        public bool UseSeriesColors {
            get {
                return this.useSeriesColorsField;
            }
            set {
                this.useSeriesColorsField = value;
                this.RaisePropertyChanged("UseSeriesColors");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseSeriesColorsSpecified {
            get {
                return this.useSeriesColorsFieldSpecified;
            }
            set {
                this.useSeriesColorsFieldSpecified = value;
                this.RaisePropertyChanged("UseSeriesColorsSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=32)]
        public bool VerticalResizing {
            get {
                return this.verticalResizingField;
            }
            set {
                this.verticalResizingField = value;
                this.RaisePropertyChanged("VerticalResizing");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VerticalResizingSpecified {
            get {
                return this.verticalResizingFieldSpecified;
            }
            set {
                this.verticalResizingFieldSpecified = value;
                this.RaisePropertyChanged("VerticalResizingSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=33)]
        public int ZOrder {
            get {
                return this.zOrderField;
            }
            set {
                this.zOrderField = value;
                this.RaisePropertyChanged("ZOrder");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZOrderSpecified {
            get {
                return this.zOrderFieldSpecified;
            }
            set {
                this.zOrderFieldSpecified = value;
                this.RaisePropertyChanged("ZOrderSpecified");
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appear" +
        "ances")]
    public class ActionDefinition : object, System.ComponentModel.INotifyPropertyChanged {
        
        private EActionType actionTypeField;
        
        private bool actionTypeFieldSpecified;
        
        private bool appendSelectedValueToTitleField;
        
        private bool appendSelectedValueToTitleFieldSpecified;
        
        private EDefaultIntervalType defaultIntervalTypeField;
        
        private bool defaultIntervalTypeFieldSpecified;
        
        private string driverGroupField;
        
        private EEventType eventTypeField;
        
        private bool eventTypeFieldSpecified;
        
        private bool isScopedByDimensionField;
        
        private bool isScopedByDimensionFieldSpecified;
        
        private string projectIdField;
        
        private string specialDimensionField;
        
        private string updateOnChangeDriverGroupField;
        
        private bool useCurrentDimensionField;
        
        private bool useCurrentDimensionFieldSpecified;
        
        private string viewIdField;
        
        private string viewNameField;
        
        private string viewOwnerIdField;
        
        private string windowTitleField;
        
        private bool zoomField;
        
        private bool zoomFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public EActionType ActionType {
            get {
                return this.actionTypeField;
            }
            set {
                this.actionTypeField = value;
                this.RaisePropertyChanged("ActionType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ActionTypeSpecified {
            get {
                return this.actionTypeFieldSpecified;
            }
            set {
                this.actionTypeFieldSpecified = value;
                this.RaisePropertyChanged("ActionTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool AppendSelectedValueToTitle {
            get {
                return this.appendSelectedValueToTitleField;
            }
            set {
                this.appendSelectedValueToTitleField = value;
                this.RaisePropertyChanged("AppendSelectedValueToTitle");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AppendSelectedValueToTitleSpecified {
            get {
                return this.appendSelectedValueToTitleFieldSpecified;
            }
            set {
                this.appendSelectedValueToTitleFieldSpecified = value;
                this.RaisePropertyChanged("AppendSelectedValueToTitleSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public EDefaultIntervalType DefaultIntervalType {
            get {
                return this.defaultIntervalTypeField;
            }
            set {
                this.defaultIntervalTypeField = value;
                this.RaisePropertyChanged("DefaultIntervalType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultIntervalTypeSpecified {
            get {
                return this.defaultIntervalTypeFieldSpecified;
            }
            set {
                this.defaultIntervalTypeFieldSpecified = value;
                this.RaisePropertyChanged("DefaultIntervalTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=3)]
        public string DriverGroup {
            get {
                return this.driverGroupField;
            }
            set {
                this.driverGroupField = value;
                this.RaisePropertyChanged("DriverGroup");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public EEventType EventType {
            get {
                return this.eventTypeField;
            }
            set {
                this.eventTypeField = value;
                this.RaisePropertyChanged("EventType");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EventTypeSpecified {
            get {
                return this.eventTypeFieldSpecified;
            }
            set {
                this.eventTypeFieldSpecified = value;
                this.RaisePropertyChanged("EventTypeSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool IsScopedByDimension {
            get {
                return this.isScopedByDimensionField;
            }
            set {
                this.isScopedByDimensionField = value;
                this.RaisePropertyChanged("IsScopedByDimension");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsScopedByDimensionSpecified {
            get {
                return this.isScopedByDimensionFieldSpecified;
            }
            set {
                this.isScopedByDimensionFieldSpecified = value;
                this.RaisePropertyChanged("IsScopedByDimensionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public string ProjectId {
            get {
                return this.projectIdField;
            }
            set {
                this.projectIdField = value;
                this.RaisePropertyChanged("ProjectId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=7)]
        public string SpecialDimension {
            get {
                return this.specialDimensionField;
            }
            set {
                this.specialDimensionField = value;
                this.RaisePropertyChanged("SpecialDimension");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=8)]
        public string UpdateOnChangeDriverGroup {
            get {
                return this.updateOnChangeDriverGroupField;
            }
            set {
                this.updateOnChangeDriverGroupField = value;
                this.RaisePropertyChanged("UpdateOnChangeDriverGroup");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public bool UseCurrentDimension {
            get {
                return this.useCurrentDimensionField;
            }
            set {
                this.useCurrentDimensionField = value;
                this.RaisePropertyChanged("UseCurrentDimension");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UseCurrentDimensionSpecified {
            get {
                return this.useCurrentDimensionFieldSpecified;
            }
            set {
                this.useCurrentDimensionFieldSpecified = value;
                this.RaisePropertyChanged("UseCurrentDimensionSpecified");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string ViewId {
            get {
                return this.viewIdField;
            }
            set {
                this.viewIdField = value;
                this.RaisePropertyChanged("ViewId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=11)]
        public string ViewName {
            get {
                return this.viewNameField;
            }
            set {
                this.viewNameField = value;
                this.RaisePropertyChanged("ViewName");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=12)]
        public string ViewOwnerId {
            get {
                return this.viewOwnerIdField;
            }
            set {
                this.viewOwnerIdField = value;
                this.RaisePropertyChanged("ViewOwnerId");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=13)]
        public string WindowTitle {
            get {
                return this.windowTitleField;
            }
            set {
                this.windowTitleField = value;
                this.RaisePropertyChanged("WindowTitle");
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public bool Zoom {
            get {
                return this.zoomField;
            }
            set {
                this.zoomField = value;
                this.RaisePropertyChanged("Zoom");
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ZoomSpecified {
            get {
                return this.zoomFieldSpecified;
            }
            set {
                this.zoomFieldSpecified = value;
                this.RaisePropertyChanged("ZoomSpecified");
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
