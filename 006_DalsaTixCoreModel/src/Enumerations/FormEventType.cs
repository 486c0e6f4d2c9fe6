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
        AddPages = 130,
        AddPopulatedRow = 131,
        AddPopulatedRows = 132,
        AddRow = 133,
        AfterTap = 134,
        CB_CommonFormLoaded = 135,
        CancelForm = 136,
        CaptureBarcode = 137,
        CaptureImage = 138,
        ChangeDocumentType = 139,
        CloseActivity = 141,
        CloseForm = 142,
        ComboBoxDropDown = 143,
        CompleteActivity = 144,
        CompleteActivityAndTakeNext = 145,
        CreateFolder = 146,
        DeleteDocument = 147,
        DeleteDocuments = 148,
        DeleteRows = 149,
        DeleteSelectedFolders = 150,
        DeleteSelectedPages = 151,
        DocumentReviewFormLoaded = 152,
        EB_PauseButtonClick = 153,
        EB_ResetButtonPress = 154,
        EB_StartButtonClick = 155,
        EB_TipsAndTricksPress = 156,
        FieldChanged = 157,
        ForceFieldValid = 158,
        ForceTableCellValid = 159,
        FormOnHidden = 160,
        FormOnLoad = 161,
        FormOnVisible = 162,
        Form_Load = 163,
        ImageProcessed = 164,
        ImageUploaded = 165,
        IndexingConfirmDocumentType = 166,
        IndexingFieldConfirmed = 167,
        InsertRow = 168,
        LoadEvent = 169,
        LoadScannedDocument = 170,
        LostFocus = 171,
        MFPScanScanCompleted = 173,
        MFPScanScanFailed = 174,
        MP_IndexTouchComplete = 175,
        MP_NewPageTouchCompleted = 176,
        MP_New_Document_Touch_Completed = 177,
        MergeDocument = 178,
        MergeDocuments = 179,
        MoveDocument = 180,
        MoveFolder = 181,
        MoveSelectedPagesToFolder = 182,
        OnFocus = 183,
        OnchangeEvent = 184,
        OutOfBrowser = 185,
        OverrideDocumentProblem = 186,
        OverrideFolderProblem = 187,
        PageIndexFormLoaded = 188,
        ProcessTabLoaded = 189,
        RadioButtonChanged = 190,
        RejectDocuments = 191,
        RejectSelectedPages = 192,
        ReleaseForm = 193,
        RenderFormComplete = 194,
        RestoreDocumentProblem = 195,
        RestoreFolderProblem = 196,
        RotateSelectedPages = 197,
        Save = 198,
        ScanComplete = 199,
        ScanFormLoaded = 200,
        ScanOnCreateNewJob = 201,
        SelectDocument = 202,
        SelectFolder = 203,
        SplitDocument = 204,
        SwapFrontBackSides = 205,
        TabPageLoad = 206,
        TableCellComboBoxDropDown = 207,
        TableCellConfirmEvent = 208,
        TableCellForceValidEvent = 209,
        TableInterpolate = 210,
        TouchListSelectRow = 211,
        UnrejectDocuments = 212,
        UnrejectSelectedPages = 213,
        ValidationFormLoaded = 214,
        VerificationFormLoaded = 215,
        WebCaptureDocumentChanged = 216,
        WebCaptureDocumentSave = 217,
        WebCaptureIngestionCompleted = 218,
        WebCaptureIngestionStarted = 219,
        WebCapturePageIndexChanged = 220,
        BeforeRenderEvent = BeforeRender,
        CaptureControlActivated = 221,
        ClockwiseRotateClick = 222,
        ComponentCreated = 223,
        ControlStateChanged = 224,
        CounterClockwiseRotateClick = 225,
        CreateListItemClick = 226,
        CropClick = 227,
        DeletingListItemClick = 228,
        DocumentNavigateFirstPage = 229,
        DocumentNavigateLastPage = 230,
        DocumentNavigateNextPage = 231,
        DocumentNavigatePreviousPage = 232,
        DocumentReuploadImageConvertMultiplePages = 233,
        DocumentReuploadImageConvertSinglePage = 234,
        DocumentSkip = 235,
        DocumentUploadImageMergePages = 236,
        DocumentVerificationBackEndError = 237,
        DordalixFieldChanged = 238,
        FormApproved = 239,
        FormRejected = 240,
        MergingListItemClick = 241,
        MergingPageListItemClick = 242,
        OnCancelUpload = 243,
        OnChartDoubleClicked = 244,
        OnClickEvent = Clicked,
        OnClientDocumentLoaded = 245,
        OnEmbeddedDocumentLoaded = 246,
        OnEmbeddedResourceLoaded = 247,
        OnInitializeEvent = 248,
        OnLoadEvent = 249,
        PageListItemClick = 250,
        PageNextClick = 251,
        PagePreviousClick = 252,
        PreventJobCreationEventType = 253,
        RejectClick = 254,
        RotateAllClick = 255,
        SplittingListItemClick = 256,
        SplittingPageListItemClick = 257,
        TableControlMouseDown = 258,
        TableControlMouseUp = 259,
        ToggleBatchMetadataClick = 260,
        ToggleDocumentMetadataClick = 261,
        ToggleOCRClick = 262,
        TogglePageMetadataClick = 263,
        ToggleThumbnailsClick = 264,
        UndoCreateListItemClick = 265,
        UndoDeleteListItemClick = 266,
        UndoMergingPageListItemClick = 267,
        UndoSplittingPageListItemClick = 268,
        Validate = 269,
        // Members the validation capture control names.
        OnActivate = 270,
        OnAfterLoading = 271,
        OnBeforeSubmitting = 272,
        OnBlur = 273,
        OnCancel = 274,
        OnChangeThumbnail = 275,
        OnClick = 276,
        OnDeActivate = 277,
        OnDeleteRow = 278,
        OnImageFlip = 279,
        OnInsertRow = 280,
        OnItemMouseDoubleClick = 281,
        OnItemMouseDown = 282,
        OnItemMouseMove = 283,
        OnKeyDown = 284,
        OnLoadData = 285,
        OnMouseDoubleClick = 286,
        OnMouseMove = 287,
        OnPopupMenu = 288,
        OnRotate = 289,
        OnRowChange = 290,
        OnScroll = 291,
        OnSelectSubform = 292,
        OnSubmit = 293,
        OnUnloadForm = 294,
        OnWindowResize = 295,
        OnZoom = 296,
        TableCaptureControl_Click = 297,
        TableCaptureControl_DblClick = 298,
        TableCaptureControl_RightClick = 299,
        TableCaptureControl_RightDblClick = 300,
        TableCaptureControl_GotFocus = 301,
        TableCaptureControl_LostFocus = 302,
        TableCaptureControl_MouseHover = 303,
        TableCaptureControl_MouseDown = 304,
        TableCaptureControl_MouseEnter = 305,
        TableCaptureControl_MouseLeave = 306,
        TableCaptureControl_KeyPress = 307,
        TableCaptureControl_PreFill = 308,
        KeyPress = 309,
        KeyPressEnter = 310,
        KeyPressLeave = 311,
        DocumentContainerControlButtonClick = 312,
        OnClientClick = 313,
        OnShowingSession = 314,
        OnPageDeleted = 315,
        OnPageMoved = 316,
        OnError = 317,
        OnLoadingStarted = 318,
        OnLoadingFinished = 319,
        OnSessionClosed = 320,
        ActionsComplete = 321,
        ActivityInitialized = 322,
        AddRows = 323,
        AfterSplitDocument = 324,
        BeforeChangeDocumentType = 325,
        BeforeDeleteDocuments = 326,
        BeforeImport = 327,
        BeforeMergeDocument = 328,
        BeforeMergeDocuments = 329,
        BeforeRejectDocuments = 330,
        BeforeRejectPages = 331,
        BeforeRotatePages = 332,
        BeforeUnrejectDocuments = 333,
        BeforeUnrejectPages = 334,
        ButtonClick = 335,
        CellChange = 336,
        CellKeyDown = 337,
        CellLostFocus = 338,
        ChangeDocumentTypeAction = 339,
        ChangeThumbnailDisplayMode = 340,
        CheckBoxChecked = 341,
        ClearRow = 342,
        Confirm = 343,
        ControlClicked = 344,
        ControlDataChanged = 345,
        DOMLoaded = 346,
        DataChanged = 347,
        DataObjectsSelected = 348,
        DeleteRow = 349,
        DocReviewMergeDocumentAction = 350,
        DocReviewMergeDocumentsAction = 351,
        DocReviewRejectPagesAction = 352,
        DocReviewRotatePagesAction = 353,
        DocReviewUnrejectPageAction = 354,
        DocumentReviewDeleteDocumentsAction = 355,
        DocumentReviewRejectDocumentsAction = 356,
        DocumentReviewUnrejectDocumentsAction = 357,
        DocumentSelectedDeleted = 358,
        DocumentSelectedMerged = 359,
        DocumentSelectedRejected = 360,
        DocumentSelectedUnrejected = 361,
        DropDownSelectionChanged = 362,
        Forced = 363,
        FormOkClick = 364,
        Form_OnLoad = 365,
        GetPrecisionUpdates = 366,
        GridFilter = 367,
        LeftOverlayButtonClicked = 368,
        Load = 369,
        MFP_OnCancel = 370,
        MFP_OnComplete = 371,
        MFP_ScanSuccess = 372,
        OnFocusLoss = 374,
        OnRuntimeEvent = 375,
        PasteRow = 376,
        RejectPages = 377,
        ResetDefaultValue = 378,
        RightOverlayButtonClicked = 379,
        RotatePages = 380,
        RotatePagesAction = 381,
        RowFocus = 382,
        SelectedIndexChanged = 383,
        SelectedMerge = 384,
        SelectedPagesRejected = 385,
        SelectedPagesUnrejected = 386,
        Selection = 387,
        SubmitButton_StateChanged = 388,
        TableLayoutInterpolate = 389,
        TableModified = 390,
        TextBoxChanged = 391,
        TimerReset = 392,
        TimerTicked = 393,
        UnrejectPages = 394,
        Validating = 395,
        ValueChanged = 396,
        ValueConfirmed = 397,
        VerificationCapture_OnRejectDocuments = 398,
        VerificationCapture_OnRejectPages = 399,
        VerificationCapture_OnUnrejectDocuments = 400,
        VerificationCapture_OnUnrejectPages = 401,
    }
}
