using System.Threading;
using DalsaTix.Core.Integration.Exchange;
using DalsaTix.Core.Model.Integration;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// The Exchange helper that 007's ExchangeIntegrationService hands each request's integration site to, before the helper
    /// reads the site's settings for the request's token and mailbox.
    /// </summary>
    public class ExchangeHelperTests
    {
        /// <summary>
        /// A request for one tenant's site, while a request for another tenant's site is served on a thread of its own, reads
        /// its own site's OAuth server.
        /// </summary>
        [Fact]
        public void ARequestReadsItsOwnSitesOAuthServerWhileAnotherTenantsRequestSetsItsSite()
        {
            ExchangeHelper.MainSite = Site("1D2C3B4A5F6E47D8C9B0A1F2E3D4C501");
            var other = new Thread(() => ExchangeHelper.MainSite = Site("7E8F9A0B1C2D43E5F6A7B8C9D0E1F202"));
            other.Start();
            other.Join();

            Assert.Equal("1D2C3B4A5F6E47D8C9B0A1F2E3D4C501", ExchangeHelper.GetOAuthServerIdentity().Id);
        }

        private static IntegrationSite Site(string oAuthServer)
        {
            var site = new IntegrationSite();
            site.IntegrationSiteSettings.Add(new IntegrationSiteSetting { Name = "OAuthServer", Value = oAuthServer });
            return site;
        }
    }
}
