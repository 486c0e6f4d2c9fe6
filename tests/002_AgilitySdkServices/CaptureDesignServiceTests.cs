using System;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Services;
using Tests.Common;
using Xunit;

namespace Tests.AgilitySdkServices
{
    /// <summary>The SDK's (002) capture design service as its clients call it, handing on to the core's at the listener.</summary>
    [Collection("Repositories")]
    public sealed class CaptureDesignServiceTests : IDisposable
    {
        public CaptureDesignServiceTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        /// <summary>An edit of a group given up with unsaved changes is cancelled at the core, and the group is not saved.</summary>
        [Fact]
        public void CancellingAnEditCancelsItAtTheCoreWithoutSaving()
        {
            using (var core = new CoreServiceListener().Host<ICaptureDesignService>("CaptureDesignService"))
            {
                var group = new Agility.Sdk.Model.CaptureDesign.BasicDocumentGroup { Id = "B1B2B3B4B5B6B7B8B9BABBBCBDBEBFC0", Name = "Invoices changed" };
                new Agility.Sdk.Services.CaptureDesignService().CancelEditing("S", group);

                Assert.Equal("B1B2B3B4B5B6B7B8B9BABBBCBDBEBFC0", ((DalsaTix.Core.Model.CaptureDesign.BasicDocumentGroup)Assert.Single(core.CallsOf("CancelEditing"))[1]).Id);
                Assert.Empty(core.CallsOf("SaveBasicDocumentGroup"));
            }
        }

        /// <summary>A print resource at an address outside the server's URL whitelist is refused, and not fetched.</summary>
        [Fact]
        public void APrintResourceOutsideTheUrlWhitelistIsRefused()
        {
            var settings = new DalsaTix.Core.Model.Server.ServerSettings();
            settings.ServerEntity.Whitelists.AllowAll = false;
            settings.ServerEntity.Whitelists.Urls.Add("http://localhost:18480/prints/");
            DalsaTix.Common.Caching.ServerSettingsCache.UpdateItem(settings);
            try
            {
                using (new CoreServiceListener().Host<IUserService>("UserService").On("ValidateSession", a => new DalsaTix.Core.Model.Users.Session { SessionId = "S" }))
                {
                    var refused = Assert.ThrowsAny<System.ServiceModel.FaultException>(() => new Agility.Sdk.Services.CaptureDordalixService().GetPrintResource("S", "http://localhost:18441/core/prints/page.png"));
                    Assert.Equal(DalsaTix.Common.ErrorHandling.ErrorStrings.GetErrorString(DalsaTix.Common.ErrorHandling.ErrorCode.CSWhitelistInvalidWebService), refused.Message);
                }
            }
            finally
            {
                DalsaTix.Common.Caching.ServerSettingsCache.RemoveItem();
            }
        }
    }
}
