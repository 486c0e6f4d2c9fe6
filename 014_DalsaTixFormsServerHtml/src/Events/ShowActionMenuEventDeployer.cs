namespace DalsaTix.FormsServer.Html.Events
{
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    /// <summary>
    /// Provides a deployer for a "show action menu" event
    /// </summary>
    public class ShowActionMenuEventDeployer : FormEventDeployer
    {
        #region Fields

        private const string ActionName = "@SHOWACTIONMENU_ACTION_NAME@";
        private const string ActionMenuName = "@ActionMenuName@";
        /// <summary>
        /// The script removes any viewport item whose id is the menu name before adding the menu
        /// again, so showing the menu repeatedly keeps only one copy in the viewport.
        /// </summary>
        private const string Template = @"
                var ShowActionMenuEvent_@SHOWACTIONMENU_ACTION_NAME@ = function (userData) {
                  
                    Forms.Common.Common.LogMessage('@FormName@: Start of @SHOWACTIONMENU_ACTION_NAME@ : ');
                    var mnuIndex = Ext.Viewport.items.findIndex('id', '@ActionMenuName@');
                    if (mnuIndex > -1) {
                    Ext.Viewport.items.removeAt(mnuIndex);
                    }
                    Ext.Viewport.add(@MENUNAME_MENUID@);
                    @MENUNAME_MENUID@.show();
               
                    Forms.Common.Common.LogMessage('@FormName@: End of @SHOWACTIONMENU_ACTION_NAME@ : ');
                 };
                @ShowActionMenuEvents@";

        private const string ActionMenuNameAndId = "@MENUNAME_MENUID@";
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowActionMenuEventDeployer"/> class.
        /// </summary>
        /// <param name="formEvent">The form event.</param>
        /// <param name="formControl">The form control.</param>
        /// <param name="form">The form.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "form", Justification = "OK")]
        public ShowActionMenuEventDeployer(Core.Model.Forms.Events.FormAction formEvent, FormControl formControl, Core.Model.Forms.Form form)
            : base(formEvent, formControl)
        {

        }

        #endregion
        #region [+] Methods ()
        /// <summary>
        /// Deploys the form event in the given form deployer output.
        /// </summary>
        /// <param name="output">The form deployer output to receive the deployment.</param>
        /// <returns>
        /// An output record containing events deployment.
        /// </returns>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);
            FormEventDeployerOutput returnValue = base.Deploy(output);
            // With no event, only the base deployment is returned and no menu script is added.
            if (this.FormEvent != null)
            {
                System.Text.StringBuilder showActionMenuoutput = new System.Text.StringBuilder();
                showActionMenuoutput.Append(Template);
                showActionMenuoutput.Replace(ActionName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));
                // This cast throws InvalidCastException for any event that is not a
                // ShowActionMenuAction.
                ShowActionMenuAction showActionMenuEvent = (ShowActionMenuAction)this.FormEvent;
                showActionMenuoutput.Replace(ActionMenuName, GeneralConstants.ReplaceCharacters(showActionMenuEvent.ActionMenuIdentity.Name));
                // The script variable is the cleaned menu name, an underscore and the menu id, so
                // two menus with the same name still get different variables. For example, "Main"
                // with id 7 gives "Main_7" if cleaning leaves "Main" unchanged.
                showActionMenuoutput.Replace(ActionMenuNameAndId, GeneralConstants.ReplaceCharacters(showActionMenuEvent.ActionMenuIdentity.Name) + "_" + showActionMenuEvent.ActionMenuIdentity.Id.ToString());


                // The menu script goes into a separate output handed to AddShowActionMenuEvents,
                // not into the returned record.
                FormDeployerOutput showActionMenuAction = new FormDeployerOutput();
                showActionMenuAction.ClientSideCode.Append(showActionMenuoutput.ToString());
                output.AddShowActionMenuEvents(showActionMenuAction);
            }

            return returnValue;
        }
        #endregion

        /// <summary>
        /// Deploys the client side code
        /// </summary>
        /// <param name="output">The deployment output.</param>
        /// <returns>
        ///   An output record containing events deployment.
        /// </returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput returnValue = base.Deploy(output);

            // Add a default value, just in case
            returnValue.ClientSideCode.AddCodeStatement(DefaultVariable, 0);

            // Need to check on the current language to see how it should deployed
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                // The comparison is case-sensitive. Only the exact "Default" entry is skipped
                // here, because the unconditional call at the end covers it.
                if (eventLanguage.Language != "Default")
                {
                    // The condition uses the lowercased language, so "en-US" is tested as "en-us".
                    // The called function name takes the cleaned event name plus the cleaned language
                    // and a trailing underscore.
                    returnValue.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel1,
                            eventLanguage.Language.ToLowerInvariant(),
                            string.Format(
                                CultureInfo.InvariantCulture,
                                CallFunctionValue,
                                GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_")),
                        0);
                }
            }

            // This second pass runs only after the first has finished, so every level-2 statement
            // follows all level-1 statements.
            foreach (EventLanguage eventLanguage in FormEvent.Languages)
            {
                if (eventLanguage.Language != "Default")
                {
                    returnValue.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel2,
                            eventLanguage.Language.ToLowerInvariant(),
                            string.Format(
                                CultureInfo.InvariantCulture,
                                CallFunctionValue,
                                GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(eventLanguage.Language) + "_")),
                                0);
                }
            }

            // The default call is always emitted last, after all per-language calls.
            returnValue.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(FormEvent.Identity.Name))),
                0);

            return returnValue;
        }
        /// <summary>
        /// The call function value
        /// </summary>
        private static readonly string CallFunctionValue = @"ShowActionMenuEvent_{0}(userData);" + Environment.NewLine;
    }
}
