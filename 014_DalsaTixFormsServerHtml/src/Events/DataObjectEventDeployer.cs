/*
 * Builds, per data object action, a browser function that decodes the JSON data object from its
 * form variable, finds fields by id path with a recursive getField helper, and copies values
 * between fields and controls in the direction the operation parameter picks. Deploy turns each
 * mapping parameter into a pair of statements and adds the function to the form output's same page
 * events; DeployClientSideScript adds only its call at indent level 5.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    /// <summary>
    /// Emits one dataObjectEvent_&lt;name&gt; browser function per data object action (the
    /// getfields_for_ and updatefields_for_ actions of the data object form builder), and from
    /// DeployClientSideScript a call to that function. The data object is the JSON its form
    /// variable (the dataObjectVariable parameter) holds; each other parameter maps a control to
    /// a field, named by the variable, an underscore and the field's id (parent ids first, joined
    /// by underscores). The GetFormVariable operation sets each control from its field, the
    /// UpdateFormVariable operation each field from its control and then the form variable from
    /// the data object.
    /// </summary>
    public class DataObjectEventDeployer : FormEventDeployer
    {
        #region Constants

        /// <summary>
        /// The || '{}' and || {} fallbacks make an empty variable or undecodable JSON start from an
        /// empty object, since Ext.decode with true returns null instead of throwing. getField
        /// walks Fields and ObjectFields depth first, building paths of ids joined by '_', and
        /// returns the first match or null; id '12_34' matches field 34 under field 12.
        /// </summary>
        private const string Template = @"
                var dataObjectEvent_@NAME@ = function () {
                    Forms.Common.Common.LogMessage('@FormName@: Start of @NAME@ : ');
                    try
                    {
                        var dataObject = Ext.decode(thisForm.dataHelper.retrieveData('@VARIABLE@', Forms.Constants.TYPE.FORM_VARIABLE) || '{}', true) || {};
                        var getField = function (fields, path, id) {
                            for (var i = 0; fields && i < fields.length; i++) {
                                var fieldPath = path + fields[i].Identity.Id;
                                var field = fieldPath === id ? fields[i] : getField(fields[i].ObjectFields, fieldPath + '_', id);
                                if (field) {
                                    return field;
                                }
                            }

                            return null;
                        };
@SETTINGS@
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }

                    Forms.Common.Common.LogMessage('@FormName@: End of @NAME@ : ');
                };
                @SamePageEvents@";

        /// <summary>
        /// {0} is the parameter index, giving field0, field1 and so on, so each mapping has its own
        /// variable; {1} is the id path.
        /// </summary>
        private static readonly string GetField = "\t\t\t\t\t\tvar field{0} = getField(dataObject.Fields, '', '{1}');" + Environment.NewLine;
        /// <summary>
        /// The source is embedded as its integer value; a field that isn't found leaves the control
        /// unchanged.
        /// </summary>
        private static readonly string SetControlValue = "\t\t\t\t\t\tif (field{0}) thisForm.dataHelper.setData('{1}', " + (int)ParameterSource.Form + ", field{0}.Value);" + Environment.NewLine;
        /// <summary>
        /// A field that isn't found is skipped, so no field is ever created.
        /// </summary>
        private static readonly string SetFieldValue = "\t\t\t\t\t\tif (field{0}) field{0}.Value = thisForm.dataHelper.retrieveData('{1}', Forms.Constants.TYPE.CONTROL);" + Environment.NewLine;
        private static readonly string SetFormVariableValue = "\t\t\t\t\t\tthisForm.dataHelper.setData('{0}', " + (int)ParameterSource.FormVariable + ", Ext.encode(dataObject));" + Environment.NewLine;
        private static readonly string CallFunctionValue = "dataObjectEvent_{0}();" + Environment.NewLine;

        #endregion

        #region Constructors and Destructors

        public DataObjectEventDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }

        #endregion

        #region Public Methods and Operators

        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput retVal = base.Deploy(output);
            // The dataObjectVariable parameter is required: without it, variable is null and
            // building fieldPrefix throws NullReferenceException.
            Parameter variable = this.FormEvent.Method.Parameters.Find(p => p.Name == "dataObjectVariable");
            Parameter operation = this.FormEvent.Method.Parameters.Find(p => p.Name == "operation");
            // Without an operation parameter the action reads from the data object into controls;
            // a non-numeric operation value makes short.Parse throw FormatException.
            bool update = operation != null && short.Parse(operation.Value, CultureInfo.InvariantCulture) == (short)DataObjectOperationType.UpdateFormVariable;
            string fieldPrefix = variable.Field + "_";

            StringBuilder settings = new StringBuilder();
            int index = 0;
            // The variable and operation parameters are excluded by reference; every other
            // parameter is one mapping.
            foreach (Parameter parameter in this.FormEvent.Method.Parameters.Where(p => p != variable && p != operation))
            {
                // The control is the side whose source is the form, the field the side whose source is the form variable.
                bool fieldFirst = parameter.ParamSource == ParameterSource.FormVariable;
                string control = fieldFirst ? parameter.Subfield : parameter.Field;
                string field = fieldFirst ? parameter.Field : parameter.Subfield;
                // Strips the variable name and underscore so the rest matches getField's path:
                // variable 'order' and field 'order_12_34' give '12_34'. A field without the
                // prefix is used as it is.
                field = field.StartsWith(fieldPrefix, StringComparison.Ordinal) ? field.Substring(fieldPrefix.Length) : field;

                settings.AppendFormat(CultureInfo.InvariantCulture, GetField, index, field.FormatText());
                settings.AppendFormat(CultureInfo.InvariantCulture, update ? SetFieldValue : SetControlValue, index, control.FormatText());
                // Incremented per mapping so field variable names never collide.
                index++;
            }

            // Written after all mappings, so the encoded JSON stored back in the variable holds
            // the updated values.
            if (update)
            {
                settings.AppendFormat(CultureInfo.InvariantCulture, SetFormVariableValue, variable.Field.FormatText());
            }

            string errorMessage = string.Format(CultureInfo.InvariantCulture, "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message", this.FormEvent.Identity.Name);
            // ResumeFormLayouts follows the if/else, so it runs after both the redirect and the
            // shown error.
            string exceptions = "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) { thisForm.onFormLoadFailure.Redirect(thisForm, " + errorMessage + "); } else {"
                + Environment.NewLine + GeneralConstants.GetErrorMessage(errorMessage) + Environment.NewLine + "}" + Environment.NewLine + "ResumeFormLayouts();";

            StringBuilder script = new StringBuilder(Template);
            // @FormName@ and @SamePageEvents@ are not replaced here and stay in the text.
            script.Replace("@NAME@", this.FormEvent.Identity.Name.ReplaceCharacters());
            script.Replace("@VARIABLE@", variable.Field.FormatText());
            script.Replace("@SETTINGS@", settings.ToString());
            script.Replace(ExceptionsPlaceholder, exceptions);

            FormDeployerOutput formDeployerOutputSingleEvent = new FormDeployerOutput();
            formDeployerOutputSingleEvent.ClientSideCode.Append(script.ToString());
            // A separate output holds just this function for AddSamePageEvents.
            output.AddSamePageEvents(formDeployerOutputSingleEvent);
            return retVal;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput retVal = base.Deploy(output);
            // A single call with no per-language branches.
            retVal.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CallFunctionValue, this.FormEvent.Identity.Name.ReplaceCharacters()), IndentLevel.L5);
            return retVal;
        }

        #endregion
    }
}
