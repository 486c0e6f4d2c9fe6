using System;
using System.Globalization;

namespace Agility.Configuration.DataModel
{
    public class DatabaseEntity
    {
        public DatabaseEntity()
        {
            Security = new DatabaseSecurityEntity();
        }

        /// <summary>
        /// Parses "key=value;" pairs in any order, ignoring key case. Unknown keys are skipped, and
        /// a repeated key keeps its last value. A null or empty string leaves every field at its
        /// default, with Security created but empty.
        /// </summary>
        public DatabaseEntity(string connectionString) : this()
        {
            char[] seperator = new char[] { ';' };

            if (!string.IsNullOrEmpty(connectionString))
            {
                string[] connectionStringArray = connectionString.Split(seperator);

                foreach (string str in connectionStringArray)
                {
                    // The limit of 2 keeps any '=' inside a value, so "Password=a=b" gives the
                    // password "a=b".
                    string[] connectionProperty = str.Split(new char[] { '=' }, 2);

                    // Keys are trimmed, so " Server" after "; " matches its case. A segment
                    // with no '=' but a known key throws IndexOutOfRangeException at
                    // connectionProperty[1]. A trailing ';' gives an empty segment, which matches
                    // nothing.
                    switch (connectionProperty[0].Trim().ToLowerInvariant())
                    { 
                        case "server":
                        case "data source":
                            this.Server = connectionProperty[1];
                            break;
                        case "trusted_connection":
                            // "yes", "true" and "SSPI" count as Windows authentication here. Any
                            // other value sets it to false.
                            this.Security.WindowsAuthentication = connectionProperty[1].Equals("yes", StringComparison.OrdinalIgnoreCase)
                                || connectionProperty[1].Equals("true", StringComparison.OrdinalIgnoreCase)
                                || connectionProperty[1].Equals("sspi", StringComparison.OrdinalIgnoreCase);
                            break;
                        case "integrated security":
                            // "true", "SSPI" and "yes" count here. Any other value sets it to
                            // false, and a later Trusted_Connection key overrides this.
                            this.Security.WindowsAuthentication = connectionProperty[1].Equals("true", StringComparison.OrdinalIgnoreCase)
                                || connectionProperty[1].Equals("sspi", StringComparison.OrdinalIgnoreCase)
                                || connectionProperty[1].Equals("yes", StringComparison.OrdinalIgnoreCase);
                            break;
                        case "database":
                        case "initial catalog":
                            this.DatabaseName = connectionProperty[1];
                            break;
                        case "user id":
                            this.Security.UserName = connectionProperty[1];
                            break;
                        case "password":
                            this.Security.Password = connectionProperty[1];
                            break;
                    }
                }
            }
        }

        private string databaseName;
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        private string server;
        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        private DatabaseSecurityEntity security;
        public DatabaseSecurityEntity Security
        {
            get { return security; }
            set { security = value; }
        }

        /// <summary>
        /// Defaults to SqlServer2008, because the parsing constructor never sets it.
        /// </summary>
        private short databaseServerType = (short)Agility.Configuration.DatabaseServerType.SqlServer2008;
        public short DatabaseServerType
        {
            get { return databaseServerType; }
            set { databaseServerType = value; }
        }

        /// <summary>
        /// The database's connection string: a trusted one under Windows authentication, else one
        /// with the user name and password.
        /// </summary>
        public override string ToString()
        {
            // This check is always true inside an instance method, so the empty-string return is
            // never reached.
            if (this != null)
            {
                string strConnection = string.Empty;
                if(Security.WindowsAuthentication)
                {
                    //in Windows Auth, connceting to db using connection string without username password. 
                    //so don't pass userName and password
                    strConnection = string.Format(CultureInfo.InvariantCulture, Constants.ConnTrustedStr, Server, DatabaseName);
                    
                }
                else 
                {
                    // The password is put into the string as it is. A value containing ';' splits
                    // into an extra segment when parsed back.
                    strConnection = string.Format(CultureInfo.InvariantCulture, Constants.ConnNonTrustedStr, Server, DatabaseName, this.Security.UserName, Security.Password);
                }
                return strConnection;
            }
            return string.Empty;
        }
    }

    public class DatabaseSecurityEntity
    {
        public DatabaseSecurityEntity()
        {

        }

        private bool windowsAuthentication;
        public bool WindowsAuthentication
        {
            get { return windowsAuthentication; }
            set { windowsAuthentication = value; }
        }

        private string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
