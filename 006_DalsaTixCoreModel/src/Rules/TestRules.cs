/*
 * Packages a single expression script and its input variables into a rule set ready for test
 * evaluation. BuildRule creates a new TestRules rather than changing the instance it is called on,
 * wrapping the script in one Rule whose inputs mirror the given variables, and files its metadata
 * under the Expression editor type.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Rules
{
    public class TestRules
    {
        public TestRules()
        {
            this.Rules = new Dictionary<RuleEditorType, RuleMetaDataCollection>();
            this.InputVariables = new VariableCollection();
        }
        public Dictionary<RuleEditorType, RuleMetaDataCollection> Rules { get; set; }
        public Boolean InMemoryAssembly { get; set; }
        public VariableCollection InputVariables { get; set; }

        public TestRules BuildRule(String script,
            VariableCollection inputVariables)
        {
            ArgumentValidator.ValidateForNotNull("inputVariables", inputVariables);

            TestRules testRules = new TestRules();
            RuleMetaDataCollection ruleMetaDatas = new RuleMetaDataCollection();
            RuleMetaData ruleMetaData = null;
            Rule rule = null;

            // Always create a new rule.
            rule = new Rule();

            // Initialize the rule.
            rule.Script = script;
            rule.RuleType = RuleEditorType.Expression;

            // Only Id and VariableType are copied to each input; the values stay with the
            // variables passed in.
            foreach (Variable var in inputVariables)
            {
                RuleInput ri = new RuleInput();
                ri.Id = var.Identity.Id;
                ri.VariableType = var.VariableType;
                rule.RuleInputs.Add(ri);
            }
            VariableIdentity variableIdentity = new VariableIdentity();
            // The rule's result targets a fixed identity named ruleTest instead of a real
            // variable.
            variableIdentity.Id = "ruleTest";

            // Always create a new rule meta data.
            ruleMetaData = new RuleMetaData();

            // Initialize the rule meta data.
            ruleMetaData.Rule = rule;
            ruleMetaData.RuleType = RuleEditorType.Expression;
            ruleMetaData.TargetVariableIdentity = variableIdentity;

            ruleMetaDatas.Add(ruleMetaData);

            testRules.Rules.Add(RuleEditorType.Expression, ruleMetaDatas);
            // The result shares the caller's variable collection instead of copying it, and is
            // flagged to use an in-memory assembly.
            testRules.InputVariables = inputVariables;
            testRules.InMemoryAssembly = true;

            return testRules;
        }

    }
}
