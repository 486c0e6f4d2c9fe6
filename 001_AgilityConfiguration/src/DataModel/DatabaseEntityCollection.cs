using System.Collections;
using System.Collections.ObjectModel;
namespace Agility.Configuration.DataModel
{
    /// <summary>
    /// Collection of DatabaseEntity Objects.
    /// </summary>
    public class DatabaseEntityCollection
    {
        #region Variables
        /// <summary>
        /// Variable to indicate whether to install databases.
        /// </summary>
        private bool installDatabases;

        /// <summary>
        /// Variable to indicate whether to overwrite the databases.
        /// </summary>
        private bool overwriteIfExisting;

        /// <summary>
        /// Variable contains the scripts location
        /// </summary>
        private string scriptsLocation;

        /// <summary>
        /// Array contains the Database Entity objects.
        /// </summary>
        private DatabaseEntity[] databaseCollection;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for DatabaseEntityCollection
        /// </summary>
        public DatabaseEntityCollection()
        {
            // The array has 13 slots indexed by DatabaseType values, so every DatabaseType cast to
            // int used by the properties below must stay under 13 or the accessors throw
            // IndexOutOfRangeException.
            databaseCollection = new DatabaseEntity[13];
            // Only seven slots are filled here; the remaining slots stay null and are still
            // returned by GetEnumerator, so callers iterating the collection must allow for null
            // entries.
            Main = new DatabaseEntity();
            Audit = new DatabaseEntity();
            FinishedJobs = new DatabaseEntity();
            DataLayer = new DatabaseEntity();
            Simulator = new DatabaseEntity();
            ReportingAnalytics = new DatabaseEntity();
            ReportingStaging = new DatabaseEntity();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether to install databases
        /// </summary>
        /// <value><c>true</c> if Installdatabases, set otherwise <c>false</c>.</value>
        public bool InstallDatabases
        {
            get
            {
                return this.installDatabases;
            }
            set
            {
                this.installDatabases = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to overwrite database.
        /// </summary>
        /// <value><c>true</c> if Overwrite, set otherwise <c>false</c>.</value>
        public bool OverwriteIfExisting
        {
            get
            {
                return this.overwriteIfExisting;
            }
            set
            {
                this.overwriteIfExisting = value;
            }
        }

        /// <summary>
        /// Gets or sets the scripts location.
        /// </summary>
        /// <value>The scripts location.</value>
        public string ScriptsLocation
        {
            get
            {
                return this.scriptsLocation;
            }
            set
            {
                this.scriptsLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets main database entity
        /// </summary>
        /// <value>The main.</value>
        public DatabaseEntity Main
        {
            get
            {
                // Each property reads and writes a fixed slot chosen by its DatabaseType value, so
                // two properties mapped to the same enum value would overwrite each other.
                return this.databaseCollection[(int)DatabaseType.Main];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.Main] = value;
            }
        }

        /// <summary>
        /// Gets or sets Audit database entity
        /// </summary>
        /// <value>The audit.</value>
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

        /// <summary>
        /// Gets or sets Finished Jobs database entity
        /// </summary>
        /// <value>The finished jobs.</value>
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

        /// <summary>
        /// Gets or sets Data Layer database entity
        /// </summary>
        /// <value>The Data Layer.</value>
        public DatabaseEntity DataLayer
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.DataLayer];
            }
            set
            {
                // Assigning null here leaves a null slot that the enumerator will yield like any
                // other.
                this.databaseCollection[(int)DatabaseType.DataLayer] = value;
            }
        }

        /// <summary>
        /// Gets or sets Simulator database entity
        /// </summary>
        /// <value>The simulator.</value>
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

        /// <summary>
        /// Gets or sets Reporting Analytics database entity
        /// </summary>
        /// <value>The Reporting analytics.</value>
        public DatabaseEntity ReportingAnalytics
        {
            get
            {
                return this.databaseCollection[(int)DatabaseType.ReportingAnalytics];
            }
            set
            {
                this.databaseCollection[(int)DatabaseType.ReportingAnalytics] = value;
            }
        }

        /// <summary>
        /// Gets or sets Reporting Staging database entity
        /// </summary>
        /// <value>The Reporting Staging.</value>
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
        #endregion

        #region Methods
        /// <summary>
        /// Gets the database collection enumerator
        /// </summary>
        /// <returns>The database collection iterator</returns>
        public IEnumerator GetEnumerator()
        {
            // Enumerates the whole backing array in DatabaseType order, including slots never
            // assigned by the constructor or a setter.
            return this.databaseCollection.GetEnumerator();
        }
        #endregion
    }
}
