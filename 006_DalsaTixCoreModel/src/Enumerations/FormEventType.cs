namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Represents the event type.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum FormEventType
    {
        /// <summary>
        /// Loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Loaded,
        /// <summary>
        /// Clicked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Clicked,
        /// <summary>
        /// Text changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TextChanged,
        /// <summary>
        /// On field confirmed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnFieldConfirmed,
        /// <summary>
        /// On field forced valid.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnFieldForcedValid,
        /// <summary>
        /// On field changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnFieldChanged,
        /// <summary>
        /// Date changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DateChanged,
        /// <summary>
        /// Check changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CheckChanged,
        /// <summary>
        /// Selection changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SelectionChanged,
        /// <summary>
        /// Row selected.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RowSelected,
        /// <summary>
        /// Radio button selection changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RadioButtonSelectionChanged,
        /// <summary>
        /// On delete pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDeletePages,
        /// <summary>
        /// On create new job.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCreateNewJob,
        /// <summary>
        /// On add pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnAddPages,
        /// <summary>
        /// On delete page.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDeletePage,
        /// <summary>
        /// On move pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMovePages,
        /// <summary>
        /// On rotate pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnRotatePages,
        /// <summary>
        /// On change document type.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnChangeDocumentType,
        /// <summary>
        /// On create document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCreateDocument,
        /// <summary>
        /// On select document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnSelectDocument,
        /// <summary>
        /// On select folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnSelectFolder,
        /// <summary>
        /// On delete document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDeleteDocument,
        /// <summary>
        /// On merge document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMergeDocument,
        /// <summary>
        /// On split document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnSplitDocument,
        /// <summary>
        /// On move document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMoveDocument,
        /// <summary>
        /// On create folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCreateFolder,
        /// <summary>
        /// On delete folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDeleteFolder,
        /// <summary>
        /// On merge folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMergeFolder,
        /// <summary>
        /// On split folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnSplitFolder,
        /// <summary>
        /// On move folder.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMoveFolder,
        /// <summary>
        /// On change.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnChange,
        /// <summary>
        /// On capture cancel activity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCaptureCancelActivity,
        /// <summary>
        /// On capture complete activity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCaptureCompleteActivity,
        /// <summary>
        /// On scan form loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnScanFormLoaded,
        /// <summary>
        /// On capture open activity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCaptureOpenActivity,
        /// <summary>
        /// On capture complete and take next activity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCaptureCompleteAndTakeNextActivity,
        /// <summary>
        /// On capture save activity.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCaptureSaveActivity,
        /// <summary>
        /// On confirm document type.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnConfirmDocumentType,
        /// <summary>
        /// On override document problem.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnOverrideDocumentProblem,
        /// <summary>
        /// On restore document problem.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnRestoreDocumentProblem,
        /// <summary>
        /// On override folder problem.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnOverrideFolderProblem,
        /// <summary>
        /// On restore folder problem.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnRestoreFolderProblem,
        /// <summary>
        /// On validation form loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnValidationFormLoaded,
        /// <summary>
        /// On verification form loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnVerificationFormLoaded,
        /// <summary>
        /// On document review form loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDocumentReviewFormLoaded,
        /// <summary>
        /// On scan activity form loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnScanActivityFormLoaded,
        /// <summary>
        /// On save field changes.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnSaveFieldChanges,
        /// <summary>
        /// Form validate.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FormValidate,
        /// <summary>
        /// Scan create new job.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ScanCreateNewJob,
        /// <summary>
        /// Field validate.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        FieldValidate,
        /// <summary>
        /// On initialize combo box.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnInitializeComboBox,
        /// <summary>
        /// On combo box drop down.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnComboBoxDropDown,
        /// <summary>
        /// On table cell changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableCellChanged,
        /// <summary>
        /// On table cell confirmed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableCellConfirmed,
        /// <summary>
        /// On table cell forced valid.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableCellForcedValid,
        /// <summary>
        /// On table forced valid.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableForcedValid,
        /// <summary>
        /// On table row added.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableRowAdded,
        /// <summary>
        /// On table row deleted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableRowDeleted,
        /// <summary>
        /// On interpolate table.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnInterpolateTable,
        /// <summary>
        /// On initialize table combo box.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnInitializeTableComboBox,
        /// <summary>
        /// On table cell combo box drop down.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableCellComboBoxDropDown,
        /// <summary>
        /// On swap front and back sides.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "BackSides", Justification = "Ok")]
        OnSwapFrontAndBackSides,
        /// <summary>
        /// On field verified.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnFieldVerified,
        /// <summary>
        /// On field unverified.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnFieldUnverified,
        /// <summary>
        /// On table row inserted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTableRowInserted,
        /// <summary>
        /// Tab loaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TabLoaded,
        /// <summary>
        /// On document scan complete.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDocumentScanComplete,
        /// <summary>
        /// On document save complete.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDocumentSaveComplete,
        /// <summary>
        /// On table populated row inserted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTablePopulatedRowInserted,
        /// <summary>
        /// On create new job before.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCreateNewJobBefore,
        /// <summary>
        /// On barcode captured.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnBarcodeCaptured,
        /// <summary>
        /// On image captured.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnImageCaptured,
        /// <summary>
        /// On image processed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnImageProcessed,
        /// <summary>
        /// On image uploaded.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnImageUploaded,
        /// <summary>
        /// On process tab form load.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnProcessTabFormLoad,
        /// <summary>
        /// Mouse down.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MouseDown,
        /// <summary>
        /// Mouse up.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MouseUp,
        /// <summary>
        /// Mouse move.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MouseMove,
        /// <summary>
        /// Mouse out.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MouseOut,
        /// <summary>
        /// Mouse over.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        MouseOver,
        /// <summary>
        /// Touch start.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TouchStart,
        /// <summary>
        /// Touch end.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TouchEnd,
        /// <summary>
        /// Touch cancel.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TouchCancel,
        /// <summary>
        /// Touch leave.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TouchLeave,
        /// <summary>
        /// Touch move.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        TouchMove,
        /// <summary>
        /// On load.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnLoad,
        /// <summary>
        /// On unload.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnUnload,
        /// <summary>
        /// Before render.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        BeforeRender,
        /// <summary>
        /// After render.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        AfterRender,
        /// <summary>
        /// Tap.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Tap,
        /// <summary>
        /// On merge documents.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnMergeDocuments,
        /// <summary>
        /// Touch list select row.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTouchListSelectRow,
        /// <summary>
        /// Touch menu button 1 click.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTouchMenuButton1Click,
        /// <summary>
        /// Touch menu button 2 click.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTouchMenuButton2Click,
        /// <summary>
        /// Touch swipe button 1 click.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTouchSwipeButton1Click,
        /// <summary>
        /// Touch swipe button 2 click.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTouchSwipeButton2Click,
        /// <summary>
        /// On table populated rows inserted.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnTablePopulatedRowsInserted,
        /// <summary>
        /// Item touch start.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ItemTouchStart,
        /// <summary>
        /// Item touch end.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ItemTouchEnd,
        /// <summary>
        /// Item touch move.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ItemTouchMove,
        /// <summary>
        /// On delete documents.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnDeleteDocuments,
        /// <summary>
        /// On reject documents.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnRejectDocuments,
        /// <summary>
        /// On unreject documents.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnUnrejectDocuments,
        /// <summary>
        /// Document selected.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DocumentSelected,
        /// <summary>
        /// On reject pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnRejectPages,
        /// <summary>
        /// On unreject pages.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Unreject", Justification = "needed")]
        OnUnrejectPages,
        /// <summary>
        /// On scan complete.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnScanComplete,
        /// <summary>
        /// Completed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnCompleted,
        /// <summary>
        /// MFP start button pressed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPStartButtonPressed,
        /// <summary>
        /// MFP pause button pressed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPPauseButtonPressed,
        /// <summary>
        /// MFP clear button pressed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPClearButtonPressed,
        /// <summary>
        /// MFP tips button pressed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPTipsButtonPressed,
        /// <summary>
        /// MFP scan complete.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPScanComplete,
        /// <summary>
        /// Upload complete.
        /// </summary>
        [System.ComponentModel.Description("UploadComplete")]
        [System.Runtime.Serialization.EnumMember]
        UploadComplete,
        /// <summary>
        /// On ingestion started.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        IngestionStarted,
        /// <summary>
        /// On ingestion completed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        IngestionCompleted,
        /// <summary>
        /// On document changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DocumentChanged,
        /// <summary>
        /// On page index changed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PageIndexChanged,
        /// <summary>
        /// MFP scan failed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        MFPScanFailed,
        /// <summary>
        /// Row deselected.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RowDeselected,
        /// <summary>
        /// Control undocked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ControlUndocked,
        /// <summary>
        /// Control docked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ControlDocked,
        /// <summary>
        /// On after split document.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        OnAfterSplitDocument,
        /// <summary>
        /// On capture upload complete.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        CaptureUploadComplete,
        /// <summary>
        /// Refreshed.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Refreshed,
        /// <summary>
        /// Generative Ai Response Returned.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ResponseReturned,
        /// <summary>
        /// Generative Ai Document Clicked.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        DocumentClicked,
        /// <summary>
        /// Generative Ai Reset Chat.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ResetChat,
        /// <summary>
        /// Generative Ai Prompt Entered.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        PromptEntered,
        /// <summary>
        /// Lasso Drawn.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        LassoDrawn,
        [System.Runtime.Serialization.EnumMember] AddPages = 130,
        [System.Runtime.Serialization.EnumMember] AddPopulatedRow = 131,
        [System.Runtime.Serialization.EnumMember] AddPopulatedRows = 132,
        [System.Runtime.Serialization.EnumMember] AddRow = 133,
        [System.Runtime.Serialization.EnumMember] AfterTap = 134,
        [System.Runtime.Serialization.EnumMember] CB_CommonFormLoaded = 135,
        [System.Runtime.Serialization.EnumMember] CancelForm = 136,
        [System.Runtime.Serialization.EnumMember] CaptureBarcode = 137,
        [System.Runtime.Serialization.EnumMember] CaptureImage = 138,
        [System.Runtime.Serialization.EnumMember] ChangeDocumentType = 139,
        [System.Runtime.Serialization.EnumMember] CloseActivity = 141,
        [System.Runtime.Serialization.EnumMember] CloseForm = 142,
        [System.Runtime.Serialization.EnumMember] ComboBoxDropDown = 143,
        [System.Runtime.Serialization.EnumMember] CompleteActivity = 144,
        [System.Runtime.Serialization.EnumMember] CompleteActivityAndTakeNext = 145,
        [System.Runtime.Serialization.EnumMember] CreateFolder = 146,
        [System.Runtime.Serialization.EnumMember] DeleteDocument = 147,
        [System.Runtime.Serialization.EnumMember] DeleteDocuments = 148,
        [System.Runtime.Serialization.EnumMember] DeleteRows = 149,
        [System.Runtime.Serialization.EnumMember] DeleteSelectedFolders = 150,
        [System.Runtime.Serialization.EnumMember] DeleteSelectedPages = 151,
        [System.Runtime.Serialization.EnumMember] DocumentReviewFormLoaded = 152,
        [System.Runtime.Serialization.EnumMember] EB_PauseButtonClick = MFPPauseButtonPressed,
        [System.Runtime.Serialization.EnumMember] EB_ResetButtonPress = MFPClearButtonPressed,
        [System.Runtime.Serialization.EnumMember] EB_StartButtonClick = MFPStartButtonPressed,
        [System.Runtime.Serialization.EnumMember] EB_TipsAndTricksPress = MFPTipsButtonPressed,
        [System.Runtime.Serialization.EnumMember] FieldChanged = 157,
        // The forms server deploys the capture text field's forced-valid and confirmed events under these names.
        [System.Runtime.Serialization.EnumMember] ForceFieldValid = OnFieldForcedValid,
        [System.Runtime.Serialization.EnumMember] ForceTableCellValid = 159,
        [System.Runtime.Serialization.EnumMember] FormOnHidden = 160,
        [System.Runtime.Serialization.EnumMember] FormOnLoad = Loaded,
        [System.Runtime.Serialization.EnumMember] FormOnVisible = 162,
        [System.Runtime.Serialization.EnumMember] Form_Load = Loaded,
        [System.Runtime.Serialization.EnumMember] ImageProcessed = 164,
        [System.Runtime.Serialization.EnumMember] ImageUploaded = 165,
        [System.Runtime.Serialization.EnumMember] IndexingConfirmDocumentType = 166,
        [System.Runtime.Serialization.EnumMember] IndexingFieldConfirmed = OnFieldConfirmed,
        [System.Runtime.Serialization.EnumMember] InsertRow = 168,
        [System.Runtime.Serialization.EnumMember] LoadEvent = 169,
        [System.Runtime.Serialization.EnumMember] LoadScannedDocument = 170,
        [System.Runtime.Serialization.EnumMember] LostFocus = 171,
        [System.Runtime.Serialization.EnumMember] MFPScanScanCompleted = MFPScanComplete,
        [System.Runtime.Serialization.EnumMember] MFPScanScanFailed = MFPScanFailed,
        [System.Runtime.Serialization.EnumMember] MP_IndexTouchComplete = 175,
        [System.Runtime.Serialization.EnumMember] MP_NewPageTouchCompleted = 176,
        [System.Runtime.Serialization.EnumMember] MP_New_Document_Touch_Completed = 177,
        [System.Runtime.Serialization.EnumMember] MergeDocument = 178,
        [System.Runtime.Serialization.EnumMember] MergeDocuments = 179,
        [System.Runtime.Serialization.EnumMember] MoveDocument = 180,
        [System.Runtime.Serialization.EnumMember] MoveFolder = 181,
        [System.Runtime.Serialization.EnumMember] MoveSelectedPagesToFolder = 182,
        [System.Runtime.Serialization.EnumMember] OnFocus = 183,
        [System.Runtime.Serialization.EnumMember] OnchangeEvent = 184,
        [System.Runtime.Serialization.EnumMember] OutOfBrowser = 185,
        [System.Runtime.Serialization.EnumMember] OverrideDocumentProblem = 186,
        [System.Runtime.Serialization.EnumMember] OverrideFolderProblem = 187,
        [System.Runtime.Serialization.EnumMember] PageIndexFormLoaded = 188,
        [System.Runtime.Serialization.EnumMember] ProcessTabLoaded = 189,
        [System.Runtime.Serialization.EnumMember] RadioButtonChanged = RadioButtonSelectionChanged,
        [System.Runtime.Serialization.EnumMember] RejectDocuments = 191,
        [System.Runtime.Serialization.EnumMember] RejectSelectedPages = 192,
        [System.Runtime.Serialization.EnumMember] ReleaseForm = 193,
        [System.Runtime.Serialization.EnumMember] RenderFormComplete = 194,
        [System.Runtime.Serialization.EnumMember] RestoreDocumentProblem = 195,
        [System.Runtime.Serialization.EnumMember] RestoreFolderProblem = 196,
        [System.Runtime.Serialization.EnumMember] RotateSelectedPages = 197,
        [System.Runtime.Serialization.EnumMember] Save = 198,
        [System.Runtime.Serialization.EnumMember] ScanComplete = 199,
        [System.Runtime.Serialization.EnumMember] ScanFormLoaded = 200,
        [System.Runtime.Serialization.EnumMember] ScanOnCreateNewJob = 201,
        [System.Runtime.Serialization.EnumMember] SelectDocument = 202,
        [System.Runtime.Serialization.EnumMember] SelectFolder = 203,
        [System.Runtime.Serialization.EnumMember] SplitDocument = 204,
        [System.Runtime.Serialization.EnumMember] SwapFrontBackSides = 205,
        [System.Runtime.Serialization.EnumMember] TabPageLoad = 206,
        [System.Runtime.Serialization.EnumMember] TableCellComboBoxDropDown = 207,
        [System.Runtime.Serialization.EnumMember] TableCellConfirmEvent = 208,
        [System.Runtime.Serialization.EnumMember] TableCellForceValidEvent = 209,
        [System.Runtime.Serialization.EnumMember] TableInterpolate = 210,
        [System.Runtime.Serialization.EnumMember] TouchListSelectRow = 211,
        [System.Runtime.Serialization.EnumMember] UnrejectDocuments = 212,
        [System.Runtime.Serialization.EnumMember] UnrejectSelectedPages = 213,
        [System.Runtime.Serialization.EnumMember] ValidationFormLoaded = 214,
        [System.Runtime.Serialization.EnumMember] VerificationFormLoaded = 215,
        [System.Runtime.Serialization.EnumMember] WebCaptureDocumentChanged = 216,
        [System.Runtime.Serialization.EnumMember] WebCaptureDocumentSave = 217,
        [System.Runtime.Serialization.EnumMember] WebCaptureIngestionCompleted = 218,
        [System.Runtime.Serialization.EnumMember] WebCaptureIngestionStarted = 219,
        [System.Runtime.Serialization.EnumMember] WebCapturePageIndexChanged = 220,
        [System.Runtime.Serialization.EnumMember] BeforeRenderEvent = BeforeRender,
        [System.Runtime.Serialization.EnumMember] CaptureControlActivated = 221,
        [System.Runtime.Serialization.EnumMember] ClockwiseRotateClick = 222,
        [System.Runtime.Serialization.EnumMember] ComponentCreated = 223,
        [System.Runtime.Serialization.EnumMember] ControlStateChanged = 224,
        [System.Runtime.Serialization.EnumMember] CounterClockwiseRotateClick = 225,
        [System.Runtime.Serialization.EnumMember] CreateListItemClick = 226,
        [System.Runtime.Serialization.EnumMember] CropClick = 227,
        [System.Runtime.Serialization.EnumMember] DeletingListItemClick = 228,
        [System.Runtime.Serialization.EnumMember] DocumentNavigateFirstPage = 229,
        [System.Runtime.Serialization.EnumMember] DocumentNavigateLastPage = 230,
        [System.Runtime.Serialization.EnumMember] DocumentNavigateNextPage = 231,
        [System.Runtime.Serialization.EnumMember] DocumentNavigatePreviousPage = 232,
        [System.Runtime.Serialization.EnumMember] DocumentReuploadImageConvertMultiplePages = 233,
        [System.Runtime.Serialization.EnumMember] DocumentReuploadImageConvertSinglePage = 234,
        [System.Runtime.Serialization.EnumMember] DocumentSkip = 235,
        [System.Runtime.Serialization.EnumMember] DocumentUploadImageMergePages = 236,
        [System.Runtime.Serialization.EnumMember] DocumentVerificationBackEndError = 237,
        [System.Runtime.Serialization.EnumMember] DordalixFieldChanged = 238,
        [System.Runtime.Serialization.EnumMember] FormApproved = 239,
        [System.Runtime.Serialization.EnumMember] FormRejected = 240,
        [System.Runtime.Serialization.EnumMember] MergingListItemClick = 241,
        [System.Runtime.Serialization.EnumMember] MergingPageListItemClick = 242,
        [System.Runtime.Serialization.EnumMember] OnCancelUpload = 243,
        [System.Runtime.Serialization.EnumMember] OnChartDoubleClicked = 244,
        [System.Runtime.Serialization.EnumMember] OnClickEvent = Clicked,
        [System.Runtime.Serialization.EnumMember] OnClientDocumentLoaded = 245,
        [System.Runtime.Serialization.EnumMember] OnEmbeddedDocumentLoaded = 246,
        [System.Runtime.Serialization.EnumMember] OnEmbeddedResourceLoaded = 247,
        [System.Runtime.Serialization.EnumMember] OnInitializeEvent = 248,
        [System.Runtime.Serialization.EnumMember] OnLoadEvent = Loaded,
        [System.Runtime.Serialization.EnumMember] PageListItemClick = 250,
        [System.Runtime.Serialization.EnumMember] PageNextClick = 251,
        [System.Runtime.Serialization.EnumMember] PagePreviousClick = 252,
        [System.Runtime.Serialization.EnumMember] PreventJobCreationEventType = 253,
        [System.Runtime.Serialization.EnumMember] RejectClick = 254,
        [System.Runtime.Serialization.EnumMember] RotateAllClick = 255,
        [System.Runtime.Serialization.EnumMember] SplittingListItemClick = 256,
        [System.Runtime.Serialization.EnumMember] SplittingPageListItemClick = 257,
        [System.Runtime.Serialization.EnumMember] TableControlMouseDown = 258,
        [System.Runtime.Serialization.EnumMember] TableControlMouseUp = 259,
        [System.Runtime.Serialization.EnumMember] ToggleBatchMetadataClick = 260,
        [System.Runtime.Serialization.EnumMember] ToggleDocumentMetadataClick = 261,
        [System.Runtime.Serialization.EnumMember] ToggleOCRClick = 262,
        [System.Runtime.Serialization.EnumMember] TogglePageMetadataClick = 263,
        [System.Runtime.Serialization.EnumMember] ToggleThumbnailsClick = 264,
        [System.Runtime.Serialization.EnumMember] UndoCreateListItemClick = 265,
        [System.Runtime.Serialization.EnumMember] UndoDeleteListItemClick = 266,
        [System.Runtime.Serialization.EnumMember] UndoMergingPageListItemClick = 267,
        [System.Runtime.Serialization.EnumMember] UndoSplittingPageListItemClick = 268,
        [System.Runtime.Serialization.EnumMember] Validate = 269,
        // Members the validation capture control names.
        [System.Runtime.Serialization.EnumMember] OnActivate = 270,
        [System.Runtime.Serialization.EnumMember] OnAfterLoading = 271,
        [System.Runtime.Serialization.EnumMember] OnBeforeSubmitting = 272,
        [System.Runtime.Serialization.EnumMember] OnBlur = 273,
        [System.Runtime.Serialization.EnumMember] OnCancel = 274,
        [System.Runtime.Serialization.EnumMember] OnChangeThumbnail = 275,
        [System.Runtime.Serialization.EnumMember] OnClick = Clicked,
        [System.Runtime.Serialization.EnumMember] OnDeActivate = 277,
        [System.Runtime.Serialization.EnumMember] OnDeleteRow = 278,
        [System.Runtime.Serialization.EnumMember] OnImageFlip = 279,
        [System.Runtime.Serialization.EnumMember] OnInsertRow = 280,
        [System.Runtime.Serialization.EnumMember] OnItemMouseDoubleClick = 281,
        [System.Runtime.Serialization.EnumMember] OnItemMouseDown = 282,
        [System.Runtime.Serialization.EnumMember] OnItemMouseMove = 283,
        [System.Runtime.Serialization.EnumMember] OnKeyDown = 284,
        [System.Runtime.Serialization.EnumMember] OnLoadData = 285,
        [System.Runtime.Serialization.EnumMember] OnMouseDoubleClick = 286,
        [System.Runtime.Serialization.EnumMember] OnMouseMove = 287,
        [System.Runtime.Serialization.EnumMember] OnPopupMenu = 288,
        [System.Runtime.Serialization.EnumMember] OnRotate = 289,
        [System.Runtime.Serialization.EnumMember] OnRowChange = 290,
        [System.Runtime.Serialization.EnumMember] OnScroll = 291,
        [System.Runtime.Serialization.EnumMember] OnSelectSubform = 292,
        [System.Runtime.Serialization.EnumMember] OnSubmit = 293,
        [System.Runtime.Serialization.EnumMember] OnUnloadForm = 294,
        [System.Runtime.Serialization.EnumMember] OnWindowResize = 295,
        [System.Runtime.Serialization.EnumMember] OnZoom = 296,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_Click = 297,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_DblClick = 298,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_RightClick = 299,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_RightDblClick = 300,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_GotFocus = 301,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_LostFocus = 302,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_MouseHover = 303,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_MouseDown = 304,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_MouseEnter = 305,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_MouseLeave = 306,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_KeyPress = 307,
        [System.Runtime.Serialization.EnumMember] TableCaptureControl_PreFill = 308,
        [System.Runtime.Serialization.EnumMember] KeyPress = 309,
        [System.Runtime.Serialization.EnumMember] KeyPressEnter = 310,
        [System.Runtime.Serialization.EnumMember] KeyPressLeave = 311,
        [System.Runtime.Serialization.EnumMember] DocumentContainerControlButtonClick = 312,
        [System.Runtime.Serialization.EnumMember] OnClientClick = 313,
        [System.Runtime.Serialization.EnumMember] OnShowingSession = 314,
        [System.Runtime.Serialization.EnumMember] OnPageDeleted = 315,
        [System.Runtime.Serialization.EnumMember] OnPageMoved = 316,
        [System.Runtime.Serialization.EnumMember] OnError = 317,
        [System.Runtime.Serialization.EnumMember] OnLoadingStarted = 318,
        [System.Runtime.Serialization.EnumMember] OnLoadingFinished = 319,
        [System.Runtime.Serialization.EnumMember] OnSessionClosed = 320,
        [System.Runtime.Serialization.EnumMember] ActionsComplete = 321,
        // The MFP scan create-new-job builder wires the device's Start key under this name.
        [System.Runtime.Serialization.EnumMember] ActivityInitialized = MFPStartButtonPressed,
        [System.Runtime.Serialization.EnumMember] AddRows = 323,
        [System.Runtime.Serialization.EnumMember] AfterSplitDocument = 324,
        [System.Runtime.Serialization.EnumMember] BeforeChangeDocumentType = 325,
        [System.Runtime.Serialization.EnumMember] BeforeDeleteDocuments = 326,
        [System.Runtime.Serialization.EnumMember] BeforeImport = 327,
        [System.Runtime.Serialization.EnumMember] BeforeMergeDocument = 328,
        [System.Runtime.Serialization.EnumMember] BeforeMergeDocuments = 329,
        [System.Runtime.Serialization.EnumMember] BeforeRejectDocuments = 330,
        [System.Runtime.Serialization.EnumMember] BeforeRejectPages = 331,
        [System.Runtime.Serialization.EnumMember] BeforeRotatePages = 332,
        [System.Runtime.Serialization.EnumMember] BeforeUnrejectDocuments = 333,
        [System.Runtime.Serialization.EnumMember] BeforeUnrejectPages = 334,
        [System.Runtime.Serialization.EnumMember] ButtonClick = Clicked,
        [System.Runtime.Serialization.EnumMember] DatePickerValueChanged = DateChanged,
        [System.Runtime.Serialization.EnumMember] CellChange = 336,
        [System.Runtime.Serialization.EnumMember] CellKeyDown = 337,
        [System.Runtime.Serialization.EnumMember] CellLostFocus = 338,
        [System.Runtime.Serialization.EnumMember] ChangeDocumentTypeAction = 339,
        [System.Runtime.Serialization.EnumMember] ChangeThumbnailDisplayMode = 340,
        [System.Runtime.Serialization.EnumMember] CheckBoxChecked = CheckChanged,
        [System.Runtime.Serialization.EnumMember] ClearRow = 342,
        // The folder-type form builder hangs a field's confirm and forced-valid actions on these names.
        [System.Runtime.Serialization.EnumMember] Confirm = OnFieldConfirmed,
        [System.Runtime.Serialization.EnumMember] ControlClicked = Tap,
        [System.Runtime.Serialization.EnumMember] ControlDataChanged = FieldValidate,
        // The MFP scan create-new-job builder fetches the scan profile on the form's load event under this name.
        [System.Runtime.Serialization.EnumMember] DOMLoaded = Loaded,
        // The device form builder hangs the field validations on the device form's validate event under this name.
        [System.Runtime.Serialization.EnumMember] DataChanged = FormValidate,
        [System.Runtime.Serialization.EnumMember] DataObjectsSelected = 348,
        [System.Runtime.Serialization.EnumMember] DeleteRow = 349,
        [System.Runtime.Serialization.EnumMember] DocReviewMergeDocumentAction = 350,
        [System.Runtime.Serialization.EnumMember] DocReviewMergeDocumentsAction = 351,
        [System.Runtime.Serialization.EnumMember] DocReviewRejectPagesAction = 352,
        [System.Runtime.Serialization.EnumMember] DocReviewRotatePagesAction = 353,
        [System.Runtime.Serialization.EnumMember] DocReviewUnrejectPageAction = 354,
        [System.Runtime.Serialization.EnumMember] DocumentReviewDeleteDocumentsAction = 355,
        [System.Runtime.Serialization.EnumMember] DocumentReviewRejectDocumentsAction = 356,
        [System.Runtime.Serialization.EnumMember] DocumentReviewUnrejectDocumentsAction = 357,
        [System.Runtime.Serialization.EnumMember] DocumentSelectedDeleted = 358,
        [System.Runtime.Serialization.EnumMember] DocumentSelectedMerged = 359,
        [System.Runtime.Serialization.EnumMember] DocumentSelectedRejected = 360,
        [System.Runtime.Serialization.EnumMember] DocumentSelectedUnrejected = 361,
        [System.Runtime.Serialization.EnumMember] DropDownSelectionChanged = SelectionChanged,
        [System.Runtime.Serialization.EnumMember] Forced = OnFieldForcedValid,
        // The device form builder hangs the create-new-job action on the device form's create-new-job event under this name.
        [System.Runtime.Serialization.EnumMember] FormOkClick = ScanCreateNewJob,
        [System.Runtime.Serialization.EnumMember] Form_OnLoad = Loaded,
        [System.Runtime.Serialization.EnumMember] GetPrecisionUpdates = 366,
        [System.Runtime.Serialization.EnumMember] GridFilter = 367,
        [System.Runtime.Serialization.EnumMember] LeftOverlayButtonClicked = 368,
        [System.Runtime.Serialization.EnumMember] Load = Loaded,
        [System.Runtime.Serialization.EnumMember] MFP_OnCancel = 370,
        [System.Runtime.Serialization.EnumMember] MFP_OnComplete = 371,
        [System.Runtime.Serialization.EnumMember] MFP_ScanSuccess = 372,
        [System.Runtime.Serialization.EnumMember] OnFocusLoss = 374,
        [System.Runtime.Serialization.EnumMember] OnRuntimeEvent = Clicked,
        [System.Runtime.Serialization.EnumMember] PasteRow = 376,
        [System.Runtime.Serialization.EnumMember] RejectPages = 377,
        [System.Runtime.Serialization.EnumMember] ResetDefaultValue = 378,
        [System.Runtime.Serialization.EnumMember] RightOverlayButtonClicked = 379,
        [System.Runtime.Serialization.EnumMember] RotatePages = 380,
        [System.Runtime.Serialization.EnumMember] RotatePagesAction = 381,
        [System.Runtime.Serialization.EnumMember] RowFocus = 382,
        [System.Runtime.Serialization.EnumMember] SelectedIndexChanged = 383,
        [System.Runtime.Serialization.EnumMember] SelectedMerge = 384,
        [System.Runtime.Serialization.EnumMember] SelectedPagesRejected = 385,
        [System.Runtime.Serialization.EnumMember] SelectedPagesUnrejected = 386,
        [System.Runtime.Serialization.EnumMember] Selection = 387,
        [System.Runtime.Serialization.EnumMember] SubmitButton_StateChanged = 388,
        [System.Runtime.Serialization.EnumMember] TableLayoutInterpolate = 389,
        [System.Runtime.Serialization.EnumMember] TableModified = 390,
        [System.Runtime.Serialization.EnumMember] TextBoxChanged = TextChanged,
        // The MFP scan create-new-job builder wires the device's Clear (reset) key under this name.
        [System.Runtime.Serialization.EnumMember] TimerReset = MFPClearButtonPressed,
        // The MFP scan create-new-job builder wires the device's Pause key (discard the work and start over) under this name.
        [System.Runtime.Serialization.EnumMember] TimerTicked = MFPPauseButtonPressed,
        [System.Runtime.Serialization.EnumMember] UnrejectPages = 394,
        // The document-type form builder hangs a field's forced-valid action on this name.
        [System.Runtime.Serialization.EnumMember] Validating = OnFieldForcedValid,
        [System.Runtime.Serialization.EnumMember] ValueChanged = 396,
        [System.Runtime.Serialization.EnumMember] ValueConfirmed = 397,
        [System.Runtime.Serialization.EnumMember] VerificationCapture_OnRejectDocuments = 398,
        [System.Runtime.Serialization.EnumMember] VerificationCapture_OnRejectPages = 399,
        [System.Runtime.Serialization.EnumMember] VerificationCapture_OnUnrejectDocuments = 400,
        [System.Runtime.Serialization.EnumMember] VerificationCapture_OnUnrejectPages = 401,
        // The events of the SDK's document review capture control (028 EventTypeIdentity) that no core event stands for.
        [System.Runtime.Serialization.EnumMember] ActivityMenuClicked = 402,
        [System.Runtime.Serialization.EnumMember] Changed = 403,
        [System.Runtime.Serialization.EnumMember] Check = 404,
        [System.Runtime.Serialization.EnumMember] Completed = 405,
        [System.Runtime.Serialization.EnumMember] Completing = 406,
        [System.Runtime.Serialization.EnumMember] ControlInitialization = 407,
        [System.Runtime.Serialization.EnumMember] DocumentExportClicked = 408,
        [System.Runtime.Serialization.EnumMember] DocumentRefreshed = 409,
        [System.Runtime.Serialization.EnumMember] DocumentRetrieved = 410,
        [System.Runtime.Serialization.EnumMember] DoubleClicked = 411,
        [System.Runtime.Serialization.EnumMember] Entering = 412,
        [System.Runtime.Serialization.EnumMember] FirstPage = 413,
        [System.Runtime.Serialization.EnumMember] FormInitialization = 414,
        [System.Runtime.Serialization.EnumMember] GotFocus = 415,
        [System.Runtime.Serialization.EnumMember] HotSpotClick = 416,
        [System.Runtime.Serialization.EnumMember] LastPage = 417,
        [System.Runtime.Serialization.EnumMember] Leaving = 418,
        [System.Runtime.Serialization.EnumMember] Loading = 419,
        [System.Runtime.Serialization.EnumMember] MouseEnter = 420,
        [System.Runtime.Serialization.EnumMember] MouseHover = 421,
        [System.Runtime.Serialization.EnumMember] MouseLeave = 422,
        [System.Runtime.Serialization.EnumMember] MouseWheel = 423,
        [System.Runtime.Serialization.EnumMember] NextPage = 424,
        [System.Runtime.Serialization.EnumMember] PreClicked = 425,
        [System.Runtime.Serialization.EnumMember] PreviousPage = 426,
        [System.Runtime.Serialization.EnumMember] SelectedThumbnailChanged = 427,
        [System.Runtime.Serialization.EnumMember] Zoom = 428,
    }
}
