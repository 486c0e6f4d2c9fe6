/*
 * Three separate checks on resource collections: finding a dynamic activity resource by its
 * variable, removing simulated resources by id, and building a client worker resource from an
 * identity.
 */
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Simulation;
using DalsaTix.Core.Model.Variables;
using Xunit;

namespace Tests.CoreModel
{
    public class ResourceCollectionTests
    {
        [Fact]
        public void ADynamicResourceIsFoundBesideStaticOnes()
        {
            var resources = new ActivityResourceCollection { new ActivityResource { Id = "R1" }, new ActivityResource { Dynamic = true, DynamicResourceVariable = new VariableIdentity { Id = "V" } } };

            // The probe is a new object that has the Dynamic flag and variable id V in common with
            // the second entry, so a match cannot come from reference equality; the static R1
            // entry comes first.
            Assert.True(resources.FindSameResourceWithOrder(new ActivityResource { Dynamic = true, DynamicResourceVariable = new VariableIdentity { Id = "V" } }, false));
        }

        [Fact]
        public void RemovingASimulatedResourceRemovesEachOfItsEntries()
        {
            var resources = new SimResourceCollection();
            // Id A is added twice, so RemoveResource is expected to drop both entries and leave B
            // alone.
            foreach (var id in new[] { "A", "A", "B" })
            {
                resources.Add(new SimResource { Identity = new ResourceIdentity { Id = id } });
            }

            resources.RemoveResource("A");

            Assert.Equal("B", Assert.Single(resources).Identity.Id);
        }

        [Fact]
        public void AClientWorkerResourceBuiltForAnIdentityCarriesThatIdentity()
        {
            var client = new ClientWorkerResource(new ResourceIdentity { Id = "R7", Name = "Ann" });

            Assert.Equal("R7", client.WorkerResource.Identity.Id);
        }
    }
}
