/*
 * Captures what ActivityCommonRepository sends to the database through RecordingDatabase. One test
 * checks the mapping XML written for an integration node, and the other checks the status
 * parameter of a job's activity lookup. Neither test answers rows: the assertions read the
 * recorded parameter of the command whose text contains the given fragment.
 */
using System.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Server;
using DalsaTix.Repository.SqlCommon;
using Tests.Common;
using Xunit;

namespace Tests.RepositorySqlCommon
{
    /// <summary>
    /// An integration node's parameter mapping as the activity repository stores it, and a job's
    /// activities looked up by the status the caller asks for.
    /// </summary>
    public class IntegrationNodeAndStatusTests
    {
        private const string Id = "0123456789ABCDEF0123456789ABCDEF";

        [Fact]
        public void TheSiteGuidOfAnIntegrationNodeIsStoredInItsMappingXml()
        {
            // The mapping has one inline Int32 siteId param whose value 7 matches the SiteId of
            // the site passed to the update.
            var details = new IntegrationActivityDetails
            {
                DotNetActivity = new DotNetActivity { Identity = new NodeIdentity { Id = 3 }, ParamsMappingXML = "<parameters><param name=\"siteId\" source=\"inline\" datatype=\"System.Int32\" value=\"7\" /></parameters>" },
                ProcessIdentity = new ProcessIdentity { Id = Id },
                Version = 1,
            };
            var stored = new XmlDocument();
            using (var database = new RecordingDatabase())
            {
                // With site 7 mapped to SITE-7, the inline value 7 is expected to be replaced by
                // that guid in the stored XML.
                new ActivityCommonRepository().UpdateDotNetActivityForIntegrationNode(details, new IntegrationSiteIdDetailsCollection { new IntegrationSiteIdDetails { SiteId = 7, SiteGuid = "SITE-7" } });
                stored.LoadXml((string)database.Parameter("PARAMS_MAPPING_XML", "@mappingXML"));
            }

            Assert.Equal("SITE-7", stored.SelectSingleNode("parameters/param/@value").Value);
        }

        [Fact]
        public void AJobsActivitiesAreLookedUpWithTheStatusAskedFor()
        {
            using (var database = new RecordingDatabase())
            {
                new ActivityCommonRepository().GetActivitiesForJobWithStatusMinInfo(new JobIdentity { Id = Id }, LiveActivityStatus.Active);
                // Assert.Equal compares boxed values here, so the status must have been sent as a
                // short, not as an int or the enum.
                Assert.Equal((short)LiveActivityStatus.Active, database.Parameter("FROM LIVE_ACTIVITY", "@ActivityStatus"));
            }
        }
    }
}
