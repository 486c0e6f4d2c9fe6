/*
 * Generates the client-side script that creates and configures a calendar control when a form is
 * deployed. Deploy runs the base deployment and then adds calendar statements to the same output
 * object. DeployClientSideCode loads the creation statement from a template. It then adds
 * statements for the date bounds, the value used when the control is empty, label layout and
 * sizing, events, state, localized texts, fonts and special properties. Each statement is built by
 * filling one of the format-string fields with string.Format, and ControlVariableName is the
 * script variable in every one of them. The control variable is appended to the item only after
 * all of its statements have been added.
 */
using System;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using Agility.Common.Validation;
namespace DalsaTix.FormsServer.Html.Controls
{
	public class CalendarControlDeployer : FormControlDeployer
	{
	    private readonly string CalendarJS = @"			 var @ControlVarName@ = this.controlManager.createCalendarControl('@Name@', '@Id@'); " + Environment.NewLine;

        /// <summary>
        /// {0} is the script variable and {1} an ISO date string, which the script turns into a
        /// date object; the max-date and default-value templates below follow the same pattern.
        /// </summary>
        private readonly string setMinDateJS = @"{0}.setMinDate(Forms.Common.Common.ConvertStringToDateObject('{1}',true)); " + Environment.NewLine;

	    private readonly string setMaxDateJS = @"{0}.setMaxDate(Forms.Common.Common.ConvertStringToDateObject('{1}',true)); " + Environment.NewLine;
        /// <summary>
        /// Ten slots: variable, font name, size, colour, five unquoted lower-case booleans (bold,
        /// italic, underline, strikeout, overline) and a quoted alignment; the calendar field
        /// passes null for the last slot, which string.Format writes as empty, giving ''.
        /// </summary>
        private readonly string SetCalendarStyleJS = @"{0}.setStyle('{1}', '{2}', '{3}', {4}, {5}, {6}, {7}, {8}, '{9}'); " + Environment.NewLine;
        private readonly string setValueWhenEmptyJS = @"{0}.setValueWhenEmpty(Forms.Common.Common.ConvertStringToDateObject('{1}',true)); " + Environment.NewLine;
        /// <summary>
        /// Used instead of the date form when the default value allows nulls, so the empty value is
        /// a script null.
        /// </summary>
        private readonly string setValueWhenEmptyNullJS = @"{0}.setValueWhenEmpty(null); " + Environment.NewLine;
        /// <summary>
        /// {1} is inserted unquoted, so it must be a script literal such as true or false.
        /// </summary>
        private readonly string setIgnoreServerTimeZoneConversionJS = @"{0}.setIgnoreServerTimeZoneConversion({1}); " + Environment.NewLine;

        public CalendarControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
            : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			// Sizing is switched off in the base class for this control because
			// DeployControlAlignmentClientSideCode sets height and width itself, with the label's
			// size added in.
			DeployHeightAndWidth = false;
		}

        public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The form control is expected to be a CalendarControl; the as cast gives null for any
			// other type.
			var calendarControl = FormControl as CalendarControl;

            // The calendar statements below are added to this base output, so anything the base
            // deployment wrote comes first.
            var formOutput = base.Deploy(formTargetDevice, isDefaultSite);

			DeployClientSideCode(formOutput, calendarControl, formTargetDevice);

			DeployServerSideEvents(formOutput, calendarControl);

			return formOutput;
		}

        [SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", MessageId = "Flag", Justification = "ok")]
		protected override void DeployVisibleStateWithHiddenFlag(DeployerOutput formOutput, FormControl control)
		{
			// For calendars, the hidden-flag path emits both the visible and the hidden state
			// through the base helper.
			DeployVisibleAndHiddenStateWithHiddenFlag(formOutput, control);
		}

        protected override void DeployMarginClientSideCode(FormControlDeployerOutput formOutput, FormControl control)
        {
            base.DeployMarginClientSideCode(formOutput, control);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
		protected virtual void DeployStyleClientSideCode(FormControlDeployerOutput formOutput, CalendarControl control)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

			// The font is set only when Style is exactly "Default": StyleSource Properties emits
			// the full setStyle call, CSS emits only the class name and only when it is non-empty,
			// and any other case emits no font statement. For example, a bold font gives true in
			// the bold slot and false in the other four flag slots.
			if (control.Style == "Default" && control.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Properties && control.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set calendar font");
			    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetCalendarStyleJS, ControlVariableName, control.Font.Name, control.Font.Size, GeneralConstants.ConvertColor(control.Font.Color), control.Font.Bold.ToString().ToLowerInvariant(), control.Font.Italic.ToString().ToLowerInvariant(), control.Font.Underline.ToString().ToLowerInvariant(), control.Font.Strikeout.ToString().ToLowerInvariant(), control.Font.Overline.ToString().ToLowerInvariant(), null));
			}
			else if (control.Style == "Default" && control.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.CSS && control.Font != null && !string.IsNullOrEmpty(control.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set calendar font");
                // SetFieldClsJS takes the script variable and the CSS class name.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldClsJS, ControlVariableName, control.Font.CssClass));
			}

			// Same rules as the calendar font, except that the label's TextAlignment, lower-cased,
			// fills the last setStyle slot instead of null.
			if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.Properties && control.Label.Font != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set calender label font");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelStyleJS, ControlVariableName, control.Label.Font.Name, control.Label.Font.Size, GeneralConstants.ConvertColor(control.Label.Font.Color), control.Label.Font.Bold.ToString().ToLowerInvariant(), control.Label.Font.Italic.ToString().ToLowerInvariant(), control.Label.Font.Underline.ToString().ToLowerInvariant(), control.Label.Font.Strikeout.ToString().ToLowerInvariant(), control.Label.Font.Overline.ToString().ToLowerInvariant(), control.Label.TextAlignment.ToString().ToLowerInvariant()));
			}
			else if (control.Label != null && control.Label.Style == "Default" && control.Label.StyleSource == DalsaTix.Core.Model.Enumerations.StyleSource.CSS && control.Label.Font != null && !string.IsNullOrEmpty(control.Label.Font.CssClass))
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set calender label font");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelClsJS, ControlVariableName, control.Label.Font.CssClass));
			}
		}

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected virtual void DeployControlAlignmentClientSideCode(FormControlDeployerOutput formOutput, CalendarControl control)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

            // A label counts only when it exists and ShowLabel is true. Example: a left label 100
            // wide with a control 200 wide gives a total width of 300 and the control's own
            // height. A top label keeps the control width and adds the adjusted label height to
            // the control height.
            if (control.Label != null && control.ShowLabel)
            {
                // The script looks up the label text at run time through GetLocaleString, using
                // the string-mapping key for the label id and "text", so the text is not embedded
                // in the script.
                string controlLabel = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelJS, ControlVariableName, controlLabel));
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label Align");

                // Every position other than Left is laid out as a top label.
                if (control.LabelPosition == DalsaTix.Core.Model.Enumerations.LabelPosition.Left)
                {
				    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "left"));
                    SetHeightAndWidth(formOutput, control.Height, control.Label.Width + control.Width, control.PercentageWidth);
                }
                else
                {
				    formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetFieldLabelAlignJS, ControlVariableName, "top"));
                    SetHeightAndWidth(formOutput, GeneralConstants.SetLabelHeight(control.Label.Height) + control.Height, control.Width, control.PercentageWidth);
                }
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label height");
				// The same adjusted height from SetLabelHeight that was added to the total height
				// above is sent to the script here.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelHeightJS, ControlVariableName, GeneralConstants.SetLabelHeight(control.Label.Height)));
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar label width");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, (control.Label.Width).ToString(CultureInfo.InvariantCulture)));
            }
            else
            {
				SetHeightAndWidth(formOutput, control.Height, control.Width, control.PercentageWidth);
                formOutput.ClientSideCode.AddCommentStatement("// Set Calender label width");
                // Without a shown label, the label width is still set explicitly to zero.
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetLabelWidthJS, ControlVariableName, 0));
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Required")]
	    protected virtual void DeployClientSideCodeForSpecialProperties(FormControlDeployerOutput formOutput, CalendarControl control, FormTargetDevice formTargetDevice)
	    {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			ArgumentValidator.ValidateForNotNull("control", control);

		    // This is added through the initialization methods rather than AddCodeStatement,
		    // unlike the other calendar statements. bool.ToString gives "True" or "False", which
		    // is lower-cased into a script literal.
		    formOutput.ClientSideCode.AddInitializationCommentStatement("// Set control IgnoreServerTimeZoneConversion");
		    formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture,
		                                                                    setIgnoreServerTimeZoneConversionJS,
		                                                                    ControlVariableName,
		                                                                    control.IgnoreServerTimeZoneConversion.ToString(CultureInfo.InvariantCulture).ToLowerInvariant()));
	    }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        private void DeployClientSideCode(FormControlDeployerOutput formOutput, CalendarControl control, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template must be loaded and its placeholders replaced first; for example, Id 42
			// becomes '_42' in the created control.
			formOutput.ClientSideCode.LoadFromTemplate(CalendarJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Id@", "_" + control.Id);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", ControlVariableName);

			// DateTime.MinValue counts as "no bound", so a bound is sent only when it is set and
			// later than MinValue. The date goes to the script as an ISO date string.
			if (control.MinDate.HasValue && control.MinDate.GetValueOrDefault() > DateTime.MinValue)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar min date");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setMinDateJS, ControlVariableName, control.MinDate == null ? string.Empty : GeneralConstants.ConvertDateTimeToIsoDateString(Convert.ToDateTime(control.MinDate, CultureInfo.InvariantCulture))));
			}

			if (control.MaxDate.HasValue && control.MaxDate.GetValueOrDefault() > DateTime.MinValue)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set Calendar max date");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setMaxDateJS, ControlVariableName, control.MaxDate == null ? string.Empty : GeneralConstants.ConvertDateTimeToIsoDateString(Convert.ToDateTime(control.MaxDate, CultureInfo.InvariantCulture))));
			}

            // The empty value is chosen in this order: null when nulls are allowed, otherwise the
            // configured default date if it is non-empty and not MinValue, otherwise the fixed
            // fallback date below. The default string is parsed with the invariant culture, so
            // text it cannot parse makes Convert.ToDateTime throw a FormatException.
            if (control.DefaultValue.AllowNulls)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setValueWhenEmptyNullJS, ControlVariableName));
            }
            else if (!string.IsNullOrEmpty(control.DefaultValue.DefaultValue) && Convert.ToDateTime(control.DefaultValue.DefaultValue, CultureInfo.InvariantCulture) != DateTime.MinValue)
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setValueWhenEmptyJS, ControlVariableName, GeneralConstants.ConvertDateTimeToIsoDateString(Convert.ToDateTime(control.DefaultValue.DefaultValue, CultureInfo.InvariantCulture))));
            }
            else
            {
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, setValueWhenEmptyJS, ControlVariableName, "1900-01-01"));
            }

			// Label layout and sizing are written before events, state and texts.
			DeployControlAlignmentClientSideCode(formOutput, control);

			DeployClientSideEventCode(control, formOutput, formTargetDevice);

			// The state is compared as an exact, case-sensitive string.
			if (control.State == "Mandatory")
			{
                formOutput.ClientSideCode.AddCommentStatement("// Set control mandatory");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetMandatoryJS, ControlVariableName));
            }

			DeployState(formOutput, control);

            DeployReadOnly(formOutput, control.ReadOnly);

			DeployReset(formOutput);

			// This builds the same locale lookup expression as
			// DeployControlAlignmentClientSideCode and passes it to the base label-text helper.
			if (control.Label != null && control.ShowLabel)
			{
				var controlLabel = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Label.Id, "text"));
                DeployLabelTextProperty(formOutput, controlLabel);
			}

			// Only the mapping key for the control id and "errormessage" goes into the script; the
			// message text itself is resolved at run time.
			if (!string.IsNullOrEmpty(control.ErrorMessage))
			{
				var errorMessage = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "errormessage"));
				formOutput.ClientSideCode.AddCommentStatement("// Set control error text");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetErrorTextJS, ControlVariableName, errorMessage));
			}

			// Same run-time lookup as the error text, keyed by "hinttext".
			if (!string.IsNullOrEmpty(control.HintText))
			{
				var hintText = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", GeneralConstants.GetStringMapping(Form.StringMappingsCollection, control.Id, "hinttext"));
				formOutput.ClientSideCode.AddCommentStatement("// Set control hint text");
                formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, SetHintTextJS, ControlVariableName, hintText));
			}

			DeployStyleClientSideCode(formOutput, control);
			
            // An empty or null Text produces no data statement, so the control keeps the empty
            // value chosen above.
            if (!string.IsNullOrEmpty(control.Text))
            {
                formOutput.ClientSideCode.AddInitializationCommentStatement("// Set control text");
                // The text is escaped and then put between single quotes as a script string.
                formOutput.ClientSideCode.AddInitializeStatement(string.Format(CultureInfo.InvariantCulture, SetDataJS, ControlVariableName, "'" + control.Text.FormatText() + "'"));
            }

		    // Special properties are added after all the ordinary statements and before the
		    // variable is appended.
		    DeployClientSideCodeForSpecialProperties(formOutput, control,  formTargetDevice);

			// This must stay the last step, after every statement that configures the variable has
			// been added.
			formOutput.ClientSideCode.AppendToItem(ControlVariableName);
		}
	}
}
