namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// Turn on or off the flags -
    /// MultiTenantExportFlag - To get Tenant-wide details for all the tenants in a server.<br/>
    /// SingleTenantExportFlag - To get details for each of the tenant separately.
    /// </summary>
    public static class TelemetryMetricConstants
    {
        #region Metric category names
        /// <summary>
        /// Represents the "Number of users defined" tag.
        /// </summary>
        public const string NumberOfUsersDefined = "Number of users defined";

        /// <summary>
        /// Represents the "Number of users" tag.
        /// </summary>
        public const string NumberOfUsers = "Number of users";

        /// <summary>
        /// Represents the "Total login time across users" tag.
        /// </summary>
        public const string TotalUsersLogOnTime = "Total login time across users";

        /// <summary>
        /// Represents the "Total login time" tag.
        /// </summary>
        public const string TotalLogOnTime = "Total login time";

        /// <summary>
        /// Represents the "Average login time per user" tag.
        /// </summary>
        public const string AverageUsersLogOnTime = "Average login time per user";

        /// <summary>
        /// Represents the "Average login time" tag.
        /// </summary>
        public const string AverageLogOnTime = "Average login time";

        /// <summary>
        /// Represents the "Distinct number of logged in users" tag.
        /// </summary>
        public const string DistinctNumberOfLoggedOnUsers = "Distinct number of logged in users";

        /// <summary>
        /// Represents the "Number of logged in users" tag.
        /// </summary>
        public const string NumberOfLoggedOnUsers = "Number of logged in users";

        /// <summary>
        /// Represents the "Number of jobs created in last time period" tag.
        /// </summary>
        public const string NumberOfJobsCreatedInLastTimePeriod = "Number of jobs created in last time period";

        /// <summary>
        /// Represents the "Number of jobs created" tag.
        /// </summary>
        public const string NumberOfJobsCreated = "Number of jobs created";

        /// <summary>
        /// Represents the "Number of activities performed in last time period" tag.
        /// </summary>
        public const string NumberOfActivitiesExecuted = "Number of activities performed in last time period";

        /// <summary>
        /// Represents the "Number of activities" tag.
        /// </summary>
        public const string NumberOfActivities = "Number of activities";

        /// <summary>
        /// Represents the "Is manual" tag.
        /// </summary>
        public const string IsManual = "Is manual";

        /// <summary>
        /// Represents the "Is capture" tag.
        /// </summary>
        public const string IsCapture = "Is capture";

        /// <summary>
        /// Represents the "Number of documents created in last time period" tag.
        /// </summary>
        public const string NumberOfDocumentsCreatedInLastTimePeriod = "Number of documents created in last time period";

        /// <summary>
        /// Represents the "Number of documents created" tag.
        /// </summary>
        public const string NumberOfDocumentsCreated = "Number of documents created";

        /// <summary>
        /// Represents the "Quick Apps Usage" telemetry metric item.
        /// </summary>
        public const string QuickAppUsage = "Quick Apps usage";

        /// <summary>
        /// Represents the "App Type" telemetry metric item.
        /// </summary>
        public const string AppType = "App type";

        /// <summary>
        /// Represents the number of Apps
        /// </summary>
        public const string NumberOfApps = "Number of apps";

        /// <summary>
        /// Represents the "Number of Jobs" telemetry item.
        /// </summary>
        public const string NumberOfJobs = "Number of jobs";

        /// <summary>
        /// Represents the "Quick Workflow" item.
        /// </summary>
        public const string QuickWorkflowType = "Quick Workflow";

        /// <summary>
        /// Represents the "Quick RPA" item.
        /// </summary>
        public const string QuickRpaType = "Quick RPA";

        /// <summary>
        /// Represents the "Quick Capture" item.
        /// </summary>
        public const string QuickCapture = "Quick Capture";

        /// <summary>
        /// Represents the "AI Agent" item.
        /// </summary>
        public const string QuickAIAgent = "Quick AI Agent";
        
        /// <summary>
        /// Represents the "Item Type" telemetry metric item.
        /// </summary>
        public const string ItemType = "Item type";

        /// <summary>
        /// Represents the "Process" item.
        /// </summary>
        public const string Process = "Process";

        /// <summary>
        /// Represents the "Business Rule" item.
        /// </summary>
        public const string BusinessRule = "Business Rule";

        /// <summary>
        /// Represents that a custom service was generated.
        /// </summary>
        public const string CustomService = "Custom Service";

        /// <summary>
        /// Represents the "Number Generated" telemetry item.
        /// </summary>
        public const string NumberGenerated = "Number generated";

        /// <summary>
        /// Represents the "Generate Items Using AI" telemetry item.
        /// </summary>
        public const string GenerateItemsUsingAI = "Generate item using AI";

        /// <summary>
        /// Represents the "Execute Items Using AI" telemetry item.
        /// </summary>
        public const string ExecuteItemsUsingAI = "Execute AI Prompt";

        /// <summary>
        /// Represents the "Number Executed" telemetry item.
        /// </summary>
        public const string NumberExecuted = "Number executed";

        /// <summary>
        /// Represents the "Activity" metric.
        /// </summary>
        public const string Activity = "Activity";

        /// <summary>
        /// Represents the "Type" metric.
        /// </summary>
        public const string Type = "Type";

        /// <summary>
        /// Represents the "Data model" metric.
        /// </summary>
        public const string DataModel = "Data model";

        /// <summary>
        /// Represents the "Case definition" metric.
        /// </summary>
        public const string CaseDefinition = "Case definition";

        /// <summary>
        /// Represents the "Case fragment" metric.
        /// </summary>
        public const string CaseFragment = "Case fragment";

        /// <summary>
        /// Represents the "Forms" metric.
        /// </summary>
        public const string Forms = "Forms";

        /// <summary>
        /// Represents the "Form" metric.
        /// </summary>
        public const string Form = "Form";

        /// <summary>
        /// Represents the generative AI RAG search
        /// </summary>
        public const string AIRagSearch = "AI Knowledge Base Search";

        /// <summary>
        /// Represents the generative AI RAG delete
        /// </summary>
        public const string AIRagDelete = "AI Knowledge Base Delete";

        /// <summary>
        /// Represents the generative AI RAG add
        /// </summary>
        public const string AIRagAdd = "AI Knowledge Base Add";

        /// <summary>
        /// Represents the "Translation" metric.
        /// </summary>
        public const string Translation = "Translations";

        /// <summary>
        /// Represents the "Capture Locator Executed" telemetry item.
        /// </summary>
        public const string CaptureLocatorExecuted = "Capture locator executed";

        /// <summary>
        /// Represents the "Locator Name" telemetry item.
        /// </summary>
        public const string LocatorName = "Locator name";

        /// <summary>
        /// Represents the "Number of Documents" telemetry item.
        /// </summary>
        public const string NumberOfDocuments = "Number of documents";

        /// <summary>
        /// Represents the "Capture Predefined Document Type Locator Executed" telemetry item.
        /// </summary>
        public const string CapturePredefinedDocumentTypeLocatorExecuted = "Capture predefined document type locator executed";

        /// <summary>
        /// Represents the "Predefined Document Type" telemetry item.
        /// </summary>
        public const string PredefinedDocumentTypeName = "Predefined document type name";

        /// <summary>
        /// Represents the "Delete" telemetry item.
        /// </summary>
        public const string Delete = "Delete";

        /// <summary>
        /// Represents the "Add" telemetry item.
        /// </summary>
        public const string Add = "Add";

        /// <summary>
        /// Represents the Maximum number of concurrent logged on users metric.
        /// </summary>
        public const string MaxNumberOfConcurrentLoggedOnUsers = "Max concurrent logged on sessions";

        /// <summary>
        /// Represents the Number of concurrent logged on users metric.
        /// </summary>
        public const string NumberOfConcurrentLoggedOnUsers = "Number of concurrent logged on sessions";

        /// <summary>
        /// Represents the product version metric.
        /// </summary>
        public const string ProductVersion = "Product version";

        /// <summary>
        /// Represents the AI chat control metric.
        /// </summary>
        public const string AIChatControl = "AI chat control";

        /// <summary>
        /// Represents the AI provider type metric
        /// </summary>
        public const string AIProviderType = "Provider type";

        /// <summary>
        /// Represents the AI tokens consumed metric
        /// </summary>
        public const string AITokensConsumed = "Tokens consumed";

        /// <summary>
        /// Represents the number of document pages metric.
        /// </summary>
        public const string NumberOfPages = "Number of pages";

        /// <summary>
        /// Represents the "Number of test scripts created in last time period" tag.
        /// </summary>
        public const string NumberOfTestScriptsCreatedInLastTimePeriod = "Number of test scripts created in last time period";

        /// <summary>
        /// Represents the number of test scripts created. 
        /// </summary>
        public const string NumberOfTestScriptsCreated = "Number of test scripts created";

        /// <summary>
        /// The word cloud key word analysis control.
        /// </summary>
        public const string WordCloudControl = "Word cloud key word analysis";

        /// <summary>
        /// Represents capture generative AI classification
        /// </summary>
        public const string CaptureGenerativeAIClassification = "Capture Generative AI Classification";
        
        /// <summary>
        /// Represents number of capture projects or classification groups
        /// </summary>
        public const string NumberOfCaptureProjectsOrClassificationGroups = "Number of projects/classification groups";
        
        /// <summary>
        /// Represents number of applications enabled for Generative AI classification
        /// </summary>
        public const string NumberOfAppsEnabledForGenAIClassification = "Number of GenAI classification apps";

        /// <summary>
        /// Represents volume usage for a license
        /// </summary>
        public const string LicenseVolumeUsed = "License volume used";

        /// <summary>
        /// Represents the "LLM" tag.
        /// </summary>
        public const string LLM = "LLM";

        /// <summary>
        /// Represents the "Volumeused" tag.
        /// </summary>
        public const string Volumeused = "Volume used since last time period";

        /// <summary>
        /// Represents the "VolumeRemaining" tag.
        /// </summary>
        public const string Volumeremaining = "Volume remaining";

        /// <summary>
        /// Represents the "FullCount" tag.
        /// </summary>
        public const string FullCount = "Full count";

        /// <summary>
        /// Represents the "Index Pages" tag.
        /// </summary>
        public const string IndexPages = "Index Pages";

        /// <summary>
        /// Represents the "Transformation" tag.
        /// </summary>
        public const string Transformation = "Transformation";

        /// <summary>
        /// Represents the "Transformation - Reserve" tag.
        /// </summary>
        public const string TransformationReserve = "Transformation - Reserve";

        /// <summary>
        /// Represents the "Imaging" tag.
        /// </summary>
        public const string Imaging = "Imaging";

        /// <summary>
        /// Represents the "Imaging - Reserve" tag.
        /// </summary>
        public const string ImagingReserve = "Imaging - Reserve";

        /// <summary>
        /// Represents the "Clarity" tag.
        /// </summary>
        public const string Clarity = "Clarity";

        /// <summary>
        /// Represents the "Transformation Cursive Handprint" tag.
        /// </summary>
        public const string TransformationCursiveHandprint = "Transformation Cursive Handprint";

        /// <summary>
        /// Represents the "Transformation Check US High Accuracy" tag.
        /// </summary>
        public const string TransformationCheckUSHighAccuracy = "Transformation Check US High Accuracy";

        /// <summary>
        /// Represents the "Transformation Check Usability" tag.
        /// </summary>
        public const string TransformationCheckUsability = "Transformation Check Usability";

        /// <summary>
        /// Represents the "Transformation Check Worldwide" tag.
        /// </summary>
        public const string TransformationCheckWorldwide = "Transformation Check Worldwide";
        #endregion Metric category names
    }
}
