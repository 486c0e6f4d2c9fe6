/*
 * Holds a Transformation Server's database connection entries and related deployment values. Main,
 * Audit, FinishedJobs, Simulator and ReportingStaging live in a fixed array indexed by
 * DatabaseType, and the class exposes the key names a reader looks up for its properties.
 */
using Agility.Configuration.HelperClass;
using System.Configuration;
using System.Data.SqlClient;
using Agility.Configuration.DataModel;

namespace Agility.Configuration.TransformationServer
{
    public class CommonSettings
    {
        #region Constructor

        public CommonSettings()
        {
            // The array has 13 slots, so every DatabaseType used as an index must convert to a
            // value from 0 to 12 or the accessor throws IndexOutOfRangeException; slots not
            // assigned below stay null.
            databaseCollection = new DatabaseEntity[13];
            // Each named entry, plus TenantDBConnectionString, starts as an empty DatabaseEntity,
            // so its getter returns non-null until a caller assigns null.
            Main = new DatabaseEntity();
            Audit = new DatabaseEntity();
            FinishedJobs = new DatabaseEntity();
            Simulator = new DatabaseEntity();
            ReportingStaging = new DatabaseEntity();
            TenantDBConnectionString = new DatabaseEntity();
        }

        #endregion

        #region properties

        /// <summary>
        /// The getter and setter use the slot for DatabaseType.Main, and the other four entries
        /// follow the same pattern, so two DatabaseType values that map to one integer would make
        /// their properties share a slot.
        /// </summary>
        public DatabaseEntity Main
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.Main];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.Main] = value;
            }
        }

        public DatabaseEntity Audit
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.Audit];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.Audit] = value;
            }
        }

        public DatabaseEntity FinishedJobs
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.FinishedJobs];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.FinishedJobs] = value;
            }
        }

        public DatabaseEntity Simulator
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.Simulator];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.Simulator] = value;
            }
        }

        public DatabaseEntity ReportingStaging
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.ReportingStaging];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.ReportingStaging] = value;
            }
        }

        /// <summary>
        /// DatabaseInformation and Security are not set by the constructor and start as null.
        /// </summary>
        public DatabaseEntityCollection DatabaseInformation
        {
            get
            {
                return this.databaseInformation;
            }
            set
            {
                this.databaseInformation = value;
            }
        }

        public DatabaseSecurityEntity Security
        {
            get
            {
                return this.security;
            }
            set
            {
                this.security = value;
            }
        }

        public string DeploymentType
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the five entries above, this is an ordinary auto-property kept outside the array.
        /// </summary>
        public DatabaseEntity TenantDBConnectionString
        {
            get;
            set;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Browsable(false) hides KeyNames from property grids; the getter returns the field
        /// itself, so a caller writing into the array changes the keys for this instance.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string[] KeyNames
        {
            get
            {
                return this.keyNames;
            }
        }

        #endregion

        #region Variables
        DatabaseEntity[] databaseCollection;

        private DatabaseEntityCollection databaseInformation;
        private DatabaseSecurityEntity security;
        #endregion
        /// <summary>
        /// Seven keys, one for each of Main through ReportingStaging, DeploymentType and
        /// TenantDBConnectionString; DatabaseInformation and Security have none, and each instance
        /// gets its own array.
        /// </summary>
        private string[] keyNames = { Constants.Main, Constants.Audit, Constants.FinishedJobs, Constants.Simulator, Constants.ReportingStaging, Constants.DeploymentType, Constants.TenantDBConnectionString };
    }
}
