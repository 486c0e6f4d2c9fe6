using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// This class contains constants used to define Forms.
    /// </summary>
    public static class FormConstants
    {
        /// <summary>
        /// Form file extension.
        /// </summary>
        public const string DotForm = ".form";

        /// <summary>
        /// Debug form file extension.
        /// </summary>
        public const string DotDebugForm = ".debugform";

        /// <summary>
        /// Test form of the .form file.
        /// </summary>
        public const string DotTestForm = ".testform";

        /// <summary>
        /// Form java script file.
        /// </summary>
        public const string DotFormJS = ".formjs";

        /// <summary>
        /// Upload extension.
        /// </summary>
        public const string DotUpload = ".upload";

        /// <summary>
        /// Document extension.
        /// </summary>
        public const string DotDocument = ".document";

        /// <summary>
        /// Process document extension.
        /// </summary>
        public const string DotProcessDocument = ".processdocument";

        /// <summary>
        /// Web document extension.
        /// </summary>
        public const string DotWebDocument = ".ataladoc";

        /// <summary>
        /// Html format.
        /// </summary>
        public const string DotHtml = ".html";

        /// <summary>
        /// Htm format.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Htm", Justification = "valid data")]
        public const string DotHtm = ".htm";

        /// <summary>
        /// Java Script format.
        /// </summary>
        public const string DotJS = ".js";

        /// <summary>
        /// Minified .js format.
        /// </summary>
        public const string DotMinJS = ".min.js";

        /// <summary>
        /// Extension for a form's stylesheet file.
        /// </summary>
        public const string DotFormCss = ".formcss";

        /// <summary>
        /// Held as a string so it can be inserted into text without conversion.
        /// </summary>
        public const string DaysInAWeek = "7";

        /// <summary>
        /// Cascading style sheet format.
        /// </summary>
        public const string DotCss = ".css";

        /// <summary>
        /// Main .js format.
        /// </summary>
        public const string DotMainJS = ".main.js";

        /// <summary>
        /// Main minified .js format.
        /// </summary>
        public const string DotMainMinJS = ".main.min.js";

        /// <summary>
        /// Main suffix.
        /// </summary>
        public const string DotMain = ".main";

        /// <summary>
        /// Bitmap image file.
        /// </summary>
        public const string DotBmp = ".bmp";

        /// <summary>
        /// JPG image file.
        /// </summary>
        public const string DotJpg = ".jpg";

        /// <summary>
        /// GIF image file.
        /// </summary>
        public const string DotGif = ".gif";

        /// <summary>
        /// JPEG image file.
        /// </summary>
        public const string DotJpeg = ".jPeg";

        /// <summary>
        /// PNG image file.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Png", Justification = "porting as it is")]
        public const string DotPng = ".png";

        /// <summary>
        /// TIFF image file.
        /// </summary>
        public const string DotTiff = ".tiff";

        /// <summary>
        /// TIF image file.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Tif", Justification = "This is Required")]
        public const string DotTif = ".tif";

        /// <summary>
        /// SVG image file.
        /// </summary>
        public const string DotScalableVectorGraphics = ".svg";

        /// <summary>
        /// Icon image file.
        /// </summary>
        public const string DotIco = ".ico";

        /// <summary>
        /// Mobile variant suffix.
        /// </summary>
        public const string Mobile = "_mobile";

        /// <summary>
        /// Touch mobile variant suffix.
        /// </summary>
        public const string TouchMobile = "_touchmobile";

        /// <summary>
        /// Tablet variant suffix.
        /// </summary>
        public const string Tablet = "_tablet";

        /// <summary>
        /// Touch tablet variant suffix.
        /// </summary>
        public const string TouchTablet = "_touchtablet";

        ///<summary>
        /// Test form suffix.
        /// </summary>
        public const string TestForm = "_testform";

        ///<summary>
        /// Ad resource name.
        /// </summary>
        public const string AdResource = "adResource";

        /// <summary>
        /// Deployed forms folder.
        /// </summary>
        public const string DeployedFormsFolder = "Deployed";

        /// <summary>
        /// Process documents folder.
        /// </summary>
        public const string ProcessDocumentsFolder = "Process Documents";

        /// <summary>
        /// The folder that retains the Generated Documents.
        /// </summary>
        public const string GeneratedDocumentsFolder = "Generated Documents";

        /// <summary>
        /// Custom forms folder.
        /// </summary>
        public const string CustomFormsFolder = "Custom";

        /// <summary>
        /// Forms folder.
        /// </summary>
        public const string Forms = "Forms";

        /// <summary>
        /// Navigation menus folder.
        /// </summary>
        public const string NavigationMenus = "NavigationMenus";

        /// <summary>
        /// Style sheets folder.
        /// </summary>
        public const string StyleSheetsFolder = "StyleSheets";

        /// <summary>
        /// Forms localization folder.
        /// </summary>
        public const string FormsLocalizationFolder = "Loc";

        /// <summary>
        /// Forms variants folder.
        /// </summary>
        public const string FormsVariantsFolder = "_Variants_";

        /// <summary>
        /// Forms images folder.
        /// </summary>
        public const string FormsImagesFolder = "images";

        /// <summary>
        /// Deployed images folder.
        /// </summary>
        public const string DeployedImagesFolder = "DeployedImages";

        /// <summary>
        /// Icon and text display style.
        /// </summary>
        public const string IconAndText = "Icon And Text";

        /// <summary>
        /// Field.
        /// </summary>
        public const string Field = "Field";

        /// <summary>
        /// .Net method type.
        /// </summary>
        public const string NetMethodType = ".Net Method";

        /// <summary>
        /// Database query type.
        /// </summary>
        public const string DBQueryType = "DB Query";

        /// <summary>
        /// Redirect type.
        /// </summary>
        public const string RedirectType = "Redirect";

        /// <summary>
        /// Display rule type.
        /// </summary>
        public const string DisplayRuleType = "Display Rule";
        /// <summary>
        /// Same page type.
        /// </summary>
        public const string SamePageType = "Same Page";

        /// <summary>
        /// Default site id.
        /// </summary>
        public const string DefaultSiteId = "297E0ACE1B054D8D91DA5E0B8557EF6B";

        /// <summary>
        /// Base form type id.
        /// </summary>
        public const string BaseFormType = "B3833CA65F43486584617FBF9EBC33D4";

        public const string UrlRegularExpression = @"(http|https)://[A-Za-z0-9.\-]+(:\d{2,5})?/forms/([\w\s]+/)?[\w\s]+.form";

        /// <summary>
        /// Pattern of characters to replace in a form title.
        /// </summary>
        public const string FormTitleSpecialCharsReplaceRegularExpression = @"[^0-9A-Za-z _-]";

        /// <summary>
        /// Namespace of the deployed assembly.
        /// </summary>
        public const string DeployedAssemblyNamespace = "Galtarix";

        /// <summary>
        /// Class name in the deployed assembly.
        /// </summary>
        public const string DeployedAssemblyClassName = "EventsExecutor";

        /// <summary>
        /// Template for the deployed assembly name.
        /// </summary>
        public const string DeployedAssemblyNameTemplate = "{0}_{1}_{2}_{3}{4}Assembly{5}.dll";

        /// <summary>
        /// Debug prefix.
        /// </summary>
        public const string DebugPlaceholder = "debug_";

        /// <summary>
        /// Workspace name.
        /// </summary>
        public const string TaldeRoWorkspace = "TaldeRoWorkspace";

        /// <summary>
        /// Forms category id.
        /// </summary>
        public const string TaldeRoFormsCategoryId = "E2A1706B60424707B39A1BDDDC8DB69C";

        /// <summary>
        /// Default theme id.
        /// </summary>
        public const string DefaultThemeId = "0178FEA2525C4F3D8AC51E3C273D865D";

        /// <summary>
        /// Default theme name.
        /// </summary>
        public const string DefaultThemeName = "TaldeRo Workspace";

        /// <summary>
        /// Form name key.
        /// </summary>
        public const string FormName = "FormName";

        /// <summary>
        /// Form version key.
        /// </summary>
        public const string FormVersion = "formversion";

        /// <summary>
        /// Version key.
        /// </summary>
        public const string Version = "version";

        /// <summary>
        /// Business rule type.
        /// </summary>
        public const string BusinessRuleType = "Business Rule";

        /// <summary>
        /// Default fore colour.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public const string DefaultForeColour = "#004080";

        /// <summary>
        /// Default back colour.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public const string DefaultBackColour = "#000000";

        /// <summary>
        /// Default form background color.
        /// </summary>
        public const string DefaultFormBackgroundColor = "#FFFFFFFF";

        /// <summary>
        /// Transparent background color.
        /// </summary>
        public const string TransparentBackgroundColor = "Transparent";

        /// <summary>
        /// Default cell background color.
        /// </summary>
        public const string DefaultCellBackgroundColor = "Transparent";

        /// <summary>
        /// Default cell border color.
        /// </summary>
        public const string DefaultCellBorderColor = "#FF99bce8";

        /// <summary>
        /// Default row height.
        /// </summary>
        public const int DefaultRowHeight = 25;

        /// <summary>
        /// Minimum row height.
        /// </summary>
        public const int MinimumRowHeight = 20;

        /// <summary>
        /// Form title suffix.
        /// </summary>
        public const string FormTitleSuffix = " Title";

        /// <summary>
        /// MFP scan form title suffix.
        /// </summary>
        public const string MFPScanCNJFormTitleSuffix = "_MFPScan";

        /// <summary>
        /// Default MFP form name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "This term is valid here")]
        public const string MFPDefaultFormName = "New form";

        /// <summary>
        /// Defines the default width of the tablet display's form.
        /// </summary>
        public const int DefaultTabletFormWidth = 1024;

        /// <summary>
        /// Default form width.
        /// </summary>
        public const int DefaultFormWidth = 1300;

        /// <summary>
        /// Define the default width of the form in the mobile view.
        /// </summary>
        public const double DefaultMobileFormWidth = 360;

        /// <summary>
        /// Default tablet form height.
        /// </summary>
        public const int DefaultTabletFormHeight = 545;

        /// <summary>
        /// Default form design width.
        /// </summary>
        public const int DefaultFormDesignWidth = 1024;

        /// <summary>
        /// Default form height.
        /// </summary>
        public const int DefaultFormHeight = 528;

        /// <summary>
        /// Default form design height.
        /// </summary>

        public const int DefaultFormDesignHeight = 600;

        /// <summary>
        /// Returns the default width of the associated label.
        /// </summary>
        public const int DefaultAssociatedLabelWidth = 150;

        ///<summary>
        /// Default width of the generative AI chat control.
        /// </summary>
        public const int DefaultGenerativeAIChatWidth = 400;

        ///<summary>
        /// Default height of the generative AI chat control.
        /// </summary>
        public const int DefaultGenerativeAIChatHeight = 500;

        /// <summary>
        /// Default minimum width.
        /// </summary>
        public const int DefaultMinWidth = 0;

        /// <summary>
        /// Default word cloud width.
        /// </summary>
        public const int DefaultWordCloudWidth = 400;

        /// <summary>
        /// Default word cloud height.
        /// </summary>
        public const int DefaultWordCloudHeight = 500;

        /// <summary>
        /// Default generative AI chat control name.
        /// </summary>
        public const string DefaultGenerativeAIChatControlName = "ChatControl";

        /// <summary>
        /// Default document viewer control name.
        /// </summary>
        public const string DefaultDocumentViewerControlName = "WebCapture";

        /// <summary>
        /// Base English language code.
        /// </summary>
        public const string BaseEnglishLanguage = "en";

        /// <summary>
        /// Default navigation toolbar height.
        /// </summary>
        public const int DefaultNavigationToolBarHeight = 50;

        /// <summary>
        /// Default navigation toolbar background color.
        /// </summary>
        public const string DefaultNavigationToolBarBackgroundColor = "#FF99bce8";

        /// <summary>
        /// Default font size.
        /// </summary>
        public const int DefaultFontSize = 11;

        /// <summary>
        /// Displays a default percentage width for controls.
        /// </summary>
        public const int DefaultPercentageWidth = 100;

        /// <summary>
        /// Each match is one rule from the start of its selector up to and including its first
        /// closing brace. For example, ".a{color:red}.b{x:y}" yields ".a{color:red}" and ".b{x:y}".
        /// </summary>
        public const string CssClassNamePattern = @"([^{]*{[^}]*})";

        /// <summary>
        /// Open brace.
        /// </summary>
        public const string OpenBrace = @"{";

        /// <summary>
        /// Base language name.
        /// </summary>
        public const string BaseLanguage = "base";

        /// <summary>
        /// Period.
        /// </summary>
        public const string Period = ".";

        /// <summary>
        /// Underscore.
        /// </summary>
        public const string Underscore = "_";

        /// <summary>
        /// Shows the question mark sign.
        /// </summary>
        public const char QuestionMark = '?';

        /// <summary>
        /// Query string question mark.
        /// </summary>
        public const string QueryStringQuestionMark = "?";

        /// <summary>
        /// Query string equals sign.
        /// </summary>
        public const string QueryStringEquals = "=";

        /// <summary>
        /// Query string ampersand.
        /// </summary>
        public const string QueryStringAmpersand = "&";

        /// <summary>
        /// The resource file format.
        /// </summary>
        public const string ResourceFileExtension = ".resx";

        /// <summary>
        /// Complete and next action name.
        /// </summary>
        public const string CompleteAndNextActivityName = "completeAndNextAction";

        /// <summary>
        /// Document viewer annotations name.
        /// </summary>
        public const string AnnotationsEndName = "__DocumentViewerAnnotation__";

        /// <summary>
        /// Document viewer annotation stream key.
        /// </summary>
        public const string DocumentViewerAnnotationStream = "DocumentViewerAnnotationStream";

        /// <summary>
        /// Document viewer document id key.
        /// </summary>
        public const string DocumentViewerDocumentId = "DocumentViewerDocumentId";

        /// <summary>
        /// Document viewer batch id key.
        /// </summary>
        public const string DocumentViewerBatchId = "DocumentViewerBatchId";

        /// <summary>
        /// Document viewer file mime type key.
        /// </summary>
        public const string DocumentViewerFileMimeType = "DocumentViewerFileMimeType";

        /// <summary>
        /// Upload success response template.
        /// </summary>
        public const string WebRequestSuccessMessage = "{{\"msg\":\"File Uploaded Successfully.\",\"success\":\"true\",\"DocId\":\"{0}\",\"folderid\":\"{1}\"}}";

        /// <summary>
        /// Document viewer scan upload path key.
        /// </summary>
        public const string DocumentViewerScanUploadPath = "atala_uploadpath";

        /// <summary>
        /// Represents the TIFF image format.
        /// </summary>
        public const string TiffFormat = ".tiff";

        /// <summary>
        /// PDF format.
        /// </summary>
        public const string PdfFormat = "pdf";

        /// <summary>
        /// TIFF format.
        /// </summary>
        public const string Tiff = "tiff";

        /// <summary>
        /// Cancel activity event method name.
        /// </summary>
        public const string CancelActivityEventMethodName = "CancelActivity";

        /// <summary>
        /// Cancel activity event name.
        /// </summary>
        public const string CancelActivityEventName = "cancelactivity";

        /// <summary>
        /// Terminate job event name.
        /// </summary>
        public const string TerminateJobEventName = "TerminateJob";

        /// <summary>
        /// Cancel button name.
        /// </summary>
        public const string CancelButtonName = "buttonCancel";

        /// <summary>
        /// Digital assistant button name.
        /// </summary>
        public const string DigitalAssistantButtonName = "buttonRequestAutomationRule";

        /// <summary>
        /// Custom action button name.
        /// </summary>
        public const string CustomActionButtonName = "moreOptionsButton";

        /// <summary>
        /// Activity form action bar color.
        /// </summary>
        public const string ActivityFormActionBarColor = "#FF1C64B4";

        /// <summary>
        /// Automation request form id.
        /// </summary>
        public const string AutomationRequestFormId = "9DB3D0CCAA4A418FA3DB77272EAB74F6";

        /// <summary>
        /// The formname is known as AutomationRequestForm.
        /// </summary>
        public const string AutomationRequestFormName = "AutomationRequest";

        /// <summary>
        /// Completes the next button name
        /// </summary>
        public const string CompleteAndNextButtonName = "buttonCompleteNext";

        /// <summary>
        /// Complete button name.
        /// </summary>
        public const string CompleteButtonName = "buttonComplete";

        /// <summary>
        /// ExtJS plugins path.
        /// </summary>
        public const string ExtJSPluginsPath = @"Plugins\Extjs";

        /// <summary>
        /// Atalasoft UI library names.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Atalasoft", Justification = "The spelling is correct")]
        public const string AtalasoftUILibrariesNames = @"Atalasoft.DotTwain Atalasoft.dotImage.WinControls Atalasoft.dotImage.WebControls Atalasoft.dotImage.Office Atalasoft.dotImage.PdfReader";

        /// <summary>
        /// Atalasoft basic library names.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Atalasoft", Justification = "The spelling is correct")]
        public const string AtalasoftBasicLibrariesNames = @"Atalasoft.dotImage Atalasoft.dotImage.Lib Atalasoft.Shared";

        /// <summary>
        /// Close brace.
        /// </summary>
        public const string CloseBrace = @"}";

        /// <summary>
        /// an asterisk
        /// </summary>
        public const string Asterisk = @"*";

        /// <summary>
        /// Field name key.
        /// </summary>
        public const string FieldName = "FieldName";

        /// <summary>
        /// Field id key.
        /// </summary>
        public const string FieldId = "FieldId";

        /// <summary>
        /// Post batch edit updates action name.
        /// </summary>
        public const string GetPostBatchEditUpdatesActionName = "GetPostBatchEditUpdatesAction";

        /// <summary>
        /// Post validation updates action name.
        /// </summary>
        public const string GetPostValidationUpdatesActionName = "GetPostValidationUpdatesAction";

        /// <summary>
        /// Updated document action name.
        /// </summary>
        public const string GetUpdatedDocumentActionName = "GetUpdatedDocumentAction";

        /// <summary>
        /// Device scan form suffix.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:DORDALIXScanFormExtension", MessageId = "DORDALIX", Justification = "The spelling is correct")]
        public const string DORDALIXScanFormExtension = "_DeviceScan";

        /// <summary>
        /// Operator value key.
        /// </summary>
        public const string OperatorValue = "OperatorValue";

        /// <summary>
        /// Redirect cancel event name.
        /// </summary>
        public const string RedirectCancelEventName = "redirCancel";

        /// <summary>
        /// Redirect to origin event name.
        /// </summary>
        public const string RedirectToOriginEventName = "RedirectToOrigin";

        /// <summary>
        /// Scan button name.
        /// </summary>
        public const string ScanButtonName = "buttonScan";

        /// <summary>
        /// Scan settings button name.
        /// </summary>
        public const string ScanSettingsButtonName = "buttonScanSettings";

        /// <summary>
        /// Tenants cache manager name.
        /// </summary>
        public const string TenantsCacheManager = "TenantsCacheManager";

        /// <summary>
        /// Master tenants cache manager name.
        /// </summary>
        public const string MasterTenantsCacheManager = "MasterTenantsCacheManager";

        /// <summary>
        /// Underscore symbol.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "This is the appropriate name")]
        public const string UnderScoreSymbol = "_";

        /// <summary>
        /// Embedded process count key.
        /// </summary>
        public const string EmbeddedProcessCount = "EmbeddedProcessCount";

        /// <summary>
        /// Node id label.
        /// </summary>
        public const string NodeId = "Node Id";

        /// <summary>
        /// Undefined value.
        /// </summary>
        public const string Undefined = "undefined";

        /// <summary>
        /// Group resource icon path.
        /// </summary>
        public const string GroupResourceIcon = @"/Images/Group-Icon.gif";

        /// <summary>
        /// SQL LIKE operator.
        /// </summary>
        public const string Like = "LIKE";

        /// <summary>
        /// SQL NOT LIKE operator.
        /// </summary>
        public const string NotLike = "NOT LIKE";

        /// <summary>
        /// Default touch label width.
        /// </summary>
        public const int DefaultTouchLabelWidth = 150;

        /// <summary>
        /// Scan activity form suffix.
        /// </summary>
        public const string ScanActivityFormExtension = "_Scan";

        /// <summary>
        /// Provider log-on succeeded variable name.
        /// </summary>
        public const string ProviderLogOnSucceededVarName = @"ProviderLogOnSucceeded";

        /// <summary>
        /// Atalasoft license.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Atalasoft", Justification = "The spelling is correct")]
        public const string AtalasoftLicense = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<License>\r\n  <Assembly>Atalasoft.dotImage</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Barcoding.Reading</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Barcoding.Writing</Assembly>\r\n  <Assembly>Atalasoft.PdfDoc</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Dicom</Assembly>\r\n  <Assembly>Atalasoft.DotTwain</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Pdfium</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Dwg</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Jbig2</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Jpeg2000</Assembly>\r\n  <Assembly>Atalasoft.WingScan</Assembly>\r\n  <Assembly>Atalasoft.dotImage.Office</Assembly>\r\n  <Version>11.5</Version>\r\n  <Name>PKL_Agility_v11.5_2024-11-22</Name>\r\n  <ServerCPUs>2048</ServerCPUs>\r\n  <ServerIP>*</ServerIP>\r\n  <PublicKey>0240048000940006200024005253413104001010933570ecf091fde682fa4a98edd67d11ac74dacad3d76e4d3f72adbd3a37e11c80c459c644646dfe4a59b8f8adce0c2f76237f2d6cc5a1557affeee98bfc2fed78d363265e6bb047bdf1c6f5c7aba01764ba013849321e3d46538073542b4dfd492a6ac6ec4ae07decf9af51904552e06f9babd0e21c4a3da18a772e9db3</PublicKey>\r\n  <Flag name=\"VRS\" />\r\n  <Flag name=\"AdvancedDocClean\" />\r\n  <Flag name=\"Professional\" />\r\n  <Flag name=\"All1Dand2D\" />\r\n  <Flag name=\"Document\" />\r\n  <Flag name=\"v2Signature\" />\r\n  <Signature>LICENSE_SIGNATURE_PLACEHOLDER</Signature>\r\n</License>";

        /// <summary>
        /// Maximum length of a variable id.
        /// </summary>
        public const int VariableIdMaxLength = 30;

        /// <summary>
        /// Maximum form name length in a deployed form file name.
        /// </summary>
        public const int MaxFormNameLengthInDeployedFormFileName = 20;

        /// <summary>
        /// The control name of the Scan CNJ.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "needed")]
        public const string ScanCNJControlName = "ScanControl";

        /// <summary>
        /// Scan activity control name.
        /// </summary>
        public const string ScanActivityControlName = "ScanActivityControl";

        /// <summary>
        /// Verification control name.
        /// </summary>
        public const string VerificationControlName = "VerificationControl";

        /// <summary>
        /// Validation control name.
        /// </summary>
        public const string ValidationControlName = "ValidationControl";

        /// <summary>
        /// Document review control name.
        /// </summary>
        public const string DocumentReviewControlName = "DocumentReviewControl";

        /// <summary>
        /// Thumbnail viewer control layout.
        /// </summary>
        public const string ThumbnailViewerControlLayout = "Horizantal";

        /// <summary>
        /// Text box input type.
        /// </summary>
        public const string TextBox = "textbox";

        /// <summary>
        /// Text area input type.
        /// </summary>
        public const string TextArea = "textarea";

        /// <summary>
        /// Email input type.
        /// </summary>
        public const string Email = "email";

        /// <summary>
        /// Password input type.
        /// </summary>
        public const string Password = "password";

        /// <summary>
        /// Number input type.
        /// </summary>
        public const string Number = "number";

        /// <summary>
        /// Check box input type.
        /// </summary>
        public const string CheckBox = "checkbox";

        /// <summary>
        /// Radio button list input type.
        /// </summary>
        public const string RadioButtonList = "radiobuttonlist";

        /// <summary>
        /// Date input type.
        /// </summary>
        public const string Date = "date";

        /// <summary>
        /// Session id global variable name.
        /// </summary>
        public const string GlobalVariableSessionIdName = "SESSION_ID";

        /// <summary>
        /// Default multiline text box height.
        /// </summary>
        public const short DefaultMultilineTextboxHeight = 66;

        /// <summary>
        /// Non-secure session id length.
        /// </summary>
        public const short NonSecureSessionIdLength = 32;

        /// <summary>
        /// System text.
        /// </summary>
        public const string SystemText = "System";

        /// <summary>
        /// Nullable type name format.
        /// </summary>
        public const string SystemNullableFormat = "System.Nullable`1[{0}]";

        /// <summary>
        /// Download extension.
        /// </summary>
        public const string DotDownload = @".download";

        /// <summary>
        /// Form templates folder.
        /// </summary>
        public const string FormTemplates = "Form Templates";

        /// <summary>
        /// Classic theme custom overrides file name.
        /// </summary>
        public const string ClassicThemeCustomOverridesFileName = "classic-theme-overrides.css";

        /// <summary>
        /// Aria theme custom overrides file name.
        /// </summary>
        public const string AriaThemeCustomOverridesFileName = "aria-theme-overrides.css";

        /// <summary>
        /// Workspace theme custom overrides file name.
        /// </summary>
        public const string TaldeRoWorkspaceThemeCustomOverridesFileName = "talderoworkspace-theme-overrides.css";

        /// <summary>
        /// Program files environment variable.
        /// </summary>
        public const string ProgramFilesEnvironmentVariable = "%ProgramFiles%";

        /// <summary>
        /// Program files (x86) environment variable.
        /// </summary>
        public const string ProgramFilesX86EnvironmentVariable = "%ProgramFiles(x86)%";

        /// <summary>
        /// System root environment variable.
        /// </summary>
        public const string SystemRootEnvironmentVariable = "%SystemRoot%";

        /// <summary>
        /// HTTPS URL scheme name.
        /// </summary>
        public const string HttpsUrlSchemeName = "https";

        /// <summary>
        /// Maximum form name length.
        /// </summary>
        public const short MaxFormNameLength = 90;

        /// <summary>
        /// Product version query string.
        /// </summary>
        public const string ProductVersion = "?productVersion=@PRODUCTVERSION@";

        /// <summary>
        /// Product version query string without question mark.
        /// </summary>
        public const string ProductVersionWithoutMark = "productVersion=@PRODUCTVERSION@";

        /// <summary>
        /// Comma separator.
        /// </summary>
        public const string Comma = @",";

        /// <summary>
        /// Custom group flag.
        /// </summary>
        public const int IsCustomGroup = 0x1;

        /// <summary>
        /// Data object form operation key.
        /// </summary>
        public const string DataObjectFormOperation = @"operation";

        /// <summary>
        /// Data object form variable key.
        /// </summary>
        public const string DataObjectFormVariable = @"dataObjectVariable";
        /// <summary>
        /// Starts with an ampersand, so it must be appended to a URL that already has a query
        /// string.
        /// </summary>
        public const string LoadFromStore = "&LoadFromStore=false";

        /// <summary>
        /// Noto Sans font name.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Noto", Justification = "Required")]
        public const string NotoSansFontName = @"Noto Sans";

        /// <summary>
        /// Red Hat Display font name.
        /// </summary>
        public const string RedHatDisplayFontName = @"Red Hat Display";

        /// <summary>
        /// Workspace header font color.
        /// </summary>
        public const string WorkspaceHeaderFontColor = "#FF002854";

        /// <summary>
        /// Workspace header separator line color.
        /// </summary>
        public const string WorkspaceHeaderSeparatorLineColor = "#FFFFC600FF";

        /// <summary>
        /// Create a default font color.
        /// </summary>
        public const string DefaultFontColor = "#FF32323C";

        /// <summary>
        /// Product logo file name.
        /// </summary>
        public const string GaltarixIconName = "Tungsten_TaldeRo_Registered_Trademark.svg";

        /// <summary>
        /// Workspace icon file name.
        /// </summary>
        public const string TAWorkspaceIconName = "TaldeRoWorkspace_icon.png";

        /// <summary>
        /// A workspace header creates a background color.
        /// </summary>
        public const string WorkspaceHeaderBackgroundColor = "#FFF4F4F8";

        /// <summary>
        /// Minimum width of the insights panel.
        /// </summary>
        public const int DefaultCopilotInsightsMinWidth = 450;

        /// <summary>
        /// Width of the insights panel as a percentage.
        /// </summary>
        public const int DefaultCopilotInsightsPercentageWidth = 30;

        /// <summary>
        /// Default height of the insights panel.
        /// </summary>
        public const int DefaultCopilotInsightsHeight = 450;

        /// <summary>
        /// Largest font size used by the word cloud.
        /// </summary>
        public const int DefaultWordcloudMaxFontSize = 72;

        /// <summary>
        /// Smallest font size used by the word cloud; it equals DefaultFontSize.
        /// </summary>
        public const int DefaultWordcloudMinFontSize = 11;

        /// <summary>
        /// Marker text "CNJ".
        /// </summary>
        public const string CNJ = @"CNJ";

        ///<summary>
        /// Default position of the fuzzy search dialog.
        /// </summary>
        public const int DefaultFuzzySearchDialogPosition = 50;

        /// <summary>
        /// Returns the forms root folder path.
        /// </summary>
        public static string FormsRootFolderFullPath
        {
            // Builds the path from the site base name and the forms root folder, each segment led
            // by a slash.
            get
            {
                var folderFullPath = string.Empty;
                if (!string.IsNullOrEmpty(DalsaTix.Common.Configuration.ApplicationSettings.WebsiteBaseName))
                {
                    // For example, a base name of "site" and a root of "forms" gives
                    // "/site/forms/".
                    folderFullPath = $"{folderFullPath}/{DalsaTix.Common.Configuration.ApplicationSettings.WebsiteBaseName}";
                }

                // With only a root of "forms", the result is "/forms/".
                if (!string.IsNullOrEmpty(DalsaTix.Common.Configuration.ApplicationSettings.FormsRootFolder))
                {
                    folderFullPath = $"{folderFullPath}/{DalsaTix.Common.Configuration.ApplicationSettings.FormsRootFolder}/";
                }
                else if (!string.IsNullOrEmpty(DalsaTix.Common.Configuration.ApplicationSettings.WebsiteBaseName))
                {
                    // With only a base name, a trailing slash is still added, giving "/site/".
                    folderFullPath = $"{folderFullPath}/";
                }

                // With neither setting, the result is an empty string.
                return folderFullPath;
            }
        }

        /// <summary>
        /// Gets the folder two levels above the executing assembly.
        /// </summary>
        public static string GetCustomJSFilesLocation
        {
            get
            {
                var location = new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath;
                var index = location.LastIndexOfAny(new[] { '\\', '/' });
                // The path needs at least two separators (\ or /). With fewer, LastIndexOfAny
                // returns -1 and Substring throws.
                return location.Substring(0, location.Substring(0, index).LastIndexOfAny(new[] { '\\', '/' }));
            }
        }

        /// <summary>
        /// Gets the deployed folder location.
        /// </summary>
        public static string DeployLocation
        {
            get
            {
                // The ".." is not resolved here. For example, the result is
                // "C:\app\bin\..\Deployed\", and it always ends with a backslash.
                var deployLocation = System.IO.Path.GetDirectoryName(new System.Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase).LocalPath) + @"\..\Deployed\";
                return deployLocation;
            }
        }

        /// <summary>
        /// Removes illegal characters from a name.
        /// </summary>
        /// <param name="name">the original name.</param>
        /// <param name="replaceWhiteSpace">The replacewhitespace value.</param>
        /// <returns>Outputs a string of valid characters.</returns>
        public static string RemoveIllegalCharacters(string name, bool replaceWhiteSpace)
        {
            // The name must be non-empty.
            Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

            if (replaceWhiteSpace)
            {
                // Spaces are removed before the character replacement, so they disappear rather
                // than turning into underscores. For example, "My Form-1" becomes "MyForm_1".
                name = name.Replace(" ", string.Empty);
            }

            // The same flag also gates the replacement, so with false the name is returned
            // unchanged.
            return ReplaceSpecialCharsForJS(name, replaceWhiteSpace);
        }

        /// <summary>
        /// Replaces non-alphanumeric characters with underscores.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="replaceWhiteSpace">True replacewhitespace.</param>
        /// <returns>The replaced string.</returns>
        public static string ReplaceSpecialCharsForJS(string value, bool replaceWhiteSpace)
        {
            // Each replacement swaps one character for one, so the length never changes and the
            // index stays valid.
            System.Text.StringBuilder stringbuilder = new System.Text.StringBuilder(value);

            for (int i = 0; i < stringbuilder.Length; i++)
            {
                char c = stringbuilder[i];
                // char.IsLetterOrDigit accepts Unicode letters, so "é" is kept. Nothing is
                // replaced when replaceWhiteSpace is false.
                if (replaceWhiteSpace && !char.IsLetterOrDigit(c))
                {
                    stringbuilder.Replace(c, '_', i, 1);
                }
            }

            return stringbuilder.ToString();
        }

        /// <summary>
        /// Replaces special characters in a title with underscores.
        /// </summary>
        /// <param name="title">The title string.</param>
        /// <returns>Return the string after removing the special character.</returns>
        public static string RemoveIllegalCharactersFromTitle(string title)
        {
            // Only these five characters are replaced; spaces and other symbols are kept. For
            // example, "a.b,c" becomes "a_b_c".
            char[] chars = new char[] { '€', '^', '-', '.', ',' };
            foreach (char c in chars)
            {
                // A null title throws a NullReferenceException here.
                title = title.Replace(c, '_');
            }

            return title;
        }
    }
}
