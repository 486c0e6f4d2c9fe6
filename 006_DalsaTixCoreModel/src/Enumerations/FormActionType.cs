/*
 * Form action kinds. The members run in implicit sequences broken by explicit numbers: DBQuery
 * through SetLanguageFromJob take 0 to 22, RESTfulService is 25, FuzzySearch starts a run from 29
 * to 34, and AlternativeExtractionSearch starts a run from 38 that ends at GenerativeAI with 64.
 * Explicit values from 65 to 157 follow, and many of them alias earlier members. Inserting a
 * member inside a run renumbers everything after it up to the next explicit value.
 */
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Need to investigate")]
    public enum FormActionType
    {
        /// <summary>
        /// DBQuery is 0, so an unset FormActionType reads as DBQuery; None is 48, not 0.
        /// </summary>
        [EnumMember]
        DBQuery = 0,
        [EnumMember]
        DisplayRule, 
        [EnumMember]
        DotNet, 
        [EnumMember]
        Redirect, 
        [EnumMember]
        SamePage,
        [EnumMember]
        WebService,
        [EnumMember]
        Clear,
        [EnumMember]
        Close,
        [EnumMember]
        BusinessRule,
        [EnumMember]
        AddTableRow,
        [EnumMember]
        UpdateTableRow,
        [EnumMember]
        ClearSelection,
        [EnumMember]
        BeginCondition,
        [EnumMember]
        EndCondition,
        [EnumMember]
        SetFocus,
        [EnumMember]
        FileUpload,
        [EnumMember]
        ResetFormVariables,
        [EnumMember]
        CalculationRule,
        [EnumMember]
        CreateEntityInstance,
        [EnumMember]
        SetEntityAttributes,
        [EnumMember]
        GetEntityAttributes,
        [EnumMember]
        FindEntity,
        [EnumMember]
        SetLanguageFromJob,
        /// <summary>
        /// The explicit 25 leaves 23 and 24 unused after SetLanguageFromJob at 22.
        /// </summary>
        [EnumMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        RESTfulService = 25,   
        /// <summary>
        /// FuzzySearch at 29 restarts the count, so CreateDaxEntityInstance through SearchDaxEntity
        /// are 30 to 34. Fuzzysearch further down differs only in case and is an alias with the
        /// same value.
        /// </summary>
        [EnumMember]
        FuzzySearch = 29,
        [EnumMember]
        CreateDaxEntityInstance,
        [EnumMember]
        SetDaxEntityAttributes,
        [EnumMember]
        GetDaxEntityAttributes,
        [EnumMember]
        DeleteDaxEntityAttributes,
        [EnumMember]
        SearchDaxEntity,
        /// <summary>
        /// From 38 the count runs JavaScript 39, Kapow 40, on through None 48 and MFPScan 49, up to
        /// DataObjectAction 63.
        /// </summary>
        [EnumMember]
        AlternativeExtractionSearch = 38,
        [EnumMember]
        JavaScript,
        [EnumMember]
        Kapow,
        [EnumMember]
        ChangeStackOrder,
        [EnumMember]
        ShowActionMenuAction,
        [EnumMember]
        HideActionMenuAction,
        [EnumMember]
        ShowNavigationAction,
        [EnumMember]
        DeleteTableRow,
        [EnumMember]
        RefreshPageRendition,
        [EnumMember]
        SetDevice,
        [EnumMember]
        None,
        [EnumMember]
        MFPScan,
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Requied")]
        [EnumMember]
        MFPPrint,
        [EnumMember]
        WebCapture,
        [EnumMember]
        RefreshCaptureFormAction,
        [EnumMember]
        CompositeAction,
        [EnumMember]
        MFPScanSettings,
        [EnumMember]
        UpdateControlAction,
        [EnumMember]
        ShowMessage,
        [EnumMember]
        ElseCondition,
        [EnumMember]
        ApplyValidation,
        [EnumMember]
        FormVariant,
        [EnumMember]
        UpdateControlProperties,
        [EnumMember]
        CustomService,
        [EnumMember]
        CaptureClient,
        [EnumMember]
        DataObjectAction,
		/// <summary>
		/// GenerativeAI comes out as 64, one below AfterSubmit's 65, so an implicit member added
		/// after it would take 65 and share that value with AfterSubmit.
		/// </summary>
		[EnumMember]
		GenerativeAI,
        /// <summary>
        /// AfterSubmit through ValidateForm use explicit numbers 65 to 97, with gaps such as 66 and
        /// 71. DisplayLogic among them aliases DisplayRule (1).
        /// </summary>
        [EnumMember] AfterSubmit = 65,
        [EnumMember] BeforeEachSubmit = 67,
        [EnumMember] BeforeSubmit = 68,
        [EnumMember] BufferFormAction = 69,
        [EnumMember] ClientBatchRedirect = 70,
        [EnumMember] CrossSearch = 72,
        [EnumMember] DataAccess = 73,
        [EnumMember] DisplayLogic = DisplayRule,
        [EnumMember] ExecuteStoredProcedure = 79,
        [EnumMember] ExtendedProperty = 80,
        [EnumMember] FilterItems = 81,
        [EnumMember] FormLoad = 82,
        [EnumMember] GetPostBatchEditUpdatesAction = 83,
        [EnumMember] MessageBox = 85,
        [EnumMember] NavigationMenuClick = 89,
        [EnumMember] NetCode = 90,
        [EnumMember] SetWebScanMode = 94,
        [EnumMember] ValidateForm = 97,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        CallCustomCode = 98,
        [EnumMember]
        CallWCFService = 99,
        [EnumMember]
        GoToForm = 103,
        /// <summary>
        /// Rest (106) is a separate value from RESTfulService (25) and from its alias
        /// RestfulWebService.
        /// </summary>
        [EnumMember]
        Rest = 106,
        [EnumMember]
        Code = 110,
        [EnumMember]
        CopyEntity = 112,
        [EnumMember]
        CreateOrOpenEntity = 113,
        [EnumMember]
        DeleteEntity = 114,
        [EnumMember]
        DisplayFieldValidator = 116,
        /// <summary>
        /// External, Internal, Load, Method, NetCommand, SystemAction, OnClick and DotNetMethod all
        /// equal DotNet (2). Enum.ToString on 2 may return any of them, so compare by value.
        /// </summary>
        [EnumMember]
        External = DotNet,
        [EnumMember]
        FormConfirmed = 122,
        [EnumMember]
        Fuzzysearch = FuzzySearch,
        [EnumMember]
        GenerateBarcode = 123,
        [EnumMember]
        GetEntities = 124,
        /// <summary>
        /// GetFormVariableAction equals DataObjectAction (63), and it keeps that number only while
        /// the implicit run from 38 stays unchanged.
        /// </summary>
        [EnumMember]
        GetFormVariableAction = DataObjectAction,
        [EnumMember]
        Internal = DotNet,
        [EnumMember]
        Load = DotNet,
        [EnumMember]
        LoadEntity = 130,
        [EnumMember]
        LookupAction = 131,
        [EnumMember]
        Method = DotNet,
        [EnumMember]
        ModifyEntityInstance = SetEntityAttributes,
        [EnumMember]
        NamedFormAction = 136,
        [EnumMember]
        NetCommand = DotNet,
        [EnumMember]
        Normal = 138,
        [EnumMember]
        OpenEntity = 139,
        [EnumMember]
        OpenScanSettings = 140,
        [EnumMember]
        RuleAction = 142,
        [EnumMember]
        RunPreviewLibrary = 143,
        [EnumMember]
        SaveEntity = 145,
        [EnumMember]
        Server = 146,
        [EnumMember]
        SetFormVariableValueAction = 147,
        [EnumMember]
        StoredProcedure = 148,
        /// <summary>
        /// Submit and OnLoad equal SamePage (4), and ValueList and OnRedirect equal Redirect (3).
        /// </summary>
        [EnumMember]
        Submit = SamePage,
        [EnumMember]
        SystemAction = DotNet,
        /// <summary>
        /// TableAddRow equals AddTableRow (9) and ModifyEntityInstance equals SetEntityAttributes
        /// (19); both values come from the first implicit run.
        /// </summary>
        [EnumMember]
        TableAddRow = AddTableRow,
        [EnumMember]
        Unbind = 152,
        [EnumMember]
        ValueList = Redirect,
        [EnumMember]
        OnClick = DotNet,
        [EnumMember]
        OnLoad = SamePage,
        [EnumMember]
        OnRedirect = Redirect,

        /// <summary>
        /// DotNetMethod (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        DotNetMethod = DotNet,

        /// <summary>
        /// RestfulWebService (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        RestfulWebService = RESTfulService,

        /// <summary>
        /// Unsupported (name of the legacy form upgrade).
        /// </summary>
        [EnumMember]
        Unsupported = 157,
	}
}
