using System;
using System.Linq;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// CAB Form constants
    /// </summary>
    public static class FormConstants
    {
        /// <summary>
        /// Form extension name.
        /// </summary>
        public const string Form = "form";

        /// <summary>
        /// CNJ
        /// </summary>
        public const string FormCnjName = "cnj";

       /// <summary>
        /// .form
        /// </summary>
        public const string DotForm = ".form";

        /// <summary>
        /// Inline form type constant.
        /// </summary>
        public const string Inline = "inline";

        /// <summary>
        /// Session form variable type constant.
        /// </summary>
        public const string Session = "session";

        /// <summary>
        /// Profile identity form varibale type constant.
        /// </summary>
        public const string ProfileIdentity = "profileIdentity";

        /// <summary>
        /// Job identity form variable type constant.
        /// </summary>
        public const string JobIdentity = "jobIdentity";

        /// <summary>
        /// The scan profile id.
        /// </summary>
        public const string ScanProfileId = "ScanProfileId";
        /// <summary>
        /// Pop-up resolution.
        /// </summary>
        public const string PopupResolution = "&PopupResolution";
        /// <summary>
        /// Pop-up Color.
        /// </summary>
        public const string PopupColor = "&PopupColor";
        /// <summary>
        /// Pop-up side.
        /// </summary>
        public const string PopupSide = "&PopupSide";
        /// <summary>
        /// Pop-up size.
        /// </summary>
        public const string PopupSize = "&PopupSize";
        /// <summary>
        /// The touch drop down list.
        /// </summary>
        public const string TouchDropDownList = "TouchDropDownList";
        /// <summary>
        /// The touch drop down.
        /// </summary>
        public const string TouchDropDown = "TouchDropDown";
        /// <summary>
        /// The pop-up resolution drop down.
        /// </summary>
        public const string DropDownPopupResolution = "drpPopupResolution";
        /// <summary>
        /// The pop-up color mode drop down.
        /// </summary>
        public const string DropDownPopupColorMode = "drpPopupColorMode";
        /// <summary>
        /// The pop-up side mode drop down.
        /// </summary>
        public const string DropDownPopupSideMode = "drpPopupSideMode";
        /// <summary>
        /// The pop-up size mode drop down.
        /// </summary>
        public const string DropDownPopupSizeMode = "drpPopupSizeMode";
        /// <summary>
        /// Name of the scan settings form.
        /// </summary>
        public const string ScanSettingsPopupForm = "ScanSettingsPopupForm";
        /// <summary>
        /// The scan setting popup form identifier.
        /// </summary>
        public const string ScanSettingsPopupFormId = "F8077F8309A844D99FB9B72028CEF356";

        /// <summary>
        /// Return Parameter
        /// </summary>
        public const string ReturnParameter = "Return Parameter";

        /// <summary>
        /// Id member name.
        /// </summary>
        public const string Id = "Id";

        /// <summary>
        /// Name
        /// </summary>
        public const string Name = "Name";
        /// <summary>
        /// Button name
        /// </summary>
        public const string ButtonOk = "btnOk";

        /// <summary>
        /// customsession
        /// </summary>
        public const string CustomSession = "customsession";

        /// <summary>
        /// inline script
        /// </summary>
        public const string InlineScript = "inlinescript";

        /// <summary>
        /// Empty class qualifier
        /// </summary>
        public const string Class = "";
        
        /// <summary>
        /// "in" parameter
        /// </summary>
        public const string InParam = "in";

        /// <summary>
        /// "ret" parameter
        /// </summary>
        public const string ReturnParam = "ret";
        
        /// <summary>
        /// "ref" parameter
        /// </summary>
        public const string RefParam = "ref";

        /// <summary>
        /// "out" parameter
        /// </summary>
        public const string OutParam = "out";

        /// <summary>
        /// rule variable
        /// </summary>
        public const string RuleVariable = "RuleVariable";

        /// <summary>
        /// form variable
        /// </summary>
        public const string FormVariable = "formvariable";

        /// <summary>
        /// Empty type qualifier
        /// </summary>
        public const string NotSpecified = "";

        /// <summary>
        /// Short data type
        /// </summary>
        public const string TypeShort = "Short";

        /// <summary>
        /// Double data type
        /// </summary>
        public const string TypeDouble="Double";

        /// <summary>
        /// Int16 type
        /// </summary>
        public const string TypeInt16 = "Int16";

        /// <summary>
        /// Integer data type
        /// </summary>
        public const string TypeInt32 = "Int32";

        /// <summary>
        /// Int64 type
        /// </summary>
        public const string TypeInt64 = "Int64";

        /// <summary>
        /// Boolean data type
        /// </summary>
        public const string TypeBool = "bool";

        /// <summary>
        /// Boolean data type
        /// </summary>
        public const string TypeBoolean = "Boolean";

        /// <summary>
        /// String data type
        /// </summary>
        public const string TypeString = "String";

        /// <summary>
        /// Xml type
        /// </summary>
        public const string TypeXml = "xml";

        /// <summary>
        /// DateTime data type
        /// </summary>
        public const string TypeDateTime = "DateTime";

        /// <summary>
        /// Object data type
        /// </summary>
        public const string TypeObject = "Object";

        /// <summary>
        /// Object data type
        /// </summary>
        public const string TypeSystemObject = "System.Object";

        /// <summary>
        /// Single data type
        /// </summary>
        public const string TypeSingle = "Single";

        /// <summary>
        /// Decimal data type
        /// </summary>
        public const string TypeDecimal = "Decimal";

        /// <summary>
        /// Currency data type
        /// </summary>
        public const string TypeCurrency = "Currency";

        /// <summary>
        /// Numeric
        /// </summary>
        public const string TypeNumeric = "Numeric";

        /// <summary>
        /// Date
        /// </summary>
        public const string TypeDate = "Date";

        /// <summary>
        /// Byte
        /// </summary>
        public const string TypeByte = "Byte";

        /// <summary>
        /// Enumeration
        /// </summary>
        public const string TypeEnumeration = "Enum";

        /// <summary>
        /// PasswordData
        /// </summary>
        public const string TypePassword = "Password"; 
        /// <summary>
        /// Guid
        /// </summary>
        public const string TypeGuid = "Guid";

        /// <summary>
        /// Scan Parameter
        /// </summary>
        public const string Scan = "_Scan";

        /// <summary>
        /// Validation Parameter
        /// </summary>
        public const string Validation = "_Validation";

        /// <summary>
        /// Verification Parameter
        /// </summary>
        public const string Verification = "_Verification";

        /// <summary>
        /// Document review Parameter
        /// </summary>
        public const string DocumentReview = "_DocumentReview";

        /// <summary>
        /// Entity data type
        /// </summary>
        public const string TypeEntity = "Entity";

        /// <summary>
        /// Data Variable Dataset Type
        /// </summary>
        public const string TypeDataSet = "DataSet";

        /// <summary>
        /// Data Variable Dataset full name (with namespace)
        /// </summary>
        public const string TypeDataSetFullName = "System.Data.DataSet";

        /// <summary>
        /// dropdown Control
        /// </summary>
        public const string DropDown = "dropdown";

        /// <summary>
        /// column
        /// </summary>
        public const string Column = "column";

        /// <summary>
        /// store item constant.
        /// </summary>
        public const string StoreItem = "StoreItem";

        /// <summary>
        /// icon and text constant.
        /// </summary>
        public const string IconAndText = "Icon And Text";

        /// <summary>
        /// display rule form type.
        /// </summary>
        public const string DisplayRuleType = "Display Rule";

        /// <summary>
        /// web service form type.
        /// </summary>
        public const string WebServiceType = "Web Service";

        /// <summary>
        /// begin event type.
        /// </summary>
        public const string BeginEventType = "Begin Transaction";

        /// <summary>
        /// end event type.
        /// </summary>
        public const string EndEventType = "End Transaction";

        /// <summary>
        /// begin condition form type.
        /// </summary>
        public const string BeginCondition = "Begin Condition";
        /// <summary>
        /// end condition form type.
        /// </summary>
        public const string EndCondition = "End Condition";

        /// <summary>
        /// calculation rule form type.
        /// </summary>
        public const string CalculationRuleType = "Calculation Rule";

        /// <summary>
        /// business rule form type.
        /// </summary>
        public const string BusinessRuleType = "Business Rule";

        /// <summary>
        /// internal redirect
        /// </summary>
        public const string RedirectInternal = "Internal";

        /// <summary>
        /// external redirect
        /// </summary>
        public const string RedirectExternal = "External";

        /// <summary>
        /// origin redirect
        /// </summary>
        public const string RedirectOrigin = "Origin";

        /// <summary>
        /// dynamic redirect
        /// </summary>
        public const string RedirectDynamic = "Dynamic";

        /// <summary>
        /// same browser.
        /// </summary>
        public const string SameBrowser = "SameBrowser";

        /// <summary>
        /// popup in new window.
        /// </summary>
        public const string PopupWindow = "PopupWindow";

        /// <summary>
        /// new window .
        /// </summary>
        public const string NewWindow = "NewWindow";

        /// <summary>
        /// current view.
        /// </summary>
        public const string CurrentView = "CurrentView";

        /// <summary>
        /// Custom form name.
        /// </summary>
        public const string CustomFormName = "Forms.Custom.{0}";

        /// <summary>
        /// String data type name
        /// </summary>
        public const string StringDataType = "System.String";

        /// <summary>
        /// Int16 data type name.
        /// </summary>
        public const string Int16DataType = "System.Int16";

        /// <summary>
        /// Int32 data type name.
        /// </summary>
        public const string Int32DataType = "System.Int32";

        /// <summary>
        /// Int64 data type name.
        /// </summary>
        public const string Int64DataType = "System.Int64";

        /// <summary>
        /// Bool data type name.
        /// </summary>
        public const string BoolDataType = "System.Boolean";

        /// <summary>
        /// Date data type name.
        /// </summary>
        public const string DateDataType = "System.DateTime";

        /// <summary>
        /// Nullable data type name.
        /// </summary>
        public const string NullableDateDataType = "System.DateTime?";

        /// <summary>
        /// Nullable data type name.
        /// </summary>
        public const string TypeNullableDateTime = "DateTime?";

        /// <summary>
        /// Single data type name.
        /// </summary>
        public const string SingleDataType = "System.Single";

        /// <summary>
        /// Decimal data type name.
        /// </summary>
        public const string DecimalDataType = "System.Decimal";

        /// <summary>
        /// Short data type name.
        /// </summary>
        public const string ShortDataType = "System.Short";

        /// <summary>
        /// Double data type name.
        /// </summary>
        public const string DoubleDataType = "System.Double";

        /// <summary>
        /// Byte data type name.
        /// </summary>
        public const string ByteDataType = "System.Byte";

        /// <summary>
        /// Form identity data type name.
        /// </summary>
        public const string FormIdentityDataType = "Agility.Sdk.Model.Forms.FormIdentity";

        /// <summary>
        /// The form identity member
        /// </summary>
        public const string FormIdentityMember = "FormIdentity";

        /// <summary>
        /// Inputs parameter name.
        /// </summary>
        public const string InputsParameter = "inputs";

        /// <summary>
        /// Id member name.
        /// </summary>
        public const string IdMember = "Id";

        /// <summary>
        /// Name member name
        /// </summary>
        public const string NameMember = "Name";

        /// <summary>
        /// Version member name.
        /// </summary>
        public const string VersionMember = "Version";

        /// <summary>
        /// Document scan form type identifier.
        /// </summary>
        public const string DocumentScanFormTypeId = "E7741A4552594482913DF8829E486EF5";

        /// <summary>
        /// Folder scan form type identifier.
        /// </summary>
        public const string FolderScanFormTypeId = "E7932EBE2594482913DF8829E486EEF6";

        /// <summary>
        /// Document validation form type identifier.
        /// </summary>
        public const string DocumentValidationFormTypeId = "80486D4C5E35413D9D2174825D155A5E";

        /// <summary>
        /// Folder validation form type identifier.
        /// </summary>
        public const string FolderValidationFormTypeId = "C617D16CC77446A2B560B13C693ACD4A";

        /// <summary>
        /// Document verification form type identifier.
        /// </summary>
        public const string DocumentVerificationFormTypeId = "610BCD734000444BB592DB3158DF0425";

        /// <summary>
        /// Folder verification form type identifier.
        /// </summary>
        public const string FolderVerificationFormTypeId = "B4A662ADCD0448558176C17ACB2998CD";

        /// <summary>
        /// Folder document review form type identifier.
        /// </summary>
        public const string FolderDocumentReviewFormTypeId = "7ADD48B94DF64380AAB5A8105D422696";

        /// <summary>
        /// Document document review form type identifier.
        /// </summary>
        public const string DocumentDocumentReviewFormTypeId = "5BD04627E9E64DEFB9B46C157D8EA330";

        /// <summary>
        /// Jpeg format string constant.
        /// </summary>
        public const string Jpeg = "Jpeg";
        /// <summary>
        /// Bmp format string constant.
        /// </summary>
        public const string Bmp = "Bmp";

        /// <summary>
        /// Form action system session identifier
        /// </summary>
        public const string FormActionSystemSessionId = "__SYSTEM_SESSION_ID__";

        /// <summary>
        /// Cordova version form variable.
        /// </summary>
        public const string CordovaVersion = "cordovaVersion";

        /// <summary>
        /// Cordova platform form variable.
        /// </summary>
        public const string CordovaPlatform = "cordovaPlatform";

        /// <summary>
        /// Default cordova version
        /// </summary>
        public const string DefaultCordovaVersion = "5.4";

        /// <summary>
        /// The cordova version placeholder
        /// </summary>
        public const string CordovaVersionPlaceholder = "@CORDOVAVERSION@";

        /// <summary>
        /// The cordova platform placeholder
        /// </summary>
        public const string CordovaPlatformPlaceholder = "@CORDOVAPLATFORM@";

        /// <summary>
        /// Taldero Forms Category Identifier.
        /// </summary>
        public const string TaldeRoFormsCategoryId = "E2A1706B60424707B39A1BDDDC8DB69C";

        /// <summary>
        /// Prefix and extension that style sheet variable media files have.
        /// </summary>
        public const string StyleSheetExtension = @"*.css";

        /// <summary>
        /// Tiff format string constant.
        /// </summary>
        public const string Tiff = @"tiff";

        /// <summary>
        /// The annotations end name
        /// </summary>
        public const string AnnotationsEndName = "DocumentViewerAnnotation";

        /// <summary>
        /// The masks extension name
        /// </summary>
        public const string MasksExtensionName = "PageMasksExtension";

        /// <summary>
        /// The layer data tag
        /// </summary>
        public const string LayerDataTag = "LayerData";

        /// <summary>
        /// Name of the batch identifier form variable.
        /// </summary>
        public const string BatchIdFormVariableName = "BatchId";

        /// <summary>
        /// Multi-function MFP Scan Action Name.
        /// </summary>
        public const string MFPScanActionName = "Scan";
        /// <summary>
        /// Multi-function MFP Scan Settings Action Name.
        /// </summary>
        public const string MFPScanSettingsActionName = "ScanSettings";

        /// <summary>
        /// The default language
        /// </summary>
        public const string DefaultLanguage = "Default";
        
        /// <summary>
        /// The document identifier variable name
        /// </summary>
        public const string DocumentIdVariableName = "DocumentId";

        /// <summary>
        /// The folder identifier variable name
        /// </summary>
        public const string FolderIdVariableName = "FolderId";

        /// <summary>
        /// The thumbnail viewer layout - default is "Horizantal"
        /// </summary>
        public const string ThumbnailViewerLayout = "Horizantal";

        /// <summary>
        /// The scan profile variable name
        /// </summary>
        public const string ScanProfileVariableName = "ScanProfile";

        /// <summary>
        /// Name of the job identifier variable.
        /// </summary>
        public const string JobIdVariableName = "JobId";

        /// <summary>
        /// Resolution popup property name.
        /// </summary>
        public const string Resolution = "Resolution";
        /// <summary>
        /// Color popup property name.
        /// </summary>
        public const string ColorMode = "ColorMode";
        /// <summary>
        /// The result pixel type property name.
        /// </summary>
        public const string ResultPixelType = "ResultPixelType";
        /// <summary>
        /// Side popup property name.
        /// </summary>
        public const string SideMode = "SideMode";
        /// <summary>
        /// The duplex scanning property name.
        /// </summary>
        public const string Duplex = "Duplex";
        /// <summary>
        /// PaperSize popup property name.
        /// </summary>
        public const string PaperSize = "PaperSize";

        /// <summary>
        /// The copilot dashboard insight control name.
        /// </summary>
        public const string DashboardInsightControlName = "CopilotInsightsGenAIChat";

        /// <summary>
        /// The default decimal precision.
        /// </summary>
        public const int DefaultDecimalPrecision = 2;

        /// <summary>
        /// The value
        /// </summary>
        public const string Value = "Value";

        /// <summary>
        /// The valid
        /// </summary>
        public const string IsValid = "IsValid";

        /// <summary>
        /// The error message
        /// </summary>
        public const string ErrorMessage = "ErrorMessage";

        /// <summary>
        /// The label
        /// </summary>        
        public const string Label = "Label";

        /// <summary>
        /// The current query id property name.
        /// </summary>
        public const string CurrentQueryId = "CurrentQueryId";

        /// <summary>
        /// The current query name property name.
        /// </summary>
        public const string CurrentQueryName = "CurrentQueryName";

        /// <summary>
        /// The current query type property name.
        /// </summary>
        public const string CurrentQueryType = "CurrentQueryType";

        /// <summary>
        /// The page snippet property name.
        /// </summary>
        public const string PageSnippetPropertyName = ".PageSnippet";

        /// <summary>
        /// The view documents
        /// </summary>
        public const string ViewDocuments = "VIEWDOCUMENTS";

        /// <summary>
        /// The default released version
        /// </summary>
        public const double DefaultReleasedVersion = 1.0;

        /// <summary>
        /// The execute custom service name
        /// </summary>
        public const string ExecuteCustomService = "ExecuteCustomService";

        /// <summary>
        /// The execute custom service 2 name
        /// </summary>
        public const string ExecuteCustomService2 = "ExecuteCustomService2";

        /// <summary>
        /// The data object type
        /// </summary>
        public const string DataObjectType = "DataObject";

        /// <summary>
        /// The don't load form definition from store identifier
        /// </summary>
        public const string LoadFromStore = "?LoadFromStore=false";

        /// <summary>
        /// The field control table height
        /// </summary>
        public const int DataObjectListFieldTableHeight = 400;

        /// <summary>
        /// The default percentage width for table column
        /// </summary>
        public const int DefaultTableColumnControlPercentageWidth = 50;

        /// <summary>
        /// Alternative Search number of rows to return;
        /// </summary>
        public const int AlternativeSearchNumberOfRowsToReturn = 1;

        /// <summary>
        /// Alternative Search Default Width Mode value
        /// </summary>
        public const short AlternativeSearchDefaultWidthMode = 1;

        /// <summary>
        /// Alternative Search Default Width 
        /// </summary>
        public const double AlternativeSearchDefaultPercentageWidth = 75;

        /// <summary>
        /// Alternative Search Default Fixed Width 
        /// </summary>
        public const double AlternativeSearchDefaultFixedWidth = 667;

        /// <summary>
        /// Alternative Search Default Height
        /// </summary>
        public const double AlternativeSearchDefaultHeight = 450;

        /// <summary>
        /// The Digital Assistant Column name.
        /// </summary>
        public const string DigitalAssistantColumn = "AutomatedViaRule";

        /// <summary>
        /// The Target Duration Column name.
        /// </summary>
        public const string TargetDurationColumn = "TargetDuration";

        /// <summary>
        /// The Time Saved Column name.
        /// </summary>
        public const string TimeSavedColumn = "TimeSaved";

        /// <summary>
        /// The Digital Assistant Column Display name.
        /// </summary>
        public const string DigitalAssistantDisplayName = "Automated via rule";

        /// <summary>
        /// THe Target Duration Column Display name.
        /// </summary>
        public const string TargetDurationDisplayName = "Target Duration";

        /// <summary>
        /// THe Time Saved Column Display name.
        /// </summary>
        public const string TimeSavedDisplayName = "Time Saved";

        /// <summary>
        /// The Digital Assistant Column default width.
        /// </summary>
        public const short DigitalAssistantColumnWidth = 180;

        /// <summary>
        /// The Target Duration Column default width.
        /// </summary>
        public const short TargetDurationColumnWidth = 280;

        /// <summary>
        /// The Time Saved Column default width.
        /// </summary>
        public const short TimeSavedColumnWidth = 280;

        /// <summary>
        /// The Documents Column process report constants.
        /// </summary>
        public const string DocumentsColumn = "DocumentCount";

        /// <summary>
        /// The Documents Column display name.
        /// </summary>
        public const string DocumentsColumnDisplayName = "Documents";

        /// <summary>
        /// The Documents Column default width.
        /// </summary>
        public const short DocumentsColumnWidth = 100;

        /// <summary>
        /// The Pages Column process report constants.
        /// </summary>
        public const string PagesColumn = "PageCount";

        /// <summary>
        /// The Pages Column display name.
        /// </summary>
        public const string PagesColumnDisplayName = "Pages";

        /// <summary>
        /// The Pages Column default width.
        /// </summary>
        public const short PagesColumnWidth = 100;

        /// <summary>
        /// The Pending Time Column constant.
        /// </summary>
        public const string PendingTimeColumn = "PendingTime";

        /// <summary>
        /// The Pending Time Column name.
        /// </summary>
        public const string PendingTimeDisplayName = "Pending Time";

        /// <summary>
        /// The Pending Time Column default width.
        /// </summary>
        public const short PendingTimeWidth = 100;

        /// <summary>
        /// The default copilot header color in Web Studio.
        /// </summary>
        public const string defaultGenAIHeaderColor = "#FF8D28E5FF";

        /// <summary>
        /// The default copilot fade to color in Web Studio.
        /// </summary>
        public const string defaultGenAIFadeToColor = "#FF159BE5FF";

        /// <summary>
        /// The default aura icon name in Web Studio.
        /// </summary>
        public const string defaultGenAIIcon = "speech_bubble.png";

        /// <summary>
        /// The default aura header font color in Web Studio.
        /// </summary>
        public const string defaultGenAIHeaderFontColor = "#FFFFFFFFFF";

        /// <summary>
        /// Gets form type based on specified form type identifier.
        /// </summary>
        /// <param name="formTypeId">The form type identifier.</param>
        /// <returns>Form type corresponding to form type identifier</returns>
        public static FormType GetFormTypeBasedOnFormTypeId(string formTypeId)
        {
            // The switch compares strings exactly and is case sensitive. An identifier in lower
            // case, or one with hyphens or braces, gives FormType.None.
            switch (formTypeId)
            {
                // Document and folder variants of each capture stage have separate identifiers.
                // This mapping and GetFormTypeIdBasedOnFormType must be kept mirrored.
                case FormConstants.DocumentScanFormTypeId:
                    return FormType.DocumentScan;

                case FormConstants.DocumentValidationFormTypeId:
                    return FormType.DocumentValidation;

                case FormConstants.DocumentVerificationFormTypeId:
                    return FormType.DocumentVerification;

                case FormConstants.DocumentDocumentReviewFormTypeId:
                    return FormType.DocumentDocumentReview;

                case FormConstants.FolderScanFormTypeId:
                    return FormType.FolderScan;

                case FormConstants.FolderValidationFormTypeId:
                    return FormType.FolderValidation;

                case FormConstants.FolderVerificationFormTypeId:
                    return FormType.FolderVerification;

                case FormConstants.FolderDocumentReviewFormTypeId:
                    return FormType.FolderDocumentReview;

                // Null, empty and unknown identifiers all map to FormType.None rather than
                // throwing.
                default:
                    return FormType.None;
            }
        }

        /// <summary>
        /// Gets the form type identifier based on form type.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        /// <returns>Form type identifier corresponding to the form type, or null.</returns>
        public static string GetFormTypeIdBasedOnFormType(FormType formType)
        {
            // This is the inverse of GetFormTypeBasedOnFormTypeId. For each of the eight capture
            // form types, a round trip returns the original value.
            switch (formType)
            {
                case FormType.DocumentScan:
                    return FormConstants.DocumentScanFormTypeId;

                case FormType.DocumentValidation:
                    return FormConstants.DocumentValidationFormTypeId;

                case FormType.DocumentVerification:
                    return FormConstants.DocumentVerificationFormTypeId;

                case FormType.DocumentDocumentReview:
                    return FormConstants.DocumentDocumentReviewFormTypeId;

                case FormType.FolderScan:
                    return FormConstants.FolderScanFormTypeId;

                case FormType.FolderValidation:
                    return FormConstants.FolderValidationFormTypeId;

                case FormType.FolderVerification:
                    return FormConstants.FolderVerificationFormTypeId;

                case FormType.FolderDocumentReview:
                    return FormConstants.FolderDocumentReviewFormTypeId;

                // FormType.None and every non-capture form type return null, not an empty string.
                // Callers must check for null before using the identifier.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gets the value source based on source control type.
        /// </summary>
        /// <param name="controlType">Type of the control.</param>
        /// <returns>Value source corresponding to source control type.</returns>
        public static ValueSource GetValueSourceBasedOnSourceControlType(SourceControlType controlType)
        {
            // Plain input controls and the capture controls all read their value from the form
            // itself. Only variable-backed and inline sources get their own value source.
            switch (controlType)
            {
                case SourceControlType.Edit:
                case SourceControlType.Label:
                case SourceControlType.DropDown:
                case SourceControlType.CheckBox:
                case SourceControlType.Calendar:
                case SourceControlType.RadioButtonList:
                case SourceControlType.ResourceTree:
                case SourceControlType.Scan:
                case SourceControlType.Verification:
                case SourceControlType.Validation:
                case SourceControlType.DocumentReview:
                case SourceControlType.Text:
                    return ValueSource.Form;

                case SourceControlType.FormVariable:
                    return ValueSource.FormVariable;

                case SourceControlType.SiteVariable:
                    return ValueSource.SiteVariable;

                case SourceControlType.Inline:
                    return ValueSource.Inline;

                // Control types not listed here give NotSet, so adding a new SourceControlType
                // needs an explicit case to be resolved.
                default:
                    return ValueSource.NotSet;
            }
        }

        /// <summary>
        /// Gets the name for control, name format (name part of control name that can't have any '.', see 1197276)
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <returns>The part of the control name before the first '.'.</returns>
        public static string GetNameForControl(string controlName)
        {
            // Null and empty names are returned unchanged, so a null input gives a null result.
            if (!string.IsNullOrEmpty(controlName))
            {
                // Only the part before the first '.' is kept, for example "txtName.Value" becomes
                // "txtName". A name with no '.' is returned whole, and one that starts with '.'
                // gives an empty string.
                return controlName.Split('.')[0];
            }

            return controlName;
        }

        /// <summary>
        /// Gets the form control in columns.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="includeChildItems">if set to <c>true</c> [include child items].</param>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="tabItemName">Name of the tab item.</param>
        /// <param name="activeTabIndex">Index of the active tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        public static FormControl GetFormControlInColumns(string controlName, FormColumnCollection columns, bool includeChildItems, out string tabName, out string tabItemName, out string activeTabIndex)
        {
            // The tab and tab item identifiers and the parent control are filled by the full
            // overload but are discarded by this one.
            string tabId;
            string tabItemId;
            FormControl parentControl;
            return GetFormControlInColumns(controlName, columns, includeChildItems, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, out parentControl);
        }

        /// <summary>
        /// Gets the form control in columns.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="includeChildItems">if set to <c>true</c> [include child items].</param>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="tabItemName">Name of the tab item.</param>
        /// <param name="activeTabIndex">Index of the active tab.</param>
        /// <param name="parentControl">The parent control.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "It's fine")]
        public static FormControl GetFormControlInColumns(string controlName, FormColumnCollection columns, bool includeChildItems, out string tabName, out string tabItemName, out string activeTabIndex, out FormControl parentControl)
        {
            string tabId;
            string tabItemId;
            // Only the tab and tab item identifiers are dropped here. The parent control is passed
            // through to the caller.
            return GetFormControlInColumns(controlName, columns, includeChildItems, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, out parentControl);
        }

        /// <summary>
        /// Gets the form control in columns.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="tabId">The tab identifier.</param>
        /// <param name="tabItemName">Name of the tab item.</param>
        /// <param name="tabItemId">The tab item identifier.</param>
        /// <param name="activeTabIndex">Index of the active tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "It's fine")]
        public static FormControl GetFormControlInColumns(string controlName, FormColumnCollection columns, out string tabName, out string tabId, out string tabItemName, out string tabItemId, out string activeTabIndex)
        {
            FormControl parentControl;
            // Child items are excluded here, so toolbar items are never matched through this
            // overload.
            return GetFormControlInColumns(controlName, columns, false, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, out parentControl);
        }

        /// <summary>
        /// Gets the Form control in columns using Id instead of Name.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        /// <param name="columns">The columns.</param>
        /// <param name="tabName">Name of the tab.</param>
        /// <param name="tabItemName">Name of the tab item.</param>
        /// <param name="activeTabIndex">Index of the active tab.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "4#", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "3#", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        public static FormControl GetFormControlInColumnsUsingId(string controlName, FormColumnCollection columns, out string tabName, out string tabItemName, out string activeTabIndex)
        {
            string tabId;
            string tabItemId;
            FormControl parentControl;
            // Passing false for isNameSpecified makes every comparison use control Id instead of
            // Name. The parameter keeps its name even though it carries an Id.
            return GetFormControlInColumns(controlName, columns, false, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, out parentControl, false);
        }

        /// <summary>
        /// This method does a depth-first search over columns, rows, cells and controls, and
        /// returns the first match by Name or Id, compared without regard to case. It goes into
        /// tabs and into the variable views of capture controls. It only goes into toolbar items
        /// when includeChildItems is true. All out strings are empty when nothing is found in a
        /// tab.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "deals with multiple control types, code is simple")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", Justification = "It's fine")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        private static FormControl GetFormControlInColumns(string controlNameOrId, FormColumnCollection columns, bool includeChildItems, out string tabName, out string tabId, out string tabItemName, out string tabItemId, out string activeTabIndex, out FormControl parentControl, bool isNameSpecified = true)
        {
            // The out parameters are set before validation, because C# requires out values to be
            // assigned on every path, including the exception path.
            parentControl = null;
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("columns", columns);

            tabId = string.Empty;
            tabName = string.Empty;
            tabItemId = string.Empty;
            tabItemName = string.Empty;
            activeTabIndex = string.Empty;

            foreach (FormColumn column in columns)
            {
                foreach (Row row in column.Rows)
                {
                    foreach (Cell cell in row.Cells)
                    {
                        foreach (FormControl control in cell.CellControls)
                        {
                            // A tab is searched for the target first. The tab's own Name or Id is
                            // also checked inside GetFormControlInTab, so a tab can match itself.
                            if (control.ControlType == FormControlType.Tab || control.ControlType == FormControlType.TouchTab)
                            {
                                TabControl tab = control as TabControl;
                                // This call resets the tab out values to empty on each tab it
                                // visits. After a miss in one tab they are empty again, not left
                                // over from an earlier tab.
                                FormControl tabControl = GetFormControlInTab(controlNameOrId, tab, includeChildItems, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, isNameSpecified);

                                if (tabControl == null)
                                {
                                    // When a tab has no match, the search goes on with the next
                                    // control in the cell. The tab was already compared by
                                    // GetFormControlInTab, so it is skipped before the final name
                                    // check below.
                                    continue;
                                }

                                // The direct parent is reported as the tab, even when the match
                                // sits inside a nested tab.
                                parentControl = tab;
                                return tabControl;
                            }
                            else if (control.ControlType == FormControlType.CaptureDocumentReview
                                || control.ControlType == FormControlType.CaptureCreateNewActivityScan
                                || control.ControlType == FormControlType.CaptureValidation
                                || control.ControlType == FormControlType.CaptureVerification
                                || control.ControlType == FormControlType.CaptureCreateNewJobScan)
                            {
                                // Matching is on the exact runtime type, so a subclass of these
                                // capture controls changes no columns here.
                                if (control.GetType() == typeof(Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl))
                                {
                                    var scanControl = (control as Forms.Controls.CaptureControls.CreateNewActivityScanCaptureControl);
                                    // The loop variable columns is reassigned here. The foreach
                                    // over the outer collection has already taken its enumerator,
                                    // so the outer iteration still continues over the original
                                    // collection.
                                    columns = scanControl.VariablesView.Columns;
                                }
                                else if (control.GetType() == typeof(Forms.Controls.CaptureControls.DocumentReviewCaptureControl))
                                {
                                    var reviewControl = (control as Forms.Controls.CaptureControls.DocumentReviewCaptureControl);
                                    columns = reviewControl.VariablesView.Columns;
                                }
                                else if (control.GetType() == typeof(Forms.Controls.CaptureControls.ValidationCaptureControl))
                                {
                                    var validationControl = (control as Forms.Controls.CaptureControls.ValidationCaptureControl);
                                    columns = validationControl.VariablesView.Columns;
                                }
                                else if (control.GetType() == typeof(Forms.Controls.CaptureControls.VerificationCaptureControl))
                                {
                                    var verificationControl = (control as Forms.Controls.CaptureControls.VerificationCaptureControl);
                                    columns = verificationControl.VariablesView.Columns;
                                }
                                else if (control.GetType() == typeof(Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl))
                                {
                                    var captureControl = (control as Forms.Controls.CaptureControls.CreateNewJobScanCaptureControl);
                                    columns = captureControl.VariablesView.Columns;
                                }
                                
                                // If no type branch matched, columns still holds the outer
                                // collection, and the recursion below searches that same
                                // collection again.
                                if (columns == null)
                                {
                                    continue;
                                }

                                // This recursion can set parentControl to a tab or capture control
                                // found deeper down. It is overwritten with this capture control
                                // when a match is returned.
                                FormControl capturedControl = GetFormControlInColumns(
                                    controlNameOrId,
                                    columns,
                                    includeChildItems,
                                    out tabName,
                                    out tabId,
                                    out tabItemName,
                                    out tabItemId,
                                    out activeTabIndex,out parentControl, isNameSpecified);

                                if (capturedControl != null)
                                {
                                    parentControl = control;
                                    return capturedControl;
                                }

                                // The capture control itself is compared only after its variable
                                // view, so a child with the same name wins over the container.
                                string controlIdentifier = isNameSpecified ? control.Name : control.Id;
                                if (string.Compare(controlIdentifier, controlNameOrId, StringComparison.OrdinalIgnoreCase) != 0)
                                {
                                    continue;
                                }
                                else
                                {
                                    return control;
                                }
                            }
                            else if (control.ControlType == FormControlType.ToolBar ||
                                     control.ControlType == FormControlType.TouchToolBar)
                            {

                                string controlIdentifier = isNameSpecified ? control.Name : control.Id;
                                // A toolbar matched by its own name is returned before its items
                                // are looked at.
                                if (string.Compare(controlIdentifier, controlNameOrId, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    return control;
                                }
                                else if (!includeChildItems)
                                {
                                    continue;
                                }

                                // Items are only searched when includeChildItems is true. The
                                // first item whose Name or Id matches without regard to case is
                                // returned, and parentControl stays null.
                                var toolBarControlItems = (control as ToolBarControl).GetAllToolBarControlItems();
                                var toolBarControlItem = toolBarControlItems.FirstOrDefault(x => string.Compare(isNameSpecified ? x.Name : x.Id, controlNameOrId, StringComparison.OrdinalIgnoreCase) == 0);

                                if (toolBarControlItem != null)
                                {
                                    return toolBarControlItem;
                                }
                                else
                                {
                                    continue;
                                }
                            }

                            // Ordinary controls are matched here. Tab, capture and toolbar
                            // controls have already been handled by continue or return above,
                            // except a capture control with no nested match and no name match,
                            // which skips this check.
                            if (string.Compare(isNameSpecified ? control.Name : control.Id, controlNameOrId, StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                return control;
                            }
                        }
                    }
                }
            }

            // Returns null when no control matches, while every out value stays as last assigned,
            // which may be empty or left over from the last nested search.
            return null;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        private static FormControl GetFormControlInTab(string controlNameOrId, TabControl tab, bool includeChildItems, out string tabName, out string tabId, out string tabItemName, out string tabItemId, out string activeTabIndex, bool isNameSpecified = true)
        {
            tabName = string.Empty;
            tabId = string.Empty;
            tabItemName = string.Empty;
            tabItemId = string.Empty;
            activeTabIndex = string.Empty;
            // This counts the tab items of this tab only. Nested tabs keep their own count, so
            // activeTabIndex is relative to the innermost tab that holds the match.
            int tabIndex = 0;

            var tabIdentifier = isNameSpecified ? tab.Name : tab.Id;
            // The tab itself matches before any of its contents, and then all out tab values stay
            // empty.
            if (String.Compare(tabIdentifier, controlNameOrId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return tab;
            }

            foreach (TabControlItem tabItem in tab.Tabs)
            {
                foreach (FormColumn column in tabItem.Columns)
                {
                    foreach (Row row in column.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            foreach (FormControl control in cell.CellControls)
                            {
                                var controlName = isNameSpecified ? control.Name : control.Id;
                                if (String.Compare(controlName, controlNameOrId, StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    tabName = tab.Name;
                                    tabId = tab.Id;
                                    tabItemName = tabItem.Name;
                                    tabItemId = tabItem.Id;
                                    // The index is written with the invariant culture so the
                                    // string form is the same on every server locale, for example
                                    // "2" for the third tab item.
                                    activeTabIndex = tabIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    return control;
                                }

                                // Only FormControlType.Tab is searched recursively here. A
                                // TouchTab nested inside a tab is compared by name but its
                                // contents are not searched, and capture and toolbar contents are
                                // not searched inside tabs.
                                if (control.ControlType == FormControlType.Tab)
                                {
                                    TabControl nestedTab = control as TabControl;
                                    // When the nested search finds the control, the out values
                                    // describe the nested tab, not this outer tab.
                                    FormControl tabControl = GetFormControlInTab(controlNameOrId, nestedTab, includeChildItems, out tabName, out tabId, out tabItemName, out tabItemId, out activeTabIndex, isNameSpecified);

                                    if (tabControl != null)
                                    {
                                        return tabControl;
                                    }
                                }
                            }
                        }
                    }
                }

                // The counter moves on once per tab item, after all of that item's columns have
                // been searched.
                tabIndex++;
            }

            return null;
        }
    }
}
