/*
 * Checks the connection strings AgilityCommon builds from a DatabaseEntity. Windows authentication
 * gives a trusted connection, and the second argument decides whether the database name is quoted,
 * with its inner single quote doubled. A user-assigned managed identity gives an Active Directory
 * string against Master, with the client id as the user.
 */
using Galtarix.TaldeRo.Install.Common;
using Xunit;

namespace Tests.TaldeRoInstallCommon
{
    public class AgilityCommonTests
    {
        [Fact]
        public void Connection_strings_follow_the_database_security()
        {
            var database = new DatabaseEntity { Server = "db1", DatabaseName = "Main'DB" };
            database.Security.WindowsAuthentication = true;
            Assert.Equal("Server=db1;Trusted_Connection=Yes;Database='Main''DB';Encrypt=false;", AgilityCommon.GetConnectionString(database, true));
            Assert.Equal("Server=db1;Trusted_Connection=Yes;Database=Main'DB;Encrypt=false;", AgilityCommon.GetConnectionString(database, false));

            // Without a database name the result is empty, even with a server set.
            Assert.Equal(string.Empty, AgilityCommon.GetConnectionString(new DatabaseEntity { Server = "db1" }, false));
        }

        [Fact]
        public void Server_connection_string_uses_the_managed_identity()
        {
            var database = new DatabaseEntity { Server = "db1" };
            database.Security.AzureActiveDirectoryAuthentication = AgilityConstants.AzureActiveDirectoryAuthentication.UserAssignedManagedIdentity;
            database.Security.ManagedIdentityClientId = "client-1";
            Assert.Equal("Server=db1;Authentication=Active Directory Managed Identity;Database=Master;User ID=client-1;Encrypt=True;TrustServerCertificate=False;", AgilityCommon.GetServerTypeConnectionString(database));
        }
    }
}
