/*
 * Builds client-side JavaScript that moves focus to a form control when a SetFocus event fires.
 * DeployClientSideScript takes the base deployer output and appends a default variable. For each
 * non-default language, it then finds the form action named "EventName(Language)" and emits
 * statements from the inherited level-1 and level-2 condition templates, and finally a default
 * statement for the event's own first control. BuildSettings produces the focus script for one
 * control by choosing among the templates below by control type, touch mode, form type, tab
 * placement and capture form type. Later checks overwrite earlier choices.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// This class implements the deployment of the SetFocus event
    /// </summary>
    public class SetFocusEventDeployer : FormEventDeployer
    {
        /// <summary>
        /// Code snippet to handle setting focus on a Radio Set
        /// </summary>
        private static readonly string CallRadioFocus =
            "{0}.items.items[0].focus('', true);" + Environment.NewLine;

        /// <summary>
        /// Focuses now and again on 'afterrender', so focus still lands if the component is not
        /// rendered yet; doubled braces are literal braces after String.Format.
        /// </summary>
        private static readonly string CallFocus =
            "{0}.focus('', true);" + Environment.NewLine +
            "{0}.on('afterrender', function () {{ this.focus('', true); }}); " + Environment.NewLine;

        /// <summary>
        /// Focuses immediately, then once more when the main view raises 'focus_after_render';
        /// {single: true} removes that listener after it first fires.
        /// </summary>
        private static readonly string CallFocusForDocumentOrFolder =
            "{0}.focus('', true);" + Environment.NewLine +
            "var cebpmMainView = CEBPM.controller.AppConfig.getMainView();" + Environment.NewLine +
            "cebpmMainView.on('focus_after_render', function () {{ {0}.focus('', true); }}, cebpmMainView, {{single: true}}); " + Environment.NewLine;

        /// <summary>
        /// Given we are now deferring initial form deployment on tablets, we need to do real 'setFocus' work
        /// in a 'painted' event of the form, which fires after initial form deployment of the tabs
        /// has completed, which has fixed the problem with having known issues with setting focus to controls nested in tabs
        /// </summary>
        private static readonly string DeferCallFocus =
            "if (Ext.os.is.Android) {{" + Environment.NewLine +
            "Ext.defer(function(){{ {0}.focus(); }}, 50);" + Environment.NewLine +
            "{0}.on('painted', function () {{ Ext.defer(function(){{ {0}.focus(); }}, 50); }}); " + Environment.NewLine +
            "}}" + Environment.NewLine +
            "else{{" + Environment.NewLine +
            "{0}.focus('', true);" + Environment.NewLine +
            "{0}.on('painted', function () {{ this.focus('', true); }}); " + Environment.NewLine +
            "}}" + Environment.NewLine;

        /// <summary>
        /// {0} is the tab control identifier, {1} the tab index and {2} the radio set name; the tab
        /// is activated before its first radio item is focused.
        /// </summary>
        private static readonly string CallTabRadioFocus =
            "{0}.setActiveTab({1}); {2}.items.items[0].focus('', true);" + Environment.NewLine;

        /// <summary>
        /// {0} tab control, {1} tab index, {2} containing tab control, {3} field. If the tab is
        /// already active the field is focused directly; otherwise the tab is switched and focus
        /// waits for one 'afterlayout' of the container. The tab characters only indent the
        /// generated script.
        /// </summary>
        private static readonly string CallTabFocus =
            "if ({0}.getActiveTabIndex() == {1}) {{" + Environment.NewLine +
            "\t\t\t\t\t\t     {3}.focus('', true);" + Environment.NewLine +
            "\t\t\t\t\t\t }}" + Environment.NewLine +
            "\t\t\t\t\t\t else {{" + Environment.NewLine +
            "\t\t\t\t\t\t     {0}.setActiveTab({1});" + Environment.NewLine +
            "\t\t\t\t\t\t     {0}.getActiveTab().activeTabIndex = {1};" + Environment.NewLine +
            "\t\t\t\t\t\t     {2}.on('afterlayout', function () {{ {3}.focus('', true); }}, {2}, {{single: true}}); " + Environment.NewLine +
            "\t\t\t\t\t\t }}" + Environment.NewLine;

        /// <summary>
        /// {0} is the control name, resolved at run time through thisForm, which must exist where
        /// the script runs. If the control is not found, nothing happens. If capture controls are
        /// not initialized yet, focus is deferred until the 'CaptureControlInitialized' event.
        /// </summary>
        private static readonly string CaptureFieldFocus =
            "var focusControl=thisForm.controlManager.getControlByName('{0}');" + Environment.NewLine +
            "\t\t\t\t\t\t if(focusControl){{" + Environment.NewLine +
            "\t\t\t\t\t\t\t if (!thisForm.CaptureControlInitialized){{" + Environment.NewLine +
            "\t\t\t\t\t\t\t\t thisForm.on('CaptureControlInitialized', function(){{" + Environment.NewLine +
            "\t\t\t\t\t\t\t\t\t thisForm.setFocusToActivityTabControl(focusControl);" + Environment.NewLine +
            "\t\t\t\t\t\t\t\t }});" + Environment.NewLine +
            "\t\t\t\t\t\t\t\t }}" + Environment.NewLine +
            "\t\t\t\t\t\t\t else {{" + Environment.NewLine +
            "\t\t\t\t\t\t\t\t thisForm.setFocusToActivityTabControl(focusControl);" + Environment.NewLine +
            "\t\t\t\t\t\t\t }}" + Environment.NewLine +
            "\t\t\t\t\t\t }}" + Environment.NewLine;

        /// <summary>
        /// Searched for controls in BuildSettings and for actions in DeployClientSideScript; it is
        /// dereferenced there without a null check.
        /// </summary>
        private Form form;

        /// <summary>
        /// Create an object of type SetFocusEventDeployer
        /// </summary>
        /// <param name="formEvent">Form event</param>
        /// <param name="formControl">Form control</param>
        /// <param name="form">Form</param>
        public SetFocusEventDeployer(FormAction formEvent, FormControl formControl, Form form)
            : base(formEvent, formControl)
        {
            // Stored as given; the form is not validated here.
            this.form = form;
        }

        /// <summary>
        /// Deploy the event
        /// </summary>
        /// <returns>Instance of the <c>FormEventDeployerOutput</c> class, containing the generated client code</returns>
        /// <exception cref="ArgumentOutOfRangeException"><c>output</c> is null</exception>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            // Only validates and delegates, so this path adds no focus script; focus code comes
            // from DeployClientSideScript.
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput fedo = base.Deploy(output);

            return fedo;
        }

        /// <summary>
        /// Deploy the event when it's generating client side script
        /// </summary>
        /// <returns>Instance of the <c>FormEventDeployerOutput</c> class, containing the generated client code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            // Every statement below is appended in order to this output's ClientSideCode, after
            // the default variable.
            FormEventDeployerOutput fedo = base.Deploy(output);
           fedo.ClientSideCode.AddCodeStatement(DefaultVariable, IndentLevel.Level0);

            //Language
            foreach (EventLanguage language in FormEvent.Languages)
            {
                // "Default" is skipped here because its target comes from the event's own controls
                // at the end.
                if (language.Language != "Default")
                {
                    foreach (FormAction fa in form.Actions)
                    {
                        // Example: event "SetFocus1" with language "French" matches action
                        // "SetFocus1(French)". Only that action's first control is used, and
                        // actions with no controls are skipped; several matching actions each add
                        // a statement.
                        if (FormEvent.Identity.Name + '(' + language.Language + ')' == fa.Identity.Name && fa.Controls.Count > 0)
                        {
                            // The language is lowercased with the invariant culture, so "French"
                            // becomes "french" in the template.
                            fedo.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel1, language.Language.ToLowerInvariant(), BuildSettings(fa.Controls[0])),
                            IndentLevel.Level0);
                        }
                    }
                }
            }

            //Language (parent)
            foreach (EventLanguage language in FormEvent.Languages)
            {
                // Same matching as above but formatted with the level-2 template, so all level-1
                // statements precede all level-2 ones.
                if (language.Language != "Default")
                {
                    foreach (FormAction fa in form.Actions)
                    {
                        if (FormEvent.Identity.Name + '(' + language.Language + ')' == fa.Identity.Name && fa.Controls.Count > 0)
                        {
                            fedo.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallConditionLevel2, language.Language.ToLowerInvariant(), BuildSettings(fa.Controls[0])),
                            IndentLevel.Level0);
                        }
                    }
                }
            }

            // With no controls on the event, no default statement is emitted and only language
            // statements remain.
            if (FormEvent.Controls.Count > 0)
            {
                //Default
                fedo.ClientSideCode.AddCodeStatement(String.Format(CultureInfo.InvariantCulture, FunctionCallDefault, BuildSettings(FormEvent.Controls[0])), IndentLevel.Level0);
            }


            // The returned output holds the base code, the language-specific statements and the
            // optional default statement.
            return fedo;
        }


        /// <summary>
        /// build the settings for a control
        /// </summary>
        /// <param name="controlIdentity">controlIdentity</param>
        /// <returns>javascript settings for event deployment</returns>
        private string BuildSettings(ControlIdentity controlIdentity)
        {
            // Remains empty, and is returned as such, when the control is neither found directly
            // nor in a tab and the capture branch does not apply.
            string fnLower = String.Empty;
            FormControl fc = form.GetFormControl(controlIdentity.ControlName);

            if (fc != null)
            {
                if (fc.ControlType == FormControlType.RadioSet)
                {
                    // Radio sets keep the raw Id, hyphens included: Name "Gender", Id "a-1" gives
                    // "Gender_a-1".
                    string controlName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", fc.Name, fc.Id);
                    fnLower = String.Format(CultureInfo.InvariantCulture, CallRadioFocus, controlName);
                }
                else
                {
                    // Other controls drop hyphens: Name "City", Id "a-1-b" gives "City_a1b"; a
                    // null or empty Id gives "City_".
                    string controlName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", fc.Name, String.IsNullOrEmpty(fc.Id) ? String.Empty : fc.Id.Replace("-", String.Empty));

                    // Touch mode is checked first, so a touch-enabled document or folder form
                    // still gets the deferred variant.
                    if (form.TouchEnabled)
                    {
                        fnLower = String.Format(CultureInfo.InvariantCulture, DeferCallFocus, controlName);
                    }
                    else if (Enums.IsDocumentOrFolderForm(form.FormType))
                    {
                        fnLower = String.Format(CultureInfo.InvariantCulture, CallFocusForDocumentOrFolder, controlName);
                    }
                    else
                    {
                        fnLower = String.Format(CultureInfo.InvariantCulture, CallFocus, controlName);
                    }
                    
                }
            }

            String tabName;
            String tabControlName;
            String tabControlCaption;
            String tabControlId;
            String tabSetIndex;

            // The control is looked up again as a tab member; fc is replaced, and fnLower too when
            // a tab is found.
            fc = form.GetFormControlInTab(controlIdentity.ControlName, out tabName, out tabControlId, out tabControlName, out tabControlCaption, out tabSetIndex);

            // The tab templates replace the choice above only when a non-empty tab name comes
            // back.
            if (fc != null && !String.IsNullOrEmpty(tabName))
            {
                // Example: tabName "Tabs", tabControlId "7" gives "Tabs_7"; tabControlName
                // "TabCtl" with caption "Details" gives "TabCtl_Details".
                String tabControlIdentifier = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", tabName, tabControlId);
                String containingTabControlName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", tabControlName, tabControlCaption);

                if (fc.ControlType == FormControlType.RadioSet)
                {
                    // Same naming as the non-tab radio set, keeping hyphens in the Id.
                    string radioSetName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", fc.Name, fc.Id);
                    fnLower = String.Format(CultureInfo.InvariantCulture, CallTabRadioFocus, tabControlIdentifier, tabSetIndex, radioSetName);
                }
                else
                {
                    // Same hyphen stripping as the non-tab field, so both paths name the field
                    // alike.
                    string fieldName = String.Format(CultureInfo.CurrentCulture, "{0}_{1}", fc.Name, String.IsNullOrEmpty(fc.Id) ? String.Empty : fc.Id.Replace("-", String.Empty));
                    fnLower = String.Format(CultureInfo.InvariantCulture, CallTabFocus, tabControlIdentifier, tabSetIndex, containingTabControlName, fieldName);
                }
            }
            //Making the field focus for capture form
            if (FormControl == null)
            {
                // Applies only when the deployer has no FormControl and the form is a capture
                // activity or CNJ scan form. The capture script then replaces everything computed
                // above and uses the raw control name.
                if (form is CaptureActivityForm || form is CaptureScanCNJForm)
                {
                    return String.Format(CultureInfo.InvariantCulture, CaptureFieldFocus, controlIdentity.ControlName);
                }
            }
            // Result of the last branch that matched: the tab template over the direct one, or
            // empty.
            return fnLower;
        }
    }
}
