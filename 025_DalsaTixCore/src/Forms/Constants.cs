namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// Names the form builders give event parameters and members, and the column names of the
    /// default work queue and job list columns (as in <see cref="DalsaTix.Core.Model.ServerConstants"/>).
    /// </summary>
    internal static class Constants
    {
        // Event parameters and members.
        public const string ParameterDirectionIn = "in";
        public const string ParameterDirectionReturn = "ret";
        public const string StringType = "System.String";
        public const string ObjectType = "System.Object";
        public const string SystemVariablesIdSessionId = DalsaTix.Common.Constants.FormConstants.GlobalVariableSessionIdName;
        public const string ProcessIdentity = "processIdentity";
        public const string DefaultMemberDisplayName = "ReturnValue";
        public const string InputVariables = "InputVariables";
        public const string OutputVariables = "OutputVariables";
        public const string Id = "Id";
        public const string Value = "Value";
        public const string InlineSource = "Inline";

        // Resources.
        public const string EveryoneResourceId = DalsaTix.Core.Model.Constants.ResourceConstants.EveryoneResourceId;
        public const string EveryoneResourceName = "Everyone";
        public const short SecondsInMiniute = 60;

        // Work queue columns.
        public const string ActivitySLAStatus = "ActivitySlaStatus";
        public const string NodeName = "NodeName";
        public const string JobId = "JobId";
        public const string ProcessName = "ProcessName";
        public const string Version = "Version";
        public const string Priority = "Priority";
        public const string DueDate = "DueDate";
        public const string ResourceName = "ResourceName";
        public const string JobSLAStatus = "JobSlaStatus";
        public const string JobState = "JobState";
        public const string CustomData = "CustomData";
        public const string HelpText = "HelpText";
        public const string CaseReference = "CaseReference";
        public const string Actions = "Actions";

        // Job list columns.
        public const string JobSLA = "JobSLA";
        public const string ExpectedDuration = "ExpectedDuration";
        public const string Creator = "Creator";
        public const string Status = "Status";
        public const string JobID = "JobID";
        public const string CreationTime = "CreationTime";
        public const string State = "State";
        public const string SuportingInfo = "SuportingInfo";
        public const string Owner = "Owner";
        public const string CompletionTime = "CompletionTime";
        public const string StatePercentage = "StatePercentage";
        public const string Type = "Type";
        public const string Score = "Score";

        /// <summary>
        /// Keys of the string resources the form builders read.
        /// </summary>
        public static class Strings
        {
            public const string Form_Complete_NextActivity = "Form_Complete_NextActivity";
            public const string Form_CompleteNextActivity = "Form_CompleteNextActivity";
            public const string Form_Save = "Form_Save";
            public const string Form_Cancel = "Form_Cancel";
            public const string Form_RequestAutomationrule = "Form_RequestAutomationrule";
        }
    }

    /// <summary>
    /// Names used by the scan activity forms.
    /// </summary>
    internal static class CoreScanActivityConstants
    {
        /// <summary>
        /// The process variable that tells whether the scanned event was used.
        /// </summary>
        public const string ScannedEventUsed = "SCANNED_EVENT_USED";
    }

    /// <summary>
    /// Type names the form builders put in event members.
    /// </summary>
    internal static class CoreExceptionStrings
    {
        /// <summary>
        /// The type of a process input variable member (an Id and a Value).
        /// </summary>
        public const string INPUT_VARIABLE_TYPE = "Agility.Sdk.Model.Processes.ProcessInputVariable";
    }
}
