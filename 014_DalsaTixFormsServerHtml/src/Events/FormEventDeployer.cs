using System;
using System.Globalization;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.FormsServer.Html.Forms;

namespace DalsaTix.FormsServer.Html.Events
{
    /// <summary>
    /// Base of the action (event) deployers: turns one configured form action into the script
    /// function that runs it (Deploy) and the call of that function in an event handler
    /// (DeployClientSideScript).
    /// </summary>
    public abstract class FormEventDeployer
    {
        #region Client Side Constants

        /// <summary>
        /// The placeholder of a function template that takes the error handling code.
        /// </summary>
        protected const string ExceptionsPlaceholder = "@EXCEPTION@";

        /// <summary>
        /// Opens the block of the language specific calls and sets defaultLanguage; the block is
        /// closed by FunctionCallDefault.
        /// </summary>
        protected readonly string DefaultVariable = "\t\t\t\t { " + Environment.NewLine +
                                                    "\t\t\t\t\t var defaultLanguage = true; ";

        /// <summary>
        /// Runs {1} when the locale is {0}, and clears defaultLanguage.
        /// </summary>
        protected readonly string FunctionCallConditionLevel1 = "\t\t\t\t\t if (Forms.Common.Lang.locale == '{0}') " + Environment.NewLine +
                                                                "\t\t\t\t\t {{ " + Environment.NewLine +
                                                                "\t\t\t\t\t\t {1} " + Environment.NewLine +
                                                                "\t\t\t\t\t\t defaultLanguage = false; " + Environment.NewLine +
                                                                "\t\t\t\t\t }} ";

        /// <summary>
        /// Runs {1} when the second locale is {0} and no locale matched before.
        /// </summary>
        protected readonly string FunctionCallConditionLevel2 = "\t\t\t\t\t if (Forms.Common.Lang.locale2 == '{0}' && defaultLanguage) " + Environment.NewLine +
                                                                "\t\t\t\t\t {{ " + Environment.NewLine +
                                                                "\t\t\t\t\t\t {1} " + Environment.NewLine +
                                                                "\t\t\t\t\t\t defaultLanguage = false; " + Environment.NewLine +
                                                                "\t\t\t\t\t }} ";

        /// <summary>
        /// Runs {0} when no language matched, and closes the block DefaultVariable opened.
        /// </summary>
        protected readonly string FunctionCallDefault = "\t\t\t\t\t if (defaultLanguage) " + Environment.NewLine +
                                                        "\t\t\t\t\t {{ " + Environment.NewLine +
                                                        "\t\t\t\t\t\t {0} " + Environment.NewLine +
                                                        "\t\t\t\t\t }} " + Environment.NewLine +
                                                        "\t\t\t\t }} ";

        #endregion

        /// <summary>
        /// Initializes the deployer with the action and the control whose event runs it (none for
        /// form level events).
        /// </summary>
        protected FormEventDeployer(FormAction formEvent, FormControl formControl)
        {
            FormEvent = formEvent;
            FormControl = formControl;
        }

        #region Properties

        /// <summary>
        /// Gets the action to deploy.
        /// </summary>
        public FormAction FormEvent { get; private set; }

        /// <summary>
        /// Gets the control whose event runs the action.
        /// </summary>
        protected FormControl FormControl { get; set; }

        /// <summary>
        /// Gets the name of the script variable of the control: its trimmed name and its id
        /// without hyphens (as the control deployers name it).
        /// </summary>
        protected string ControlVariableName
        {
            get
            {
                return FormControl != null && FormControl.Name != null
                    ? string.Format(CultureInfo.InvariantCulture, "{0}_{1}", FormControl.Name.Trim(), string.IsNullOrEmpty(FormControl.Id) ? string.Empty : FormControl.Id.Replace("-", string.Empty))
                    : string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the folder the form is deployed to.
        /// </summary>
        public string SaveLocation { get; set; }

        /// <summary>
        /// Gets or sets the localised strings of the form.
        /// </summary>
        public LocalisationStringsCollection LocalisationStrings { get; set; }

        /// <summary>
        /// Gets or sets whether the form is deployed to the default site.
        /// </summary>
        public bool IsSiteDefault { get; set; }

        /// <summary>
        /// Gets or sets the runtime summary of the form.
        /// </summary>
        public RuntimeFormSummary RuntimeFormSummary { get; set; }

        /// <summary>
        /// Gets or sets the code an event batch runs when the action leaves the page (a redirect
        /// in the same window) before it goes.
        /// </summary>
        public string OnRedirectCallbackCode { get; set; }

        /// <summary>
        /// Gets or sets whether the deployed call already ran the clean up code
        /// (OnRedirectCallbackCode).
        /// </summary>
        public bool CleanUpCodeCalled { get; set; }

        /// <summary>
        /// Gets or sets the navigation menu script the action deploys (shown by the show
        /// navigation action), which the form adds to its navigation menus.
        /// </summary>
        public string NavigationMenu { get; set; }

        #endregion

        #region Deploy

        /// <summary>
        /// Deploys the action into the form output; the base gives the output the derived
        /// deployer fills.
        /// </summary>
        public virtual FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            return new FormEventDeployerOutput();
        }

        /// <summary>
        /// Deploys the call of the action that an event handler makes.
        /// </summary>
        public virtual FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            return new FormEventDeployerOutput();
        }

        /// <summary>
        /// Deploys the server side code of the action; actions that run on the client have none.
        /// </summary>
        protected virtual void DeployServerSideCode(FormEventDeployerOutput eventDeployerOutput)
        {
        }

        #endregion
    }
}
