using System;
using System.Collections.Generic;
using System.Linq;

namespace Agility.Common
{
    /// <summary>
    /// An enumeration of the available Agility Global String resources.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags",
        Justification = "ok")]
    public enum StringName
    {
        /// <summary>
        /// Unknown or unset value
        /// </summary>
        None = 0,

        /// <summary>
        /// Exception message summary - uses {0} for a database name and {1} for exception details summary.
        /// </summary>
        DBExceptionRaised = 1,

        /// <summary>
        /// Exception message summary - uses {0} for exception type and {1} for an exception details summary.
        /// </summary>
        ExceptionRaised = 2,

        /// <summary>
        /// Exception message details when a string argument is an empty string - use {0} for arg name replacement.
        /// </summary>
        StringArgumentEmpty = 3,

        /// <summary>
        /// Exception message details when a string argument is unknown - use {0} for arg name and {1} for the unknown value.
        /// </summary>
        Unknown = 4,

        /// <summary>
        /// Scope level value for Process
        /// </summary>
        ProcessScope = 5,

        /// <summary>
        /// Scope level value for Document
        /// </summary>
        CaseScope = 6,

        /// <summary>
        /// Category value for a new Task Template.
        /// </summary>
        DefaultCategory = 7,

        /// <summary>
        /// Exception message - use {0} for form name.
        /// </summary>
        FormNotFound = 8,

        #region Calendar Types

        /// <summary>
        /// String for Non Working days.
        /// </summary>
        NonworkingDay = 9,

        /// <summary>
        /// String for Working days.
        /// </summary>
        WorkingDay = 10,

        /// <summary>
        /// String for calendar type changes.
        /// </summary>
        WorkingTimeChanged = 11,

        /// <summary>
        /// String for debit entry removed.
        /// </summary>
        DebitRemoved = 12,

        /// <summary>
        /// String for debit entry added.
        /// </summary>
        DebitAdded = 13,

        /// <summary>
        /// String for debit entry changed.
        /// </summary>
        DebitModified = 14,

        /// <summary>
        /// String for credit entry removed.
        /// </summary>
        CreditRemoved = 15,

        /// <summary>
        /// String for credit entry added.
        /// </summary>
        CreditAdded = 16,

        /// <summary>
        /// String for credit entry changed.
        /// </summary>
        CreditModified = 17,

        /// <summary>
        /// Used for work pattern change summary
        /// </summary>
        WorkPatternChanged = 18,

        /// <summary>
        /// Used for work pattern change resource summary
        /// </summary>
        WorkPatternChanged2 = 19,

        /// <summary>
        /// Used for team based changes summary
        /// </summary>
        ForTeam = 20,

        /// <summary>
        /// String used for summary when a default pattern is added with dates.
        /// </summary>
        DefaultPatternAddedWithDates = 21,

        /// <summary>
        /// String used for summary when a default pattern is added without dates.
        /// </summary>
        DefaultPatternAddedNoDates = 22,

        #endregion Calendar Types

        #region Work Pattern Types

        /// <summary>
        /// String for default work patterns
        /// </summary>
        Default = 23,

        /// <summary>
        /// String for work patterns that are not the default
        /// </summary>
        NonDefault = 24,

        /// <summary>
        /// String for work pattern times of 0 hours, 0 minutes
        /// </summary>
        WPNone = 25,

        #endregion Work Pattern Types

        /// <summary>
        /// String used for summary when a default pattern is deleted
        /// </summary>
        DefaultPatternDeleted = 26,

        /// <summary>
        /// Information message text when note is updated due to Version Upgrade.
        /// </summary>
        JobUpgradeNote = 27,

        /// <summary>
        /// Cache Manager Name for Business Calendar
        /// </summary>
        BusinessCalendarCacheManager = 28,

        /// <summary>
        /// Information message text when note is updated.
        /// </summary>
        SuspendJob = 29,

        /// <summary>
        /// Cache Manager Name for Tenants
        /// </summary>
        TenantsCacheManager = 30,

        /// <summary>
        /// Heading used for Insight Reports
        /// </summary>
        ReportsCount = 31,

        /// <summary>
        /// Heading used for Insight Reports
        /// </summary>
        ReportsAverage = 32,

        /// <summary>
        /// Heading used for Insight Reports
        /// </summary>
        ReportsSum = 33,

        /// <summary>
        /// Heading used for Insight Reports
        /// </summary>
        ReportsMax = 34,

        /// <summary>
        /// Heading used for Insight Reports
        /// </summary>
        ReportsMin = 35,

        /// <summary>
        /// Information message text when note is updated due to Score Evaluation.
        /// </summary>
        ScoreEvaluationNote = 36,

        /// <summary>
        /// Text used for map status no.
        /// </summary>
        ProcessMapStatusNo = 37,

        /// <summary>
        /// Text used for map status yes.
        /// </summary>
        ProcessMapStatusYes = 38,

        /// <summary>
        /// Email subject text for tenants update email.
        /// </summary>
        MailSubjectTenantUpdate = 39,

        /// <summary>
        /// Email body text for tenants update email.
        /// </summary>
        MailBodyTenantUpdate = 40,

        /// <summary>
        /// Email subject text for tenants add email.
        /// </summary>
        MailSubjectTenantAdd = 41,

        /// <summary>
        /// Email body text for tenants add email.
        /// </summary>
        MailBodyTenantAdd = 42,

        /// <summary>
        /// Information message text when note is updated.
        /// </summary>
        SuspendJobRequiredResourcesUnavailable = 43,

        /// <summary>
        /// Information message text for invalid format.
        /// </summary>
        InvalidFormat = 44,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is created.
        /// </summary>
        SharepointItemAddedEvent = 45,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is modified.
        /// </summary>
        SharepointItemUpdatedEvent = 46,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is deleting.
        /// </summary>
        SharepointItemItemDeletingEvent = 47,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is checked in.
        /// </summary>
        SharepointItemCheckedInEvent = 48,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is check out.
        /// </summary>
        SharepointItemCheckedOutEvent = 49,

        /// <summary>
        /// Partial text for HTTP Post event of SharePoint item is undo check out.
        /// </summary>
        SharepointItemUncheckedOutEvent = 50,

        /// <summary>
        /// Text used for Document Libraries.
        /// </summary>
        SharepointLibraries = 51,

        /// <summary>
        /// Text used for Communications.
        /// </summary>
        SharepointCommunications = 52,

        /// <summary>
        /// Text used for Custom Lists.
        /// </summary>
        SharepointCustomLists = 53,

        /// <summary>
        /// Text used for Tracking.
        /// </summary>
        SharepointTracking = 54,

        /// <summary>
        /// Text used for Import from Spreadsheet.
        /// </summary>
        SharepointImportSpreadsheet = 55,

        /// <summary>
        /// Text used for Announcements.
        /// </summary>
        SharepointAnnouncements = 56,

        /// <summary>
        /// Text used for a Custom List in Datasheet View.
        /// </summary>
        SharepointCustomListInDatasheetView = 57,

        /// <summary>
        /// Text used for a Custom List.
        /// </summary>
        SharepointCustomList = 58,

        /// <summary>
        /// Text used for Distribution Groups.
        /// </summary>
        SharepointDistributionGroups = 59,

        /// <summary>
        /// Text used for Administration Task
        /// </summary>
        SharepointAdministratorTasks = 60,

        /// <summary>
        /// Text used for a Picture Library.
        /// </summary>
        SharepointPictureLibraries = 61,

        /// <summary>
        /// Text used for a Wiki Page Library.
        /// </summary>
        SharepointWikiPageLibraries = 62,

        /// <summary>
        /// Text used for a Form Library.
        /// </summary>
        SharepointFormLibraries = 63,

        /// <summary>
        /// Text used for a Document Library.
        /// </summary>
        SharepointDocumentLibraries = 64,

        /// <summary>
        /// Text used for a Contacts.
        /// </summary>
        SharepointContacts = 65,

        /// <summary>
        /// Text used for a Discussion Board.
        /// </summary>
        SharepointDiscussionBoard = 66,

        /// <summary>
        /// Text used for a Links (List).
        /// </summary>
        SharepointLinks = 67,

        /// <summary>
        /// Text used for a Calendar.
        /// </summary>
        SharepointCalendar = 68,

        /// <summary>
        /// Text used for Tasks.
        /// </summary>
        SharepointTasks = 69,

        /// <summary>
        /// Text used for a Project Tasks.
        /// </summary>
        SharepointProjectTasks = 70,

        /// <summary>
        /// Text used for Issue Tracking.
        /// </summary>
        SharepointIssueTracking = 71,

        /// <summary>
        /// Text used for a Survey (List).
        /// </summary>
        SharepointSurvey = 72,

        /// <summary>
        /// Literal for Create.
        /// </summary>
        Create = 73,

        /// <summary>
        /// Literal for Update.
        /// </summary>
        Update = 74,

        /// <summary>
        /// Literal for Delete.
        /// </summary>
        Delete = 75,

        /// <summary>
        /// Partial text for HTTP Post event of Trim folder is created.
        /// </summary>
        TrimFolderAddedEvent = 76,

        /// <summary>
        /// Partial text for HTTP Post event of Trim document is create.
        /// </summary>
        TrimDocumentAddedEvent = 77,

        /// <summary>
        /// Partial text for HTTP Post event of Trim document is deleted.
        /// </summary>
        TrimDocumentDeletedEvent = 78,

        /// <summary>
        /// Partial text for HTTP Post event of Trim document is checked in.
        /// </summary>
        TrimDocumentCheckedInEvent = 79,

        /// <summary>
        /// Partial text for HTTP Post event of Trim document is checked out.
        /// </summary>
        TrimDocumentCheckedOutEvent = 80,

        /// <summary>
        /// Partial text for HTTP Post event of Trim document is declared as a record.
        /// </summary>
        TrimDocumentDeclareAsRecordEvent = 81,

        /// <summary>
        /// Literal for Repository Id.
        /// </summary>
        RepositoryId = 82,

        /// <summary>
        /// Literal for Repository Name.
        /// </summary>
        RepositoryName = 83,

        /// <summary>
        /// Literal for Error Title.
        /// </summary>
        ErrorTitle = 84,

        /// <summary>
        /// Literal for an invalid site.
        /// </summary>
        SiteInvalid = 85,

        /// <summary>
        /// Literal for a blank site web service URL.
        /// </summary>
        SiteWebServiceUrlBlank = 86,

        /// <summary>
        /// Error message saying site name can't be left blank.
        /// </summary>
        SiteNameBlankError = 87,

        /// <summary>
        /// '.vform' string.
        /// </summary>
        VerificationFormExtension = 88,

        /// <summary>
        /// '.aform' string.
        /// </summary>
        ValidationFormExtension = 89,

        /// <summary>
        /// '.sform' string.
        /// </summary>
        ScanFormExtension = 90,

        /// <summary>
        /// Literal for generating Validation Form.
        /// </summary>
        ValidationFormExistsError = 91,

        /// <summary>
        /// Literal for generating Verificatio Form.
        /// </summary>
        VerificationFormExistsError = 92,

        /// <summary>
        /// Literal for generating Scan Form.
        /// </summary>
        ScanFormExistsError = 93,

        /// <summary>
        /// For activityconfig.json
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "UnderScore", Justification = "ok")]
        UnderScore = 94,

        /// <summary>
        /// Literal
        /// </summary>
        TakePendingActivityEventName = 95,

        /// <summary>
        /// Literal
        /// </summary>
        TakePendingActivityEventMethodName = 96,

        /// <summary>
        /// Literal
        /// </summary>
        CancelActivityEventName = 97,

        /// <summary>
        /// Literal
        /// </summary>
        CancelActivityEventMethodName = 98,

        /// <summary>
        /// Literal
        /// </summary>
        RedirectCancelEventName = 99,

        /// <summary>
        /// Literal
        /// </summary>
        ActivityCompleteEventName = 100,

        /// <summary>
        /// Literal
        /// </summary>
        ActivityCompleteEventMethodName = 101,

        /// <summary>
        /// Literal
        /// </summary>
        RedirectCompleteEventName = 102,

        /// <summary>
        /// Literal
        /// </summary>
        SaveActivityEventName = 103,

        /// <summary>
        /// Literal
        /// </summary>
        SaveActivityEventMethodName = 104,

        /// <summary>
        /// Literal
        /// </summary>
        RedirectSaveEventName = 105,

        /// <summary>
        /// Literal
        /// </summary>
        AssemblyLoadTypeFile = 106,

        /// <summary>
        /// Literal
        /// </summary>
        SdkApiAssemblyName = 107,

        /// <summary>
        /// Literal
        /// </summary>
        ActivityServiceClass = 108,

        /// <summary>
        /// Literal
        /// </summary>
        RedirectTargetSameWindow = 109,

        /// <summary>
        /// Literal
        /// </summary>
        RedirectTypeOrigin = 110,

        /// <summary>
        /// Literal
        /// </summary>
        CancelButtonName = 111,

        /// <summary>
        /// Literal
        /// </summary>
        Cancel = 112,

        /// <summary>
        /// Literal
        /// </summary>
        CompleteButtonName = 113,

        /// <summary>
        /// Literal
        /// </summary>
        Complete = 114,

        /// <summary>
        /// Literal
        /// </summary>
        SaveButtonName = 115,

        /// <summary>
        /// Literal
        /// </summary>
        Save = 116,

        /// <summary>
        /// Literal
        /// </summary>
        DefaultLabel = 117,

        /// <summary>
        /// Literal
        /// </summary>
        CaseReference = 118,

        /// <summary>
        /// Literal
        /// </summary>
        NoSkin = 119,

        /// <summary>
        /// Literal
        /// </summary>
        SkinChanged = 120,

        /// <summary>
        /// Literal
        /// </summary>
        NewSkin = 121,

        /// <summary>
        /// Literal
        /// </summary>
        ClassificationGroupMissing = 122,

        /// <summary>
        /// Literal
        /// </summary>
        FormAlreadyGenerated = 123,

        /// <summary>
        /// '.rform' string.
        /// </summary>
        DocumentReviewFormExtension = 124,

        /// <summary>
        /// Literal
        /// </summary>
        ScanActivityFormExtension = 125,

        /// <summary>
        /// Error message with {0} value.
        /// </summary>
        VariableAlreadyExists = 126,

        /// <summary>
        /// Literal
        /// </summary>
        InvalidVariableAttribute = 127,

        /// <summary>
        /// Literal
        /// </summary>
        InvalidMessageFlowAttribute = 128,

        /// <summary>
        /// Literal
        /// </summary>
        InvalidPoolsFlowAttribute = 129,

        /// <summary>
        /// Literal
        /// </summary>
        ParticipantTag = 130,

        /// <summary>
        /// Literal
        /// </summary>
        InvalidResourcesFlowAttribute = 131,

        /// <summary>
        /// Literal
        /// </summary>
        MapAlreadyExist = 132,

        /// <summary>
        /// Literal
        /// </summary>
        ActivityInputVariablesNotValid = 133,

        /// <summary>
        /// Literal
        /// </summary>
        WorkQueueName = 134,

        /// <summary>
        /// Literal
        /// </summary>
        ShowSearch = 135,

        /// <summary>
        /// Literal
        /// </summary>
        Zero = 136,

        /// <summary>
        /// Literal
        /// </summary>
        ActivityName = 137,

        /// <summary>
        /// Literal
        /// </summary>
        WorkPriority = 138,

        /// <summary>
        /// Literal
        /// </summary>
        CombinedWorkQueue = 139,

        /// <summary>
        /// Literal
        /// </summary>
        Metadata = 140,

        /// <summary>
        /// Literal
        /// </summary>
        SpaceString = 141,

        /// <summary>
        /// Literal
        /// </summary>
        FilterOperator = 142,

        /// <summary>
        /// Literal
        /// </summary>
        DefinitionField = 143,

        /// <summary>
        /// Literal
        /// </summary>
        Operator = 144,

        /// <summary>
        /// Literal
        /// </summary>
        Value = 145,

        /// <summary>
        /// Literal
        /// </summary>
        Add = 146,

        /// <summary>
        /// Literal
        /// </summary>
        IsFieldUsed = 147,

        /// <summary>
        /// Literal
        /// </summary>
        Search = 148,

        /// <summary>
        /// Literal
        /// </summary>
        AssociatedFile = 149,

        /// <summary>
        /// Literal
        /// </summary>
        CaseJobId = 150,

        /// <summary>
        /// Literal
        /// </summary>
        EmbeddedProcessCount = 151,

        /// <summary>
        /// Literal
        /// </summary>
        NodeId = 152,

        /// <summary>
        /// Literal
        /// </summary>
        Refresh = 153,

        /// <summary>
        /// Literal
        /// </summary>
        Back = 154,

        /// <summary>
        /// Literal
        /// </summary>
        Next = 155,

        /// <summary>
        /// Literal
        /// </summary>
        IsFieldUsedNoSpaces = 156,

        /// <summary>
        /// Literal
        /// </summary>
        FieldName = 157,

        /// <summary>
        /// Literal
        /// </summary>
        OperatorValue = 158,

        /// <summary>
        /// Literal
        /// </summary>
        FieldId = 159,

        /// <summary>
        /// Literal
        /// </summary>
        NodeName = 160,

        /// <summary>
        /// Literal
        /// </summary>
        JobId = 161,

        /// <summary>
        /// Literal
        /// </summary>
        ProcessName = 162,

        /// <summary>
        /// Literal
        /// </summary>
        ProcessVersion = 163,

        /// <summary>
        /// Literal
        /// </summary>
        Priority = 164,

        /// <summary>
        /// Literal
        /// </summary>
        DueDate = 165,

        /// <summary>
        /// Literal
        /// </summary>
        ResourceName = 166,

        /// <summary>
        /// Literal
        /// </summary>
        JobSlaStatus = 167,

        /// <summary>
        /// Literal
        /// </summary>
        ActivitySlaStatus = 168,

        /// <summary>
        /// Literal
        /// </summary>
        JobState = 169,

        /// <summary>
        /// Literal
        /// </summary>
        CustomData = 170,

        /// <summary>
        /// This AgilityForm is not generated in current version of DAX - need to mention this explicitly.
        /// </summary>
        HelpText = 171,

        /// <summary>
        /// Actions list column name.
        /// </summary>
        Actions = 172,

        /// <summary>
        /// Document Field Name - Valid attribute.
        /// </summary>
        FieldAttributeValid = 173,

        /// <summary>
        /// Document Field Name - ErrorDescription attribute.
        /// </summary>
        FieldAttributeErrorDescription = 174,

        /// <summary>
        /// Document Field Name - ReviewForcedValid attribute.
        /// </summary>
        FieldAttributeReviewForcedValid = 175,

        /// <summary>
        /// Document Field Name - Verified attribute.
        /// </summary>
        FieldAttributeVerified = 176,

        /// <summary>
        /// Capture System Field Name - InstanceId.
        /// </summary>
        CaptureSystemFieldInstanceId = 177,

        /// <summary>
        /// Capture System Field Name - Name.
        /// </summary>
        CaptureSystemFieldName = 178,

        /// <summary>
        /// Capture System Field Name - Type.
        /// </summary>
        CaptureSystemFieldType = 179,

        /// <summary>
        /// Capture System Field Name - ParentId.
        /// </summary>
        CaptureSystemFieldParentId = 180,

        /// <summary>
        /// Capture System Field Name - NoOfPages.
        /// </summary>
        CaptureSystemFieldNoOfPages = 181,

        /// <summary>
        /// Capture System Field Name - Fields.
        /// </summary>
        CaptureSystemFieldFields = 182,

        /// <summary>
        /// Capture System Field Name - Valid.
        /// </summary>
        CaptureSystemFieldValid = 183,

        /// <summary>
        /// Capture System Field Name - ErrorDescription.
        /// </summary>
        CaptureSystemFieldErrorDescription = 184,

        /// <summary>
        /// Capture System Field Name - ReviewValid.
        /// </summary>
        CaptureSystemFieldReviewValid = 185,

        /// <summary>
        /// Capture System Field Name - ReviewForcedValid.
        /// </summary>
        CaptureSystemFieldReviewForcedValid = 186,

        /// <summary>
        /// Capture System Field Name - Verified.
        /// </summary>
        CaptureSystemFieldVerified = 187,

        /// <summary>
        /// Capture System Field Name - Rejected.
        /// </summary>
        CaptureSystemFieldRejected = 188,

        /// <summary>
        /// Capture System Field Name - RejectionReason.
        /// </summary>
        CaptureSystemFieldRejectionReason = 189,

        /// <summary>
        /// Capture System Field Name - IsReadOnly.
        /// </summary>
        CaptureSystemFieldIsReadOnly = 190,

        /// <summary>
        /// Capture System Field Name - OnlineLearningOptions.
        /// </summary>
        CaptureSystemFieldOnlineLearningOptions = 191,

        /// <summary>
        /// Capture System Field Name - OnlineLearningComments.
        /// </summary>
        CaptureSystemFieldOnlineLearningComments = 192,

        #region Extraction Service Constants

        /// <summary>
        /// CaptureSolutionManager - Error Details.
        /// </summary>
        CrmErrorDetails = 193,

        /// <summary>
        /// CaptureSolutionManager - Error Code.
        /// </summary>
        CrmErrorCode = 194,

        /// <summary>
        /// CaptureSolutionManager - Description.
        /// </summary>
        CrmErrorDescription = 195,

        /// <summary>
        /// CaptureSolutionManager - Type.
        /// </summary>
        CrmErrorType = 196,

        /// <summary>
        /// CaptureSolutionManager - Default Document Type Name.
        /// </summary>
        DefaultDocumentType = 197,

        /// <summary>
        /// CaptureSolutionManager - Default Folder Type Name.
        /// </summary>
        DefaultFolderType = 198,

        /// <summary>
        /// CaptureSolutionManager - SystemGroup Name.
        /// </summary>
        CaptureSystemGroup = 199,

        /// <summary>
        /// CaptureSolutionManager - No of documents.
        /// </summary>
        CaptureSystemFieldNoOfDocuments = 200,

        /// <summary>
        /// CaptureSolutionManager - Documents.
        /// </summary>
        CaptureSystemFieldDocuments = 201,

        /// <summary>
        /// CaptureSolutionManager - Folders.
        /// </summary>
        CaptureSystemFieldFolders = 202,

        /// <summary>
        /// CaptureSolutionManager - Confidence.
        /// </summary>
        FieldAttributeConfidence = 203,

        /// <summary>
        /// CaptureSolutionManager - Displayed Warning Text.
        /// </summary>
        FieldAttributeReviewForcedValidDescription = 204,

        /// <summary>
        /// CaptureSolutionManager - Confidently Extracted.
        /// </summary>
        FieldAttributeExtractionConfident = 205,

        /// <summary>
        /// Agility Form Extension - FILE_EXTENSION_KFSCANFORM
        /// </summary>
        DORDALIXScanFormExtension = 206,

        #region Logging Constants

        /// <summary>
        /// CaptureSolutionManager - Information.
        /// </summary>
        Information = 207,

        /// <summary>
        /// CaptureSolutionManager - Warning.
        /// </summary>
        Warning = 208,

        /// <summary>
        /// CaptureSolutionManager - Error.
        /// </summary>
        Error = 209,

        /// <summary>
        /// CaptureSolutionManager - Log Message.
        /// </summary>
        LogMessage = 210,

        #endregion Logging Constants

        /// <summary>
        /// CaptureSolutionManager - Process Not Capture Enabled.
        /// </summary>
        ProcessNotCaptureEnabled = 211,

        /// <summary>
        /// CaptureSolutionManager - Process Initialize Variables Not Valid.
        /// </summary>
        ProcessInitializationVariablesNotValid = 212,

        #endregion Extraction Service Constants

        #region Redirect Strings

        /// <summary>
        /// Literal
        /// </summary>
        RedirectTypeDynamic = 213,

        /// <summary>
        /// These redirect identifiers are grouped with the literal above and share its role. Each
        /// number is stored by value, so the values must stay fixed even if the members are
        /// reordered or renamed.
        /// </summary>
        RedirectNextEventName = 214,

        /// <summary>
        /// The Begin/End pairs from here to 218 come in matching halves. Give any new pair two
        /// adjacent unused numbers, as these do, so both halves can be found together.
        /// </summary>
        BeginNextActivityFoundActionName = 215,

        EndNextActivityFoundActionName = 216,

        BeginNextActivityNotFoundActionName = 217,

        EndNextActivityNotFoundActionName = 218,

        /// <summary>
        /// Document, Folder, Process and Activity are plain labels that sit inside the redirect
        /// region. A lookup only ever sees the number, so moving them elsewhere in the file changes
        /// nothing.
        /// </summary>
        Document = 219,

        Folder = 220,

        Process = 221,

        Activity = 222,

        #endregion Redirect Strings

        /// <summary>
        /// CaptureSolutionManager - ProcessInitialization - document and/or folder variable missing.
        /// </summary>
        ProcessInitVariablesDocFolderVarMissing = 223,

        /// <summary>
        /// CaptureSolutionManager - Root document type name.
        /// </summary>
        RootDocTypeName = 224,

        /// <summary>
        /// DalsaTix.Web.MobileDeviceHandler - Literal
        /// </summary>
        DeviceFormError = 225,

        /// <summary>
        /// DalsaTix.Web.MobileDeviceHandler - Literal
        /// </summary>
        InvalidFormType = 226,

        /// <summary>
        /// DalsaTix.Integration.Resource.Base.IndexField - Literal
        /// </summary>
        Index = 227,

        /// <summary>
        /// DalsaTix.Capture.Resource.AgilityFolder.Type - Literal
        /// </summary>
        FolderType = 228,

        /// <summary>
        /// DalsaTix.Capture.Resource.AgilityGenericFolder.Type - Defined so we reference the same resource string for non-Doc/Fold document types. Literal
        /// </summary>
        DocumentType = 229,

        /// <summary>
        /// Message for error.
        /// </summary>
        InvalidRuleUnterminatedString = 413,

        #region Database System Tasks

        /// <summary>
        /// The system task names run from 230 to 244 without gaps. Any code that walks this range
        /// by number depends on that run staying unbroken.
        /// </summary>
        ArchiveJobsSystemTask = 230,
        CreateExceptionsSystemTask = 231,
        CreateJobsSystemTask = 232,
        JobSchedulingSystemTask = 233,
        MonitoringSystemTask = 234,
        PerformAutoActivitiesSystemTask = 235,
        ProcessActivitiesSystemTask = 236,
        ProcessSessionTimeoutsSystemTask = 237,
        ProcessStateActionsSystemTask = 238,
        CpuServerSystemTask = 239,
        OnlineLearningSystemTask = 240,
        /// <summary>
        /// This suppression only silences the casing rule for the acronym in this member name; it
        /// has no effect on the value.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "FTP", Justification = "Ok")]
        ObrefenFTPFetchSystemTask = 241,
        KMFtpFetchSystemTask = 242,

        /// <summary>
        /// This suppression covers only the compound word in this member name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "TimeOuts", Justification = "ok")]
        ProcessCaptureTimeOutsSystemTask = 243,
        IngestSystemTask = 244,

        #endregion Database System Tasks

        #region Server Side Strings

        /// <summary>
        /// Server.DAL.QueryProcFromNameDataEffect - DAX Connection error.
        /// </summary>
        DaxConnectionError = 245,

        /// <summary>
        /// Server.Common.FormGenerator - '.rform' already in use error.
        /// </summary>
        DocumentReviewFormExistsError = 246,

        #endregion Server Side Strings

        // Recurring Frequencies
        Monthly = 247,
        /// <summary>
        /// Monthly, Annual and OneTimeUse are the recurring frequency labels. The comment above
        /// this group marks where it starts, and the numbers 247 to 249 are fixed.
        /// </summary>
        Annual = 248,
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly",
            MessageId = "OneTime", Justification = "needed")]
        OneTimeUse = 249,

        /// <summary>
        /// From here the members go back to general strings. Their values continue upward from 250
        /// rather than starting again.
        /// </summary>
        MimeType = 250,
        DefaultDocumentTypeName = 251,
        DefaultFolderTypeName = 252,
        DeviceManagementCleanupSystemTask = 253,

        /// <summary>
        /// Declaration order does not set this value; the explicit 335 does. That is why it sits
        /// among members numbered in the 250s. Choose the value of any new member from the unused
        /// numbers, never from its position in the file.
        /// </summary>
        RedirectActionWarnings = 335,
        /// <summary>
        /// The take-next action names continue at 254 straight after 253. The member above, which
        /// is out of sequence, does not shift them.
        /// </summary>
        BeginShouldTakeNextActivityActionName = 254,

        EndShouldTakeNextActivityActionName = 255,

        TakeNextActivityActionName = 256,

        TakeNextActivityMethodName = 257,

        /// <summary>
        /// CaptureSolutionManager - Error Number.
        /// </summary>
        ErrorNo = 258,

        /// <summary>
        /// CaptureSolutionManager - Line Number.
        /// </summary>
        LineNo = 259,

        /// <summary>
        /// CaptureSolutionManager - Error Text.
        /// </summary>
        ErrorText = 260,

        /// <summary>
        /// The export task is numbered 261, well away from the other system tasks. Code that picks
        /// out system tasks by a numeric range would not see it.
        /// </summary>
        ExportSystemTask = 261,

        /// <summary>
        /// CompleteAndNextButtonName and CompleteAndNext follow the same button-name and caption
        /// pairing as the Cancel, Complete and Save members earlier in the file.
        /// </summary>
        CompleteAndNextButtonName = 262,

        CompleteAndNext = 263,

        CaptureSystemFieldClassificationConfident = 264,

        /// <summary>
        /// This is the second set of Begin/End action pairs. It matches the next-activity set at
        /// 215 to 218, but is for associated files.
        /// </summary>
        BeginNextAssociatedFileFoundActionName = 265,

        EndNextAssociatedFileFoundActionName = 266,

        BeginNextAssociatedFileNotFoundActionName = 267,

        EndNextAssociatedFileNotFoundActionName = 268,

        /// <summary>
        /// This generic next-event name is separate from RedirectNextEventName at 214. The two
        /// numbers are not interchangeable.
        /// </summary>
        RedirectGenericNextEventName = 269,

        /// <summary>
        /// Special useragent checks for a body attribute to notify unsupported controls in the form.
        /// </summary>
        UnsupportedControls = 270,

        /// <summary>
        /// Special useragent checks for a body attribute to notify unsupported controls exists and
        /// available actions for those controls that are not available.
        /// </summary>
        UnsupportedControlActions = 271,

        /// <summary>
        /// Text to notify that certain controls are not available.
        /// </summary>
        ControlsUnavailable = 272,

        /// <summary>
        /// Text used when updating a Field Attribute - "Confirmed"
        /// </summary>
        FieldConfirmedActionName = 273,

        /// <summary>
        /// Text used when updating a Field Attribute - "ForceValid"
        /// </summary>
        FieldForcedValidActionName = 274,

        /// <summary>
        /// Method called when calling FormsHelper.UpdateField (I know passing a magic string around is still not ideal...)
        /// </summary>
        VerifyFieldMethod = 275,

        /// <summary>
        /// Method called when calling FormsHelper.UpdateField (I know passing a magic string around is still not ideal...)
        /// </summary>
        SaveChangesMethod = 276,

        /// <summary>
        /// Text used to update Capture Batch notes when document pages are deleted.
        /// </summary>
        DeletePagesActionName = 277,

        /// <summary>
        /// Text used to update Capture Batch notes when a document deleted.
        /// </summary>
        DeleteDocumentActionName = 278,

        /// <summary>
        /// Text used to update Capture Batch notes when a folder is deleted.
        /// </summary>
        DeleteFolderActionName = 279,

        /// <summary>
        /// Text used to update Capture Batch notes when a folder is created.
        /// </summary>
        CreateFolderActionName = 280,

        /// <summary>
        /// Text used to update Capture Batch notes when a folder is moved.
        /// </summary>
        MoveFolderActionName = 281,

        /// <summary>
        /// Text used to update Capture Batch notes when document front and back switched over.
        /// </summary>
        SwapFrontBackActionName = 282,

        /// <summary>
        /// Text used to update Capture Batch notes when a Document problem is overridden.
        /// </summary>
        OverrideDocumentProblemActionName = 283,

        /// <summary>
        /// Text used to update Capture Batch notes when a Document problem is restored.
        /// </summary>
        RestoreDocumentProblemActionName = 284,

        /// <summary>
        /// Text used to update Capture Batch notes when a Folder problem is overridden.
        /// </summary>
        OverrideFolderProblemActionName = 285,

        /// <summary>
        /// Text used to update Capture Batch notes when a Folder problem is restored.
        /// </summary>
        RestoreFolderProblemActionName = 286,

        /// <summary>
        /// Text used to update Capture Batch notes when a Document Type is changed.
        /// </summary>
        ChangeDocumentTypeActionName = 287,

        /// <summary>
        /// Text used to update Capture Batch notes when a Document Type is confirmed.
        /// </summary>
        ConfirmDocumentTypeActionName = 288,

        /// <summary>
        /// Text used to update Capture Batch notes when a document pages are rotated.
        /// </summary>
        RotatePagesActionName = 289,

        /// <summary>
        /// Text used to update Capture Batch notes when a document pages are moved.
        /// </summary>
        MovePagesActionName = 290,

        /// <summary>
        /// Text used to update Capture Batch notes when a document is moved.
        /// </summary>
        MoveDocumentActionName = 291,

        /// <summary>
        /// Text used to update Capture Batch notes when a document is split.
        /// </summary>
        SplitDocumentActionName = 292,

        /// <summary>
        /// Text used to update Capture Batch notes when Activity is Completed.
        /// </summary>
        CompleteCaptureActivityActionName = 293,

        /// <summary>
        /// Text used to update Capture Batch notes when Activity is canceled.
        /// </summary>
        CancelCaptureActivityActionName = 294,

        /// <summary>
        /// The capture action names carry on unbroken from the documented batch-note actions above,
        /// up to 306.
        /// </summary>
        GetUpdatedDocumentActionName = 295,

        GetPostBatchEditUpdatesActionName = 296,

        GetPostValidationUpdatesActionName = 297,

        CaptureTableInsertRowActionName = 298,

        CaptureTableDeleteRowActionName = 299,

        CaptureTableInterpolateActionName = 300,

        LoadBatchActionName = 301,

        UnloadBatchCompleteActionName = 302,

        UnloadBatchCancelActionName = 303,

        UnloadBatchActionName = 304,

        ClearCaseRefActionName = 305,

        CreateJobUsingProcessTypeActionName = 306,

        #region Capture Literals

        /// <summary>
        /// The page and layout literals, 307 to 319, are members in their own right. Their numbers
        /// stay fixed even though they sit in a separate region.
        /// </summary>
        PageImageId = 307,
        PageSheetId = 308,
        PageHorizontalResolution = 309,
        PageVerticalResolution = 310,
        PageRotationType = 311,
        PageBarcodes = 312,
        PageAnnotations = 313,
        LayoutHeight = 314,
        LayoutWidth = 315,
        PageImprintedText = 316,

        /// <summary>
        /// This suppression only allows the abbreviation in the member name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Vrs", Justification = "ok")]
        PageVrsProcessed = 317,

        PageIsFront = 318,
        PageWords = 319,

        /// <summary>
        /// The TIFF output formats come in a multipage and a single-page block of five each, 320 to
        /// 324 and 325 to 329. Within each block the compression kinds appear in the same order.
        /// The multipage LZW variant sits apart at 333, not in the first block.
        /// </summary>
        MultipageTiffG4 = 320,
        MultipageTiffG31D = 321,
        MultipageTiffRaw = 322,
        MultipageTiffG32D = 323,
        MultipageTiffJpeg = 324,
        SinglePageTiffG4 = 325,
        SinglePageTiffG31D = 326,
        SinglePageTiffRaw = 327,
        SinglePageTiffG32D = 328,
        SinglePageTiffJpeg = 329,

        /// <summary>
        /// This suppression only allows the abbreviation in the member name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly",
            MessageId = "Pcx", Justification = "ok")]
        PcxPackBytes = 330,
        /// <summary>
        /// Bmp and Jpeg finish the image-format group before the LZW entry, which comes last.
        /// </summary>
        Bmp = 331,
        Jpeg = 332,

        /// <summary>
        /// The value 333 is the last one in the capture literals region. The next value used after
        /// it, in order, is 335 at RedirectActionWarnings.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Lzw", Justification = "ok")]
        MultipageTiffLzw = 333,

        #endregion Capture Literals

        /// <summary>
        /// ReplacedControls and UnsupportedForms take 336 and 337. No member in this file uses 338.
        /// </summary>
        ReplacedControls = 336,

        UnsupportedForms = 337,

        /// <summary>
        /// The logon labels start at 339, directly after the 338 that no member uses.
        /// </summary>
        Logon = 339,

        UserName = 340,

        Password = 341,

        LogonForm = 342,

        #region Capture Solution Log Strings

        /// <summary>
        /// Extraction Group Error message format, placeholder {0} ExtractionGroup Name.
        /// </summary>
        ExtractionGroupErrorMessage = 343,

        /// <summary>
        /// Extraction Group Warning message format, placeholder {0} ExtractionGroup Name.
        /// </summary>
        ExtractionGroupWarningMessage = 344,

        /// <summary>
        /// Folder Type Error message format, placeholder {0} Folder Type Name.
        /// </summary>
        FolderTypeErrorMessage = 345,

        /// <summary>
        /// Folder Type Warning message format, placeholder {0} Folder Type Name.
        /// </summary>
        FolderTypeWarningMessage = 346,

        /// <summary>
        /// Built form message format, placeholders {0} Classification group name, {1} Document Type Name.
        /// </summary>
        BuildFormMessageFormat = 347,

        /// <summary>
        /// Lock warning message indicating document type locked by user.
        /// </summary>
        DocumentGroupLockedByCurrentUserWarning = 348,

        /// <summary>
        /// Lock warning message indicating document type locked by user.
        /// </summary>
        FolderTypeLockedByCurrentUserWarning = 349,

        /// <summary>
        /// All Other Forms Created message format, place holder {0} Source Folder Type Name.
        /// </summary>
        AllOtherFormsCreatedSuccessfully = 350,

        /// <summary>
        /// Build Forms Successful message format, place holder {0} Document Group Name.
        /// </summary>
        FormsGeneratedSuccessfully = 351,

        /// <summary>
        /// No jobs to upgrade.
        /// </summary>
        NoJobsToUpgrade = 352,

        /// <summary>
        /// Finished processing
        /// </summary>
        FinishedProcessing = 353,

        #endregion Capture Solution Log Strings

        /// <summary>
        /// If a duration is greater than 1 day then we should show it as a day count.
        /// </summary>
        Days = 354,

        /// <summary>
        /// Takes Days format
        /// </summary>
        Hours = 355,

        /// <summary>
        /// Takes Hours format
        /// </summary>
        Minutes = 356,

        /// <summary>
        /// Takes Seconds format
        /// </summary>
        Seconds = 357,

        /// <summary>
        /// DalsaTix.Web.Properties.Resources.
        /// </summary>
        EvaluateJobsSystemTask = 358,

        /// <summary>
        /// Skin Rule description.
        /// </summary>
        SkinRuleDescription = 359,

        /// <summary>
        /// Agility.Common.Localiation.Literal.
        /// </summary>
        Or = 360,

        /// <summary>
        /// Blank string displayed in the UI.
        /// </summary>
        Blank = 361,

        /// <summary>
        /// Skin Rule.
        /// </summary>
        SkinRule = 362,

        /// <summary>
        /// Agility.Common.Localiation.Literal.
        /// </summary>
        And = 363,

        /// <summary>
        /// Argument pass to rule is invalid with this type
        /// </summary>
        InvalidArgumentType = 364,

        /// <summary>
        /// Yes
        /// </summary>
        Yes = 365,

        /// <summary>
        /// No
        /// </summary>
        No = 366,

        /// <summary>
        /// ReportingSystemTask is a system task name, but its value is outside the 230 to 244 task
        /// block, like the other task names added later in the file.
        /// </summary>
        ReportingSystemTask = 367,

        Reporting = 368,

        /// <summary>
        /// This suppression only covers the compound word in this member name.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "ok")]
        MailBodyTenantDataCenterUpdated = 369,

        /// <summary>
        /// ProductionTag and AdditionalEnvironmentUrlTag name tags for environment-related text.
        /// Their values are consecutive, 370 and 371.
        /// </summary>
        ProductionTag = 370,

        AdditionalEnvironmentUrlTag = 371,

        /// <summary>
        /// The form regeneration table-column entries use 448 and 449. That is far above their
        /// neighbours, so do not read the value from the position in the file.
        /// </summary>
        FormRegenerationWarningFormatForTableColumnDelete = 448,
        FormRegenerationWarningFormatForTableColumnTypeChangeAndRename = 449,

        /// <summary>
        /// The field-name-exists error keeps 374, between the field warnings at 372 and 373
        /// declared below it.
        /// </summary>
        FormRegenerationErrorForFieldNameAlreadyExists = 374,

        /// <summary>
        /// The column-name-exists error uses 447. It sits just below the table-column warnings at
        /// 448 and 449, whatever the order in the file.
        /// </summary>
        FormRegenerationErrorForColumnNameAlreadyExists = 447,

        /// <summary>
        /// Format for field regeneration warning
        /// {0} - Expression
        /// </summary>
        FormRegenerationWarningFormatForFieldDelete = 372,

        /// <summary>
        /// Format for field regeneration warning
        /// 0 - Old expression
        /// 1 - New expression
        /// </summary>
        FormRegenerationWarningFormatForFieldTypeChangeAndRename = 373,

        /// <summary>
        /// Literal label for 'Person'
        /// </summary>
        Person = 375,

        /// <summary>
        /// Literal label for 'Group'
        /// </summary>
        Group = 376,

        /// <summary>
        /// Literal label for 'Organizational Unit'
        /// </summary>
        OrganizationalUnit = 377,

        /// <summary>
        /// Format for job document rule 'Force Valid' comment
        /// </summary>
        JobDocumentRuleForcedValidComment = 378,

        /// <summary>
        /// Format for job document rule 'Confirm If Fail' comment
        /// </summary>
        ConfirmJobDocumentRuleCommentIfFail = 379,

        /// <summary>
        /// Format for job document rule 'Confirm' comment
        /// </summary>
        ConfirmJobDocumentRuleComment = 380,

        /// <summary>
        /// The environment creation labels take 381 to 383. Dev sits between the creating and
        /// created messages by number.
        /// </summary>
        EnvironmentCreating = 381,

        Dev = 382,

        EnvironmentCreated = 383,

        /// <summary>
        /// "All" - for the 'All Category' option in the Strings DDL when the Retention policy is 'By Category'.
        /// </summary>
        AllCategory = 384,

        /// <summary>
        /// "is" 
        /// </summary>
        Is = 385,

        /// <summary>
        /// "is after" 
        /// </summary>
        GreaterThan = 386,

        /// <summary>
        /// "is on or after" 
        /// </summary>
        GreaterThanOrEqualTo = 387,

        /// <summary>
        /// "is before" 
        /// </summary>
        LessThan = 388,

        /// <summary>
        /// "is on or before" 
        /// </summary>
        LessThanOrEqualTo = 389,

        /// <summary>
        /// "is not"
        /// </summary>
        NotEqualTo = 390,

        /// <summary> "Number of Documents" </summary>
        NumberOfDocuments = 391,

        /// <summary> "Required: {0}" </summary>
        RequiredDocumentSummary = 392,

        /// <summary> "Capture count: {0}" </summary>
        ReceivedDocumentSummary = 393,

        /// <summary> "{0} Status" </summary>
        TypeStatus = 394,

        /// <summary> "Documents" </summary>
        Documents = 395,

        /// <summary> "Comment" </summary>
        Comment = 396,

        /// <summary> "{0} Status: {1}"; 0 == Category/Type, 1 == Status </summary>
        TypeStatusDescription = 397,

        /// <summary> "Forgot Password?" </summary>
        ForgotPassword = 398,

        /// <summary>
        /// DalsaTix.Web/Controls/Capture/DocumentSet.ascx - Literal
        /// </summary>
        DocumentSet = 399,

        /// <summary>
        /// DalsaTix.Web/Controls/Capture/DocumentSet.ascx - Literal
        /// </summary>
        DocumentsSummary = 400,

        /// <summary>
        /// DalsaTix.Web/ProcessTasks.aspx.cs - Literal
        /// </summary>
        PriorityType = 401,

        /// <summary>
        /// DalsaTix.Web/ProcessTasks.aspx.cs - Literal
        /// </summary>
        Job = 402,

        /// <summary>
        /// DalsaTix.Web/ProcessTasks.aspx.cs - Literal
        /// </summary>
        DueDateType = 403,

        ///<summary>
        /// Exception message - use {0} for signing package name.
        /// </summary>
        SigningPackageCreated = 404,

        /// <summary>
        /// to create signing package by passing signing package name as parameter
        /// </summary>
        SigningPackageDeleted = 405,

        /// <summary>
        /// ExportConnectorServiceManager - ExportConnectorError1.
        /// </summary>
        ExportConnectorProgIdAndVersionNotMatchingError = 406,

        /// <summary>
        /// ExportConnectorServiceManager - ExportConnectorError2.
        /// </summary>
        ExportConnectorDoesNotExists = 407,

        /// <summary>
        /// DalsaTix.Web.AG.ProcessManagement.Business.ProcessExportManager - Process Map does not exists.
        /// </summary>
        ProcessMapNotFound = 408,

        /// <summary>
        /// DalsaTix.Web.AG.ProcessManagement.Business.ProcessExportManager - Process map and Document Type Mapping already exists.
        /// </summary>
        ProcessMapsAlreadyExists = 409,

        /// <summary>
        /// DalsaTix.Web.AG.ProcessManagement.Business.ProcessExportManager - Document Type Mapping already exists.
        /// </summary>
        DocumentTypesAlreadyExists = 410,

        /// <summary>
        /// DalsaTix.Web.AG.ProcessManagement.Business.ProcessExportManager - Document Type Mapping already exists.
        /// </summary>
        MappingsAlreadyExists = 411,

        /// <summary>
        /// DalsaTix.Web.AG.ProcessManagement.Business.ProcessExportManager - Document Type does not exist.
        /// </summary>
        DocumentTypeNotFound = 412,

        /// <summary>
        /// The tenant and environment compatibility messages use 443 to 446. The next member jumps
        /// to 450 because 447 to 449 are taken by the form regeneration entries.
        /// </summary>
        EnvironmentHavingOldSoftware = 443,

        IncompatibleTenantDatabase = 444,

        AdditionalEnvironmentNotExists = 445,

        InvalidTenantStatus = 446,

        /// <summary>
        /// FieldAttributeFieldAlternatives takes 450, the first value after the regeneration block.
        /// </summary>
        FieldAttributeFieldAlternatives = 450,

        CaseRef = 451,

        /// <summary>
        /// Format specifier for associate forms insufficient access error. The placeholder is for associate form(s) name.
        /// </summary>
        AssociatedFormsInsufficientAccessErrorFormat = 452,

        /// <summary>
        /// ListArgumentEmpty is the list counterpart of StringArgumentEmpty at 3, but the two are
        /// separate values.
        /// </summary>
        ListArgumentEmpty = 453,

        Anyone = 454,

        Scan = 455,

        ScanSettings = 456,

        /// <summary>
        /// The pending-age buckets run in ascending order of age, from 457 to 462. A caller that
        /// maps an age onto a bucket by number depends on that order.
        /// </summary>
        PendingLast30 = 457,

        Pending30ToOneHour = 458,

        PendingOneHourToOneDay = 459,

        PendingOneDayToOneWeek = 460,

        PendingOneWeekToOneMonth = 461,

        PendingMoreThenOneMonth = 462,

        ControlPropertyCannotBeUsed = 463,

        SuspendJobForActivityTimeout = 464,

        DesignEnvironmentAccess = 465,

        DesignEnvironmentAccessLinkMessage = 466,

        ClaimMappingName = 467,

        ClaimMappingUserNameAndName = 468,

        InitializeCalled = 469,

        InitializeSucceeded = 470,

        ServerVariable = 471,

        IntegrationSpecifyField = 472,

        IntegrationValidOperators = 473,

        IntegrationNotValidDataTypesWithLikeOperator = 474,

        IntegrationInvalidBoolComparison = 475,

        NoProcessForCreateNewJobActivity = 476,

        /// <summary>
        /// Colon is a separator literal put among the create-job messages. It can be used anywhere
        /// a localised colon is needed.
        /// </summary>
        Colon = 477,

        NoCaseForCreateNewJobActivity = 478,

        NoCaseIdForCreateNewJobActivity = 479,

        NoProcessEventInRule = 480,

        InvalidDocumentContainerMapping = 481,

        InvalidLiteralTypeInEventRule = 482,

        InvalidLiteralTypeInScoreRule = 483,

        InvalidCountOfBrackets = 484,

        InvalidConditionalOperatorsInScoreRule = 485,

        InvalidComparisonOperatorsInScoreRule = 486,

        NoCaseId = 487,

        NoCaseRef = 488,

        NoProcess = 489,

        ConditionTextIsInvalid = 490,

        /// <summary>
        /// The InvalidRule parser messages, 491 to 499, are consecutive.
        /// InvalidRuleUnterminatedString, declared much earlier, belongs to the same family but has
        /// its own earlier value.
        /// </summary>
        InvalidRuleEmptyRule = 491,

        InvalidRuleOperatorMissing = 492,

        InvalidRuleOpenParenthesis = 493,

        InvalidRuleUnexpectedEndParenthesis = 494,

        InvalidRuleParenthesisMismatch = 495,

        InvalidRuleValueExpected = 496,

        InvalidRuleUnknownValue = 497,

        InvalidRuleExpectingValue = 498,

        InvalidRuleParenthesisNotBalanced = 499,

        EmbeddedProcessNodeIsMappedWithEmptyProcess = 500,

        EmbeddedProcessNodeIsMappedWithNonsynchronousProcess = 501,

        EmbeddedProcessNodeIsMappedWithProcessContainingDocumentSet = 502,

        EmptyCalculationRule = 503,

        CalculationRuleIsInvalid = 504,

        NoProcessForCreateSubJobActivity = 505,

        InvalidRuleOperator = 506,

        InvalidDASConfiguration = 507,

        StaticOrResourceTypeRequired = 508,

        IntegrationSpecifyMappings = 509,

        ProcessRequired = 510,

        JobIDRequired = 511,

        MinimumOneJobVariableRequired = 512,

        RootDocumentType = 513,

        ExpectedDuration = 514,

        TargetDueDate = 515,

        InvalidLiteralTypeInDocumentSet = 516,

        /// <summary>
        /// These three service names, 517 to 519, pair with their description strings at 615, 617
        /// and 616, which are declared much later.
        /// </summary>
        CoreWorkerService = 517,

        ExportService = 518,

        TransformationServerService = 519,

        System = 520,

        AutoStoreRejectionReason = 521,

        NoProcessForTransferActivity = 522,

        NoCaseForTransferActivity = 523,

        NoCaseIdForTransferActivity = 524,

        ApplicationStartError = 525,

        BeginRequestError = 526,

        AutoStoreRejectionReasonForFileTypeError = 527,

        QuickCaptureAccess = 528,

        QuickCaptureLinkMessage = 529,

        DefaultGroupingName = 530,

        ScanVrsProfileName = 531,

        ThreadPoolName = 532,

        /// <summary>
        /// The node-type labels for capture process maps run from 533 to 540, plus
        /// ClassificationNode at 556 and ImageProcessingNode at 570.
        /// </summary>
        StartNode = 533,

        EndNode = 534,

        DocumentReviewNode = 535,

        VerificationNode = 536,

        ValidationNode = 537,

        ExtractionNode = 538,

        ScanNode = 539,

        DecisionNode = 540,

        QuickCaptureDecisionText = 541,

        QuickCaptureFolderVariableValue = 542,

        DocumentReview = 543,

        Verification = 544,

        Validation = 545,

        Rescan = 546,

        ScannedEvent = 547,

        NotApplicable = 548,

        CaptureSolution = 549,

        ClassificationGroup = 550,

        ExtractionGroup = 551,

        Form = 552,

        CaptureCreateZipDisplayName = 553,

        CaptureDownloadZipDisplayName = 554,

        CaptureDeleteDisplayName = 555,

        ClassificationNode = 556,

        TransformationServerThreadPoolName = 557,

        DeviceScan = 558,

        ScanForm = 559,

        ValidationForm = 560,

        VerificationForm = 561,

        DocumentReviewForm = 562,

        PostValidationHandling = 563,

        DocumentFieldValidationRule = 564,

        DocumentValidationRule = 565,

        FieldValidation = 566,

        CaptureCreateSubJobName = 567,

        DuplicateNameFormat = 568,

        BuildHelpText = 569,

        ImageProcessingNode = 570,

        ExportZipNotCreated = 571,

        DocumentOrFolderIdNotSet = 572,

        DocumentAndFolderIdSet = 573,

        CreateNowJobFormNamePostfix = 574,

        PostUpgradePending = 575,

        PreUpgradePending = 576,

        IncompatibleTenantDatabaseForZeroDowntime = 577,

        InvalidConditionText = 578,

        DataModelNewText = 579,

        DataModelArrayFieldNameText = 580,

        DataModelArrayFieldDisplayNameText = 581,

        DataModelArrayChildFieldNameText = 582,

        DataModelArrayChildFieldDisplayNameText = 583,

        BusinessRuleLogEntriesQueued = 584,

        BusinessRuleLogsDoesNotExists = 585,

        OAuthRedirectPageTitle = 586,

        OAuthRedirectPageMessage = 587,

        OAuthTokenSpecificError = 588,

        OAuthServerRefreshTokenNotGenerated = 589,

        CompileErrorText = 590,

        OAuthServerAccessTokenEmpty = 591,

        UpgradeTenantDatabase = 592,

        UpgradeTenantDatabaseArtifact = 593,

        CaptureDataMigrationPreCheck = 594,

        UpgradingCaptureDataMigrationLive = 595,

        UpgradingCaptureDataMigrationDev = 596,

        LiveDatabaseSchemaName = 597,

        ExceptionLogMessageFormat = 598,

        /// <summary>
        /// This is another run of system task names, 599 to 606. The task names are spread over
        /// several number ranges rather than kept in one block.
        /// </summary>
        ArchiveOrDeleteItemsSystemTask = 599,

        TransformationServerExecutionSystemTask = 600,

        RetentionPolicySystemTask = 601,

        LicenseMonitoringSystemTask = 602,

        OAuthServerTokenRefreshSystemTask = 603,

        UpgradeJobsSystemTask = 604,

        CaptureDataCleanUpSystemTaskDisplayName = 605,

        ExchangeEventsSystemTask = 606,

        DocumentSetEvaluationFailed = 607,

        DocumentSetCommentDisplayName = 608,

        DocumentSetValidDisplayName = 609,

        DocumentSetCountDisplayName = 610,

        DocumentSetCasePrefixDisplayName = 611,

        PendingStatus = 612,

        TestResourceAssignment = 613,

        ProcessDoesNotExist = 614,

        CoreWorkerServiceDescription = 615,

        StreamingServiceDescription = 616,

        ExportServiceDescription = 617,

        /// <summary>
        /// Day, Hour, Minute and Second are separate values from Days, Hours, Minutes and Seconds
        /// at 354 to 357. The two sets are not interchangeable.
        /// </summary>
        Day = 618,

        Hour = 619,

        Minute = 620,

        Second = 621,

        JobSuspended = 622,

        JobTerminated = 623,

        StartNodeName = 624,

        RequestAutomation = 625,

        TelemetrySystemTask = 626,

        PagePatchcodes = 627,

        ErrorEvaluatingDigitalAssistantRule = 628,

        DigitalAssistantResourceName = 629,

        CloudOCRSystemTask = 630,

        SharepointOnlineEventsSystemTask = 631,

        LogIn = 632,

        UserNameCredential = 633,

        FormsAndWorkerTasksAdded = 634,

        AdditionalEnvironmentsHeadingTag = 635,

        OcrProcessingStatus = 636,

        RestfulNodeDebugInfoResponseFormat = 637,

        ImportLocalAssembliesOnMultitenant = 638,

        /// <summary>
        /// Q1 to Q4 are consecutive, 639 to 642. The quarter number equals the value minus 638.
        /// </summary>
        Q1 = 639,

        Q2 = 640,

        Q3 = 641,

        Q4 = 642,

        BrowserUnsupportedText = 643,

        BrowserUnsupportedTextMessage = 644,

        Case = 645,

        State = 646,

        All = 647,

        Between = 648,

        QuickRPADescription = 649,

        QuickWorkflowDescription = 650,

        /// <summary>
        /// The tenant state messages, 651 to 655, sit beside MasterTenantsCacheManager at 654. That
        /// member is a cache manager name like TenantsCacheManager at 30, not a message.
        /// </summary>
        TenantActivated = 651, 

        TenantDeactivated = 652,

        TenantDeleted = 653,

        MasterTenantsCacheManager = 654,

        TenantUpdated = 655,

        /// <summary>
        /// The CompareArtefact labels run almost without a break from 656. A few unrelated members
        /// fall inside the run, such as TenantAdded at 712 and Resourcing at 740, so the run cannot
        /// be treated as one contiguous range.
        /// </summary>
        CompareArtefactName = 656,

        CompareArtefactDescription = 657,

        CompareArtefactType = 658,

        CompareArtefactCategory = 659,

        CompareArtefactSupportSkins = 660,

        CompareArtefactPriority = 661,

        CompareArtefactWorkType = 662,

        CompareArtefactSynchronous = 663,

        CompareArtefactClassificationGroup = 664,

        CompareArtefactInitializeFromScan = 665,

        CompareArtefactExtractionMode = 666,

        CompareArtefactExpectedFinishTime = 667,

        CompareArtefactSla = 668,

        CompareArtefactExpectedCost = 669,

        CompareArtefactBudget = 670,

        CompareArtefactTriggersAlerts = 671,

        CompareArtefactAvailableFrom = 672,

        CompareArtefactAvailableTo = 673,

        CompareArtefactJobCreationForm = 674,

        CompareArtefactHelpText = 675,

        CompareArtefactOwner = 676,

        CompareArtefactFunctionalAccess = 677,

        CompareArtefactRecordHistory = 678,

        CompareArtefactRetainIndefinitely = 679,

        CompareArtefactIncludeInAnalytics = 680,

        CompareArtefactReportingTag = 681,

        CompareArtefactReportingCaptureProcess = 682,

        CompareArtefactMaxLoopCount = 683,

        CompareArtefactDotNetAssemblies = 684,

        CompareArtefactExceptions = 685,

        CompareArtefactPropertyUpdated = 686,

        CompareArtefactApprovalProcess = 687,

        CompareArtefactWeightings = 688,

        CompareArtefactScoreRules = 689,

        CompareArtefactDefaultResources = 690,

        CompareArtefactActivityNotificationDefault = 691,

        CompareArtefactUseVariablePrefix = 692,

        CompareArtefactCustomServiceGroup = 693,

        CompareArtefactOwnerName = 694,

        CompareArtefactCustomServiceGroupImage = 695,

        CompareArtefactCaseCompletionProcess = 696,

        CompareArtefactCaseCompletionAction = 697,

        CompareArtefactCompatibleAllVersions = 698,

        CompareArtefactSeparationProfile = 699,

        CompareArtefactBarcodePatchCode = 700,

        CompareArtefactScanVrsProfile = 701,

        CompareArtefactDeviceSeparationProfile = 702,

        CompareArtefactDeviceScanVrsProfile = 703,

        CompareArtefactSaveAsRendition = 704,

        CompareArtefactPageRendition = 705,

        CompareArtefactMergeSplitDelete = 706,

        CompareArtefactRotateReorder = 707,

        CompareArtefactPdfExtractionMode = 708,

        CompareArtefactWordSeparation = 709,

        CompareArtefactThreadPool = 710,

        CompareArtefactRetainFor = 711,

        /// <summary>
        /// TenantAdded falls inside the compare range, but it belongs with the tenant messages at
        /// 651 to 655.
        /// </summary>
        TenantAdded = 712,

        CompareArtefactMaintenanceAccess = 713,

        TenantCredentialsTag = 714,

        CompareArtefactDependents = 715,

        CompareArtefactFireEventAvailable = 716,

        CompareArtefactMilestoneAvailable = 717,

        CompareArtefactEvaluateScoreAvailable = 718,

        CompareArtefactState = 719,

        CompareArtefactStateOrigins = 720,

        CompareArtefactFireEventComplete = 721,

        CompareArtefactMilestoneCompleted = 722,

        CompareArtefactEvaluateScoreCompleted = 723,

        CompareArtefactAllocate = 724,

        CompareArtefactBranchingRuleDefaultNode = 725,

        CompareArtefactBranchingRuleXor = 726,

        CompareArtefactBranchingRules = 727,

        CompareArtefactUseSystemColor = 728,

        CompareArtefactColor = 729,

        CompareArtefactHeight = 730,

        CompareArtefactWidth = 731,

        CompareArtefactNodeType = 732,

        CompareArtefactInputVariables = 733,

        CompareArtefactOutputVariables = 734,

        CompareArtefactTrackVariableChanges = 735,

        CompareArtefactAssociatedFilePath = 736,

        CompareArtefactMobileFriendly = 737,

        CompareArtefactMFPReady = 738,

        CompareArtefactActivityAssignmentType = 739,

        /// <summary>
        /// Resourcing and SameAsPrevious are general labels inside the compare range.
        /// </summary>
        Resourcing = 740,

        SameAsPrevious = 741,

        CompareArtefactReuseResource = 742,

        CompareArtefactResources = 743,

        CompareArtefactApplyWorkflowRules = 744,

        CompareArtefactActivityAccessSingle = 745,

        CompareArtefactActivityAccessConcurrent = 746,

        CompareArtefactActivityAccessSequential = 747,

        CompareArtefactWorkflowNoOfResourcesRequiredStatic = 748,

        CompareArtefactWorkflowNoOfResourcesRequiredDynamic = 749,

        CompareArtefactWorkflowNoOfResources = 750,

        CompareArtefactWorkflowNoOfResourcesRequiredValue = 751,

        CompareArtefactWorkflowExpandGroupResources = 752,

        CompareArtefactWorkflowExcludedResources = 753,

        CompareArtefactWorkflowUseExitCondition = 754,

        CompareArtefactWorkflowExitCondition = 755,

        CompareArtefactActivityAccess = 756,

        CompareArtefactWorkflowNoOfResourcesRequiredVariable = 757,

        CompareArtefactNotificationEmail = 758,

        CompareArtefactWorkQueueAutomationRule = 759,

        CompareArtefactWorkQueueAutomationRuleInputs = 760,

        CompareArtefactWorkQueueAutomationRuleOutputs = 761,

        CompareArtefactTargetDuration = 762,

        CompareArtefactDurationBefore = 763,

        CompareArtefactDurationAfter = 764,

        CompareArtefactLeadTime = 765,

        CompareArtefactLeadTimeDuration = 766,

        CompareArtefactProcessTriggers = 767,

        CompareArtefactAlertTriggers = 768,

        CompareArtefactFixedCost = 769,

        CompareArtefactPreconditions = 770,

        CompareArtefactBusinessEvents = 771,

        CompareArtefactSecurityLevel = 772,

        CompareArtefactSkillLevel = 773,

        CompareArtefactConfiguration = 774,

        CompareArtefactPackageName = 775,

        CompareArtefactTemplateType = 776,

        CompareArtefactTemplate = 777,

        CompareArtefactServer = 778,

        CompareArtefactPackageId = 779,

        CompareArtefactSignedPDF = 780,

        CompareArtefactPackageState = 781,

        CompareArtefactTemplateSettings = 782,

        CompareArtefactRecipients = 783,

        CompareArtefactEmailSubject = 784,

        CompareArtefactEmailBody = 785,

        CompareArtefactSigningOrder = 786,

        CompareArtefactInputDocument = 787,

        CompareArtefactSigningMethods = 788,

        CompareArtefactSigners = 789,

        CompareArtefactGarroTixTemplate = 790,

        CompareArtefactGeneratedDocumentTemplate = 791,

        CompareArtefactParallelSigningOrderString = 792,

        CompareArtefactSeriesSigningOrderString = 793,

        CompareArtefactDataBackbone = 794,

        CompareArtefactTrackingId = 795,

        CompareArtefactDocumentTemplate = 796,

        CompareArtefactDocumentPackTemplate = 797,

        CompareArtefactStorePack = 798,

        CompareArtefactPackId = 799,

        /// <summary>
        /// CompareArtefactTrue and CompareArtefactFalse are the displayed boolean values in
        /// comparisons. They are separate from Yes and No at 365 and 366.
        /// </summary>
        CompareArtefactTrue = 800,

        CompareArtefactFalse = 801,

        CompareArtefactTemplates = 802,

        CompareArtefactSlots = 803,

        CompareArtefactInputDocumentOrFolder = 804,

        CompareArtefactBarcodeAndPatchCodeProfile = 805,

        CompareArtefactRescanExistingBarcodes = 806,

        CompareArtefactActions = 807,

        CompareArtefactEnable = 808,

        CompareArtefactJobType = 809,

        CompareArtefactCaseIdentifier = 810,

        CompareArtefactProcess = 811,

        CompareArtefactInitializationVariables = 812,

        CompareArtefactConversionProfile = 813,

        CompareArtefactSavePagePdfData = 814,

        CompareArtefactPasswords = 815,

        CompareArtefactAllowOperatorToClassify = 816,

        CompareArtefactInheritClassification = 817,

        CompareArtefactInheritSettingsFromProcess = 818,

        CompareArtefactConvertPageImagesToTiff = 819,

        CompareArtefactGenerateImageThumbnails = 820,

        CompareArtefactBlurThresholdSensitivity = 821,

        CompareArtefactBlurThresholdPercentage = 822,

        CompareArtefactUnderSaturationThresholdSensitivity = 823,

        CompareArtefactUnderSaturationThresholdPercentage = 824,

        CompareArtefactOversaturationThresholdSensitivity = 825,

        CompareArtefactOversaturationThresholdPercentage = 826,

        CompareArtefactDetectOrientation = 827,

        CompareArtefactLanguage = 828,

        CompareArtefactOcrMode = 829,

        CompareArtefactCreateMultipageTiff = 830,

        CompareArtefactPdfProfile = 831,

        CompareArtefactMergePagePdfData = 832,

        CompareArtefactRetainOriginalPdfMetadata = 833,

        CompareArtefactDeletePagePdfDataOnSuccess = 834,

        CompareArtefactTitle = 835,

        CompareArtefactAuthor = 836,

        CompareArtefactSubject = 837,

        CompareArtefactKeywords = 838,

        CompareArtefactOptions = 839,

        CompareArtefactNewDocument = 840,

        CompareArtefactNewFolder = 841,

        CompareArtefactTargetDocument = 842,

        CompareArtefactTargetFolder = 843,

        CompareArtefactDefaultDisplayingImage = 844,

        CompareArtefactAutoNavigate = 845,

        CompareArtefactCompleteOnly = 846,

        CompareArtefactInputFolder = 847,

        CompareArtefactAllowValidationWithInvalidFields = 848,

        CompareArtefactAllowVerificationWithUnverifiedFields = 849,

        CompareArtefactAfterScanEvent = 850,

        CompareArtefactInheritSettingsFromSystem = 851,

        CompareArtefactDefaultPageRendition = 852,

        CompareArtefactResetLimit = 853,

        CompareArtefactTimeoutaction = 854,

        CompareArtefactSuspendReason = 855,

        CompareArtefactSuspend = 856,

        CompareArtefactRetry = 857,

        CompareArtefactOverrideResetLimit = 858,

        /// <summary>
        /// CompareConfiguration has no Artefact in its name but is part of the compare range. Use
        /// the name exactly as it stands.
        /// </summary>
        CompareConfiguration = 859,

        CompareArtefactEventType = 860,

        CompareArtefactCreatedJob = 861,

        CompareArtefactClassName = 862,

        CompareArtefactMethodName = 863,

        CompareArtefactWebServiceName = 864,

        CompareArtefactAssemblyFilePath = 865,

        CompareArtefactAssemblyFullName = 866,

        CompareArtefactQuery = 867,

        CompareArtefactReferenceType = 868,

        CompareArtefactResourceIdentifier = 869,

        CompareArtefactIdentifierType = 870,

        CompareArtefactProcessID = 871,

        CompareArtefactInternalID = 872,

        CompareArtefactEmailAddress = 873,

        CompareArtefactResourceAttributes = 874,

        CompareArtefactDesignInfo = 875,

        CompareArtefactResourceType = 876,

        CompareArtefactSelectedResource = 877,

        CompareArtefactJobVariables = 878,

        CompareArtefactXmlExpression = 879,

        CompareArtefactNode = 880,

        CompareArtefactAttribute = 881,

        CompareArtefactXml = 882,

        CompareArtefactValueSource = 883,

        CompareArtefactActionType = 884,

        CompareArtefactSourceXml = 885,

        CompareArtefactNamespaceBindings = 886,

        CompareArtefactUseDocumentSchema = 887,

        CompareArtefactLocation = 888,

        CompareArtefactDocumentsetOn = 889,

        CompareArtefactDocumentsetOff = 890,

        /// <summary>
        /// System task names continue here with 891 and 892. There are more at 908 and 630 to 631.
        /// </summary>
        MonitorReportingSystemTask = 891,

        GenerativeAISystemTask = 892,

        CompareArtefactPendingDelayDuration = 893,

        QuickWorkflow = 894,

        DataModel = 895,

        AuditLogGenerativeAIFormAction = 896,

        DeleteCloudExtractSecretSuccess = 897,

        CaseDefinition = 898,

        Translations = 899,

        BusinessRule = 900,

        More = 901,

        CaseFragment = 902,

        CustomService = 903,

        Pass = 904,

        Fail = 905,

        Lookup = 906,

        AdditionalInfo = 907,

        AbandonedScanSessionsRetentionSystemTask = 908,

        AIRagSearch = 909,

        OAuthServerDisabled = 910,

        Rag = 911,

        DeleteRagExecuted = 912,

        AddRagExecuted = 913,

        AddedTo = 914,

        RemovedFrom = 915,

        UpdatedWithPermissionType = 916,

        AddedWithPermissionType = 917,

        Removed = 918,

        CoreWorkerServiceUnavilable = 919,

        NoDynamicVariableForCSJActivity = 920,

        NoDynamicVariableForCreateNewJobActivity = 921,

        DefaultGenAIChatWelcomeMessage = 922,

        DefaultGenAIChatInputHelpText = 923,

        PdfGeneration = 924,

        NoDynamicVariableForEPActivity = 925,

        CaptureDeleteZipDisplayName = 926,

        CaptureAzureExportBlobStorage = 927,

        /// <summary>
        /// These upper-case members keep their spelling as declared. Renaming one would change
        /// every lookup by name, though not the stored number.
        /// </summary>
        COMPRESSEDPDF = 928,

        UNCOMPRESSEDPDF = 929,

        IdpDesignerAccess = 930,

        IdpDesignerLinkMessage = 931,

        IdpWorkspaceAccess = 932,

        IdpWorkspaceLinkMessage = 933,

        SEPARATEINTOSINGLEPAGEDOCUMENTS = 934,

        SEPARATEATANYBARCODE = 935,

        UsedPages = 936,

        UsedTokens = 937,

        LLMVolumeUsed = 938,

        GenerativeAISearchType = 939,

        KnowledgeBaseSearchType = 940,

        AuditLogGenerativeAIActivity = 941,

        QuickCaptureDocumentVariableValue = 942,

        AuditLogWordCloudControl = 943,

        Prompt = 944,

        Response = 945,
        
        /// <summary>
        /// The highest value used is 947. A new member must take a number that no member uses yet,
        /// since a value reused by two names cannot be told apart once stored.
        /// </summary>
        CompareArtefactOcrProviderName = 946,

        CompareArtefactStoreRawJsonResults = 947,
        AFBTakeActivityHelpText = 948,

        AFBTakeActivityOutputVariableInformationLabel = 949,

        AIChat_DefaultInputHelpText = 950,

        AIChat_DefaultWelcomeMessage = 951,

        AIGeminiErrorMessage = 952,

        AIGenerateTranslatedStrings = 953,

        AIPromptActivity = 954,

        AIPromptDetailsTechnicalReference = 955,

        AIPromptForm = 956,

        AUTHOR = 957,

        ActionsName = 958,

        ActivityDocOutDeliveryFailed = 959,

        ActivityInputVariables = 960,

        ActivityOutputVariables = 961,

        ActivitySubJobInput = 962,

        ActivitySubJobOutput = 963,

        ActivitySubJobType = 964,

        ActivitySubSubJobVariableType = 965,

        ActivityTimedOutAction = 966,

        ActivityTimedOutActionFail = 967,

        ActivityTimedOutActionSuspend = 968,

        ActivityUnknown = 969,

        Activity_DueDateDisplayName = 970,

        Activity_LockedByDisplayName = 971,

        Activity_PriorityDisplayName = 972,

        Activity_StartDateDisplayName = 973,

        AddWordCloudExecutePromptLog = 974,

        AdvancedStudioEnvironmentAccess = 975,

        AdvancedStudioEnvironmentAccessLinkMessage = 976,

        AfterScanCompletionEvent = 977,

        Alert = 978,

        AllFormsAlreadyExist = 979,

        AllowEmbededProcessBusnessActivity = 980,

        AllowRotateReorderImportedImages = 981,

        AllowRotateReorderImportedImagesName = 982,

        AllowSplitMergeDeleteImportedDocument = 983,

        AllowSplitMergeDeleteImportedDocumentName = 984,

        AndCondition = 985,

        Announcements = 986,

        AreNotValidInputVariablesErrorMessage = 987,

        AssemblyId = 988,

        AssemblyLoadType = 989,

        AssociatedCaseDefinitionSharedFragmentName = 990,

        AssociatedDotNetReferences = 991,

        AssociatedInitializationFormName = 992,

        AtActivityOrProcessLevel = 993,

        AtCaseLevel = 994,

        Attachments = 995,

        AuditCaptureProcess = 996,

        AuditLogKBDocreferenceDelete = 997,

        AuditLogKBSearch = 998,

        AuditLogKbVolume = 999,

        AuditLogKnowledgeBase = 1000,

        AuditLookupConfigAdd = 1001,

        AuditProcessCategoryCaptureProcess = 1002,

        AuditProcessCategoryCaseProcess = 1003,

        AuditProcessCategoryDataModel = 1004,

        AuditProcessCategoryHumanProcess = 1005,

        AuditProcessCategoryReusedHumanProcess = 1006,

        AuditProcessCategoryReusedProcess = 1007,

        AutoNavigateToReject = 1008,

        Automatic = 1009,

        BCFromARange1 = 1010,

        BCWasNonWorkingDayNowChangedToWokingDay = 1011,

        BCWasWorkingDayNowChangedToNonWokingDay = 1012,

        BarcodePatchcodeDetectionBarcodePatchcodeProfile = 1013,

        BarcodePatchcodeProfileName = 1014,

        BarcodePatchcodeRescanExistingBarcodes = 1015,

        Barpatchprofile = 1016,

        BeginNextActivityNotFount = 1017,

        BudgetName = 1018,

        BuildFormError = 1019,

        BukUnKnownN = 1020,

        BusinessObject = 1021,

        BusinessProcessDisplayName = 1022,

        CASE = 1023,

        CFG_Spi_DefName = 1024,

        COMMENT = 1025,

        CREATE_JOB_PROCESS = 1026,

        CREATE_JOB_TYPE = 1027,

        CalculatingAverage = 1028,

        CalculatingMax = 1029,

        CalculatingMin = 1030,

        CalculatingRecordCount = 1031,

        CalculatingSum = 1032,

        Calendar = 1033,

        CalendarAddOnLoanGroupResourceNameMessage = 1034,

        CalendarCreditSectionAddedMessage = 1035,

        CalendarCreditSectionChangedMessage = 1036,

        CalendarCreditSectionRemovedMessage = 1037,

        CalendarDebitSectionAddedMessage = 1038,

        CalendarDebitSectionChangedMessage = 1039,

        CalendarDebitSectionRemovedMessage = 1040,

        CalendarEmptyDateMessage = 1041,

        CalendarNoMessage = 1042,

        CalendarTimeDistributionMessage = 1043,

        CalendarWPDayIsWorkDayMessage = 1044,

        CalendarWPDayNoLongerWorkDayMessage = 1045,

        CalendarWPDifferencesMessage = 1046,

        CalendarYesMessage = 1047,

        CannotPerformActionInMultitenantDeployment = 1048,

        CaptionLastModifiedBy = 1049,

        CaptionLockedBy = 1050,

        CaptionSelect = 1051,

        CaptureActivity_Actions = 1052,

        CaptureDefaultDocumentTypeName = 1053,

        CaptureEnabledName = 1054,

        CaptureFormInvalidProperties = 1055,

        CaptureInvalidResource = 1056,

        CaptureNodesAreDisabled = 1057,

        CaptureSolutionBatchSummaryFormNameSuffix = 1058,

        CaptureSolutionDocumentReviewFormNameSuffix = 1059,

        CaptureSolutionRescanFormNameSuffix = 1060,

        CaptureSolutionReviewFormNameSuffix = 1061,

        CaptureSolutionValidatationFormNameSuffix = 1062,

        CaptureSolutionVerificationFormNameSuffix = 1063,

        Capture_Activity_Comparison_PropertyName_AllowRotateReorderImportedImages = 1064,

        Capture_Activity_Comparison_PropertyName_AllowSplitMergeDeleteImportedDocument = 1065,

        Capture_Activity_Comparison_PropertyName_ClassificationGroup = 1066,

        Capture_Activity_Comparison_PropertyName_ClassificationUsesAssignedGroup = 1067,

        Capture_Activity_Comparison_PropertyName_DefaultPageRendition = 1068,

        Capture_Activity_Comparison_PropertyName_InheritDocumentModifySettings = 1069,

        Capture_Activity_Comparison_PropertyName_InputVariable = 1070,

        Capture_Activity_Comparison_PropertyName_UsePageDefaultRendition = 1071,

        Capture_DocReview_Title = 1072,

        Capture_DocumentValidators_Title = 1073,

        Capture_ExtractionGroup_RootLevel = 1074,

        Capture_FieldValidators_Title = 1075,

        Capture_FolderFieldValidators_Title = 1076,

        Capture_FolderValidators_Title = 1077,

        Capture_PostProcessingTask_Title = 1078,

        Capture_Scan_Title = 1079,

        Capture_Validation_Title = 1080,

        Capture_Verification_Title = 1081,

        Case_DisplayName_InputVariables = 1082,

        CategoryName = 1083,

        CheckForPatches = 1084,

        CheckInErrorMessage = 1085,

        CheckInErrorMessageAdditionalInfo = 1086,

        ClaimProvisioningBothUsernameAndNameAreNull = 1087,

        ClaimProvisioningNameIsNull = 1088,

        ClaimProvisioningUsernameIsNull = 1089,

        ClassName = 1090,

        ClassName_Identity_IntegrationSite = 1091,

        ClassificationGroupLevel = 1092,

        ClassificationGroupName = 1093,

        ClassificationGroupRemoved = 1094,

        Classificationgroup = 1095,

        CloudExtractSecretDeletedSuccessfully = 1096,

        CmisRepositoryEventId = 1097,

        CmisRepositoryEventName = 1098,

        ColonString = 1099,

        Column = 1100,

        Communication = 1101,

        CompareComplexProperty_XmlExpression = 1102,

        CompareRule_PropName_NamespaceBindings = 1103,

        CompareRule_PropName_SchemaText = 1104,

        CompareRule_PropName_SourceVariable = 1105,

        CompareRule_PropName_UseSchema = 1106,

        Comparison_CCM_PackId = 1107,

        Comparison_CCM_TrackingId = 1108,

        CompileErrorLine = 1109,

        CompleteBy = 1110,

        ConcurrentAccess = 1111,

        ConcurrentAndSequential = 1112,

        ConditionNotExist = 1113,

        ConditionRuleExpressionParanthesesMissing = 1114,

        Configure = 1115,

        ConnectorModuleNotSameAsSpecifiedMessage = 1116,

        ConnectorNotFoundMessage = 1117,

        ContactsTracking = 1118,

        ControlMappingsClearedOnTableColumn_Message = 1119,

        ControlMappingsCleared_Message = 1120,

        ControlMappingsRemovedOnTableColumn_Message = 1121,

        ControlMappingsRemoved_Message = 1122,

        Convert_page_images_to_TIFF = 1123,

        CopilotInsightsGenericChatInputHelpText = 1124,

        CopilotInsightsGenericChatWelcomeMessage = 1125,

        CreateJobProcess = 1126,

        CreateJobType = 1127,

        CreateNewJob = 1128,

        CreateNewJobInitVar = 1129,

        CreateNewJobProcess = 1130,

        CreateNewJobVariable = 1131,

        CreatingEnvironment = 1132,

        Culture_Invariant_Exception_Message_Unable_To_Connect_To_Dax_Ensure_The_Server_Is_Running = 1133,

        CurrentActivity = 1134,

        CurrentProcess = 1135,

        CustomList = 1136,

        CustomLists = 1137,

        CustomServiceGroup = 1138,

        CustomServiceImageFileName = 1139,

        CustomServiceOwner = 1140,

        DELETE_PAGEPDFDATAONSUCCESS = 1141,

        DOCUMENTSETCOUNT = 1142,

        DOCUMENT_IDENTITY = 1143,

        DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE = 1144,

        DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE_AFTER_FILE_ERROR = 1145,

        DataFormDisplayName = 1146,

        DataModelDefaultCategoryName = 1147,

        DataModelNamedField = 1148,

        DataModelNamedFieldDisplayName = 1149,

        DataModelUnnamedField = 1150,

        DataModelUnnamedFieldDisplayName = 1151,

        DatabaseCompatibilityLevelUpgradeFailed = 1152,

        DatabasesCreated = 1153,

        DaxValidateSiteErrorMessage = 1154,

        DefaultAssignmentRoutingName = 1155,

        DefaultEndNodeName = 1156,

        DefaultImportMessageConnector = 1157,

        DefaultNotificationName = 1158,

        DefaultStartNodeName = 1159,

        Defaultdisplayrendition = 1160,

        DefinitionDisplayName = 1161,

        Deleted = 1162,

        DescriptionName = 1163,

        DesignInfo = 1164,

        DesignerScreenSettingsDescription = 1165,

        DetectOCRDocumentOrientation = 1166,

        DeviceScanVrsProfileName = 1167,

        DeviceSeparationProfileName = 1168,

        Discussion = 1169,

        Discussions = 1170,

        DistributionDataBackBone = 1171,

        DistributionDocumentsConfig = 1172,

        DistributionImportSlotsConfig = 1173,

        DistributionPackageId = 1174,

        DistributionStorePackage = 1175,

        DistributionTemplate = 1176,

        DistributionTrackingId = 1177,

        DistributionType = 1178,

        DoNotStore = 1179,

        DocOrFolderVariable = 1180,

        DocumentPack = 1181,

        DocumentReviewFormExists = 1182,

        DocumentSetTitle = 1183,

        DocumentTypeGenerationErrorCaptureNotEnabledFormat = 1184,

        DocumentTypeGenerationErrorVariablesNotMappedFormat = 1185,

        DocumentTypeRootName = 1186,

        DocumentVarText = 1187,

        Document_variable = 1188,

        DoesNotConfigureCorrectly = 1189,

        Done = 1190,

        DynamicVarNotFound = 1191,

        ERROR_MISSING_RESOURCE_SCAN_CAPTURE_UI = 1192,

        E_0118_DL_USER = 1193,

        E_0245_DL_SKILL = 1194,

        E_0246_DL_USERGROUPS = 1195,

        E_0247_DL_GROUP = 1196,

        E_0248_DL_ROLE = 1197,

        EmailBody = 1198,

        EmailSubject = 1199,

        EmbeddedProcessContainerErrorMessage = 1200,

        EmbeddedProcessIdentityMissingErrorMessage = 1201,

        EmbeddedProcessSynchronousSettingErrorMessage = 1202,

        EmbeddedProcessVariableIsNotDefinedErrorMessage = 1203,

        Empty = 1204,

        EmptyCondition = 1205,

        EmptyRoleResource = 1206,

        EnableJobHistory = 1207,

        ErrorDocumentIdAndFolderIdDefined = 1208,

        ErrorDocumentIdOrFolderIdRequired = 1209,

        ErrorHandlingProperty = 1210,

        ErrorNoJob = 1211,

        ErrorNoVariable = 1212,

        ErrorSummeryHeader = 1213,

        ErrorUpdatingDocumentTypeForms = 1214,

        ErrorWithEmbeddedProcessNode = 1215,

        EscalationTriggerName = 1216,

        EventCreate = 1217,

        EventDelete = 1218,

        EventTracking = 1219,

        EventUpdate = 1220,

        ExceptionHandlingName = 1221,

        FailedBecauseOfDuplicateProcessName = 1222,

        FailedThisVariableAlreadyExists = 1223,

        FieldEntryIncorrect = 1224,

        ForProcess = 1225,

        GarroTix = 1226,

        GarrotixDocumentSigningTemplateType = 1227,

        GarrotixPackageDeletionSuccessful = 1228,

        GarrotixSite = 1229,

        GenAIPrompt = 1230,

        GeneralName = 1231,

        GenerateItemNameInQuickApp = 1232,

        Generate_image_thumnails = 1233,

        GeneratedDocument = 1234,

        GenericUnknownErrorMessage = 1235,

        Global = 1236,

        GlobalProcessScope = 1237,

        Global_ScanFileUploaded = 1238,

        GreterThan = 1239,

        GreterThanEqualsTo = 1240,

        Header = 1241,

        Help = 1242,

        ID4658 = 1243,

        INPUT_MAPPINGS = 1244,

        IdentifierType = 1245,

        IdentifierType_Email = 1246,

        IdentifierType_Id = 1247,

        IdentifierType_ResourceName = 1248,

        IdpDesignerEnvironmentAccess = 1249,

        IdpDesignerEnvironmentAccessLinkMessage = 1250,

        IdpWorkspaceEnvironmentAccess = 1251,

        IdpWorkspaceEnvironmentAccessLinkMessage = 1252,

        Image = 1253,

        ImportCorruptedProcesses = 1254,

        IncorrectDocumentTypeIdMessage = 1255,

        IncorrectProcessIdMessage = 1256,

        InheritDocumentModifySettings = 1257,

        InitializationParameters = 1258,

        InitializedCache = 1259,

        InitializingCache = 1260,

        InputDocument = 1261,

        InputVariableMappingNotConfigured = 1262,

        InvalidAccessTokenGeneratedByMethod = 1263,

        InvalidAccessTokenRefreshToken = 1264,

        InvalidBooleanOperand = 1265,

        InvalidInputForThisField = 1266,

        InvalidOAuthServerConfiguration = 1267,

        InvalidSiteError = 1268,

        IssueTracking = 1269,

        JobCompletionActionName = 1270,

        JobCompletionProcess = 1271,

        JobNoteNoSkinChangeText = 1272,

        JobNoteSkinChangeText = 1273,

        JobNoteSkinNotFoundText = 1274,

        JobScoreReEvaluated = 1275,

        Job_CreatedDateDisplayName = 1276,

        Job_DueDateDisplayName = 1277,

        Job_IdDisplayName = 1278,

        Job_StateDisplayName = 1279,

        KEYWORDS = 1280,

        KeepJobsForever = 1281,

        LabelState = 1282,

        LessThanEqualsTo = 1283,

        Library = 1284,

        LikeOperatorNotSupported = 1285,

        Limited = 1286,

        Line = 1287,

        LiteralNew = 1288,

        Local = 1289,

        LocalProcessScope = 1290,

        LocaliseDefaultDocument_MaintenanceMessage = 1291,

        LocaliseDefaultDocument_Title = 1292,

        LongUpgradeDefaultOptionMismatch = 1293,

        LongUpgradeSplitOptionMismatch = 1294,

        MERGEPAGEPDFDATA = 1295,

        MFPReady = 1296,

        Manual = 1297,

        ManualAndAutomatic = 1298,

        Map = 1299,

        MappingLabel = 1300,

        MarkedAsFailedWhileWaitingForCorrelationRemark = 1301,

        MaximumLoopCount = 1302,

        MemberCollectionName = 1303,

        MessageCannotExecuteCoreServerNotRunning = 1304,

        MethodName = 1305,

        MobileFriendly = 1306,

        Model_ExecJsonSchemaPrompt = 1307,

        Model_ExecuteAIPrompt = 1308,

        Model_Prompt = 1309,

        Model_Response = 1310,

        MoreOptions = 1311,

        MsgDocumentSetFailedInSmartClientInterface = 1312,

        MsgFailedUpgradeProcessOne = 1313,

        MsgJobUpgraded = 1314,

        MsgSuccessfulJobUpgraded = 1315,

        Msg_SigningPackageCreated = 1316,

        MultitenancyMessageLoadDLLFromLocation = 1317,

        Name = 1318,

        NameDTMissing = 1319,

        NameFTMissing = 1320,

        NameForDeletedWorkQueue = 1321,

        NativeSecurity = 1322,

        Negative = 1323,

        Newdocument = 1324,

        Newfolder = 1325,

        NextActivityNotFound = 1326,

        NextActivityNotFoundActionName = 1327,

        NoDate = 1328,

        NoPermissionToAccessCaptureArtifact = 1329,

        NoSharedResource = 1330,

        NoTargetVariableSelectedInInputVariableMappings = 1331,

        NodeBlurPercentThreshold = 1332,

        NodeBlurThreshold = 1333,

        NodeCompareCaptureType = 1334,

        NodeCompareConversionProfile = 1335,

        NodeCompareOCRLanguage = 1336,

        NodeCreatePerfectedImage = 1337,

        NodeOversaturationPercentThreshold = 1338,

        NodeOversaturationThreshold = 1339,

        NodeSavePDFData = 1340,

        NodeUnderSaturationPercentThreshold = 1341,

        NodeUnderSaturationThreshold = 1342,

        Not = 1343,

        OAuthAccessTokenErrorResponse = 1344,

        OCRPerformanceMetrics = 1345,

        OCRPrompt = 1346,

        OCRProvider = 1347,

        OnReleaseProcess = 1348,

        Original = 1349,

        PARTIAL_COMPLETION = 1350,

        PC_132 = 1351,

        PC_133 = 1352,

        PC_15 = 1353,

        PC_16 = 1354,

        PC_17 = 1355,

        PC_18 = 1356,

        PC_19 = 1357,

        PC_20 = 1358,

        PC_21 = 1359,

        PC_22 = 1360,

        PC_23 = 1361,

        PC_24 = 1362,

        PC_25 = 1363,

        PC_26 = 1364,

        PC_27 = 1365,

        PC_28 = 1366,

        PC_29 = 1367,

        PC_NodeName = 1368,

        PDFGENERATION_PROFILE = 1369,

        PackageId = 1370,

        PackageName = 1371,

        PackageState = 1372,

        PageRenditionName = 1373,

        Pagerendition = 1374,

        Parallel = 1375,

        ParametersMapping = 1376,

        ParamsMappingXML = 1377,

        PartialCompletion = 1378,

        PasswordsVariable = 1379,

        PdfTextExtractionModeName = 1380,

        PdfTextWordSeparationCharsName = 1381,

        PeThroughput_Param_Section_InputVariables = 1382,

        PeThroughput_Parameter_CreateJobType = 1383,

        PeThroughput_Parameter_OutReference = 1384,

        PeThroughput_Parameter_PartialCompletion = 1385,

        PeThroughput_Parameter_Process = 1386,

        PendingOperation = 1387,

        Plus = 1388,

        PrecondEditorBooleanExpression = 1389,

        PrecondEditorDocAttrIndexRequired = 1390,

        PrecondEditorInvalidParenthesesMissingOpen = 1391,

        PrecondEditorMismatchingParentheses = 1392,

        PrecondEditorOpertatorContextInvalid = 1393,

        PrecondEditorScriptCloseParentheses = 1394,

        PrecondEditorScriptComparisonOperator = 1395,

        PrecondEditorScriptInvalid = 1396,

        PrecondEditorScriptInvalidOperator = 1397,

        PrecondEditorScriptOpenParentheses = 1398,

        PrecondEditorScriptRequired = 1399,

        PresentationFormDisplayName = 1400,

        PriorityName = 1401,

        ProcessHasNoCaptureVariables = 1402,

        ProcessIsNotProperlyConfigured = 1403,

        ProcessMaintenanceAccessName = 1404,

        ProcessNameCreatedDuplicateCNJForm = 1405,

        ProcessOwner = 1406,

        ProcessPermission = 1407,

        ProcessState = 1408,

        ProcessTypeName = 1409,

        Processes = 1410,

        ProcessingTypeName = 1411,

        PropertyName_ActionType = 1412,

        PropertyName_Expression = 1413,

        PropertyName_Value = 1414,

        PropertyName_ValueProperty = 1415,

        PropertyName_ValueType = 1416,

        QueryStatement = 1417,

        QuestionMark = 1418,

        QuickAppDescription = 1419,

        QuickApp_CNJFormPostfix = 1420,

        RETAIN_ORIGINALPDFMETADATA = 1421,

        RFErrorFieldAlreadyExists = 1422,

        RLE391 = 1423,

        RLE408 = 1424,

        RagStripProperties = 1425,

        Recipients = 1426,

        ReferencesNotImported = 1427,

        RemoveContainingOperator = 1428,

        RemoveLoggingScheduledSummaryMessage = 1429,

        RemoveLoggingsScheduledSummaryMessage = 1430,

        ReportFilterQuarter1 = 1431,

        ReportFilterQuarter2 = 1432,

        ReportFilterQuarter3 = 1433,

        ReportFilterQuarter4 = 1434,

        ReportingEnabled = 1435,

        ReportingTagName = 1436,

        RequestAutomationRule = 1437,

        RequireAllRejectedReviewed = 1438,

        ResInfoIdentifier = 1439,

        ResetLimit = 1440,

        Resource = 1441,

        ResourceAllocations = 1442,

        ResourceId = 1443,

        ResourceMapping = 1444,

        ResourceUnknown = 1445,

        Resource_ResourceNotAvailable = 1446,

        ResourcesRequired = 1447,

        RestfulServiceResponse = 1448,

        RetentionPolicyDuration = 1449,

        ReviewFormExists = 1450,

        Role = 1451,

        RuleExpressionParanthesesMismatch = 1452,

        RuleSchedulerRuleEditorDocLocValuesInvalid = 1453,

        RuleValidatorContainsComparisonOperators = 1454,

        RuleValidatorContainsConditionalOperators = 1455,

        RuleValidatorCrntValidateOperations = 1456,

        RuleValidatorInvalidNumericLiteral = 1457,

        SCP_VAR_VALUE_DEFAULT_DISPLAY_MSG = 1458,

        SDKFormBuilderError = 1459,

        SELECTED_VARIABLE = 1460,

        SR000251_Default = 1461,

        SSGLOBAL_RESORCE_CREDENTIAL_PASSWORD = 1462,

        SSGLOBAL_RESORCE_CREDENTIAL_USERNAME = 1463,

        SSGLOBAL_RESORCE_DEFAULT_NAME_LOGON = 1464,

        SSGLOBAL_RESOURCE_LOGON = 1465,

        STR_DYNAMIC = 1466,

        STR_STATIC = 1467,

        STR_UNKNOWN = 1468,

        SUBJECT = 1469,

        SaveScannedImageAsPageRenditionName = 1470,

        Save_backed_up_input_images_as = 1471,

        Save_backed_up_input_images_as_1 = 1472,

        Save_page_PDF_data = 1473,

        Savescannedimageaspagerendition = 1474,

        ScanButton = 1475,

        ScanDefaultCreateNewJobFormName = 1476,

        ScanFormExists = 1477,

        ScanQueue = 1478,

        ScanSettingsButton = 1479,

        ScanVrsProfiles = 1480,

        Scan_VRS_Profile__ = 1481,

        Scancaptureoption = 1482,

        ScannedEventDescription = 1483,

        Scanvrsprofile = 1484,

        ScopeGlobal = 1485,

        ScopeLocal = 1486,

        ScoreRulesName = 1487,

        ScrCategoryProperties = 1488,

        ScriptSource = 1489,

        SelectedProcess0HasNullValueForCaptureSattingsError = 1490,

        SelectedVariable = 1491,

        SeparationProfile = 1492,

        SeparationProfileName = 1493,

        Separationprofile = 1494,

        Series = 1495,

        ServerCaption = 1496,

        SharedDocumenSetDisabled = 1497,

        SharedDocumenSetEnabled = 1498,

        SharedLinks = 1499,

        ShouldBeExecuted = 1500,

        Showoriginaldocument = 1501,

        SignedPDF = 1502,

        SigningMode = 1503,

        SigningOrder = 1504,

        SingleDocCaptureFolderName = 1505,

        SiteNameEmptyError = 1506,

        SiteUrlEmptyError = 1507,

        SomeoneElse = 1508,

        StCaptureformFormSuffix = 1509,

        StCaptureformMFPFormSuffix = 1510,

        Statement = 1511,

        StaticCreateSubJobNotDefined = 1512,

        StaticSourceDocNotDefined = 1513,

        StaticValidateProcessNotDefined = 1514,

        StepDisplayName = 1515,

        Store = 1516,

        StrScorerule = 1517,

        Str_SetTenantUserNameAndPassword1 = 1518,

        Strings_ActivityView_DefaultThreadPool = 1519,

        Strings_AssetsVariableTypeLabel = 1520,

        Strings_ClassificationController_Title = 1521,

        Strings_DefaultScanProfile_Name = 1522,

        Strings_DocumentReviewActivityProperties_Title = 1523,

        Strings_ExtractionController_Title = 1524,

        Strings_ImageProcessingNode_Name = 1525,

        Strings_PDFGenerationNode_Title = 1526,

        Strings_ValidationController_Title = 1527,

        Strings_VerificationController_Title = 1528,

        SubJobColon = 1529,

        Suba29acc5fb51c4bc2abd8c1ecde9a3ac9 = 1530,

        Suba628e4339b0342f784092cc7a983c46aiw = 1531,

        Sube8d61670cb88485b8f24e80ecfbfb85H = 1532,

        Survey = 1533,

        SuspendReason = 1534,

        SystemName = 1535,

        SystemUserName = 1536,

        TITLE = 1537,

        TableFieldCannotBeAdded = 1538,

        TaldeRoAssistantPromptLabel = 1539,

        TaldeRoAssistantResponseLabel = 1540,

        TaldeRoStudioEnvironmentAccess = 1541,

        TaldeRoStudioEnvironmentAccessLinkMessage = 1542,

        TargetCostName = 1543,

        TargetProcessingTime = 1544,

        Targetdocument = 1545,

        Targetfolder = 1546,

        TasksMilestone = 1547,

        TaxError_SuspendedTheJob = 1548,

        Template = 1549,

        TemplateSettings = 1550,

        TenantRegistrationEmailBodyAdditionalEnvironment = 1551,

        TenantRegistrationEmailBodyLiveEnvironment = 1552,

        TenantRegistrationEmailLineBreak = 1553,

        TenantStatusIsNotInOfflineOrActiveModeCantUpgrade = 1554,

        TestDocumentBody = 1555,

        TestFolderBody = 1556,

        TextAnnotations = 1557,

        TextBarcodes = 1558,

        TextHeight = 1559,

        TextImage = 1560,

        TextMIMEType = 1561,

        TextPatchcodes = 1562,

        TextRejected = 1563,

        TextRotationType = 1564,

        TextSheet = 1565,

        TextWidth = 1566,

        TextWords = 1567,

        ThreadPool = 1568,

        ThreadPoolTemp = 1569,

        Threadpool = 1570,

        TitleActivity = 1571,

        TitleAlternateSelect = 1572,

        TitleApplication = 1573,

        TitleAssociatedCaseReference = 1574,

        TitleAssociatedFile = 1575,

        TitleDestination = 1576,

        TitleDueDate = 1577,

        TitleExportToClipboard = 1578,

        TitlePriority = 1579,

        TitleResetQueue = 1580,

        TitleSelect = 1581,

        TitleSource = 1582,

        TitleWorkQueueGroup = 1583,

        TotalJobsUpgraded = 1584,

        TrackVariableChanges = 1585,

        TrackingWorkflow = 1586,

        TransactionType = 1587,

        TransferCaseJobIdentityEmptyOnCreation = 1588,

        TransferCaseJobIdentityEmptyOnOpen = 1589,

        TransferDocumentReceivedProcessName = 1590,

        TransformSubNodeInput = 1591,

        TxtDocSetVarCouldNotBeRestored = 1592,

        Type = 1593,

        TypeDeleted = 1594,

        UNCLASSIFIED = 1595,

        UNKNOWN = 1596,

        UNSPECIFIED = 1597,

        UnCategorized = 1598,

        UnknownProcess = 1599,

        UnknownUserName = 1600,

        Unlimited = 1601,

        UnprocessedOver15Min = 1602,

        UnprocessedOver1Day = 1603,

        UnprocessedOver1Hour = 1604,

        UnprocessedOver30Day = 1605,

        UnprocessedOver30Min = 1606,

        UnprocessedOver5Min = 1607,

        UpgradeDatabaseArtifactsPrefix = 1608,

        UpgradeDatabasePrefix = 1609,

        UpgradeFrom_7_2_0_0_NotSupportUseIUCommandLine = 1610,

        UpgradedLogInfoVersionError = 1611,

        UpgradingDatabase = 1612,

        UpgradingDatabaseArtifacts = 1613,

        UseAdvancedWorkflowRules = 1614,

        UseVariablePrefix = 1615,

        User = 1616,

        UserInformation = 1617,

        UserState = 1618,

        UsingSelectedResources = 1619,

        VALID = 1620,

        ValidFrom = 1621,

        ValidTo = 1622,

        Validate = 1623,

        ValidationFormDoesExist = 1624,

        ValidationFormExists = 1625,

        ValidationFormHasNonValidationControls = 1626,

        Validation_Activity_Comparison_PropertyName_AllowCompleteActivityWithInvalidFields = 1627,

        Validation_Activity_Comparison_PropertyName_ClassificationGroupLevel = 1628,

        Validation_Activity_Comparison_PropertyName_MfpReady = 1629,

        Variable = 1630,

        VariableMapping = 1631,

        VariableWeights = 1632,

        VerificationFormExists = 1633,

        Verification_Activity_Comparison_PropertyName_AllowCompleteActivityWithInvalidFields = 1634,

        WORKQUEUE_JOB_ENDED = 1635,

        WORKQUEUE_JOB_STARTED = 1636,

        WORKQUEUE_JOB_USER_DELETED = 1637,

        WebService = 1638,

        Webmethod = 1639,

        WelcomeDocument_DefaultCategoryNameKey = 1640,

        WhenBasic = 1641,

        Whenbasic = 1642,

        WorkPatternAddedLF = 1643,

        WorkPatternDatesRemovedLF = 1644,

        WorkPatternRemovedLF = 1645,

        WorkQueueDefinitionField = 1646,

        WorkQueueFilterComparator = 1647,

        WorkQueueFilterFilterConnector = 1648,

        WorkQueueFilterFilterConnectorInternal = 1649,

        WorkQueueFilterOperator = 1650,

        WorkQueueIndividualView = 1651,

        WorkQueueMetadata = 1652,

        WorkQueueShowSearch = 1653,

        WorkQueueTitle = 1654,

        WorkQueueWorktypeLabel = 1655,

        WorkerTasksAddedFormsImported = 1656,

        WorktypeNameTitle = 1657,

        XmlNodeActionOnTypesAttributeValue = 1658,

        XmlNodeActionOnTypesCurrentNode = 1659,

        XmlNodeActionOnTypesValueAsXml = 1660,

        XmlNodeActionTypesOptionAdd = 1661,

        XmlNodeActionTypesOptionClear = 1662,

        XmlNodeActionTypesOptionModify = 1663,

        XpdlMessageFlowImportFailed = 1664,

        _KSS_D_Container_Comment = 1665,

        _KSS_D_Container_Last_Updated_By = 1666,

        _KSS_D_Container_Last_Updated_Time = 1667,

        _KSS_D_Container_NoOfDocs = 1668,

        _KSS_D_Container_Released = 1669,

        _KSS_D_Container_Status = 1670,

        _KSS_D_Container_StatusDesc = 1671,

        _KSS_D_Container_StatusText = 1672,

        defaultAuthorName = 1673,

        in_rendition = 1674,

        sBusinessProcessState = 1675,

        sCaseReferenceType = 1676,

        sCreateJobProcessType = 1677,

        sCreateNewJobActivityResultantVariable = 1678,

        sDefaultDeviceScanCNJForm = 1679,

        sDefaultDeviceScanJobForm = 1680,

        sDefaultDocumentReview = 1681,

        sDefaultDocumentReviewForm = 1682,

        sDefaultRescanForm = 1683,

        sDefaultValidationForm = 1684,

        sDefaultVerificationForm = 1685,

        sErrorFormattingMessage = 1686,

        sErrorsAndWarningsSeperator = 1687,

        sInitializationVariables = 1688,

        sNameDefaultVerificationActivityForm = 1689,

        sNew = 1690,

        sNewJobProcess = 1691,

        sOwnerResource = 1692,

        sOwnerResourceType = 1693,

        sResultVariablesSetTo = 1694,

        sVal_CreateNewJobActivityProcessNotSelectedForDynamicProcess = 1695,

        sVal_InputNotSelected = 1696,

        sVal_JobOwnerNotSet = 1697,

        sVal_OutputNotSelected = 1698,

        sVal_ProcessNotSelected = 1699,

        s_Err_emptyProcessTestSuite = 1700,

        s_Labl_lblEmptyProcessName = 1701,

        srCreateZip = 1702,

        srDeleteZip = 1703,

        srDownloadContentPackage = 1704,

        srEnd = 1705,

        srStart = 1706,

        statGenericSuccess = 1707,

        statRestTenantActivateSuccess = 1708,

        statRestTenantDeactivateSuccess = 1709,

        statRestTenantDeleteSuccess = 1710,

        statTenantCreateSuccess = 1711,

        strBpsValidationClassificationGroupAvailabilityMessageForActivity = 1712,

        strBpsValidationClassificationGroupAvailabilityMessageForProcess = 1713,

        strCaptureDeleteActivity = 1714,

        strClassificationGroup = 1715,

        strDefaultDisplayPageRendition = 1716,

        strDefaultDisplayUseHighestAvailablePageRendition = 1717,

        strDocumentVariable = 1718,

        strInheritModifySettingsFromDocumentNode = 1719,

        strRotateReorderPropertyEdit = 1720,

        strSplitMergeDeletePropertyEdit = 1721,

        xStrInSkinBase = 1722,

        xStrProcess = 1723,


        Equals = 1725,

        STR_ActivityCompare_Cost = 1726,

        STR_ActivityCompare_DARule = 1727,

        STR_ActivityCompare_DARuleIn = 1728,

        STR_ActivityCompare_DARuleOut = 1729,

        STR_ActivityCompare_ExcludedResources = 1730,

        STR_ActivityCompare_ExpandGroup = 1731,

        STR_ActivityCompare_FixedCost = 1732,

        STR_ActivityCompare_LagDuration = 1733,

        STR_ActivityCompare_NegativeLag = 1734,

        STR_ActivityCompare_Notifications = 1735,

        STR_ActivityCompare_Priority = 1736,

        STR_ActivityCompare_Resources = 1737,

        STR_ActivityCompare_SameAsResource = 1738,

        STR_ActivityCompare_SecurityLevel = 1739,

        STR_ActivityCompare_Skill = 1740,

        STR_ActivityCompare_TargetDuration = 1741,

        STR_ActivityCompare_Triggers = 1742,

        STR_ActivityCompare_UseExitCondition = 1743,

        STR_ActivityCompare_UsePreviousUser = 1744,

        STR_ActivityCompare_WorkflowRules = 1745,

        STR_ActivityCompare_WorkflowRules_Access = 1746,

        STR_ActivityCompare_WorkflowRules_NoOfResources = 1747,

        STR_ActivityCompare_WorkflowRules_NoOfResourcesReqd = 1748,

        STR_ActivityCompare_WorkflowRules_NoOfResourcesVar = 1749,

        STR_ActivityCompare_WorkflowRules_UseExit = 1750,

        STR_Activity_PendingDelay = 1751,

        STR_ConfigurationValue_RAG = 1752,

        STR_Disabled = 1753,

        STR_Enabled = 1754,

        STR_Job_AfterProcessing = 1755,

        STR_Job_Dependents = 1756,

        STR_WorkFlowCompare_Alerts = 1757,
        ControlNameMissing = 1758,
        ControlNameMissingExtended = 1759,
        MTIFF_G4 = 1760,
        MTIFF_G31D = 1761,
        MTIFF_RAW = 1762,
        MTIFF_G32D = 1763,
        MTIFF_JPEG = 1764,
        MTIFF_LZW = 1765,
        TIFF_G4 = 1766,
        TIFF_G31D = 1767,
        TIFF_RAW = 1768,
        TIFF_G32D = 1769,
        TIFF_JPEG = 1770,
        PCX_PACKBYTES = 1771,
        BMP_PACKDIB = 1772,
        JPG_JPEG = 1773,
    }
}
