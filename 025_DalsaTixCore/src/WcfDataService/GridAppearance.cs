namespace DalsaTix.Core.WcfDataService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(RecordGridAppearance))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(MetricGridAppearance))]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances" +
        "")]
    public class GridAppearance : BaseComponentAppearance
    {
        private bool allowDrilldownFieldSpecified;

        private bool clearSelectionFieldSpecified;

        private bool defaultSelectionFieldSpecified;

        private bool drillDownWithRefreshFieldSpecified;

        private bool drillIntoEmptyDimensionFieldSpecified;

        private bool exportUrlAsTextFieldSpecified;

        private bool flexibleFieldSpecified;

        private bool gridLinesFieldSpecified;

        private bool hideTotalAmountFieldSpecified;

        private bool isShowTotalColumnsFieldSpecified;

        private bool isSortableFieldSpecified;

        private bool selectionFieldSpecified;

        private bool showFooterFieldSpecified;

        private bool showHeadersFieldSpecified;

        private bool skipEmptyDimensionFieldSpecified;

        private bool totalOnTopFieldSpecified;

        private string footerStyleNameField;

        private string marginsField;

        private bool allowDrilldownField;

        private string cellBorderStyleNameField;

        private bool clearSelectionField;

        private EDefaultSelection defaultSelectionField;

        private SeriesAppearance dimensionSeriesAppearanceField;

        private bool drillDownWithRefreshField;

        private bool drillIntoEmptyDimensionField;

        private bool exportUrlAsTextField;

        private bool flexibleField;

        private EGridlines gridLinesField;

        private GridPrintSettings gridPrintSettingsField;

        private bool hideTotalAmountField;

        private bool isShowTotalColumnsField;

        private bool isSortableField;

        private string noWrapButtonStyleField;

        private ESelection selectionField;

        private bool showFooterField;

        private bool showHeadersField;

        private bool skipEmptyDimensionField;

        private string totalAmountTextField;

        private string totalCellsStyleNameField;

        private bool totalOnTopField;

        private string wrapButtonStyleField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool AllowDrilldown
        {
            get
            {
                return this.allowDrilldownField;
            }
            set
            {
                this.allowDrilldownField = value;
                this.RaisePropertyChanged("AllowDrilldown");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AllowDrilldownSpecified
        {
            get
            {
                return this.allowDrilldownFieldSpecified;
            }
            set
            {
                this.allowDrilldownFieldSpecified = value;
                this.RaisePropertyChanged("AllowDrilldownSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string CellBorderStyleName
        {
            get
            {
                return this.cellBorderStyleNameField;
            }
            set
            {
                this.cellBorderStyleNameField = value;
                this.RaisePropertyChanged("CellBorderStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ClearSelection
        {
            get
            {
                return this.clearSelectionField;
            }
            set
            {
                this.clearSelectionField = value;
                this.RaisePropertyChanged("ClearSelection");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ClearSelectionSpecified
        {
            get
            {
                return this.clearSelectionFieldSpecified;
            }
            set
            {
                this.clearSelectionFieldSpecified = value;
                this.RaisePropertyChanged("ClearSelectionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public EDefaultSelection DefaultSelection
        {
            get
            {
                return this.defaultSelectionField;
            }
            set
            {
                this.defaultSelectionField = value;
                this.RaisePropertyChanged("DefaultSelection");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DefaultSelectionSpecified
        {
            get
            {
                return this.defaultSelectionFieldSpecified;
            }
            set
            {
                this.defaultSelectionFieldSpecified = value;
                this.RaisePropertyChanged("DefaultSelectionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=4)]
        public SeriesAppearance DimensionSeriesAppearance
        {
            get
            {
                return this.dimensionSeriesAppearanceField;
            }
            set
            {
                this.dimensionSeriesAppearanceField = value;
                this.RaisePropertyChanged("DimensionSeriesAppearance");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool DrillDownWithRefresh
        {
            get
            {
                return this.drillDownWithRefreshField;
            }
            set
            {
                this.drillDownWithRefreshField = value;
                this.RaisePropertyChanged("DrillDownWithRefresh");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillDownWithRefreshSpecified
        {
            get
            {
                return this.drillDownWithRefreshFieldSpecified;
            }
            set
            {
                this.drillDownWithRefreshFieldSpecified = value;
                this.RaisePropertyChanged("DrillDownWithRefreshSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool DrillIntoEmptyDimension
        {
            get
            {
                return this.drillIntoEmptyDimensionField;
            }
            set
            {
                this.drillIntoEmptyDimensionField = value;
                this.RaisePropertyChanged("DrillIntoEmptyDimension");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DrillIntoEmptyDimensionSpecified
        {
            get
            {
                return this.drillIntoEmptyDimensionFieldSpecified;
            }
            set
            {
                this.drillIntoEmptyDimensionFieldSpecified = value;
                this.RaisePropertyChanged("DrillIntoEmptyDimensionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool ExportUrlAsText
        {
            get
            {
                return this.exportUrlAsTextField;
            }
            set
            {
                this.exportUrlAsTextField = value;
                this.RaisePropertyChanged("ExportUrlAsText");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ExportUrlAsTextSpecified
        {
            get
            {
                return this.exportUrlAsTextFieldSpecified;
            }
            set
            {
                this.exportUrlAsTextFieldSpecified = value;
                this.RaisePropertyChanged("ExportUrlAsTextSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool Flexible
        {
            get
            {
                return this.flexibleField;
            }
            set
            {
                this.flexibleField = value;
                this.RaisePropertyChanged("Flexible");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FlexibleSpecified
        {
            get
            {
                return this.flexibleFieldSpecified;
            }
            set
            {
                this.flexibleFieldSpecified = value;
                this.RaisePropertyChanged("FlexibleSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public EGridlines GridLines
        {
            get
            {
                return this.gridLinesField;
            }
            set
            {
                this.gridLinesField = value;
                this.RaisePropertyChanged("GridLines");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GridLinesSpecified
        {
            get
            {
                return this.gridLinesFieldSpecified;
            }
            set
            {
                this.gridLinesFieldSpecified = value;
                this.RaisePropertyChanged("GridLinesSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=10)]
        public GridPrintSettings GridPrintSettings
        {
            get
            {
                return this.gridPrintSettingsField;
            }
            set
            {
                this.gridPrintSettingsField = value;
                this.RaisePropertyChanged("GridPrintSettings");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public bool HideTotalAmount
        {
            get
            {
                return this.hideTotalAmountField;
            }
            set
            {
                this.hideTotalAmountField = value;
                this.RaisePropertyChanged("HideTotalAmount");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool HideTotalAmountSpecified
        {
            get
            {
                return this.hideTotalAmountFieldSpecified;
            }
            set
            {
                this.hideTotalAmountFieldSpecified = value;
                this.RaisePropertyChanged("HideTotalAmountSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public bool IsShowTotalColumns
        {
            get
            {
                return this.isShowTotalColumnsField;
            }
            set
            {
                this.isShowTotalColumnsField = value;
                this.RaisePropertyChanged("IsShowTotalColumns");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsShowTotalColumnsSpecified
        {
            get
            {
                return this.isShowTotalColumnsFieldSpecified;
            }
            set
            {
                this.isShowTotalColumnsFieldSpecified = value;
                this.RaisePropertyChanged("IsShowTotalColumnsSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public bool IsSortable
        {
            get
            {
                return this.isSortableField;
            }
            set
            {
                this.isSortableField = value;
                this.RaisePropertyChanged("IsSortable");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IsSortableSpecified
        {
            get
            {
                return this.isSortableFieldSpecified;
            }
            set
            {
                this.isSortableFieldSpecified = value;
                this.RaisePropertyChanged("IsSortableSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=14)]
        public string NoWrapButtonStyle
        {
            get
            {
                return this.noWrapButtonStyleField;
            }
            set
            {
                this.noWrapButtonStyleField = value;
                this.RaisePropertyChanged("NoWrapButtonStyle");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public ESelection Selection
        {
            get
            {
                return this.selectionField;
            }
            set
            {
                this.selectionField = value;
                this.RaisePropertyChanged("Selection");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SelectionSpecified
        {
            get
            {
                return this.selectionFieldSpecified;
            }
            set
            {
                this.selectionFieldSpecified = value;
                this.RaisePropertyChanged("SelectionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public bool ShowFooter
        {
            get
            {
                return this.showFooterField;
            }
            set
            {
                this.showFooterField = value;
                this.RaisePropertyChanged("ShowFooter");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowFooterSpecified
        {
            get
            {
                return this.showFooterFieldSpecified;
            }
            set
            {
                this.showFooterFieldSpecified = value;
                this.RaisePropertyChanged("ShowFooterSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public bool ShowHeaders
        {
            get
            {
                return this.showHeadersField;
            }
            set
            {
                this.showHeadersField = value;
                this.RaisePropertyChanged("ShowHeaders");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowHeadersSpecified
        {
            get
            {
                return this.showHeadersFieldSpecified;
            }
            set
            {
                this.showHeadersFieldSpecified = value;
                this.RaisePropertyChanged("ShowHeadersSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public bool SkipEmptyDimension
        {
            get
            {
                return this.skipEmptyDimensionField;
            }
            set
            {
                this.skipEmptyDimensionField = value;
                this.RaisePropertyChanged("SkipEmptyDimension");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SkipEmptyDimensionSpecified
        {
            get
            {
                return this.skipEmptyDimensionFieldSpecified;
            }
            set
            {
                this.skipEmptyDimensionFieldSpecified = value;
                this.RaisePropertyChanged("SkipEmptyDimensionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=19)]
        public string TotalAmountText
        {
            get
            {
                return this.totalAmountTextField;
            }
            set
            {
                this.totalAmountTextField = value;
                this.RaisePropertyChanged("TotalAmountText");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=20)]
        public string TotalCellsStyleName
        {
            get
            {
                return this.totalCellsStyleNameField;
            }
            set
            {
                this.totalCellsStyleNameField = value;
                this.RaisePropertyChanged("TotalCellsStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=21)]
        public bool TotalOnTop
        {
            get
            {
                return this.totalOnTopField;
            }
            set
            {
                this.totalOnTopField = value;
                this.RaisePropertyChanged("TotalOnTop");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TotalOnTopSpecified
        {
            get
            {
                return this.totalOnTopFieldSpecified;
            }
            set
            {
                this.totalOnTopFieldSpecified = value;
                this.RaisePropertyChanged("TotalOnTopSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=22)]
        public string WrapButtonStyle
        {
            get
            {
                return this.wrapButtonStyleField;
            }
            set
            {
                this.wrapButtonStyleField = value;
                this.RaisePropertyChanged("WrapButtonStyle");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=23)]
        public string footerStyleName
        {
            get
            {
                return this.footerStyleNameField;
            }
            set
            {
                this.footerStyleNameField = value;
                this.RaisePropertyChanged("footerStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=24)]
        public string margins
        {
            get
            {
                return this.marginsField;
            }
            set
            {
                this.marginsField = value;
                this.RaisePropertyChanged("margins");
            }
        }
    }
}
