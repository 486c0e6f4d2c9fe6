/*
 * Validates a field value by evaluating a server-side business rule over a core services channel.
 * The one-argument Validate passes no rule inputs, so the value itself becomes the rule's only
 * input; the two-argument form can take prepared inputs instead, which replace the value. The
 * rule's outputs are read by position: the validity flag, the error message, the formatted text
 * and, when present, a typed formatted value.
 */
namespace DalsaTix.Core.Model.Capture.Formatting
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;

    [DataContract]
    public class BusinessRuleFormatter : Formatter
    {
        public BusinessRuleFormatter()
            : base()
        {
        }

        [DataMember]
        public BusinessRuleIdentity BusinessRule { get; set; }

        public override bool Validate(string value)
        {
            return this.Validate(value, null);
        }

        /// <summary>
        /// When ruleInputs has entries, the value argument is only checked for null and never sent
        /// to the rule.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "No other choice")]
        public bool Validate(string value, BusinessRuleInputCollection ruleInputs = null)
        {
            this.ClearFormattingResult();
            ArgumentValidator.ValidateForNotNull("value", value);
            this.ErrorMessage = string.Empty;

            // With empty fields disallowed, any supplied input whose value converts to blank text
            // fails before the server is contacted; a blank value with no inputs is not rejected
            // here.
            if (this.AllowEmptyField == false && ruleInputs != null && ruleInputs.Count >= 1)
            {
                foreach (var item in ruleInputs)
                {
                    if (string.IsNullOrWhiteSpace(Convert.ToString(item.Value, CultureInfo.InvariantCulture)))
                    {
                        this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidAmountFieldMessage);
                        return false;
                    }
                }
            }

            // The channel factory is disposed when the block ends, including on the early returns
            // from the catch blocks.
            using (var cfactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                var clientChannel = cfactory.CreateChannel();

                // Version is reset on the BusinessRule object itself before the lookup, so the
                // change stays on this formatter's property.
                this.BusinessRule.Version = 0;
                bool isValid;
                try
                {
                    var brAssociationresult = clientChannel.GetBusinessRule(GlobalSettings.SystemSessionId, this.BusinessRule, false);

                    // The rule is fetched so that its first input's name can label the value as a
                    // single string input.
                    if (ruleInputs == null || ruleInputs.Count == 0)
                    {
                        ruleInputs = new BusinessRuleInputCollection();
                        BusinessRuleInput bInput = new BusinessRuleInput();
                        bInput.Value = value;
                        bInput.Type = SimpleVariableType.String;
                        bInput.Name = brAssociationresult.Rule.Inputs[0].Name;
                        ruleInputs.Add(bInput);
                    }

                    var outputs = clientChannel.EvaluateBusinessRule(GlobalSettings.SystemSessionId, this.BusinessRule, ruleInputs, false, DataFormat.Xml, false);
                    var result1 = outputs[0];
                    // A missing first output or one with a null value means invalid; a non-bool
                    // value throws InvalidCastException, handled below.
                    isValid = result1 != null && result1.Value != null && (bool)result1.Value;

                    var output2 = outputs[1];
                    // The message comes from the rule even when it reports the value as valid.
                    this.ErrorMessage = Convert.ToString(output2.Value, CultureInfo.InvariantCulture);

                    var output3 = outputs[2];
                    this.FormattedText = Convert.ToString(output3.Value, CultureInfo.InvariantCulture);
                    // FormattedValue defaults to the formatted text and is replaced only when a
                    // fourth output exists.
                    this.FormattedValue = this.FormattedText;

                    // Only extracts the FormattedValue if there is an value output from the rule
                    if (outputs.Count >= 4)
                    {
                        var output4 = outputs[3];
                        this.FormattedValue = VariableConverter.ConvertVariableValue(output4.Value, VariableConverter.GetVariableTypeFromSimpleVariableType(output4.Type), brAssociationresult.Identity.Name, output4.Name, false, false, false, false, false, false, false);
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Both handled exceptions clear the text and report an invalid lookup result;
                    // FormattedValue keeps anything assigned before the failure, and other
                    // exceptions pass through.
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidLookupResult);
                    this.FormattedText = string.Empty;
                    return false;
                }
                catch (InvalidCastException)
                {
                    this.ErrorMessage = ErrorStrings.GetErrorString(ErrorCode.InvalidLookupResult);
                    this.FormattedText = string.Empty;
                    return false;
                }

                // Returns the rule's verdict; ErrorMessage and FormattedText were set from the
                // outputs either way.
                return isValid;
            }
        }
    }
}
