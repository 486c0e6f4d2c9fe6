/*
 * Holds the export worker's settings: activity order, reset and timeout intervals, performance
 * logging and the online help URL. KeyNames lists five key constants, one for each of these five,
 * in property order.
 */
namespace Agility.Configuration.OnPremise
{
    public class ExportWorkerSettings
    {
        #region Properties
        /// <summary>
        /// Its key constant is named ExportCoreworkerActivityOrder, so it matches the property name
        /// only without the Export prefix.
        /// </summary>
        private int coreworkerActivityOrder;
        public int CoreworkerActivityOrder
        {
            get { return coreworkerActivityOrder; }
            set { coreworkerActivityOrder = value; }
        }

        /// <summary>
        /// This property and the next share their key constants with the core worker settings:
        /// CoreWorkerResetActivityIntervalInSeconds and CoreWorkerActivityTimeoutIntervalInMinutes.
        /// </summary>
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

        private string[] keyNames = new string[] {Constants.ExportCoreworkerActivityOrder,
                                                  Constants.CoreWorkerResetActivityIntervalInSeconds,
                                                  Constants.CoreWorkerActivityTimeoutIntervalInMinutes,
                                                  Constants.PerformanceLoggingEnabled,
                                                  Constants.OnlineHelpURL };

        public string[] KeyNames
        {
            get { return keyNames; }
        }

        public bool PerformanceLoggingEnabled
        {
            get;
            set;
        }

        public string OnlineHelpURL
        {
            get;
            set;

        }
        
        #endregion 
    }
}
