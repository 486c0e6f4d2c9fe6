/*
 * Checks that the factory's capture project and capture configuration repositories are the SQL
 * Server project and transformation repositories.
 */
using DalsaTix.Core.Model.Factories;
using Xunit;

namespace Tests.CoreModel
{
    public class CaptureStoreFactoryTests
    {
        [Fact]
        public void TheCaptureStoresOfAnOnPremiseDeploymentAreTheSqlServerOnes()
        {
            Assert.IsType<Galtarix.CEBPM.Server.Repository.SqlServer.ProjectRepository>(RepositoryFactory.CreateCaptureProjectRepository());
            Assert.IsType<Galtarix.CEBPM.Server.Repository.SqlServer.TransformationRepository>(RepositoryFactory.CreateCaptureConfigurationRepository());
        }
    }
}
