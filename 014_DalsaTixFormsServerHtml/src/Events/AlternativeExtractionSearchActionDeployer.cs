/*
 * Generates browser script for the alternative extraction search action in three pieces. Deploy
 * builds a function that collects the result column settings and the current document field
 * values, opens the search popup, and hands that function to the form output's validation events.
 * DeployClientSideScript emits the calls of that function, picked at run time by the locale.
 * InjectCallback writes, into a separate output, the block that copies the chosen row back into
 * the document field controls.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Deploys the alternative extraction search action: a function that opens the search popup
    /// with the values of the document fields, and the callback (InjectCallback) that writes the
    /// chosen result back into those fields.
    /// </summary>
    public class AlternativeExtractionSearchActionDeployer : FormEventDeployer
    {
        /// <summary>
        /// Placeholder in Template and SearchPopup that Deploy replaces with the action name after
        /// ReplaceCharacters.
        /// </summary>
        private const string EventName = "@SEARCH_NAME@";

        /// <summary>
        /// Placeholder for a generated body: in Template it takes the search settings, in
        /// TemplateCallback the control assignments.
        /// </summary>
        private const string Settings = "@SETTINGS@";

        /// <summary>
        /// {0} is the action name, or the name with a language, after ReplaceCharacters.
        /// </summary>
        private static readonly string CallFunctionValue = "alternativeExtractionSearchEvent_{0}();" + Environment.NewLine;

        /// <summary>
        /// {0} is used twice, so field 'Invoice' gives getControlById('_Invoice') fed from
        /// userData['Invoice']: the control id has a leading underscore and the result key does
        /// not.
        /// </summary>
        private static readonly string SetValueForControl = "thisForm.controlManager.getControlById('_{0}').setControlData(userData['{0}'], true);" + Environment.NewLine;

        private const string Template = "\r\n" +
            "                var alternativeExtractionSearchEvent_@SEARCH_NAME@ = function () {\r\n" +
            "                    Forms.Common.Common.LogMessage('@FormName@: End of @SEARCH_NAME@ : ');\r\n" +
            "                    @SETTINGS@    \r\n" +
            "                };\r\n" +
            "                @ValidationEvents@";

        /// <summary>
        /// userData is not declared in this text, so the block only works where that name is in
        /// scope.
        /// </summary>
        private const string TemplateCallback = "\r\n" +
            "            if (userData != null) {\r\n" +
            "                @SETTINGS@\r\n" +
            "            }";

        private static readonly string SearchPopup =
            "\t\t\tvar options = {{ rows: {0}, widthMode: {1}, percentageWidth: {2}, fixedWidth: {3}, height: {4} }};" + Environment.NewLine +
            "\t\t\tResumeFormLayouts();" + Environment.NewLine +
            "\t\t\tAlternativeExtractionSearchPopup(columns, searchFields, alternativeExtractionSearchEvent_@SEARCH_NAME@_Callback, options);" + Environment.NewLine;

        public AlternativeExtractionSearchActionDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            ArgumentValidator.ValidateForNotNull("formEvent", formEvent);
        }

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            // The base returns an empty output; the function itself goes into the form output, not
            // into this result.
            FormEventDeployerOutput result = base.Deploy(output);

            var function = new StringBuilder(Template);
            var action = FormEvent as AlternativeExtractionSearchAction;
            // Settings go in before the name, so the @SEARCH_NAME@ inside SearchPopup is caught by
            // the next replacement; in the other order the callback name would keep its
            // placeholder. An action of another type gets an empty body.
            function.Replace(Settings, action != null ? BuildSettings(action) : string.Empty);
            function.Replace(EventName, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name));

            // A fresh output wraps the function so AddValidationEvents receives only this code.
            var functionOutput = new FormDeployerOutput();
            functionOutput.ClientSideCode.Append(function.ToString());
            output.AddValidationEvents(functionOutput);
            return result;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput result = base.Deploy(output);
            result.ClientSideCode.AddCodeStatement(DefaultVariable);
            // Level 1 checks for every non-default language come first, then level 2 checks, then
            // the default; a match clears defaultLanguage, so a level 2 check or the default runs
            // only when nothing earlier matched. Example: languages Default and fr give locale ==
            // 'fr' calling the function named from 'Name_fr_', then locale2 == 'fr' &&
            // defaultLanguage, then defaultLanguage calling the plain name.
            foreach (var eventLanguage in FormEvent.Languages.Where(language => language.Language != "Default"))
            {
                // The locale comparison uses the lowercased language, while the function name
                // keeps the language as configured.
                result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, eventLanguage.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name + "_" + eventLanguage.Language + "_"))));
            }

            foreach (var eventLanguage in FormEvent.Languages.Where(language => language.Language != "Default"))
            {
                result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, eventLanguage.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name + "_" + eventLanguage.Language + "_"))));
            }

            // Closes the block that DefaultVariable opened.
            result.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))));
            return result;
        }

        /// <summary>
        /// Adds to a batch the callback code that writes the chosen result into the document fields.
        /// </summary>
        public void InjectCallback(DeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            var settings = new StringBuilder();
            // Unlike Deploy, this cast has no fallback: an action of another type throws
            // InvalidCastException.
            foreach (FuzzyDatabaseField field in ((AlternativeExtractionSearchAction)FormEvent).DocumentFields)
            {
                settings.AppendFormat(CultureInfo.InvariantCulture, SetValueForControl, field.Name);
            }

            // With no document fields the if block is left empty.
            output.ClientSideCode.AddCodeStatement(TemplateCallback.Replace(Settings, settings.ToString()));
        }

        private static string BuildSettings(AlternativeExtractionSearchAction action)
        {
            var builder = new StringBuilder();
            builder.Append("var columns = [");
            // Columns are ordered by Position, so positions 2 and 1 put the position 1 column
            // first; names go through FormatText before landing in quoted script strings, and
            // widths use the invariant culture, so 33.5 is written with a dot as script needs.
            builder.Append(string.Join(",", action.ResultsDisplaySettings.OrderBy(column => column.Position).Select(column => string.Format(
                CultureInfo.InvariantCulture,
                "{{ Name: '{0}', DisplayName: '{1}', WidthMode: {2}, PercentageWidth: {3}, FixedWidth: {4} }}",
                GeneralConstants.FormatText(column.Name),
                GeneralConstants.FormatText(column.DisplayName),
                column.WidthMode,
                column.PercentageWidth.ToString(CultureInfo.InvariantCulture),
                column.FixedWidth.ToString(CultureInfo.InvariantCulture)))));
            builder.AppendLine("];");

            // The search takes the current values of the document fields (named by control id).
            builder.Append("var searchFields = [");
            // Each entry reads the control named '_' plus the field name, falling back to '' when
            // the form has no such control.
            builder.Append(string.Join(",", action.DocumentFields.Select(field => string.Format(
                CultureInfo.InvariantCulture,
                "{{ FieldName: '{0}', FieldValue: thisForm.controlManager.getControlById('_{0}') != null ? thisForm.controlManager.getControlById('_{0}').getValue() : '' }}",
                GeneralConstants.FormatText(field.Name)))));
            builder.AppendLine("];");

            // Values are formatted with the invariant culture; ResumeFormLayouts runs before the
            // popup opens.
            builder.AppendFormat(
                CultureInfo.InvariantCulture,
                SearchPopup,
                action.NumberOfRowsToReturn,
                action.WidthMode,
                action.PercentageWidth.ToString(CultureInfo.InvariantCulture),
                action.FixedWidth.ToString(CultureInfo.InvariantCulture),
                action.Height.ToString(CultureInfo.InvariantCulture));
            return builder.ToString();
        }
    }
}
