namespace DalsaTix.Core.WcfDataService {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class ComponentCoordinates : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private double x1Field;
        private bool x1FieldSpecified;
        private double x2Field;
        private bool x2FieldSpecified;
        private double y1Field;
        private bool y1FieldSpecified;
        private double y2Field;
        private bool y2FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public double X1 {
            get {
                return this.x1Field;
            }
            set {
                this.x1Field = value;
                this.RaisePropertyChanged("X1");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool X1Specified {
            get {
                return this.x1FieldSpecified;
            }
            set {
                this.x1FieldSpecified = value;
                this.RaisePropertyChanged("X1Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public double X2 {
            get {
                return this.x2Field;
            }
            set {
                this.x2Field = value;
                this.RaisePropertyChanged("X2");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool X2Specified {
            get {
                return this.x2FieldSpecified;
            }
            set {
                this.x2FieldSpecified = value;
                this.RaisePropertyChanged("X2Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public double Y1 {
            get {
                return this.y1Field;
            }
            set {
                this.y1Field = value;
                this.RaisePropertyChanged("Y1");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Y1Specified {
            get {
                return this.y1FieldSpecified;
            }
            set {
                this.y1FieldSpecified = value;
                this.RaisePropertyChanged("Y1Specified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double Y2 {
            get {
                return this.y2Field;
            }
            set {
                this.y2Field = value;
                this.RaisePropertyChanged("Y2");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool Y2Specified {
            get {
                return this.y2FieldSpecified;
            }
            set {
                this.y2FieldSpecified = value;
                this.RaisePropertyChanged("Y2Specified");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class HeaderButtonsVisibility : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private bool showChartField;
        private bool showChartFieldSpecified;
        private bool showConfigurationField;
        private bool showConfigurationFieldSpecified;
        private bool showFilterOptionsField;
        private bool showFilterOptionsFieldSpecified;
        private bool showGridField;
        private bool showGridFieldSpecified;
        private bool showMenuField;
        private bool showMenuFieldSpecified;
        private bool showRecordGridField;
        private bool showRecordGridFieldSpecified;
        private bool showScatterField;
        private bool showScatterFieldSpecified;
        private bool showSortField;
        private bool showSortFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool ShowChart {
            get {
                return this.showChartField;
            }
            set {
                this.showChartField = value;
                this.RaisePropertyChanged("ShowChart");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowChartSpecified {
            get {
                return this.showChartFieldSpecified;
            }
            set {
                this.showChartFieldSpecified = value;
                this.RaisePropertyChanged("ShowChartSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool ShowConfiguration {
            get {
                return this.showConfigurationField;
            }
            set {
                this.showConfigurationField = value;
                this.RaisePropertyChanged("ShowConfiguration");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowConfigurationSpecified {
            get {
                return this.showConfigurationFieldSpecified;
            }
            set {
                this.showConfigurationFieldSpecified = value;
                this.RaisePropertyChanged("ShowConfigurationSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool ShowFilterOptions {
            get {
                return this.showFilterOptionsField;
            }
            set {
                this.showFilterOptionsField = value;
                this.RaisePropertyChanged("ShowFilterOptions");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowFilterOptionsSpecified {
            get {
                return this.showFilterOptionsFieldSpecified;
            }
            set {
                this.showFilterOptionsFieldSpecified = value;
                this.RaisePropertyChanged("ShowFilterOptionsSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool ShowGrid {
            get {
                return this.showGridField;
            }
            set {
                this.showGridField = value;
                this.RaisePropertyChanged("ShowGrid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowGridSpecified {
            get {
                return this.showGridFieldSpecified;
            }
            set {
                this.showGridFieldSpecified = value;
                this.RaisePropertyChanged("ShowGridSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool ShowMenu {
            get {
                return this.showMenuField;
            }
            set {
                this.showMenuField = value;
                this.RaisePropertyChanged("ShowMenu");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowMenuSpecified {
            get {
                return this.showMenuFieldSpecified;
            }
            set {
                this.showMenuFieldSpecified = value;
                this.RaisePropertyChanged("ShowMenuSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool ShowRecordGrid {
            get {
                return this.showRecordGridField;
            }
            set {
                this.showRecordGridField = value;
                this.RaisePropertyChanged("ShowRecordGrid");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowRecordGridSpecified {
            get {
                return this.showRecordGridFieldSpecified;
            }
            set {
                this.showRecordGridFieldSpecified = value;
                this.RaisePropertyChanged("ShowRecordGridSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool ShowScatter {
            get {
                return this.showScatterField;
            }
            set {
                this.showScatterField = value;
                this.RaisePropertyChanged("ShowScatter");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowScatterSpecified {
            get {
                return this.showScatterFieldSpecified;
            }
            set {
                this.showScatterFieldSpecified = value;
                this.RaisePropertyChanged("ShowScatterSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool ShowSort {
            get {
                return this.showSortField;
            }
            set {
                this.showSortField = value;
                this.RaisePropertyChanged("ShowSort");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ShowSortSpecified {
            get {
                return this.showSortFieldSpecified;
            }
            set {
                this.showSortFieldSpecified = value;
                this.RaisePropertyChanged("ShowSortSpecified");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class LegendSettings : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private ELegendDisplayMode legendDisplayModeField;
        private bool legendDisplayModeFieldSpecified;
        private string legendItemStyleNameField;
        private EComponentPosition legendPositionField;
        private bool legendPositionFieldSpecified;
        private double legendWidthField;
        private bool legendWidthFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ELegendDisplayMode LegendDisplayMode {
            get {
                return this.legendDisplayModeField;
            }
            set {
                this.legendDisplayModeField = value;
                this.RaisePropertyChanged("LegendDisplayMode");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LegendDisplayModeSpecified {
            get {
                return this.legendDisplayModeFieldSpecified;
            }
            set {
                this.legendDisplayModeFieldSpecified = value;
                this.RaisePropertyChanged("LegendDisplayModeSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string LegendItemStyleName {
            get {
                return this.legendItemStyleNameField;
            }
            set {
                this.legendItemStyleNameField = value;
                this.RaisePropertyChanged("LegendItemStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public EComponentPosition LegendPosition {
            get {
                return this.legendPositionField;
            }
            set {
                this.legendPositionField = value;
                this.RaisePropertyChanged("LegendPosition");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LegendPositionSpecified {
            get {
                return this.legendPositionFieldSpecified;
            }
            set {
                this.legendPositionFieldSpecified = value;
                this.RaisePropertyChanged("LegendPositionSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public double LegendWidth {
            get {
                return this.legendWidthField;
            }
            set {
                this.legendWidthField = value;
                this.RaisePropertyChanged("LegendWidth");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool LegendWidthSpecified {
            get {
                return this.legendWidthFieldSpecified;
            }
            set {
                this.legendWidthFieldSpecified = value;
                this.RaisePropertyChanged("LegendWidthSpecified");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class PrintSettings : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private bool printBorderField;
        private bool printBorderFieldSpecified;
        private bool printComponentField;
        private bool printComponentFieldSpecified;
        private bool printTitleField;
        private bool printTitleFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool PrintBorder {
            get {
                return this.printBorderField;
            }
            set {
                this.printBorderField = value;
                this.RaisePropertyChanged("PrintBorder");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrintBorderSpecified {
            get {
                return this.printBorderFieldSpecified;
            }
            set {
                this.printBorderFieldSpecified = value;
                this.RaisePropertyChanged("PrintBorderSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public bool PrintComponent {
            get {
                return this.printComponentField;
            }
            set {
                this.printComponentField = value;
                this.RaisePropertyChanged("PrintComponent");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrintComponentSpecified {
            get {
                return this.printComponentFieldSpecified;
            }
            set {
                this.printComponentFieldSpecified = value;
                this.RaisePropertyChanged("PrintComponentSpecified");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool PrintTitle {
            get {
                return this.printTitleField;
            }
            set {
                this.printTitleField = value;
                this.RaisePropertyChanged("PrintTitle");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PrintTitleSpecified {
            get {
                return this.printTitleFieldSpecified;
            }
            set {
                this.printTitleFieldSpecified = value;
                this.RaisePropertyChanged("PrintTitleSpecified");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components.Appearances")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SimpleModeSettings : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private MenuStyle menuItemsStyleField;
        private ESingleSelectionMenuOrientation menuOrientationField;
        private bool menuOrientationFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public MenuStyle MenuItemsStyle {
            get {
                return this.menuItemsStyleField;
            }
            set {
                this.menuItemsStyleField = value;
                this.RaisePropertyChanged("MenuItemsStyle");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ESingleSelectionMenuOrientation MenuOrientation {
            get {
                return this.menuOrientationField;
            }
            set {
                this.menuOrientationField = value;
                this.RaisePropertyChanged("MenuOrientation");
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MenuOrientationSpecified {
            get {
                return this.menuOrientationFieldSpecified;
            }
            set {
                this.menuOrientationFieldSpecified = value;
                this.RaisePropertyChanged("MenuOrientationSpecified");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/IxbeDor.Insight.DataDefs.Components")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class MenuStyle : object, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private string defaultStyleNameField;
        private string hoverStyleNameField;
        private string selectedStyleNameField;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=0)]
        public string DefaultStyleName {
            get {
                return this.defaultStyleNameField;
            }
            set {
                this.defaultStyleNameField = value;
                this.RaisePropertyChanged("DefaultStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=1)]
        public string HoverStyleName {
            get {
                return this.hoverStyleNameField;
            }
            set {
                this.hoverStyleNameField = value;
                this.RaisePropertyChanged("HoverStyleName");
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true, Order=2)]
        public string SelectedStyleName {
            get {
                return this.selectedStyleNameField;
            }
            set {
                this.selectedStyleNameField = value;
                this.RaisePropertyChanged("SelectedStyleName");
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
