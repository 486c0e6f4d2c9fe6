/*
 * Splits a database connection string into server, Windows-authentication flag, database, user,
 * password and authentication-method properties. The constructor parses the string with
 * DbConnectionStringBuilder and maps each recognised key, alternate spellings included, onto one
 * property; other keys are dropped. With isUpgrade set, the database name, user and password are
 * quoted with inner single quotes doubled, while server and authentication stay raw.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace Galtarix.TaldeRo.Install.Common.DataModel
{
    public class ConnectionStringEntity
    {
        /// <summary>
        /// Creates connection string entity instance.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "casing")]
        public ConnectionStringEntity(string connectionString, bool isUpgrade = false)
        {
            // A null or empty string leaves every string property null and IsWindowsAuthentication
            // false.
            if (string.IsNullOrEmpty(connectionString))
                return;
            DbConnectionStringBuilder connectionStringBuilder = new DbConnectionStringBuilder();
            // A string that is not valid key=value syntax throws ArgumentException here, before
            // any property is set.
            connectionStringBuilder.ConnectionString = connectionString;
            foreach (KeyValuePair<string, object> item in connectionStringBuilder)
            {
                string value = item.Value.ToString();

                // Matching is on the lower-cased key, so "Initial Catalog" and "initial catalog"
                // both reach the same case.
                switch (item.Key.ToLowerInvariant())
                {
                    // "server" and "data source" are aliases; if both appear, whichever is
                    // enumerated later overwrites Server.
                    case ("server"):
                        Server = value;
                        break;

                    case ("data source"):
                        Server = value;
                        break;

                    case ("trusted_connection"):
                        // "yes", "true" and "sspi" count for Trusted_Connection and Integrated
                        // Security; any other value sets false.
                        IsWindowsAuthentication = IsTrueOrSspi(value);
                        break;

                    case ("integrated security"):
                        IsWindowsAuthentication = IsTrueOrSspi(value);
                        break;

                    case ("database"):
                        // With isUpgrade, ab'c is stored as 'ab''c'; otherwise the value is kept
                        // as parsed.
                        DatabaseName = isUpgrade ? EscapeParameterValues(value) : value;
                        break;

                    case ("initial catalog"):
                        DatabaseName = isUpgrade ? EscapeParameterValues(value) : value;
                        break;

                    case ("user id"):
                        UserName = isUpgrade ? EscapeParameterValues(value) : value;
                        break;

                    case ("password"):
                        Password = isUpgrade ? EscapeParameterValues(value) : value;
                        break;

                    // Kept as parsed even on upgrade; keys not named in this switch are ignored.
                    case ("authentication"):
                        Authentication = value;
                        break;
                }
            }
        }

        public string Server
        {
            get;
            set;
        }

        public bool IsWindowsAuthentication
        {
            get;
            set;
        }

        public string DatabaseName
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        public string Authentication
        {
            get;
            set;
        }

        private static bool IsTrueOrSspi(string value)
        {
            return value.Equals("yes", StringComparison.OrdinalIgnoreCase)
                || value.Equals("true", StringComparison.OrdinalIgnoreCase)
                || value.Equals("sspi", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Doubles each single quote, then wraps the whole value in single quotes; an empty value
        /// becomes ''.
        /// </summary>
        private string EscapeParameterValues(string paramValue)
        {
            paramValue = paramValue.Replace("'", "''");
            paramValue = "'" + paramValue + "'";
            return paramValue;
        }
    }
}
