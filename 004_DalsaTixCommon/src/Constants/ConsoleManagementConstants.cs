namespace DalsaTix.Common.Constants
{
    /// <summary>
    /// Holds constants used in the management console.
    /// </summary>
    public static class ConsoleManagementConstants
    {
        /// <summary>
        /// One (hour) constant.
        /// </summary>
        public const int OneHour = 1;

        /// <summary>
        /// 4 (hour) constant.
        /// </summary>
        public const int FourHours = 4;

        /// <summary>
        /// 8 (hour) constant.
        /// </summary>
        public const int EightHours = 8;

        /// <summary>
        /// 12 (hour) constant.
        /// </summary>
        public const int TwelveHours = 12;

        /// <summary>
        /// 24 (hour) constant.
        /// </summary>
        public const int TwentyFourHours = 24;

        /// <summary>
        /// 2 (days) constant.
        /// </summary>
        public const int TwoDays = 2;

        /// <summary>
        /// 3 (days) constant.
        /// </summary>
        public const int ThreeDays = 3;

        /// <summary>
        /// 5 (days) constant.
        /// </summary>
        public const int FiveDays = 5;

        /// <summary>
        /// 7 (days) constant.
        /// </summary>
        public const int SevenDays = 7;

        /// <summary>
        /// 60 constant (for 60 Mins and 60 seconds).
        /// </summary>
        public const int Sixty = 60;

        /// <summary>
        /// Used to indicate no filtering.
        /// </summary>
        public const int AllDays = -1;

        /// <summary>
        /// Column, Deployment Name.
        /// </summary>
        public const string DeploymentNameColumn = "DEPLOYMENT_NAME";

        /// <summary>
        /// Column, Tenant code.
        /// </summary>
        public const string TenantCodeColumn = "TENANT_CODE";

        /// <summary>
        /// Column, Environment Name.
        /// </summary>
        public const string EnvironmentNameColumn = "ENVIRONMENT_NAME";

        /// <summary>
        /// Column, Status.
        /// </summary>
        public const string StatusColumn = "STATUS";

        /// <summary>
        /// Table, Loggedon User Count.
        /// </summary>
        public const string LoggedOnUserCountTable = "LOGGEDON_USER_COUNT";

        /// <summary>
        /// Table, Worker Task History.
        /// </summary>
        public const string WorkerTaskHistoryTable = "WORKER_TASK_HISTORY";

        /// <summary>
        /// Column, Taken Date time.
        /// </summary>
        public const string TakenDateTimeColumn = "TAKEN_DATE_TIME";

        /// <summary>
        /// Column, Pending Date time.
        /// </summary>
        public const string PendingDateTimeColumn = "PENDING_DATE_TIME";

        /// <summary>
        /// Column, Locked Date time.
        /// </summary>
        public const string LockedDateTimeColumn = "LOCKED_DATE_TIME";

        /// <summary>
        /// Column, Suspended Date time.
        /// </summary>
        public const string SuspendedDateTimeColumn = "SUSPENDED_DATE_TIME";

        /// <summary>
        /// Column, Failed Date time.
        /// </summary>
        public const string FailedDateTimeColumn = "FAILED_DATE_TIME";

        /// <summary>
        /// Column, Set Time.
        /// </summary>
        public const string SetTimeColumn = "SET_TIME";

        /// <summary>
        /// Table, Document Volume Used
        /// </summary>
        public const string DocumentVolumeUsedTable = "DOC_VOLUME_USED";

        /// <summary>
        /// Column, User Count.
        /// </summary>
        public const string UserCountColumn = "USER_COUNT";

        /// <summary>
        /// Column, Volume Used.
        /// </summary>
        public const string VolumeUsedColumn = "VOLUME_USED";

        /// <summary>
        /// 59 constant (for 59 Mins and 59 seconds).
        /// </summary>
        public const int FiftyNine = 59;

        /// <summary>
        /// 24 number constant (for top n constant).
        /// </summary>
        public const int TopTwentyFour = 24;

        /// <summary>
        /// 25 number constant (for top n constant).
        /// </summary>
        public const int TopTwentyFive = 25;
    }
}
