/*
 * Checks the server service's expression evaluation and calculation-node validation for one faked
 * session. The constructor registers the faked user and variable repositories. The test caches
 * empty server settings around its calls and removes them afterwards.
 */
using System;
using DalsaTix.Common.Caching;
using DalsaTix.Core.Model.Calculations;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Services;
using Tests.Common;
using Xunit;

namespace Tests.CoreServices
{
    /// <summary>
    /// The "Repositories" collection keeps this class from running alongside other tests that
    /// register repositories.
    /// </summary>
    [Collection("Repositories")]
    public class ExpressionTests
    {
        private const string Session = "6D1F4E2B3C5E47F9BAC8D7E6F5041322";

        public ExpressionTests()
        {
            // Only this session resolves to resource R-ANN; any other id gets an empty Session.
            Repositories.Register<IUserRepository>().On("ValidateSession", args =>
                ((SessionSummary)args[0]).SessionId == Session ? new Session { SessionId = Session, ResourceId = "R-ANN" } : new Session());
            // The server's own variables come from its store (none here).
            Repositories.Register<IVariableRepository>().On("GetVariables2", args => new VariableCollection());
        }

        [Fact]
        public void AnExpressionIsTestedWithItsInputsAndABrokenCalculationNodeIsInvalid()
        {
            var service = new ServerService();
            var inputs = new VariableValueCollection { new VariableValue(2, "A", true) { VariableType = VariableType.Double }, new VariableValue(3, "B", true) { VariableType = VariableType.Double } };
            // The script ends in an operator with no right operand, and the test expects
            // validation to reject this node.
            var node = new CalculationNode { CalculationScriptCollection = new CalculationScriptCollection { new CalculationScript { Script = "¬A¬ +", TargetVariable = new Variable() } } };
            node.InputVariables.Add(new Variable { Identity = new VariableIdentity { Id = "A" }, Value = 2, VariableType = VariableType.Double });

            // The settings are cached only around the service calls and are removed in the finally
            // block even if an assertion fails.
            ServerSettingsCache.AddItem(new ServerSettings());
            try
            {
                // A is 2 and B is 3, so the sum is 5. Convert.ToDecimal lets the comparison hold
                // whatever numeric type Value returns.
                Assert.Equal(5m, Convert.ToDecimal(service.TestExpression(Session, inputs, "¬A¬ + ¬B¬").Value));
                Assert.False(service.ValidateCalculationNode(Session, node).IsValid);
            }
            finally
            {
                ServerSettingsCache.RemoveItem();
            }
        }
    }
}
