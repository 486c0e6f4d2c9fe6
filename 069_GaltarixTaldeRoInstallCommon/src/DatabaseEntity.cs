namespace Galtarix.TaldeRo.Install.Common
{
    #region References

    using System.Diagnostics.CodeAnalysis;

    #endregion

    /// <summary>
    /// Database Entity Class
    /// </summary>
    public class DatabaseEntity
    {
        #region local variables

        /// <summary>
        /// local variable db for Database Name
        /// </summary>
        private string databaseName;

        /// <summary>
        /// local variable for Server name
        /// </summary>
        private string server;

        /// <summary>
        /// local variable for Sql Script
        /// </summary>
        private DatabaseScriptEntity sqlScript;

        /// <summary>
        /// local variable for Database Security
        /// </summary>
        private DatabaseSecurityEntity security;

        /// <summary>
        /// local variable for new database
        /// </summary>
        private bool newDatabase;

        /// <summary>
        /// local variable for Database Server Type refer <see cref="Galtarix.TaldeRo.Install.Common.AgilityConstants.DatabaseServerType"/>
        /// </summary>
        private short databaseServerType = 1;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseEntity"/> class. 
        /// </summary>
        public DatabaseEntity()
        {
            // Security and SqlScript are created up front, so they are never null unless a caller
            // sets them to null.
            this.Security = new DatabaseSecurityEntity();
            this.SqlScript = new DatabaseScriptEntity();
        }

        /// <summary>
        /// Gets or sets Database Name
        /// </summary>
        public string DatabaseName
        {
            get { return this.databaseName; }
            set { this.databaseName = value; }
        }

        /// <summary>
        /// Gets or sets Server Name
        /// </summary>
        public string Server
        {
            get { return this.server; }
            set { this.server = value; }
        }

        /// <summary>
        /// Gets or sets SQLScript
        /// </summary>
        public DatabaseScriptEntity SqlScript
        {
            get { return this.sqlScript; }
            set { this.sqlScript = value; }
        }

        /// <summary>
        /// Gets or sets Security
        /// </summary>
        public DatabaseSecurityEntity Security
        {
            get { return this.security; }
            set { this.security = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Database is New or not
        /// </summary>
        public bool NewDatabase
        {
            // This defaults to false, so a database entry is treated as existing unless marked
            // new.
            get { return this.newDatabase; }
            set { this.newDatabase = value; }
        }

        /// <summary>
        /// Gets or sets Database Server Type
        /// </summary>
        public short DatabaseServerType
        {
            // This is stored as a short rather than as the DatabaseServerType enum. Callers
            // convert between the two, and the field starts at 1 when no value is given.
            get { return this.databaseServerType; }
            set { this.databaseServerType = value; }
        }

    }
}
