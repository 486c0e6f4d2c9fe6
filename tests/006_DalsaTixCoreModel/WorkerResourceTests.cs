/*
 * Checks that LoadFromRepository copies the stored NT name, display name and phone number into a
 * worker built from an identity. The stored worker comes from GetWorkerResource on an
 * IResourceRepository registered by the test.
 */
using System;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    [Collection("Repositories")]
    public sealed class WorkerResourceTests : IDisposable
    {
        /// <summary>
        /// DependencyInjector is cleared before and after each test, so the repository registered
        /// here does not stay on for other tests.
        /// </summary>
        public WorkerResourceTests() => DependencyInjector.Uninitialize();

        public void Dispose() => DependencyInjector.Uninitialize();

        [Fact]
        public void AWorkerLoadedFromTheRepositoryTakesTheStoredDetails()
        {
            var stored = new WorkerResource { NTName = "jdoe", EmailAddress = "jdoe@example.com", PhoneNumber = "555 0100" };
            stored.Identity.Name = "John Doe";
            Repositories.Register<IResourceRepository>().On("GetWorkerResource", args => stored);
            var worker = new WorkerResource(new ResourceIdentity { Id = "5A1B2C3D4E5F60718293A4B5C6D7E8F9" });

            worker.LoadFromRepository();

            Assert.Equal("jdoe", worker.NTName);
            Assert.Equal("John Doe", worker.Identity.Name);
            Assert.Equal("555 0100", worker.PhoneNumber);
        }
    }
}
