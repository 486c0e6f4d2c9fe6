namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Constants for resource.
    /// </summary>
    public static class ResourceConstants
    {
        /// <summary>
        /// Customer Resource ID
        /// </summary>
        public const string CustomerResourceId = "BCE5F4910FB311D493A7005004AE9629";

        /// <summary>
        /// System Resource ID
        /// </summary>
        public const string SystemResourceId = "7DF43CCDF24611D2804B00104B71BD10";

        /// <summary>
        /// Everyone Group Resource ID.
        /// </summary>
        public const string EveryoneGroupResourceId = "7DF43CCDF24611D2804B00104B71BD15";

        /// <summary>
        /// PI Group Resource ID.
        /// </summary>
        public const string PIGroupResourceId = "F63EDAF725A0D14C8BCC4D0931E694F6";

        /// <summary>
        /// Everyone Resource ID.
        /// </summary>
        public const string EveryoneResourceId = "7DF43CCDF24611D2804B00104B71BD15"; // Constants For Resource Defaults

        /// <summary>
        /// Maximum value of the security level that can be used in the system.
        /// </summary>
        public const short SecurityLevelMax = 10;

        /// <summary>
        /// Minimum value of the security level that can be used in the system.
        /// </summary>
        public const short SecurityLevelMin = 1;

        /// <summary>
        /// Maximum value of the skill level that can be used in the system.
        /// </summary>
        public const short SkillLevelMax = 10;

        /// <summary>
        /// Minimum value of the skill level that can be used in the system.
        /// </summary>
        public const short SkillLevelMin = 1;

        /// <summary>
        /// Minimum value of the managerial level that can be used in the system.
        /// </summary>
        public const short MinManagerialLevel = 2;

        /// <summary>
        /// Maximum value of the managerial level that can be used in the system.
        /// </summary>
        public const short MaxManagerialLevel = 11;

        /// <summary>
        /// Not Supervisor value.
        /// </summary>
        public const short NotSupervisor = 99;

        //Defined Special resources uids
        /// <summary>All categories Group Resource ID.</summary>
        public const string AllCategories = "DF6F07856D1D47BBB68F35901162EAD1";

        /// <summary>All servers group uid</summary>
        public const string AllServersGuid = "C2C2FCD06C7311d3806A00104B71BD07";

        /// <summary>
        /// The Limited User Resource.
        /// </summary>
        public const string LimitedUserSessionId = "C640521793431F4486D4EF1586672385";

        /// <summary>
        /// The Limited User Resource.
        /// </summary>
        public const string TaldeRoCustomerResourceId = "BCE5F4910FB311D493A7005004AE9629";

        /// <summary>
        /// The Limited User Resource.
        /// </summary>
        public const string TaldeRoCustomerResourceName = "Limited User";

        /// <summary>
        /// The Number of seconds in a minute.
        /// </summary>
        public const short SecondsInMinute = 60;

        /// <summary>
        /// The Number of seconds in an hour.
        /// </summary>
        public const int SecondsInHour = 60 * SecondsInMinute;

        /// <summary>
        /// The Number of seconds in a day.
        /// </summary>
        public const int SecondsInDay = 24 * SecondsInHour;

        /// <summary>
        /// The default fixed charge rate of a resource.
        /// </summary>
        public const double FixedChargeRate = 0.00;

        /// <summary>
        /// The default unit charge rate of a resource.
        /// </summary>
        public const double UnitChargeRate = 0.00;

        /// <summary>
        /// The default unit charge.
        /// </summary>
        public const int UnitCharge = 1;

        /// <summary>
        /// The default target duration for the activity.
        /// </summary>
        public const double TargetDurationOfActivitiesInSec = 1;

        /// <summary>
        /// The default actual duration for the activity.
        /// </summary>
        public const double ActualDurationOfActivitiesInSec = 1;

        /// <summary>
        /// Unkown user.
        /// </summary>
        public const string UnknownUser = "Unknown";

        /// <summary>
        /// Usable resource.
        /// </summary>
        public const string UsableResource = "U";

        /// <summary>
        /// Required resource.
        /// </summary>
        public const string RequiredResource = "R";

        /// <summary>
        /// Auto work allocation user.
        /// </summary>
        public const string AutoWorkAllocation = "Auto Work Allocation";

        /// <summary>
        /// Maximum runtime calendar years.
        /// </summary>
        public const int MaxRuntimeCalendarYears = 10;

        /// <summary>
        /// Default work pattern name.
        /// </summary>
        public const string DefaultWorkPatternName = "DEFAULT";

        /// <summary>
        /// Constant for ANY WORKER.
        /// </summary>
        public const int AdvancedWorkflowAllResources = -1;

        /// <summary>
        /// Dynamic resource schema.
        /// </summary>
        public const string DynamicResourceSchemaName = "#dynamicresourceallocation";

        /// <summary>
        /// Dynamic schema file name.
        /// </summary>
        public const string DynamicSchemaFileName = "DynamicResourceSchema.xsd";

        /// <summary>
        /// Working hours group.
        /// </summary>
        public const string BusinessCalendarGroup = "BusinessCalendar";

        /// <summary>
        /// Non working days.
        /// </summary>
        public const string NonworkingDays = "Non Working Days";

        /// <summary>
        /// Working hours.
        /// </summary>
        public const string WorkingHours = "Working Hours";

        /// <summary>
        /// Overrridden working days.
        /// </summary>
        public const string OveriddenWorkingDays = "Overidden Working Days";

        /// <summary>
        /// Work pattern.
        /// </summary>
        public const string WorkPattern = "Work Pattern";

        /// <summary>
        /// Overidden work pattern Days.
        /// </summary>
        public const string OveriddenWorkPatternDays = "Overidden WP Days";

        /// <summary>
        /// Key column name that links a resource extension record to its resource; it is stored
        /// upper case, so code matching on it should compare it as written.
        /// </summary>
        public const string ResourceExtensionKeyField = "RESOURCE_ID";

        /// <summary>
        /// Display name of the built-in everyone group, kept alongside EveryoneGroupResourceId and
        /// EveryoneResourceId, which hold the same id.
        /// </summary>
        public const string Everyone = "Everyone";



        /// <summary>
        /// Display name of the built-in system resource whose id is SystemResourceId.
        /// </summary>
        public const string SystemResourceName = "TaldeRo";

        /// <summary>
        /// Generic label for a resource.
        /// </summary>
        public const string Resource = "Resource";

        /// <summary>
        /// Maximum length of the resource name column in the database.
        /// </summary>
        public const short ResourceNameLength = 256;

        /// <summary>
        /// Regular worker removal limit.
        /// </summary>
        public const short WorkerResourceRemovalLimit = 50;

        /// <summary>
        /// Maximum resource name lenth.
        /// </summary>
        public const short UserNameLength = 256;

        /// <summary>
        /// Determines if the given resource id is a 'real' logged on user or one of the system users.
        /// </summary>
        /// <param name="resourceId">The resource id.</param>
        /// <returns>True if it's a real logged on user or false otherwise.</returns>
        public static bool IsLoggedOnUser(string resourceId)
        {
            // Any id other than the two built-in ids counts as a logged on user, including null,
            // an empty string and ids that differ only in letter case.
            bool returnValue = true;
            // Ordinal comparison is case sensitive, so a lower case copy of the customer id is not
            // matched and is treated as a real user.
            bool isCustomer = string.CompareOrdinal(resourceId, CustomerResourceId) == 0;
            // Both checks always run; the system id is the only other id that marks a non-user.
            bool isSystem = string.CompareOrdinal(resourceId, SystemResourceId) == 0;

            // The non-short-circuit | evaluates both flags, which is harmless here since both are
            // already computed booleans.
            if (isCustomer | isSystem)
                returnValue = false;

            // True means the id is neither the customer id nor the system id.
            return returnValue;
        }
    }
}
