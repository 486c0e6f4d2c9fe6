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
    }
}
