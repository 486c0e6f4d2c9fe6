/*
 * Runs a resource-info activity through ActivityExecutor and checks that each mapped resource
 * attribute lands in its output variable. The repository registered through Repositories answers
 * the resource lookup and the NT-name lookup by argument. It also records each call, so the test
 * can check what the executor passed.
 */
using DalsaTix.Core.Activities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using Tests.Common;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Classes in this xUnit collection never run in parallel with one another.
    /// </summary>
    [Collection("Repositories")]
    public class ActivityExecutorTests
    {
        /// <summary>
        /// A mapping target carries only an id, which names one of the output variables set up in
        /// the test.
        /// </summary>
        private static VariableSummary Target(string id)
        {
            return new VariableSummary { Identity = new VariableIdentity { Id = id } };
        }

        private static Variable Var(string id, object value)
        {
            return new Variable { Identity = new VariableIdentity { Id = id }, VariableType = VariableType.String, Value = value };
        }

        [Fact]
        public void AResourceInfoActivityLooksTheResourceUpAndWritesItsDetailsToTheOutputVariables()
        {
            // The resource lookup answers only for the name held in the input variable WHO, and
            // the NT-name lookup only for the supervisor id R-BOSS; any other argument gives null.
            var resources = Repositories.Register<IResourceRepository>()
                .On("GetResourceInfoFromIdentifier", args => (string)args[0] == "Ann Lee"
                    ? new WorkerResource
                    {
                        Identity = new ResourceIdentity { Id = "R-ANN", Name = "Ann Lee", EmailAddress = "ann@example.invalid" },
                        Supervisor = new ResourceIdentity { Id = "R-BOSS", Name = "Bob Boss" },
                    }
                    : null)
                .On("GetNTName", args => (string)args[0] == "R-BOSS" ? "ACME\\bob" : null);
            // The identifier variable here holds no value; the name to look up comes from the
            // input variable with the same id, "WHO".
            var activity = new ResourceInfoActivity
            {
                ResourceIdentifier = Var("WHO", null),
                IdentifierType = (short)ResInfoIdType.Name,
                ResourceInfoMappings = new ResourceInfoMappingCollection
                {
                    new ResourceInfoMapping { ResourceAttribute = (short)ResourceInfo.ResInternalId, TargetVariable = Target("OUT_ID") },
                    new ResourceInfoMapping { ResourceAttribute = (short)ResourceInfo.Email, TargetVariable = Target("OUT_MAIL") },
                    new ResourceInfoMapping { ResourceAttribute = (short)ResourceInfo.UserId, TargetVariable = Target("OUT_USER") },
                    new ResourceInfoMapping { ResourceAttribute = (short)ResourceInfo.SupervisorId, TargetVariable = Target("OUT_BOSS") },
                },
            };
            var inputs = new VariableCollection { Var("WHO", "Ann Lee") };
            var outputs = new VariableCollection { Var("OUT_ID", null), Var("OUT_MAIL", null), Var("OUT_USER", null), Var("OUT_BOSS", null) };

            // AutoResInfo combined with AdvWorkflowRulesOn is the live activity type the executor
            // is given.
            new ActivityExecutor().Execute(
                new Job(),
                new JobActivity { ResourceInfoActivity = activity },
                null,
                LiveActivityType.AutoResInfo | LiveActivityType.AdvWorkflowRulesOn,
                inputs,
                outputs,
                DataFormat.Xml);

            // Worked mapping: ResInternalId gives R-ANN, Email gives the address on the resource
            // identity, UserId gives the resource's name, and SupervisorId gives the NT name
            // looked up for supervisor id R-BOSS.
            Assert.Equal(new object[] { "R-ANN", "ann@example.invalid", "Ann Lee", "ACME\\bob" }, new[] { outputs[0].Value, outputs[1].Value, outputs[2].Value, outputs[3].Value });
            // The second argument of the lookup is the identifier type, here Name.
            Assert.Equal((short)ResInfoIdType.Name, (short)resources.CallsOf("GetResourceInfoFromIdentifier")[0][1]);
        }
    }
}
