namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using CodeGenerators = DalsaTix.Common.CodeGenerators;

    /// <summary>
    /// Begin Event Deployer class.
    /// </summary>
    public class BeginConditionEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Begin Event Deployer class.
        /// </summary>
        /// <param name="formEvent">The form action object</param>
        /// <param name="formControl">The form control initiating the action</param>
        /// <param name="form">The form being processed</param>
        public BeginConditionEventDeployer(FormAction formEvent, FormControl formControl, Core.Model.Forms.Form form)
            : base(formEvent, formControl)
        {
            // Check Parameters.
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
            // The form is checked but not stored, because this deployer only needs the event.
            ArgumentValidator.ValidateForNotNull("form", form);
        }

        /// <summary>
        /// Creates the server side code for the form event.
        /// </summary>
        /// <param name="output">The form output object.</param>
        /// <returns>A new FormEventDeployerOutput object</returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Deploy also writes the condition evaluator into this output, so it must not be null.
            ArgumentValidator.ValidateForNotNull("output", output);

            // create server events
            var serverSideEvents = base.Deploy(output);

            // deploy client side code for firing conditions
            this.DeployConditionEvaluatorMethod(output);
            // Only the base server-side events are returned; the evaluator is handed to the output
            // separately.
            return serverSideEvents;
        }

        /// <summary>
        /// Provides the client side script (JS) for the form event.
        /// </summary>
        /// <param name="output">The Form Event Deployer Output object</param>
        /// <returns>A FormEventDeployerOutput object</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // One builder is reused for every call, because GenerateEventCall only formats
            // strings.
            var eventCallBuilder = new ConditionalEventBuilder();
            var clientSideCodeHtml = base.Deploy(output);

            // Append default method call
            clientSideCodeHtml.ClientSideCode.AddCodeStatement(DefaultVariable, CodeGenerators.IndentLevel.Level0);

            // append localized method calls
            foreach (EventLanguage lang in this.FormEvent.Languages)
            {
                // Default is excluded from the localized calls and handled once at the end.
                if (lang.Language != "Default")
                {
                    // The name here is the replaced event name plus the replaced language, matching
                    // the naming used for the localized functions.
                    string eventCallToGenerate = eventCallBuilder.GenerateEventCall(GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_");

                    clientSideCodeHtml.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, lang.Language.ToLowerInvariant(), this.DeployConditionalEvent(eventCallToGenerate)), CodeGenerators.IndentLevel.Level0);
                }
            }

            // add the manager method call here
            foreach (EventLanguage lang in this.FormEvent.Languages)
            {
                if (lang.Language != "Default")
                {
                    string eventCallToGenerate = eventCallBuilder.GenerateEventCall(GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(lang.Language) + "_");

                    clientSideCodeHtml.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, lang.Language.ToLowerInvariant(), this.DeployConditionalEvent(eventCallToGenerate)), CodeGenerators.IndentLevel.Level0);
                }
            }

            // add the default method call here
            string eventCallDefaultToGenerate = eventCallBuilder.GenerateEventCall(GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

            // The default call uses the replaced event name and comes after all localized variants.
            clientSideCodeHtml.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, this.DeployConditionalEvent(eventCallDefaultToGenerate)), CodeGenerators.IndentLevel.Level0);

            return clientSideCodeHtml;
        }

        /// <summary>
        /// Deploys the code to call the conditional event if conditions holds good.
        /// </summary>
        /// <param name="conditionalEventToCall">The conditional function name.</param>
        /// <returns>The client side script </returns>
         [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification = "I want to use the constant!")]
        private string DeployConditionalEvent(string conditionalEventToCall)
        {
            // A throwaway output is used only to generate this if/else text, which is returned as
            // a string.
            var clientSideCodeHtml = new FormEventDeployerOutput();

            // Call conditional event if present
            clientSideCodeHtml.ClientSideCode.StartIf(conditionalEventToCall, CodeGenerators.IndentLevel.Level4);
            // The batch placeholder is left for later substitution and runs only when the
            // condition function returns true.
            clientSideCodeHtml.ClientSideCode.AppendToCode("@BATCH_NAME@");
            clientSideCodeHtml.ClientSideCode.EndIf(conditionalEventToCall, CodeGenerators.IndentLevel.Level4);

            // Else resume layout.
            clientSideCodeHtml.ClientSideCode.StartElse(CodeGenerators.IndentLevel.Level4);
            // The {0} inside these placeholders is not formatted here, so it remains in the text
            // for a later step to fill.
            clientSideCodeHtml.ClientSideCode.AppendToCode("@BATCH_RESUME_LAYOUT_{0}@");
            clientSideCodeHtml.ClientSideCode.AppendToCode("@ALTERNATE_BATCH_NAME_{0}@");
            clientSideCodeHtml.ClientSideCode.EndElse(CodeGenerators.IndentLevel.Level4);

            // The generated text is embedded into the callers' format strings as an argument, so
            // any braces in it are not re-parsed as format items.
            return clientSideCodeHtml.ClientSideCode.Code;
        }

        /// <summary>
        /// Deploys the client side conditional evaluator method
        /// </summary>
        /// <param name="output">The form deployer output object</param>
         [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ConditionEvaluatorEvents", Justification = "The name is correct")]
         [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.Append(System.String)", Justification = "I want to use the constant!")]
        private void DeployConditionEvaluatorMethod(FormDeployerOutput output)
        {
            // Create evaluator method 
            var clientSideCodeHtml = base.Deploy(output);

            // Get function call string
            var eventCallBuilder = new ConditionalEventBuilder();

            // make conditional function callback
            eventCallBuilder.BuildCondition(clientSideCodeHtml.ClientSideCode, this.FormEvent);

            // Append conditional events
            clientSideCodeHtml.ClientSideCode.Append("@ConditionEvaluatorEvents@");

            // Append to output for evaluator.
            output.AddConditionEvaluatorEvents(clientSideCodeHtml);
        }
    }
}
