using System;
using System.ServiceModel;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using Tests.Common;
using Xunit;
using Sdk = Agility.Sdk.Model;

namespace Tests.AgilitySdkServices
{
    /// <summary>
    /// The SDK's (002) capture document and case services as their clients call them, handing on to the core's at the
    /// listener.
    /// </summary>
    [Collection("Repositories")]
    public sealed class SdkRuntimeServicesTests : IDisposable
    {
        private const string Process = "C1C2C3D4E5F60718293A4B5C6D7E8F90";

        public SdkRuntimeServicesTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        /// <summary>
        /// A bulk delete that the core fails is answered with a failed result when the caller asked to ignore errors, and
        /// refused with a fault when not.
        /// </summary>
        [Fact]
        public void ABulkDeleteThatIgnoresErrorsReportsTheCoresFailureInItsResult()
        {
            using (new CoreServiceListener().Host<ICaptureDocumentService>("CaptureDocumentService")
                .On("DeleteDocuments", a => { throw new InvalidOperationException("The document store is offline."); }))
            {
                var sdk = new Agility.Sdk.Services.CaptureDocumentService();
                var documents = new Sdk.Server.StringCollection { "D1D2D3D4D5D6D7D8D9DADBDCDDDEDFE0" };

                Sdk.DeletionResult result = sdk.DeleteDocuments("S", documents, null, true);

                Assert.False(result.Succeeded);
                Assert.Contains("The document store is offline.", result.ErrorInfo);
                Assert.ThrowsAny<FaultException>(() => sdk.DeleteDocuments("S", documents, null, false));
            }
        }

        /// <summary>A case started with only a start date, no input variable list, reaches the core with that date.</summary>
        [Fact]
        public void ACaseStartedWithOnlyAStartDateReachesTheCoreWithIt()
        {
            var start = new DateTime(2031, 3, 3, 9, 0, 0);
            using (var core = new CoreServiceListener().Host<IJobService>("JobService"))
            {
                new Agility.Sdk.Services.CaseService().CreateCaseAndProgress("S", new Sdk.Processes.ProcessIdentity { Id = Process }, "CASE-1", new Sdk.CaseProcesses.CaseInitialization { StartDate = start });

                var sent = (CreateJobAndProgressInput)Assert.Single(core.CallsOf("CreateCaseAndProgress"))[1];
                Assert.Equal(start, sent.ProcessInitialization.StartDate);
                Assert.Empty(sent.ProcessInitialization.InputVariables);
                Assert.Equal("CASE-1", sent.CaseIdentity.CaseReference);
            }
        }
    }
}
