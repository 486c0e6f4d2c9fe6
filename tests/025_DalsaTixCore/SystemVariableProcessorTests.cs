/*
 * Checks that InitializeSystemVariables fills the Custom variables whose ids name system values
 * from the job and turns them into typed variables. Variables it does not recognise are left as
 * they were, and so is a known id that is not Custom. The creator is taken from the job when the
 * job repository answers with an empty identity.
 */
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    [Collection("Repositories")]
    public class SystemVariableProcessorTests
    {
        private static Variable Var(string id, VariableType type, object value)
        {
            return new Variable { Identity = new VariableIdentity { Id = id }, VariableType = type, Value = value };
        }

        [Fact]
        public void CustomVariablesOfAJobGetTheirSystemValuesAndTheCreatorComesFromTheJobWhenNoneIsStored()
        {
            // The stub returns an identity with no id, so the creator asserted below can only come
            // from job.Creator.
            var jobs = Repositories.Register<IJobRepository>().On("GetCreatorIdOfJob", args => new ResourceIdentity());
            var job = new Job { ProcessName = "Orders", Budget = 250m, Creator = new ResourceIdentity { Id = "CREATOR1" } };
            var variables = new VariableCollection
            {
                Var("SPP_PROCESS_NAME", VariableType.Custom, null),
                Var("SPP_BUDGET", VariableType.Custom, null),
                Var("AWF_RES_JOB_CREATOR", VariableType.Custom, null),
                Var("MY_OWN", VariableType.Custom, "kept"),
                Var("SPP_PROCESS_NAME", VariableType.String, "not a system one"),
            };

            // The two resource collections are empty, so only the job supplies values.
            new SystemVariableProcessor().InitializeSystemVariables(job, variables, new ActivityResourceCollection(), new ActivityResourceCollection());

            Assert.Equal("Orders", variables[0].Value);
            // A filled system variable loses its Custom type and takes the type of its value.
            Assert.Equal(VariableType.String, variables[0].VariableType);
            Assert.Equal(250m, variables[1].Value);
            Assert.Contains("<resourceid>CREATOR1</resourceid>", (string)variables[2].Value);
            // The stored creator is looked up exactly once before the job's own creator is used.
            Assert.Single(jobs.CallsOf("GetCreatorIdOfJob"));
            Assert.Equal("kept", variables[3].Value);
            Assert.Equal(VariableType.Custom, variables[3].VariableType);
            // The same id with type String is not treated as a system variable, so its value stays
            // as it was.
            Assert.Equal("not a system one", variables[4].Value);
        }
    }
}
