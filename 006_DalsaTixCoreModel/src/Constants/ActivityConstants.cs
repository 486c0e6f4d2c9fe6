namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// Fixed value constants for activities
	/// </summary>
	public static class ActivityConstants
	{
		/// <summary>
		/// The resource Info Attribute Name
		/// </summary>
		public const string ResourceInfoAttributeName = "resattributename";

		/// <summary>
		/// The resource Info Attribute Type
		/// </summary>
		public const string ResourceInfoAttributeType = "resinfoattributetype";

		/// <summary>
		/// The resource Info Attribute User Id
		/// </summary>
		public const string ResourceInfoAttributeUserId = "resinfoattributeuserid";

		/// <summary>
		/// The resource Info Attribute Email
		/// </summary>
		public const string ResourceInfoAttributeEmail = "resinfoattributeemail";

		/// <summary>
		/// The resource Info Attribute Supervisor Id
		/// </summary>
		public const string ResourceInfoAttributeSupervisorId = "resinfoattributesupid";

		/// <summary>
		/// The resource Info Attribute Supervisor Name
		/// </summary>
		public const string ResourceInfoAttributeSupervisorName = "resinfoattributesupname";

		/// <summary>
		/// The resource Info Attribute Process Id
		/// </summary>
		public const string ResourceInfoAttributeProcessId = "resinfoattributeprocessid";

		/// <summary>
		/// The resource Info Attribute Internal Id
		/// </summary>
		public const string ResourceInfoAttributeInternalId = "resinfoattributeresinternalid";

		/// <summary>
		/// The resource Info Attribute Supervisor Email
		/// </summary>
		public const string ResourceInfoAttributeSupervisorEmail = "resinfoattributesupemail";

		/// <summary>
		/// The resource Info Attribute Supervisor Internal Id
		/// </summary>
		public const string ResourceInfoAttributeSupervisorInternalId = "resinfoattributesupinternalid";

		/// <summary>
		/// The taldero job id constant used in the base process.
		/// </summary>
		public const string TaldeRoJobId = "JOBSPPID";

		/// <summary>
		/// The total library activity
		/// </summary>
		public const string DefinedLibraryActivity = "C538E8620E9211D3817300104B71BA14";

		/// <summary>
		/// The library version number.
		/// </summary>
		public const double LibraryVersion = 1.0;

		/// <summary>
		/// The maximum base priority of the process (minimum "better" priority).
		/// </summary>
		public const short MaximumPriority = 1;

		/// <summary>
		/// The minimum base priority of the process (maximum "lower" priority).
		/// </summary>
		public const short MinimumPriority = 10;

		/// <summary>
		/// The number of primary embedded processes
		/// </summary>
		public const short PrimaryEmbeddedProcessCount = 0;

		/// <summary>
		/// The highest level of the SLA bucket
		/// </summary>
		public const short DefaultHighestSlaLevel = 4;

		/// <summary>
		/// The lowest level of the SLA bucket
		/// </summary>
		public const short DefaultLowestSlaLevel = 0;

		/// <summary>
		/// max length of strings used in a work queue definition. 
		/// </summary>
		public const int MaximumWorkQueueDefinitionFieldLength = 100;

		/// <summary>
		/// Length of ResourceName field in PAD_SCHEDULE table.
		/// </summary>
		public const int ResourceNameLength = 40;

		/// <summary>
		/// Length of TaskName field in PAD_SCHEDULE table.
		/// </summary>
		public const int TaskNameLength = 40;

		/// <summary>
		/// Length of VARIABLE_ID column in PAD_VARIABLES table (always 30).
		/// </summary>
		public const int VariableIdLength = 30;

		/// <summary>
		/// Length of (VARIABLE_ID + null) column in the PAD_VARIABLES table.  Used for validation.
		/// </summary>
		public const int VariableIdLengthPlusNull = 31;

		/// <summary>
		/// The string that prefixes the taken by info when showing details.
		/// </summary>
		public const string TakenBy = "Taken By : ";

		/// <summary>
		/// Default text displayed in place of the resource name in the info panel, when it has not been set
		/// </summary>
		public const string NotApplicable = "n/a";

		/// <summary>
		/// The string that prefixes the assigned to info when showing details.
		/// </summary>
		public const string AssignedTo = "Assigned To : ";

		/// <summary>
		/// The string that prefixes the performed by info when showing details.
		/// </summary>
		public const string PerformedBy = "Performed by: ";

		/// <summary>
		/// The string that prefixes the process map name details.
		/// </summary>
		public const string ProcessMapName = "Process Map Name: ";

		/// <summary>
		/// The string that prefixes the activity name details.
		/// </summary>
		public const string ActivityName = "Activity Name: ";

		/// <summary>
		/// The string to return if we cannot determine the activity.
		/// </summary>
		public const string UnknownActivity = "Could not find activity";

		/// <summary>
		/// The string to replace secure variable's value with
		/// </summary>
		public const string SecureVariableMaskValue = "******";

		/// <summary>
		/// The maximum base security level of the process
		/// </summary>
		public const short MaximumSecurity = 1;

		/// <summary>
		/// The minimum base security level of the process
		/// </summary>
		public const short MinimumSecurity = 10;

		/// <summary>
		/// The maximum base skill level of the process
		/// </summary>
		public const short MaximumSkill = 1;

		/// <summary>
		/// The minimum base skill level of the process
		/// </summary>
		public const short MinimumSkill = 10;

		/// <summary>
		/// The maximum number of nested processes
		/// </summary>
		public const int NestedProcessCount = 500;

		/// <summary>
		/// The standard name of the single end node in a process map
		/// </summary>
		public const string EndNodeName = "End";

		/// <summary>
		/// The maximum length of an external mail recipient's name
		/// </summary>
		public const int RecipientNameMaxLength = 100;

		/// <summary>
		/// Special Pool Id for a debug task
		/// </summary>
		public const int TestDebugPoolId = -2;

		/// <summary>
		/// Special Activity Id for a manual step
		/// </summary>
		public const string TakeActivity = "takeactivity";
	}
}
