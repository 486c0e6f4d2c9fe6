/*
 * One test checks that Update on the thin client's Configuration swaps in a new settings document.
 * It does so by comparing the data layer connection string before and after.
 */
using Xunit;
using ThinClientConfiguration = Galtarix.CEBPM.ThinClient.DocumentServices.Configuration.Configuration;

namespace Tests.DocumentServices
{
    /// <summary>The thin client's settings XML.</summary>
    public class ConfigurationTests
    {
        /// <summary>
        /// Builds the smallest settings XML the test needs. Only the connection string changes from
        /// call to call.
        /// </summary>
        private static string Settings(string connectionString)
        {
            return "<CEBPM_Settings><Common_Settings><DataLayerConfiguration RepositoryDBConnectionString=\"" + connectionString + "\" /></Common_Settings>" +
                "<ThinClientServer_Settings><ThinClientAppFabricSettings />" +
                "<ThinClientDataLayerHibernateSettings><hibernate-configuration xmlns=\"urn:nhibernate-configuration-2.2\"><session-factory /></hibernate-configuration></ThinClientDataLayerHibernateSettings>" +
                "</ThinClientServer_Settings></CEBPM_Settings>";
        }

        [Fact]
        public void AnUpdateReplacesTheSettings()
        {
            // Built with a tenant name and the first settings; the constructor alone must accept
            // this XML.
            var configuration = new ThinClientConfiguration("tenant", Settings("Server=first"));

            // Update takes a whole new settings document, not a patch.
            configuration.Update(Settings("Server=second"));

            // The data layer settings section is read after the update, and both connection
            // strings are checked against it.
            var dataLayer = configuration.GetSettingXml(ThinClientConfiguration.SettingsType.DataLayer);
            Assert.Contains("Server=second", dataLayer);
            // The old value must be gone, so the update cannot be a merge.
            Assert.DoesNotContain("Server=first", dataLayer);
        }
    }
}
