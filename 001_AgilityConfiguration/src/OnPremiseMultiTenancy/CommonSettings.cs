/*
 * Holds multitenancy common settings: the deployment type, live and dev host names, the tenant
 * database and the PerformanceCountersMultitenanted flag. KeyNames gives their five keys in
 * property order.
 */
using Agility.Configuration.DataModel;

namespace Agility.Configuration.OnPremiseMultiTenancy
{
    public class CommonSettings
    {
        private string[] keyNames = new string[] {Constants.DeploymentType,
                                                Constants.TaldeRoHostNameLive,
                                                Constants.TaldeRoHostNameDev,
                                                Constants.TenantDBConnectionString,
                                                Constants.PerformanceCountersMultitenanted};

        public CommonSettings()
        {
        }

        public string DeploymentType { get; set; }
        public string TaldeRoHostNameLive { get; set; }
        public string TaldeRoHostNameDev { get; set; }
        /// <summary>
        /// A DatabaseEntity, not a string, and it stays null until set because the constructor
        /// assigns nothing. Its ToString builds the connection string from the server, database and
        /// credentials.
        /// </summary>
        public DatabaseEntity TenantDBConnectionString { get; set; }
        public bool PerformanceCountersMultitenanted { get; set; }

        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get { return keyNames; }
        }
    }
}
