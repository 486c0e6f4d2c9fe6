using System;
using Galtarix.TaldeRo.Install.Common;

namespace Galtarix.TaldeRo.Install
{
    /// <summary>
    /// Reads the product information and the silent install file, and builds the install data
    /// from them.
    /// </summary>
    public class ConfigurationManager
    {
        /// <summary>
        /// Gives every database of the install the server, server type and login of one database.
        /// </summary>
        /// <param name="database">The database whose server settings are copied.</param>
        /// <param name="databases">The databases of the install.</param>
        /// <param name="installAction">The action of the run; on an upgrade the databases keep
        /// the server type read from their server.</param>
        /// <returns>The databases with the copied settings.</returns>
        public DatabaseEntityCollection SetAllDatabasesSameServerSettings(DatabaseEntity database, DatabaseEntityCollection databases, AgilityConstants.InstallAction installAction)
        {
            bool keepServerType = installAction == AgilityConstants.InstallAction.Upgrade;
            foreach (DatabaseEntity target in databases)
            {
                if (target == null || ReferenceEquals(target, database))
                {
                    continue;
                }

                target.Server = database.Server;
                if (!keepServerType)
                {
                    target.DatabaseServerType = database.DatabaseServerType;
                }

                target.Security.WindowsAuthentication = database.Security.WindowsAuthentication;
                target.Security.UserName = database.Security.UserName;
                target.Security.Password = database.Security.Password;
                target.Security.AzureActiveDirectoryAuthentication = database.Security.AzureActiveDirectoryAuthentication;
                target.Security.ManagedIdentityName = database.Security.ManagedIdentityName;
                target.Security.ManagedIdentityClientId = database.Security.ManagedIdentityClientId;
            }

            return databases;
        }
    }
}
