/*
 * Holds the on-premise core worker settings: polling intervals, reset and timeout intervals,
 * limits on messages, queue, tasks and locks, activity order, import connector name, performance
 * logging and the thread pool monitoring interval. It also holds four HTTP/HTTPS authentication
 * and logon flags. KeyNames lists thirteen config keys, one per setting other than those four
 * flags, which have no key. Several property names differ in casing from their key constants, and
 * the key order differs from the property order. With no constructor, ints start at 0, bools at
 * false and ImportConnectorName at null.
 */
namespace Agility.Configuration.OnPremise
{
    public class CoreWorkerSettings
    {
        #region Properties
        private int coreworkerIntervalInSeconds;
        /// <summary>
        /// The casing differs from the key constant CoreWorkerIntervalInSeconds; GetConfigKeyName
        /// maps the name to the key when the settings are written.
        /// </summary>
        public int CoreworkerIntervalInSeconds
        {
            get { return coreworkerIntervalInSeconds; }
            set { coreworkerIntervalInSeconds = value; }
        }

        private int coreworkerDBIntervalInSeconds;
        public int CoreWorkerDBIntervalInSeconds
        {
            get { return coreworkerDBIntervalInSeconds; }
            set { coreworkerDBIntervalInSeconds = value; }
        }

        private int coreworkerResetTaskIntervalInSeconds;
        public int CoreWorkerResetTaskIntervalInSeconds
        {
            get { return coreworkerResetTaskIntervalInSeconds; }
            set { coreworkerResetTaskIntervalInSeconds = value; }
        }

        private int coreworkerResetActivityIntervalInSeconds;
        public int CoreWorkerResetActivityIntervalInSeconds
        {
            get { return coreworkerResetActivityIntervalInSeconds; }
            set { coreworkerResetActivityIntervalInSeconds = value; }
        }

        private int coreworkerActivityTimeoutIntervalInMinutes;
        public int CoreWorkerActivityTimeoutIntervalInMinutes
        {
            get { return coreworkerActivityTimeoutIntervalInMinutes; }
            set { coreworkerActivityTimeoutIntervalInMinutes = value; }
        }

        private int maximumNumberOfMessagesToImport;
        public int MaximumNumberOfMessagesToImport
        {
            get { return maximumNumberOfMessagesToImport; }
            set { maximumNumberOfMessagesToImport = value; }
        }

        /// <summary>
        /// Its casing differs from the key constant CoreWorkerWorkQueueSize, as
        /// CoreworkerActivityOrder's does from CoreWorkerActivityOrder.
        /// </summary>
        private int coreworkerWorkQueueSize;
        public int CoreworkerWorkQueueSize
        {
            get { return coreworkerWorkQueueSize; }
            set { coreworkerWorkQueueSize = value; }
        }

        private int maximumNumberOfEvaluateJobTasksToTake;
        public int MaximumNumberOfEvaluateJobTasksToTake
        {
            get { return maximumNumberOfEvaluateJobTasksToTake; }
            set { maximumNumberOfEvaluateJobTasksToTake = value; }
        }

        private int coreworkerActivityOrder;
        public int CoreworkerActivityOrder
        {
            get { return coreworkerActivityOrder; }
            set { coreworkerActivityOrder = value; }
        }

        /// <summary>
        /// Declared after CoreworkerActivityOrder but listed before CoreWorkerActivityOrder in
        /// KeyNames, so the properties and the keys cannot be paired by position.
        /// </summary>
        private int maximumNumberOfActivitiesToLock;
        public int MaximumNumberOfActivitiesToLock
        {
            get { return maximumNumberOfActivitiesToLock; }
            set { maximumNumberOfActivitiesToLock = value; }
        }

        /// <summary>
        /// These four flags have no entry in KeyNames, so any code that goes only by that list
        /// passes over them.
        /// </summary>
        private bool httpWindowsAuthentication;
        public bool HTTPWindowsAuthentication
        {
            get { return httpWindowsAuthentication; }
            set { httpWindowsAuthentication = value; }
        }
        
        private bool httpsWindowsAuthentication;
        public bool HTTPSWindowsAuthentication
        {
            get { return httpsWindowsAuthentication; }
            set { httpsWindowsAuthentication = value; }
        }

        private bool httpManualLogon;
        public bool HTTPManualLogon
        {
            get { return httpManualLogon; }
            set { httpManualLogon = value; }
        }

        private bool httpsManualLogon;
        public bool HTTPSManualLogon
        {
            get { return httpsManualLogon; }
            set { httpsManualLogon = value; }
        }

        /// <summary>
        /// Each entry names one setting of this class. ImportConnectorName,
        /// PerformanceLoggingEnabled and CoreWorkerThreadPoolMonitoringIntervalInSeconds are
        /// auto-properties, while the rest have backing fields.
        /// </summary>
        private string[] keyNames = new string[] {Constants.CoreWorkerIntervalInSeconds,
                                                  Constants.CoreWorkerDBIntervalInSeconds,
                                                  Constants.CoreWorkerResetTaskIntervalInSeconds,
                                                  Constants.CoreWorkerResetActivityIntervalInSeconds,
                                                  Constants.CoreWorkerActivityTimeoutIntervalInMinutes,
                                                  Constants.MaximumNumberOfMessagesToImport,
                                                  Constants.CoreWorkerWorkQueueSize,
                                                  Constants.MaximumNumberOfEvaluateJobTasksToTake,
                                                  Constants.MaximumNumberOfActivitiesToLock,
                                                  Constants.CoreWorkerActivityOrder,
                                                  Constants.ImportConnectorName,
                                                  Constants.PerformanceLoggingEnabled,
                                                  Constants.CoreWorkerThreadPoolMonitoringIntervalInSeconds };

        /// <summary>
        /// The getter returns the array the field holds, not a copy.
        /// </summary>
        public string[] KeyNames
        {
            get { return keyNames; }
        }

        /// <summary>
        /// This is the only string setting here, so it is null until set, while the int settings
        /// default to 0.
        /// </summary>
        public string ImportConnectorName
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to false. The same key constant, PerformanceLoggingEnabled, also appears in
        /// ExportWorkerSettings' KeyNames.
        /// </summary>
        public bool PerformanceLoggingEnabled
        {
            get;
            set;
        }

        public int CoreWorkerThreadPoolMonitoringIntervalInSeconds
        {
            get;
            set;
        }
        
        #endregion
    }
}
