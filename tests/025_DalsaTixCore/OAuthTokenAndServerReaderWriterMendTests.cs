/*
 * Each test registers one repository, calls a single core method and then checks what that
 * repository received, either through CallsOf or a variable captured inside an On handler. The
 * "Repositories" collection keeps these tests from running at the same time as others in that
 * collection.
 */
using DalsaTix.Common.Caching;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Server;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>The token lock of a disabled OAuth server, and entity instances and localisation strings as the server reader and writer handle them.</summary>
    [Collection("Repositories")]
    public class OAuthTokenAndServerReaderWriterMendTests
    {
        [Fact]
        public void ADisabledOAuthServerReleasesTheTokenLockItTook()
        {
            // LockAccessToken returns true, so the generator holds the lock when the token info
            // reports the server as disabled.
            var tokens = Repositories.Register<IOAuthServerRepository>()
                .On("LockAccessToken", args => true)
                .On("GetAccessTokenInfo", args => new AccessTokenInfo { IsServerEnabled = false });
            var server = new OAuthServer();
            server.Identity.Id = "5A1B2C3D4E5F60718293A4B5C6D7E8F9";
            server.Settings.TimeoutPeriodInMin = 1;

            // The generator reads server settings from the cache. They are removed in finally so
            // that a throwing call does not leave them behind for other tests.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                var error = Assert.Throws<UserException>(() => new AccessTokenGenerator().GetExistingOrRefreshedToken("SESSION", server, 0));

                Assert.Equal(ErrorCode.DisabledOAuthServer, error.ErrorCode);
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }

            // One lock call and one UnlockAndUpdateAccessToken call are expected, so the lock is
            // released even though the call ended in a UserException. The unlock has no On, but
            // its call is still recorded.
            Assert.Single(tokens.CallsOf("LockAccessToken"));
            Assert.Single(tokens.CallsOf("UnlockAndUpdateAccessToken"));
        }

        [Fact]
        public void AnEntityInstanceIsReadInTheLanguageAskedFor()
        {
            string language = null;
            Repositories.Register<IServerRepository>()
                .On("GetEntityInstance", args =>
                {
                    // The language is expected as the third argument of the repository call.
                    language = (string)args[2];
                    return new SPPEntityInstance();
                });

            new ServerReader().GetEntityInstance(new SPPEntityInstanceIdentity { Id = "6B1B2C3D4E5F60718293A4B5C6D7E8F9" }, DataFormat.Json, "fr-FR");

            // The language passed to ServerReader must reach the repository unchanged.
            Assert.Equal("fr-FR", language);
        }

        [Fact]
        public void AWorkTypesStringsAreSaved()
        {
            var server = Repositories.Register<IServerRepository>();
            var strings = new LocalisationStringsCollection { new LocalisationStrings { Language = "base" } };

            new ServerWriter().SaveLocalisationStrings(new ResourceIdentity(), new LocalisationIdentity { Id = "7C1B2C3D4E5F60718293A4B5C6D7E8F9", Language = "base", OwnerType = OwnerType.WORKQUEUEDEFINITIONS }, strings, false);

            // The second argument of the repository call must be the very same collection instance
            // that was passed to ServerWriter.
            Assert.Same(strings, Assert.Single(server.CallsOf("SaveLocalisationStrings"))[1]);
        }
    }
}
