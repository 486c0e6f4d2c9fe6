/*
 * Pairs a rule script with the identities of its input variables, starting with an empty input
 * collection rather than null.
 */
using DalsaTix.Core.Model.Variables;
using System;

namespace DalsaTix.Core.Model.Rules
{
    public class RuleData
    {
        public RuleData()
        {
            this.InputVariables = new VariableIdentityCollection();
        }
        public String RuleScript { get; set; }
        public VariableIdentityCollection InputVariables { get; set; }
    }
}
