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

            Assert.Equal(string.Empty, AgilityCommon.GetConnectionString(new DatabaseEntity { Server = "db1" }, false));
        }
    }
}
