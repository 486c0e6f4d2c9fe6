using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the form control type.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "It is ok for now")]
    [DataContract]
    public enum FormControlType
    {
        /// <summary>
        /// Textbox.
        /// </summary>
        [EnumMember]
        TextBox,
        /// <summary>
        /// Button.
        /// </summary>
        [EnumMember]
        Button,
        /// <summary>
        /// Label.
        /// </summary>
        [EnumMember]
        Label,
        /// <summary>
        /// Image.
        /// </summary>
        [EnumMember]
        Image,
        /// <summary>
        /// Dropdown list.
        /// </summary>
        [EnumMember]
        DropDownList,
        /// <summary>
        /// Checkbox.
        /// </summary>
        [EnumMember]
        CheckBox,
        /// <summary>
        /// Table.
        /// </summary>
        [EnumMember]
        Table,
        /// <summary>
        /// Grid.
        /// </summary>
        [EnumMember]
        Grid,
        /// <summary>
        /// Radio button list.
        /// </summary>
        [EnumMember]
        RadioButtonList,
        /// <summary>
        /// Calendar.
        /// </summary>
        [EnumMember]
        Calendar,
        /// <summary>
        /// Panel.
        /// </summary>
        [EnumMember]
        Panel,
        /// <summary>
        /// Tab.
        /// </summary>
        [EnumMember]
        Tab,
        /// <summary>
        /// Tab control item.
        /// </summary>
        [EnumMember]
        TabControlItem,
        /// <summary>
        /// Custom.
        /// </summary>
        [EnumMember]
        Custom,
        /// <summary>
        /// Hyperlink.
        /// </summary>
        [EnumMember]
        Hyperlink,
        /// <summary>
        /// Horizontal rule.
        /// </summary>
        [EnumMember]
        HorizontalRule,
        /// <summary>
        /// Embedded page.
        /// </summary>
        [EnumMember]
        EmbeddedPage,
        /// <summary>
        /// Report viewer.
        /// </summary>
        [EnumMember]
        ReportViewer,
        /// <summary>
        /// Entity instance.
        /// </summary>
        [EnumMember]
        EntityInstance,
        /// <summary>
        /// Dashboard.
        /// </summary>
        [EnumMember]
        Dashboard,
        /// <summary>
        /// Case health.
        /// </summary>
        [EnumMember]
        CaseHealth,
        /// <summary>
        /// Language selector.
        /// </summary>
        [EnumMember]
        LanguageSelector,
        /// <summary>
        /// File upload.
        /// </summary>
        [EnumMember]
        FileUpload,
        /// <summary>
        /// Process viewer.
        /// </summary>
        [EnumMember]
        ProcessViewer,
        /// <summary>
        /// Capture text field.
        /// </summary>
        [EnumMember]
        CaptureTextField,
        /// <summary>
        /// Capture checkbox.
        /// </summary>
        [EnumMember]
        CaptureCheckBox,
        /// <summary>
        /// Capture combobox.
        /// </summary>
        [EnumMember]
        CaptureComboBox,
        /// <summary>
        /// Capture table.
        /// </summary>
        [EnumMember]
        CaptureTable,
        /// <summary>
        /// Capture mini viewer.
        /// </summary>
        [EnumMember]
        CaptureMiniViewer,
        /// <summary>
        /// Capture group.
        /// </summary>
        [EnumMember]
        CaptureGroup,
        /// <summary>
        /// Capture create new job scan.
        /// </summary>
        [EnumMember]
        CaptureCreateNewJobScan,
        /// <summary>
        /// Capture create new activity scan.
        /// </summary>
        [EnumMember]
        CaptureCreateNewActivityScan,
        /// <summary>
        /// Capture validation.
        /// </summary>
        [EnumMember]
        CaptureValidation,
        /// <summary>
        /// Capture verification.
        /// </summary>
        [EnumMember]
        CaptureVerification,
        /// <summary>
        /// Capture document review.
        /// </summary>
        [EnumMember]
        CaptureDocumentReview,
        /// <summary>
        /// Work queue.
        /// </summary>
        [EnumMember]
        WorkQueue,
        /// <summary>
        /// Edit.
        /// </summary>
        [EnumMember]
        Edit,
        /// <summary>
        /// File upload control item.
        /// </summary>
        [EnumMember]
        FileUploadControlItem,
        /// <summary>
        /// Checklist.
        /// </summary>
        [EnumMember]
        Checklist,
        /// <summary>
        /// Job list.
        /// </summary>
        [EnumMember]
        JobList,
        /// <summary>
        /// Summary.
        /// </summary>
        [EnumMember]
        Summary,
        /// <summary>
        /// Resource tree.
        /// </summary>
        [EnumMember]
        ResourceTree,
        /// <summary>
        /// Cell.
        /// </summary>
        [EnumMember]
        Cell,
        /// <summary>
        /// Device text field.
        /// </summary>
        [EnumMember]
        DeviceTextField,
        /// <summary>
        /// Device combobox.
        /// </summary>
        [EnumMember]
        DeviceComboBox,
        /// <summary>
        /// Document viewer.
        /// </summary>
        [EnumMember]
        DocumentViewer,
        /// <summary>
        /// Verification toolbar control.
        /// </summary>
        [EnumMember]
        VerificationToolBarControl,
        /// <summary>
        /// Validation toolbar control.
        /// </summary>
        [EnumMember]
        ValidationToolBarControl,
        /// <summary>
        /// Document review toolbar control.
        /// </summary>
        [EnumMember]
        DocumentReviewToolBarControl,
        /// <summary>
        /// Scan create new activity toolbar control.
        /// </summary>
        [EnumMember]
        ScanCreateNewActivityToolBarControl,
        /// <summary>
        /// Mobile capture barcode control.
        /// </summary>
        [EnumMember]
        MobileCaptureBarcodeControl,
        /// <summary>
        /// Mobile capture control.
        /// </summary>
        [EnumMember]
        MobileCaptureControl,
        /// <summary>
        /// Canvas.
        /// </summary>
        [EnumMember]
        Canvas,
        /// <summary>
        /// Touch button.
        /// </summary>
        [EnumMember]
        TouchButton,
        /// <summary>
        /// Touch calendar.
        /// </summary>
        [EnumMember]
        TouchCalendar,
        /// <summary>
        /// Touch checkbox.
        /// </summary>
        [EnumMember]
        TouchCheckBox,
        /// <summary>
        /// Touch dropdown.
        /// </summary>
        [EnumMember]
        TouchDropDown,
        /// <summary>
        /// Touch file upload.
        /// </summary>
        [EnumMember]
        TouchFileUpload,
        /// <summary>
        /// Touch label.
        /// </summary>
        [EnumMember]
        TouchLabel,
        /// <summary>
        /// Touch hyperlink.
        /// </summary>
        [EnumMember]
        TouchHyperlink,
        /// <summary>
        /// Touch image.
        /// </summary>
        [EnumMember]
        TouchImage,
        /// <summary>
        /// Touch radio button list.
        /// </summary>
        [EnumMember]
        TouchRadioButtonList,
        /// <summary>
        /// Touch tab.
        /// </summary>
        [EnumMember]
        TouchTab,
        /// <summary>
        /// Touch table.
        /// </summary>
        [EnumMember]
        TouchTable,
        /// <summary>
        /// Touch textbox.
        /// </summary>
        [EnumMember]
        TouchTextBox,
        /// <summary>
        /// Touch horizontal rule.
        /// </summary>
        [EnumMember]
        TouchHorizontalRule,
        /// <summary>
        /// Touch embedded page.
        /// </summary>
        [EnumMember]
        TouchEmbeddedPage,
        /// <summary>
        /// Touch list.
        /// </summary>
        [EnumMember]
        TouchList,
        /// <summary>
        /// Touch cell.
        /// </summary>
        [EnumMember]
        TouchCell,
        /// <summary>
        /// Touch mobile capture control.
        /// </summary>
        [EnumMember]
        TouchMobileCaptureControl,
        /// <summary>
        /// Touch mobile capture barcode control.
        /// </summary>
        [EnumMember]
        TouchMobileCaptureBarcodeControl,
        /// <summary>
        /// Touch list swipe buttons.
        /// </summary>
        [EnumMember]
        TouchListSwipeButtons,
        /// <summary>
        /// Touch list toolbar buttons.
        /// </summary>
        [EnumMember]
        TouchListToolBarButtons,
        /// <summary>
        /// Touch canvas.
        /// </summary>
        [EnumMember]
        TouchCanvas,
        /// <summary>
        /// Job action button.
        /// </summary>
        [EnumMember]
        JobActionButton,
        /// <summary>
        /// Activity action button.
        /// </summary>
        [EnumMember]
        ActivityActionButton,
        /// <summary>
        /// Document container.
        /// </summary>
        [EnumMember]
        DocumentContainer,
        /// <summary>
        /// Create new associated job control.
        /// </summary>
        [EnumMember]
        CreateNewAssociatedJobControl,
        /// <summary>
        /// CCM composer.
        /// </summary>
        [EnumMember]
        CCMComposer,
        /// <summary>
        /// CCM control.
        /// </summary>
        [EnumMember]
        CCMControl,
        /// <summary>
        /// Chart control.
        /// </summary>
        [EnumMember]
        ChartControl,
        /// <summary>
        /// Touch chart control.
        /// </summary>
        [EnumMember]
        TouchChartControl,
        /// <summary>
        /// Thumbnail viewer control.
        /// </summary>
        [EnumMember]
        ThumbnailViewerControl,
        /// <summary>
        /// Workload control.
        /// </summary>
        [EnumMember]
        WorkloadControl,
        /// <summary>
        /// Perceptive viewer.
        /// </summary>
        [EnumMember]
        PerceptiveViewer,
        /// <summary>
        /// Touch perceptive viewer.
        /// </summary>
        [EnumMember]
        TouchPerceptiveViewer,
        /// <summary>
        /// Custom action button.
        /// </summary>
        [EnumMember]
        CustomActionButton,
        /// <summary>
        /// Toolbar.
        /// </summary>
        [EnumMember]
        ToolBar,
        /// <summary>
        /// Touch toolbar.
        /// </summary>
        [EnumMember]
        TouchToolBar,
        /// <summary>
        /// Toolbar button.
        /// </summary>
        [EnumMember]
        ToolBarButton,
        /// <summary>
        /// Touch toolbar button.
        /// </summary>
        [EnumMember]
        TouchToolBarButton,
        /// <summary>
        /// Toolbar menu item.
        /// </summary>
        [EnumMember]
        ToolBarMenuItem,
        /// <summary>
        /// Touch toolbar menu item.
        /// </summary>
        [EnumMember]
        TouchToolBarMenuItem,
        /// <summary>
        /// Tile.
        /// </summary>
        [EnumMember]
        Tile,
        /// <summary>
        /// Touch tile.
        /// </summary>
        [EnumMember]
        TouchTile,
        /// <summary>
        /// Document set.
        /// </summary>
        [EnumMember]
        DocumentSet,
        /// <summary>
        /// Generative AI Chat control.
        /// </summary>
        [EnumMember]
        GenerativeAIChat,
        /// <summary>
        /// Html control.
        /// </summary>
        [EnumMember]
        HtmlControl,
        /// <summary>
        /// Touch Html control.
        /// </summary>
        [EnumMember]
        TouchHtmlControl,
        /// <summary>
        /// Word cloud control.
        /// </summary>
        [EnumMember]
        WordCloudControl,

        /// <summary>
        /// None is the last member, so it has no fixed number and takes the next value after
        /// WordCloudControl rather than 0. An uninitialized FormControlType field, or one a data
        /// contract leaves unset, therefore reads as TextBox, not None, so code cannot test for
        /// None to mean "no control chosen". Inserting a member anywhere above this line changes
        /// the number of None and of every member after the insertion point. That matters wherever
        /// these values are stored or compared as integers, but not for data-contract messages,
        /// which carry member names. Renaming this or any other member changes its serialized name
        /// and breaks callers on the other side of the contract that still send the old name.
        /// Appending new members after None keeps every existing number unchanged, and giving None
        /// an explicit value would pin it even if members are later added above it.
        /// </summary>
        [EnumMember]
        None,
        [EnumMember] ActionButton = 101,
        [EnumMember] ActivityActionControl = ActivityActionButton,
        [EnumMember] AdvisorsButton = 103,
        [EnumMember] AreaChart = 104,
        [EnumMember] AutoComplete = 105,
        [EnumMember] BarChart = 106,
        [EnumMember] CCMComposerControl = CCMControl,
        [EnumMember] CanvasControl = Canvas,
        [EnumMember] Capture = 109,
        [EnumMember] CaptureChoice = 110,
        [EnumMember] CaptureControl = 111,
        [EnumMember] CaptureData = 112,
        [EnumMember] CaptureList = 113,
        [EnumMember] CaptureScanControl = CaptureCreateNewJobScan,
        [EnumMember] CaptureSelection = 115,
        [EnumMember] CaptureValidationControl = CaptureValidation,
        [EnumMember] Carousel = 117,
        [EnumMember] CheckBoxCaptureControl = CaptureCheckBox,
        [EnumMember] ChecklistControl = Checklist,
        [EnumMember] ColumnChart = 120,
        [EnumMember] ComboBoxCaptureControl = CaptureComboBox,
        [EnumMember] CommandButton = 122,
        [EnumMember] CommentsButton = 123,
        [EnumMember] CompleteActivityButton = 124,
        [EnumMember] CreateNewActivityScanCaptureControl = CaptureCreateNewActivityScan,
        [EnumMember] CreateNewActivity_ScanControl = CaptureCreateNewActivityScan,
        [EnumMember] CreateNewJobScanCaptureControl = CaptureCreateNewJobScan,
        [EnumMember] CustomControl = Custom,
        [EnumMember] DashboardControl = Dashboard,
        [EnumMember] DeployButton = 130,
        [EnumMember] DeviceComboBoxControl = DeviceComboBox,
        [EnumMember] DeviceTextFieldControl = DeviceTextField,
        [EnumMember] DigitalSignature = 133,
        [EnumMember] DocumentContainerControl = DocumentContainer,
        [EnumMember] DocumentReviewCaptureControl = CaptureDocumentReview,
        [EnumMember] DocumentReviewControl = CaptureDocumentReview,
        [EnumMember] DocumentViewerControl = DocumentViewer,
        [EnumMember] DropDown = DropDownList,
        [EnumMember] DropDownPolicy = 139,
        [EnumMember] DropdownControl = DropDownList,
        [EnumMember] EmbeddableHtml = 141,
        [EnumMember] EmbeddedPageControl = EmbeddedPage,
        [EnumMember] EntityDropDownList = 143,
        [EnumMember] EntityInstanceControl = EntityInstance,
        [EnumMember] FieldEdit = 145,
        [EnumMember] FormInputSourceControl = 147,
        [EnumMember] Gantt = 148,
        [EnumMember] GaugeChart = 149,
        [EnumMember] GroupBox = 150,
        [EnumMember] HTML5Canvas = 151,
        [EnumMember] Heading = 152,
        [EnumMember] Icon = 153,
        [EnumMember] JobActionControl = JobActionButton,
        [EnumMember] JobListControl = JobList,
        [EnumMember] Kanban = 156,
        [EnumMember] LanguageSelectorControl = LanguageSelector,
        [EnumMember] LineChart = 158,
        [EnumMember] List = 159,
        [EnumMember] ListStore = TouchTable,
        [EnumMember] ListView = 161,
        [EnumMember] Map = 162,
        [EnumMember] Menu = 163,
        [EnumMember] MenuItem = 164,
        [EnumMember] MessageBox = 165,
        [EnumMember] MobileCapture = MobileCaptureControl,
        [EnumMember] MobileCaptureBarcode = MobileCaptureBarcodeControl,
        [EnumMember] MobileDropdown = TouchDropDown,
        [EnumMember] MultiSelectDropDownList = 169,
        [EnumMember] MultiSelectList = 170,
        [EnumMember] NavigationContainer = 171,
        [EnumMember] NavigationStackContainer = 172,
        [EnumMember] OutputVariableGrid = 173,
        [EnumMember] PerceptiveViewerControl = PerceptiveViewer,
        [EnumMember] PieChart = 175,
        [EnumMember] PrintButton = 176,
        [EnumMember] PropertiesGrid = 177,
        [EnumMember] RadarChart = 178,
        [EnumMember] RadioSet = 179,
        [EnumMember] ResourceTreeControl = ResourceTree,
        [EnumMember] RichTextEditor = 181,
        [EnumMember] ScatterChart = 182,
        [EnumMember] Signature = 183,
        [EnumMember] Slider = 184,
        [EnumMember] Spacer = 185,
        [EnumMember] SummaryControl = Summary,
        [EnumMember] SwipeButton = 187,
        [EnumMember] SyncCaptureTable = 188,
        [EnumMember] SystemButton = 189,
        [EnumMember] TableCapture = CaptureTable,
        [EnumMember] TableCaptureControl = CaptureTable,
        [EnumMember] TableControl = 193,
        [EnumMember] TextFieldCaptureControl = CaptureTextField,
        [EnumMember] Timeline = 195,
        [EnumMember] TokenField = 196,
        [EnumMember] TouchAwareEventsGrid = 197,
        [EnumMember] TouchDropDownList = TouchDropDown,
        [EnumMember] TreeView = 199,
        [EnumMember] TreeViewNode = 200,
        [EnumMember] UnknownControl = 201,
        [EnumMember] UserData = 202,
        [EnumMember] ValidationCaptureControl = CaptureValidation,
        [EnumMember] ValidationControl = CaptureValidation,
        [EnumMember] VerificationCaptureControl = CaptureVerification,
        [EnumMember] WebCapture = DocumentViewer,
        [EnumMember] WorkQueueControl = WorkQueue,
        [EnumMember]
        FormControlCheckBoxCapture = CheckBoxCaptureControl,
        [EnumMember]
        FormControlComboBoxCapture = ComboBoxCaptureControl,
        [EnumMember]
        FormControlDordalixCombobox = DeviceComboBox,
        [EnumMember]
        FormControlDordalixStringField = DeviceTextField,
        [EnumMember]
        TouchButtonControl = TouchButton,
        [EnumMember]
        TouchCalendarControl = TouchCalendar,
        [EnumMember]
        TouchCheckBoxControl = TouchCheckBox,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CaptureMultipleCNJUtility = 210,
        [EnumMember]
        GenerativeAIChatControl = GenerativeAIChat,
        [EnumMember]
        ActivitiesList = 212,
        [EnumMember]
        ActivityScanControl = CaptureCreateNewActivityScan,
        [EnumMember]
        ButtonControl = Button,
        [EnumMember]
        CREATENEWACTIVITYSCANCAPTURECONTROL = CreateNewActivityScanCaptureControl,
        [EnumMember]
        CREATENEWJOBSCANCAPTURECONTROL = CreateNewJobScanCaptureControl,
        [EnumMember]
        CalendarControl = Calendar,
        [EnumMember]
        CaptureContainer = 216,
        [EnumMember]
        CaptureWebAppControl = 217,
        [EnumMember]
        Chart = ChartControl,
        [EnumMember]
        CheckBoxControl = CheckBox,
        [EnumMember]
        Checkbox = CheckBox,
        [EnumMember]
        CheckboxList = 220,
        [EnumMember]
        ClassificationScanControl = 221,
        [EnumMember]
        ComboBox = 222,
        [EnumMember]
        CreateNewActivityScanDropDownList = CaptureCreateNewActivityScan,
        [EnumMember]
        CreateNewJobCaptureControl = CaptureCreateNewJobScan,
        [EnumMember]
        CreateNewJobScanDropDownList = CaptureCreateNewJobScan,
        [EnumMember]
        CreateScanProfile = CaptureCreateNewJobScan,
        [EnumMember]
        CurrencyControl = 227,
        [EnumMember]
        DOCUMENTREVIEWCAPTURECONTROL = DocumentReviewCaptureControl,
        [EnumMember]
        DataTable = 228,
        [EnumMember]
        DateTimeControl = 229,
        [EnumMember]
        DateTimePicker = 230,
        [EnumMember]
        DocumentEditorControl = 231,
        [EnumMember]
        DocumentReview = CaptureDocumentReview,
        [EnumMember]
        DocumentReviewDropDownList = CaptureDocumentReview,
        [EnumMember]
        DocumentsControl = 234,
        [EnumMember]
        DordalixComboBox = DeviceComboBox,
        [EnumMember]
        DordalixComboBoxControl = DeviceComboBox,
        [EnumMember]
        DordalixText = DeviceTextField,
        [EnumMember]
        DordalixTextFieldControl = DeviceTextField,
        [EnumMember]
        Dropdown = DropDown,
        [EnumMember]
        EntityInstanceDisplay = EntityInstance,
        [EnumMember]
        ExtractionFieldMap = 240,
        [EnumMember]
        ExtractionTableGrid = 241,
        [EnumMember]
        FieldPlaceholderControl = 242,
        [EnumMember]
        File = 243,
        [EnumMember]
        GridView = 244,
        [EnumMember]
        ImageAnalyticsControl = 245,
        [EnumMember]
        ImageCaptureControl = 246,
        [EnumMember]
        InlineLabel = 247,
        [EnumMember]
        InputTable = 248,
        [EnumMember]
        JobSearchControl = JobList,
        [EnumMember]
        LabelControl = Label,
        [EnumMember]
        MobileTouchChart = TouchChartControl,
        [EnumMember]
        MobileTouchDropDown = TouchDropDown,
        [EnumMember]
        MobileTouchTextBox = TouchTextBox,
        [EnumMember]
        MobileTouchTile = TouchTile,
        [EnumMember]
        MultiControl = 255,
        [EnumMember]
        NumberControl = 256,
        [EnumMember]
        NumericUpDown = 257,
        [EnumMember]
        PDFButton = 258,
        [EnumMember]
        Scan = CaptureCreateNewActivityScan,
        [EnumMember]
        TabFormControl = 260,
        [EnumMember]
        TextBoxControl = TextBox,
        [EnumMember]
        TextCaptureControl = CaptureTextField,
        [EnumMember]
        TextFieldCapture = CaptureTextField,
        [EnumMember]
        TextInput = 264,
        [EnumMember]
        TileControl = Tile,
        [EnumMember]
        TileEvent = Tile,
        [EnumMember]
        TimeControl = 267,
        [EnumMember]
        ToolStrip = 268,
        [EnumMember]
        TouchDropdownList = TouchDropDownList,
        [EnumMember]
        TouchListControl = TouchList,
        [EnumMember]
        TouchTextBoxControl = TouchTextBox,
        [EnumMember]
        TouchTileControl = TouchTile,
        [EnumMember]
        TouchTileEvent = TouchTile,
        [EnumMember]
        UnSet = 273,
        [EnumMember]
        Undefined = 274,
        [EnumMember]
        User = 275,
        [EnumMember]
        UserGroup = 276,
        [EnumMember]
        VALIDATIONCAPTURECONTROL = ValidationCaptureControl,
        [EnumMember]
        VERIFICATIONCAPTURECONTROL = VerificationCaptureControl,
        [EnumMember]
        Validation = CaptureValidation,
        [EnumMember]
        ValidationDropDownList = CaptureValidation,
        [EnumMember]
        Verification = CaptureVerification,
        [EnumMember]
        VerificationCapture = CaptureVerification,
        [EnumMember]
        VerificationDropDownList = CaptureVerification,
        [EnumMember]
        WORKLOADCONTROL = WorkloadControl,
        [EnumMember]
        WebImage = Image,
        [EnumMember]
        WebToolBar = 283,
        [EnumMember]
        Web_Capture = WebCapture,
        [EnumMember]
        WordCloud = WordCloudControl,
        [EnumMember]
        WorkItemList = 285,
        [EnumMember]
        WorkQueueActivities = 286,
        [EnumMember]
        Workflow = 287,
        [EnumMember]
        Workload = WorkloadControl,
        [EnumMember]
        CaptureCBBField = CaptureComboBox,
        [EnumMember]
        CaptureDateField = CaptureTextField,
        [EnumMember]
        CaptureNumericField = CaptureTextField,

        /// <summary>
        /// ImageControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        ImageControl = Image,

        /// <summary>
        /// DropDownListControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        DropDownListControl = DropDownList,

        /// <summary>
        /// RadioButtonListControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        RadioButtonListControl = RadioButtonList,

        /// <summary>
        /// PanelControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        PanelControl = Panel,

        /// <summary>
        /// HyperlinkControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        HyperlinkControl = Hyperlink,

        /// <summary>
        /// HorizontalRuleControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        HorizontalRuleControl = HorizontalRule,

        /// <summary>
        /// CaseHealthControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        CaseHealthControl = CaseHealth,

        /// <summary>
        /// ProcessViewerControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        ProcessViewerControl = ProcessViewer,

        /// <summary>
        /// CustomCustomControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        CustomCustomControl = Custom,

        /// <summary>
        /// HyperLink (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        HyperLink = Hyperlink,

        /// <summary>
        /// Gridview (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Gridview = GridView,

        /// <summary>
        /// EmbedWebPage (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        EmbedWebPage = EmbeddedPage,

        /// <summary>
        /// Attachment (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Attachment = 292,

        /// <summary>
        /// InvalidFormControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        InvalidFormControl = 293,

        /// <summary>
        /// WorkspaceSummaryControl (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        WorkspaceSummaryControl = 294,
    }
}
