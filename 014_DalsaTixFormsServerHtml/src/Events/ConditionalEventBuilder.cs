namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Text;
    using Agility.Common.Validation;

    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using CodeGenerators = DalsaTix.Common.CodeGenerators;

    /// <summary>
    ///  Create conditional events
    /// </summary>
    public class ConditionalEventBuilder
    {
        /// <summary>
        /// The event code
        /// </summary>
        private const string EventSignature = " var conditionalEvent_{0} = function ()";

        /// <summary>
        /// The event call message
        /// </summary>
        private const string CallConditionalEvent = "conditionalEvent_{0}()";

        /// <summary>
        /// The return true.
        /// </summary>
        private const string TrueValue = "return true;";

        /// <summary>
        /// The return false.
        /// </summary>
        private const string FalseValue = "return false;";
        
        /// <summary>
        /// Try block start
        /// </summary>
        private const string TryBlockStart = "try {";

        /// <summary>
        /// Try block end
        /// </summary>
        private const string TryBlockEnd = "}";

        /// <summary>
        /// CatchBlock
        /// </summary>
        private const string CatchBlock = "\r\n" +
                                          "                                catch(err)\r\n                                { \r\n" +
                                          "                                   @EXCEPTION@\r\n                                }";

        /// <summary>
        /// The place holder for adding exception to write
        /// </summary>
        private const string Exceptions = "@EXCEPTION@";

        /// <summary>
        /// Builds the condition evaluator code.
        /// </summary>
        /// <param name="codeGenerator">The class to attach conditional evaluator code</param>
        /// <param name="formEvent">The form event having conditions.</param>
        public void BuildCondition(JavaScriptCodeGenerator codeGenerator, FormAction formEvent)
        {
            // Validate.
            ArgumentValidator.ValidateForNotNull("codeGenerator", codeGenerator);
            // Both arguments are required: the name and firing condition are read from the event,
            // and the code is written to the generator.
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);

            // Create start code start
            codeGenerator.StartMethod(string.Format(CultureInfo.InvariantCulture, EventSignature, GeneralConstants.ReplaceCharacters(formEvent.Identity.Name)), CodeGenerators.IndentLevel.Level2);

            // Condition evaluator code
            if (formEvent.FiringCondition != null)
            {
                // The condition is turned into a JavaScript boolean expression, which is used
                // below as the test of the if statement.
                var conditionBuilder = new ConditionBuilder();
                var textBoxValue = new StringBuilder();
                
                conditionBuilder.BuildConditionString(formEvent.FiringCondition, textBoxValue);

                codeGenerator.AddCodeStatement(TryBlockStart, CodeGenerators.IndentLevel.Level4);

                // Build if
                codeGenerator.StartIf(textBoxValue.ToString(), CodeGenerators.IndentLevel.Level3);

                // Add true
                codeGenerator.AddCodeStatement(TrueValue, CodeGenerators.IndentLevel.Level4);

                // Build EndIf
                codeGenerator.EndIf(string.Empty, CodeGenerators.IndentLevel.Level3);

                // Add false
                codeGenerator.AddCodeStatement(FalseValue, CodeGenerators.IndentLevel.Level3);

                // This closes the try block opened above; the catch text follows it.
                codeGenerator.AddCodeStatement(TryBlockEnd, CodeGenerators.IndentLevel.Level4);
               
                // The catch text carries the exception placeholder, which is replaced below with
                // the redirect or error code.
                codeGenerator.AddCodeStatement(CatchBlock, CodeGenerators.IndentLevel.Level4);

                // The same redirect-or-message pattern as the add-row events is used, so a
                // condition failure during form load also redirects.
                string errorMessage = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", formEvent.Identity.Name);
                string redirect = errorMessage;
                string conditionalRedirection = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", redirect, "}", "{");
                conditionalRedirection = conditionalRedirection + Environment.NewLine + GeneralConstants.GetErrorMessage(errorMessage);
                conditionalRedirection = conditionalRedirection + Environment.NewLine + "}";
                
                // The replacement acts on the generator's code, so it fills every exception
                // placeholder present at that point, not just the one added here.
                codeGenerator.ReplaceCodePlaceholder(Exceptions, conditionalRedirection);
            }
            else
            {
                // Unconditional Firing
                codeGenerator.AddCodeStatement(TrueValue, CodeGenerators.IndentLevel.Level3);
            }

            // Finish evaluator function code
            codeGenerator.EndMethod(string.Format(CultureInfo.InvariantCulture, EventSignature, formEvent.Identity.Name), CodeGenerators.IndentLevel.Level2);
        }

        /// <summary>
        /// Generates the call string for calling conditional event
        /// </summary>
        /// <param name="name">The conditional method the call string is being generated for. name of conditional method if combined else actual name</param>
        /// <returns>The code string.</returns>
        public string GenerateEventCall(string name)
        {
            // Validate.
            ArgumentValidator.ValidateForNotNull("name", name);

            return string.Format(CultureInfo.InvariantCulture, CallConditionalEvent, name);
        }
    }
}
