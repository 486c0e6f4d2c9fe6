using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DalsaTix.Core.WcfDataService
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appea" +
		"rances")]
	public class SeriesAppearance : object, System.ComponentModel.INotifyPropertyChanged {
		private string captionField;
		private bool colorByValueField;
		private bool colorByValueFieldSpecified;
		private EColorType colorTypeField;
		private bool colorTypeFieldSpecified;
		private string colorsNameField;
		private int columnWidthField;
		private bool columnWidthFieldSpecified;
		private bool customCaptionField;
		private bool customCaptionFieldSpecified;
		private string customColorField;
		private bool fixedWidthField;
		private bool fixedWidthFieldSpecified;
		private string formatNameField;
		private string headerHoverStyleNameField;
		private string headerTextStyleNameField;
		private int maxNumberOfCharactersField;
		private bool maxNumberOfCharactersFieldSpecified;
		private string textStyleNameField;
		private bool useCustomFormatField;
		private bool useCustomFormatFieldSpecified;

    [XmlElement(IsNullable=true, Order=0)]
    public string Caption {
        get { return this.captionField; }
        set {
            this.captionField = value;
            this.RaisePropertyChanged("Caption");
        }
    }
    [XmlElement(Order=1)]
    public bool ColorByValue {
        get { return this.colorByValueField; }
        set {
            this.colorByValueField = value;
            this.RaisePropertyChanged("ColorByValue");
        }
    }
    [XmlIgnoreAttribute()]
    public bool ColorByValueSpecified {
        get { return this.colorByValueFieldSpecified; }
        set {
            this.colorByValueFieldSpecified = value;
            this.RaisePropertyChanged("ColorByValueSpecified");
        }
    }
    [XmlElement(Order=2)]
    public EColorType ColorType {
        get { return this.colorTypeField; }
        set {
            this.colorTypeField = value;
            this.RaisePropertyChanged("ColorType");
        }
    }
    [XmlIgnoreAttribute()]
    public bool ColorTypeSpecified {
        get { return this.colorTypeFieldSpecified; }
        set {
            this.colorTypeFieldSpecified = value;
            this.RaisePropertyChanged("ColorTypeSpecified");
        }
    }
    [XmlElement(IsNullable=true, Order=3)]
    public string ColorsName {
        get { return this.colorsNameField; }
        set {
            this.colorsNameField = value;
            this.RaisePropertyChanged("ColorsName");
        }
    }
    [XmlElement(Order=4)]
    public int ColumnWidth {
        get { return this.columnWidthField; }
        set {
            this.columnWidthField = value;
            this.RaisePropertyChanged("ColumnWidth");
        }
    }
    [XmlIgnoreAttribute()]
    public bool ColumnWidthSpecified {
        get { return this.columnWidthFieldSpecified; }
        set {
            this.columnWidthFieldSpecified = value;
            this.RaisePropertyChanged("ColumnWidthSpecified");
        }
    }
    [XmlElement(Order=5)]
    public bool CustomCaption {
        get { return this.customCaptionField; }
        set {
            this.customCaptionField = value;
            this.RaisePropertyChanged("CustomCaption");
        }
    }
    [XmlIgnoreAttribute()]
    public bool CustomCaptionSpecified {
        get { return this.customCaptionFieldSpecified; }
        set {
            this.customCaptionFieldSpecified = value;
            this.RaisePropertyChanged("CustomCaptionSpecified");
        }
    }
    [XmlElement(IsNullable=true, Order=6)]
    public string CustomColor {
        get { return this.customColorField; }
        set {
            this.customColorField = value;
            this.RaisePropertyChanged("CustomColor");
        }
    }
    [XmlElement(Order=7)]
    public bool FixedWidth {
        get { return this.fixedWidthField; }
        set {
            this.fixedWidthField = value;
            this.RaisePropertyChanged("FixedWidth");
        }
    }
    [XmlIgnoreAttribute()]
    public bool FixedWidthSpecified {
        get { return this.fixedWidthFieldSpecified; }
        set {
            this.fixedWidthFieldSpecified = value;
            this.RaisePropertyChanged("FixedWidthSpecified");
        }
    }
    [XmlElement(IsNullable=true, Order=8)]
    public string FormatName {
        get { return this.formatNameField; }
        set {
            this.formatNameField = value;
            this.RaisePropertyChanged("FormatName");
        }
    }
    [XmlElement(IsNullable=true, Order=9)]
    public string HeaderHoverStyleName {
        get { return this.headerHoverStyleNameField; }
        set {
            this.headerHoverStyleNameField = value;
            this.RaisePropertyChanged("HeaderHoverStyleName");
        }
    }
    [XmlElement(IsNullable=true, Order=10)]
    public string HeaderTextStyleName {
        get { return this.headerTextStyleNameField; }
        set {
            this.headerTextStyleNameField = value;
            this.RaisePropertyChanged("HeaderTextStyleName");
        }
    }
    [XmlElement(Order=11)]
    public int MaxNumberOfCharacters {
        get { return this.maxNumberOfCharactersField; }
        set {
            this.maxNumberOfCharactersField = value;
            this.RaisePropertyChanged("MaxNumberOfCharacters");
        }
    }
    [XmlIgnoreAttribute()]
    public bool MaxNumberOfCharactersSpecified {
        get { return this.maxNumberOfCharactersFieldSpecified; }
        set {
            this.maxNumberOfCharactersFieldSpecified = value;
            this.RaisePropertyChanged("MaxNumberOfCharactersSpecified");
        }
    }
    [XmlElement(IsNullable=true, Order=12)]
    public string TextStyleName {
        get { return this.textStyleNameField; }
        set {
            this.textStyleNameField = value;
            this.RaisePropertyChanged("TextStyleName");
        }
    }
    [XmlElement(Order=13)]
    public bool UseCustomFormat {
        get { return this.useCustomFormatField; }
        set {
            this.useCustomFormatField = value;
            this.RaisePropertyChanged("UseCustomFormat");
        }
    }
    [XmlIgnoreAttribute()]
    public bool UseCustomFormatSpecified {
        get { return this.useCustomFormatFieldSpecified; }
        set {
            this.useCustomFormatFieldSpecified = value;
            this.RaisePropertyChanged("UseCustomFormatSpecified");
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
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Reports")]
public class GridPrintSettings : Object, INotifyPropertyChanged {
    private string[] affectedDriverGroupsField;
    private int currentPageField;
    private bool currentPageFieldSpecified;
    private EExportFormat exportFormatField;
    private bool exportFormatFieldSpecified;
    private bool flatExportField;
    private bool flatExportFieldSpecified;
    private bool hideExportContentField;
    private bool hideExportContentFieldSpecified;
    private bool hideExportFormatField;
    private bool hideExportFormatFieldSpecified;
    private bool hideFlatExportField;
    private bool hideFlatExportFieldSpecified;
    private bool printAllDrillDownsField;
    private bool printAllDrillDownsFieldSpecified;
    private bool printAllRecordsField;
    private bool printAllRecordsFieldSpecified;
    private bool printBackgroundField;
    private bool printBackgroundFieldSpecified;
    private bool printCellBordersField;
    private bool printCellBordersFieldSpecified;
    private bool printRowAlterationField;
    private bool printRowAlterationFieldSpecified;
    private bool showFiltersField;
    private bool showFiltersFieldSpecified;
    private bool usePageSizeField;
    private bool usePageSizeFieldSpecified;
    [XmlArray(IsNullable=true, Order=0)]
    [
    XmlArrayItem(Namespace="http://schemas.microsoft.com/2003/10/Serialization/Arrays")]
    public string[] AffectedDriverGroups {
        get { return this.affectedDriverGroupsField; }
        set {
            this.affectedDriverGroupsField = value;
            this.RaisePropertyChanged("AffectedDriverGroups");
        }
    }
    [XmlElement(Order=1)]
    public int CurrentPage {
        get { return this.currentPageField; }
        set {
            this.currentPageField = value;
            this.RaisePropertyChanged("CurrentPage");
        }
    }
    [XmlIgnoreAttribute()]
    public bool CurrentPageSpecified {
        get { return this.currentPageFieldSpecified; }
        set {
            this.currentPageFieldSpecified = value;
            this.RaisePropertyChanged("CurrentPageSpecified");
        }
    }
    [XmlElement(Order=2)]
    public EExportFormat ExportFormat {
        get { return this.exportFormatField; }
        set {
            this.exportFormatField = value;
            this.RaisePropertyChanged("ExportFormat");
        }
    }
    [XmlIgnoreAttribute()]
    public bool ExportFormatSpecified {
        get { return this.exportFormatFieldSpecified; }
        set {
            this.exportFormatFieldSpecified = value;
            this.RaisePropertyChanged("ExportFormatSpecified");
        }
    }
    [XmlElement(Order=3)]
    public bool FlatExport {
        get { return this.flatExportField; }
        set {
            this.flatExportField = value;
            this.RaisePropertyChanged("FlatExport");
        }
    }
    [XmlIgnoreAttribute()]
    public bool FlatExportSpecified {
        get { return this.flatExportFieldSpecified; }
        set {
            this.flatExportFieldSpecified = value;
            this.RaisePropertyChanged("FlatExportSpecified");
        }
    }
    [XmlElement(Order=4)]
    public bool HideExportContent {
        get { return this.hideExportContentField; }
        set {
            this.hideExportContentField = value;
            this.RaisePropertyChanged("HideExportContent");
        }
    }
    [XmlIgnoreAttribute()]
    public bool HideExportContentSpecified {
        get { return this.hideExportContentFieldSpecified; }
        set {
            this.hideExportContentFieldSpecified = value;
            this.RaisePropertyChanged("HideExportContentSpecified");
        }
    }
    [XmlElement(Order=5)]
    public bool HideExportFormat {
        get { return this.hideExportFormatField; }
        set {
            this.hideExportFormatField = value;
            this.RaisePropertyChanged("HideExportFormat");
        }
    }
    [XmlIgnoreAttribute()]
    public bool HideExportFormatSpecified {
        get { return this.hideExportFormatFieldSpecified; }
        set {
            this.hideExportFormatFieldSpecified = value;
            this.RaisePropertyChanged("HideExportFormatSpecified");
        }
    }
    [XmlElement(Order=6)]
    public bool HideFlatExport {
        get { return this.hideFlatExportField; }
        set {
            this.hideFlatExportField = value;
            this.RaisePropertyChanged("HideFlatExport");
        }
    }
    [XmlIgnoreAttribute()]
    public bool HideFlatExportSpecified {
        get { return this.hideFlatExportFieldSpecified; }
        set {
            this.hideFlatExportFieldSpecified = value;
            this.RaisePropertyChanged("HideFlatExportSpecified");
        }
    }
    [XmlElement(Order=7)]
    public bool PrintAllDrillDowns {
        get { return this.printAllDrillDownsField; }
        set {
            this.printAllDrillDownsField = value;
            this.RaisePropertyChanged("PrintAllDrillDowns");
        }
    }
    [XmlIgnoreAttribute()]
    public bool PrintAllDrillDownsSpecified {
        get { return this.printAllDrillDownsFieldSpecified; }
        set {
            this.printAllDrillDownsFieldSpecified = value;
            this.RaisePropertyChanged("PrintAllDrillDownsSpecified");
        }
    }
    [XmlElement(Order=8)]
    public bool PrintAllRecords {
        get { return this.printAllRecordsField; }
        set {
            this.printAllRecordsField = value;
            this.RaisePropertyChanged("PrintAllRecords");
        }
    }
    [XmlIgnoreAttribute()]
    public bool PrintAllRecordsSpecified {
        get { return this.printAllRecordsFieldSpecified; }
        set {
            this.printAllRecordsFieldSpecified = value;
            this.RaisePropertyChanged("PrintAllRecordsSpecified");
        }
    }
    [XmlElement(Order=9)]
    public bool PrintBackground {
        get { return this.printBackgroundField; }
        set {
            this.printBackgroundField = value;
            this.RaisePropertyChanged("PrintBackground");
        }
    }
    [XmlIgnoreAttribute()]
    public bool PrintBackgroundSpecified {
        get { return this.printBackgroundFieldSpecified; }
        set {
            this.printBackgroundFieldSpecified = value;
            this.RaisePropertyChanged("PrintBackgroundSpecified");
        }
    }
    [XmlElement(Order=10)]
    public bool PrintCellBorders {
        get { return this.printCellBordersField; }
        set {
            this.printCellBordersField = value;
            this.RaisePropertyChanged("PrintCellBorders");
        }
    }
    [XmlIgnoreAttribute()]
    public bool PrintCellBordersSpecified {
        get { return this.printCellBordersFieldSpecified; }
        set {
            this.printCellBordersFieldSpecified = value;
            this.RaisePropertyChanged("PrintCellBordersSpecified");
        }
    }
    [XmlElement(Order=11)]
    public bool PrintRowAlteration {
        get { return this.printRowAlterationField; }
        set {
            this.printRowAlterationField = value;
            this.RaisePropertyChanged("PrintRowAlteration");
        }
    }
    [XmlIgnoreAttribute()]
    public bool PrintRowAlterationSpecified {
        get { return this.printRowAlterationFieldSpecified; }
        set {
            this.printRowAlterationFieldSpecified = value;
            this.RaisePropertyChanged("PrintRowAlterationSpecified");
        }
    }
    [XmlElement(Order=12)]
    public bool ShowFilters {
        get { return this.showFiltersField; }
        set {
            this.showFiltersField = value;
            this.RaisePropertyChanged("ShowFilters");
        }
    }
    [XmlIgnoreAttribute()]
    public bool ShowFiltersSpecified {
        get { return this.showFiltersFieldSpecified; }
        set {
            this.showFiltersFieldSpecified = value;
            this.RaisePropertyChanged("ShowFiltersSpecified");
        }
    }
    [XmlElement(Order=13)]
    public bool UsePageSize {
        get { return this.usePageSizeField; }
        set {
            this.usePageSizeField = value;
            this.RaisePropertyChanged("UsePageSize");
        }
    }
    [XmlIgnoreAttribute()]
    public bool UsePageSizeSpecified {
        get { return this.usePageSizeFieldSpecified; }
        set {
            this.usePageSizeFieldSpecified = value;
            this.RaisePropertyChanged("UsePageSizeSpecified");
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
