/*
 * Generates client-side script for calculation-rule events on a form control. Deploy gives the
 * rule an Id derived from the event's name, turns the rule into script through
 * CalculationRuleDeployer, tags it with a marker and registers the result with the shared form
 * output. DeployClientSideScript writes the calls that choose a language-specific rule function
 * and fall back to the default one, using the same sanitized event name.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    #region Using Directives

    #region System

    using System;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    #region Custom

    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.FormsServer.Html.Forms;
    using Agility.Common.Validation;
    using DalsaTix.FormsServer.Html.Constants;

    #endregion

    #endregion

    public class CalculationRuleEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Call template where {0} receives the sanitized event name, optionally followed by an
        /// underscore, a sanitized language and a trailing underscore; if sanitizing leaves them
        /// unchanged, name Total with language EN gives calculationRule_Total_EN_();
        /// </summary>
        private const string CallFunctionValue = "calculationRule_{0}();";

        #region Constructor

        public CalculationRuleEventDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }

        #endregion

        #region Public Methods

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput returnValue = base.Deploy(output);
            //Only perform these methods if the form event is not null
            if (FormEvent != null)
            {
                CalculationRuleDeployer calculationRuleCS = new CalculationRuleDeployer();
                //Create a uniuqe id for the calculation rule here
                ((CalculationRuleAction)FormEvent).CalculationRule.Id = GeneralConstants.ReplaceCharacters((((CalculationRuleAction)FormEvent).Identity.Name));
                var functionCS = calculationRuleCS.Deploy(((CalculationRuleAction)FormEvent).CalculationRule);
                functionCS = functionCS.Append("@CalculationRules@");
                returnValue.ClientSideCode.Append(functionCS.ToString());
                // Only a deployed rule is registered with the form output; with a null FormEvent
                // the base output is returned unchanged.
                output.AddCalculationRulesOutput(returnValue);
            }
            return returnValue;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput returnValue = base.Deploy(output);
            //This is the default method includes It will add for all events.
            returnValue.ClientSideCode.AddCodeStatement(DefaultVariable);
            // The first pass adds one level-one condition for each non-Default language, keyed on
            // the lowercased language name and calling that language's rule function.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    returnValue.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language)+"_")));
                }
            }
            // The second pass repeats the same languages and calls with the level-two template, in
            // the same order.
            foreach (var language in FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    returnValue.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_")));
                }
            }
            // The fallback call goes last and targets the function name that has no language
            // suffix.
            returnValue.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))));
            return returnValue;
        }
        #endregion
    }
}
