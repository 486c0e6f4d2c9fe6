/*
 * Checks that a variable's View scope comes through a GetProcess call over a service channel. A
 * CoreServiceListener hosts IProcessService as ProcessService and answers GetProcess with a
 * process holding one View variable, and the test calls it through a channel from
 * CoreServicesCommunicator's process service factory.
 */
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.CoreModel
{
    [Collection("Repositories")]
    public class ProcessServiceContractTests
    {
        [Fact]
        public void AProcessHoldingAViewVariableComesThroughTheCoreProcessService()
        {
            // 017's GetProcess marks the variables a case process reads from its case as View.
            var view = new Variable { VariableScope = VariableScope.View, Identity = new VariableIdentity { Id = "A1B2C3D4E5F60718293A4B5C6D7E8F90", Name = "Amount" } };
            // The usings dispose in reverse order, so the channel factory closes before the
            // listener stops hosting; the handler ignores its arguments.
            using (new CoreServiceListener().Host<IProcessService>("ProcessService").On("GetProcess", a => new Process { VariablesUsedInMap = new VariableCollection { view } }))
            using (CoreServiceChannelFactory<IProcessService> factory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
            {
                Process process = factory.CreateChannel().GetProcess("0A1B2C3D4E5F60718293A4B5C6D7E8F9", new ProcessIdentity { Id = "5A1C6E0F2B3D4A5B8C9D0E1F2A3B4C5D" }, false);
                Assert.Equal(VariableScope.View, Assert.Single(process.VariablesUsedInMap).VariableScope);
            }
        }
    }
}
