/*
 * Holds the on-premise database settings as DatabaseEntity objects kept in one array indexed by
 * KTADatabaseType, so each named property reads and writes its own array slot. The constructor
 * gives every named database a fresh empty DatabaseEntity, while Security and DatabaseInformation
 * start as null. KeyNames lists seven database keys. It includes ProcessIntelligence, which has no
 * property here, and omits DataLayer, which has one.
 */
using System;
using Agility.Configuration.DataModel;

namespace Agility.Configuration.OnPremise
{
    public class CommonSettings
    {
        /// <summary>
        /// Returns the keyNames field, which is declared further down. Field initializers run
        /// before any constructor body, so it is set no matter where it appears in the class.
        /// </summary>
        public string[] KeyNames
        {
            get { return keyNames; }
        }

        #region private fields
        private bool installDatabases;
        private DatabaseSecurityEntity security;
        private DatabaseEntity[] databaseCollection;
        private DatabaseEntityCollection databaseInformation;
        #endregion

        #region Properties
        private string[] keyNames = new string[] {Constants.Main,
                                                Constants.Audit,
                                                Constants.FinishedJobs,
                                                Constants.Simulator,
                                                Constants.ReportingAnalytics,
                                                Constants.ReportingStaging,
                                                Constants.ProcessIntelligence };

        public CommonSettings()
        {
            // The array length is the integer value of KTADatabaseType.Invalid, so only enum
            // members below Invalid have a slot. A property indexed by Invalid or any higher value
            // would throw IndexOutOfRangeException.
            databaseCollection = new DatabaseEntity[(Int32)KTADatabaseType.Invalid];

            // Each setter writes into databaseCollection, so these assignments need the array to
            // exist first. A later assignment to a property replaces just that database's slot.
            Main = new DatabaseEntity();
            Audit = new DatabaseEntity();
            FinishedJobs = new DatabaseEntity();
            DataLayer = new DatabaseEntity();
            Simulator = new DatabaseEntity();
            ReportingAnalytics = new DatabaseEntity();
            ReportingStaging = new DatabaseEntity();
        }

        public bool InstallDatabases
        {
            get { return installDatabases; }
            set { installDatabases = value; }
        }

        public DatabaseEntity Main
        {
            get { return databaseCollection[(int)KTADatabaseType.MainDB]; }
            set { databaseCollection[(int)KTADatabaseType.MainDB] = value; }
        }

        public DatabaseEntity Audit
        {
            get { return databaseCollection[(int)KTADatabaseType.AuditDB]; }
            set { databaseCollection[(int)KTADatabaseType.AuditDB] = value; }
        }

        public DatabaseEntity FinishedJobs
        {
            get { return databaseCollection[(int)KTADatabaseType.FinishedJobsDB]; }
            set { databaseCollection[(int)KTADatabaseType.FinishedJobsDB] = value; }
        }

        public DatabaseEntity DataLayer
        {
            get { return databaseCollection[(int)KTADatabaseType.DataLayerDB]; }
            set { databaseCollection[(int)KTADatabaseType.DataLayerDB] = value; }
        }

        public DatabaseEntity Simulator
        {
            get { return databaseCollection[(int)KTADatabaseType.SimulatorDB]; }
            set { databaseCollection[(int)KTADatabaseType.SimulatorDB] = value; }
        }

        public DatabaseEntity ReportingAnalytics
        {
            get { return databaseCollection[(int)KTADatabaseType.ReportingAnalyticsDB]; }
            set { databaseCollection[(int)KTADatabaseType.ReportingAnalyticsDB] = value; }
        }

        public DatabaseEntity ReportingStaging
        {
            get { return databaseCollection[(int)KTADatabaseType.ReportingStagingDB]; }
            set { databaseCollection[(int)KTADatabaseType.ReportingStagingDB] = value; }
        }

        /// <summary>
        /// DatabaseInformation and Security are held apart from the array and from each
        /// DatabaseEntity's own Security, and nothing here keeps them in step.
        /// </summary>
        public DatabaseEntityCollection DatabaseInformation
        {
            get { return databaseInformation; }
            set { databaseInformation = value; }
        }

        public DatabaseSecurityEntity Security
        {
            get { return security; }
            set { security = value;}
        }
        #endregion
    }
}
