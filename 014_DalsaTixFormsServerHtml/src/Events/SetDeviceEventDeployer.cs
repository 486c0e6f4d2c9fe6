/*
 * Generates the client-side JavaScript for a Set Device form action. Deploy fills a string
 * template with the event name, a SetDevice call and a catch block, then hands the resulting
 * function to the form output through AddSetDeviceEvents. DeployClientSideScript emits the code
 * that calls that function, choosing a language-suffixed variant when the form's language matches.
 * Both methods read the same FormEvent, and the generated function names must match between them:
 * setDeviceEvent_ followed by the cleaned event name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    ///<summary>
    /// Class for supporting the deployment of a Set Device event
    ///</summary>
    public class SetDeviceEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Placeholder in Template that is replaced by the event name after ReplaceCharacters has
        /// cleaned it.
        /// </summary>
        private const string SetDeviceEventName = "@SET_DEVICE_EVENT_NAME@";
        /// <summary>
        /// Placeholder in Template where the formatted SetDevice(...) call is inserted.
        /// </summary>
        private const string Settings = "@SETTINGS@";

        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "This is fine here")]
        private Form form;

        /// <summary>
        /// Initializes a new instance of <see cref="SetDeviceEventDeployer"/> class.
        /// </summary>
        /// <param name="formEvent">Set Device Event.</param>
        /// <param name="formControl">The Form Control.</param>
        /// <param name="form">The Form.</param>
        public SetDeviceEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            this.form = form;
            this.FormControl = formControl;
        }

        /// <summary>
        /// Deploys a set device event
        /// </summary>
        /// <param name="output">FormDeployerOutput</param>
        /// <returns>FormEventDeployerOutput</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            // The base result is what gets returned; the set device function itself goes into
            // output, not into result.
            FormEventDeployerOutput result = base.Deploy(output);

            // With no FormEvent, nothing is added to output and only the base result comes back.
            if (FormEvent != null)
            {
                StringBuilder setDeviceEvent = new StringBuilder();
                StringBuilder tempStr = new StringBuilder();
                setDeviceEvent.Append(Template);
                // The name is replaced first, on the bare template, so that only the template's
                // own placeholders are hit. The @FormName@ and @SetDeviceEvents@ tokens are not
                // replaced here.
                setDeviceEvent.Replace(SetDeviceEventName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));
                SetDeviceAction setDeviceAction = this.FormEvent as SetDeviceAction;
                // Builds a JavaScript expression: a localized format string filled with the event
                // name, followed by the caught error's message.
                string redirect = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", this.FormEvent.Identity.Name);
                // Opens a JavaScript if/else. If the form is still loading, the page is redirected
                // with the message; otherwise the else branch, completed below, shows the error.
                string exception = string.Format(CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", redirect, "}", "{");
                
                exception += System.Environment.NewLine;
                exception += GeneralConstants.GetErrorMessage(redirect);
                exception += System.Environment.NewLine;
                exception += "}";
                exception += System.Environment.NewLine;
                // Layouts are resumed in the catch path too, matching the try block, so they are
                // resumed whether SetDevice throws or not.
                exception += "ResumeFormLayouts();";
                exception += System.Environment.NewLine;

                // The quadruple braces survive two rounds of formatting. For Days 1, Hours 2, Mins
                // 0, Secs 30, this call yields "{{ Days: 1, Hours: 2, Mins: 0, Secs: 30 }}". That
                // text is inserted as an argument, and the later AppendFormat turns it into "{
                // Days: 1, ... Secs: 30 }".
                string persistencePeriod = string.Format(CultureInfo.InvariantCulture, SetPersistencePeriodConfigurationTemplate, setDeviceAction.PersistencePeriod.Days, setDeviceAction.PersistencePeriod.Hours, setDeviceAction.PersistencePeriod.Minutes, setDeviceAction.PersistencePeriod.Seconds);
                StringBuilder tempValue = new StringBuilder();
                // AppendFormat returns the same builder, so tempValue1 is tempValue. It holds a
                // retrieveData call for the device type name, with the type constant taken from
                // its parameter source.
                StringBuilder tempValue1 = tempValue.AppendFormat(CultureInfo.InvariantCulture, GetControlValue, GeneralConstants.FormatText(setDeviceAction.DeviceType.Name), GeneralConstants.GetParameterSourceIndicator(setDeviceAction.DeviceType.Source));
                // SetDeviceTemplateJs is formatted first and the result is then used as the format
                // string of AppendFormat. This is why its braces and those of persistencePeriod
                // are written four times. PersistenceType is cast to int so the JavaScript
                // receives a number.
                tempStr.AppendFormat(
                    CultureInfo.InvariantCulture,
                    string.Format(CultureInfo.InvariantCulture, SetDeviceTemplateJs, tempValue1, (int)setDeviceAction.PersistenceType, setDeviceAction.PersistencePeriod != null ? persistencePeriod : null));

                setDeviceEvent.Replace(Settings, tempStr.ToString());
                // The else block built above becomes the body of the template's catch block.
                setDeviceEvent.Replace(ExceptionsPlaceholder, exception);
                FormDeployerOutput tempResults = new FormDeployerOutput();
                tempResults.ClientSideCode.Append(setDeviceEvent.ToString());

                // Collects this action's function into the form output alongside any other set
                // device events.
                output.AddSetDeviceEvents(tempResults);
            }

            return result;
        }

        /// <summary>
        /// Deploys a Client side Set Device event
        /// </summary>
        /// <param name="output">FormDeployerOutput</param>
        /// <returns>FormEventDeployerOutput</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput result = base.Deploy(output);

            // DefaultVariable is emitted before any language condition.
            result.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.None);

            // The first pass writes level-one conditions, one per non-default language. The
            // language is lowercased in the condition, but keeps its original case in the function
            // name. For event Dev1 and language FR, the condition tests "fr" and calls
            // setDeviceEvent_Dev1_FR_(), assuming ReplaceCharacters leaves both names unchanged.
            foreach (EventLanguage eventLanguage in this.FormEvent.Languages)
            {
                if (eventLanguage.Language == "Default")
                {
                    continue;
                }

                result.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, eventLanguage.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_")), IndentLevel.None);
            }

            // The second pass repeats the same languages with the level-two condition, producing
            // the same function names as the first pass.
            foreach (EventLanguage eventLanguage in this.FormEvent.Languages)
            {
                if (eventLanguage.Language == "Default")
                {
                    continue;
                }

                result.ClientSideCode.AddCodeStatement(
                    string.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, eventLanguage.Language.ToLowerInvariant(), string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_")), IndentLevel.None);
            }

            // The default call has no language suffix, so it calls the setDeviceEvent_<name>
            // function that Deploy defines.
            result.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name))), IndentLevel.Five);

            return result;
        }

        /// <summary>
        /// Representation of a Set Device template.
        /// </summary>
        private static readonly string SetDeviceTemplateJs = "\tSetDevice({{{{" + System.Environment.NewLine +
                                                             "\t\t\tdeviceType: {0}," + System.Environment.NewLine +
                                                             "\t\t\tpersistenceType: {1}," + System.Environment.NewLine +
                                                             "\t\t\tpersistencePeriod: {2}}}}});";

        /// <summary>
        /// Shared by every call statement. The trailing newline keeps each call on its own line.
        /// </summary>
        private static readonly string CallFunctionValue = "setDeviceEvent_{0}();" + System.Environment.NewLine;

        /// <summary>
        /// Forms.Constants.TYPE.{1} receives the source indicator computed for the device type
        /// parameter.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate", Justification = "Fixing for build to continue")]
        private static readonly string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Written with four braces because the result passes through two format calls before it
        /// reaches the output.
        /// </summary>
        private const string SetPersistencePeriodConfigurationTemplate = "{{{{ Days: {0}, Hours: {1}, Mins: {2}, Secs: {3} }}}}";

        /// <summary>
        /// Representation of a Set Device template.
        /// </summary>
        private const string Template = "\r\n                var setDeviceEvent_" + SetDeviceEventName + " = function () {    \r\n                     " +
                                        "Forms.Common.Common.LogMessage('@FormName@: Start of " + SetDeviceEventName + " : ');\r\n" +
                                        "                  try\r\n" +
                                        "                    {\r\n" +
                                        "                        " + Settings + "    \r\n" +
                                        "                        ResumeFormLayouts();\r\n" +
                                        "                    }\r\n" +
                                        "                    catch(err)\r\n" +
                                        "                    {\r\n" +
                                        "                        @EXCEPTION@\r\n" +
                                        "                    }\r\n" +
                                        "                    Forms.Common.Common.LogMessage('@FormName@: End of " + SetDeviceEventName + " : ');\r\n                };\r\n                " + "@SetDeviceEvents@";
    }
}
