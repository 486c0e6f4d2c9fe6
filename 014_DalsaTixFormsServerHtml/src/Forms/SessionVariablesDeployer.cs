#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Web;

using DalsaTix.Core.Model;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Common.Security;

#endregion

namespace DalsaTix.FormsServer.Html.Forms
{

    /// <summary>
    /// This class converts all SessionVariables of a <see cref="GlobalSettings"/> instance in to client side code.
    /// </summary>
    public class SessionVariablesDeployer
    {
        #region Private Constants
        /// <summary>
        /// Defines the structure of Client side code for the Session Variable.
        /// </summary>
        private readonly string sessionVariableJS =
            "\t\t\tsessionVariableArray.push(Ext.create('Forms.SessionVariable', { name: '@Name@', value: @Value@, isSecure: @IsSecure@, isLocalizable: @IsLocalizable@ })); ";

        /// <summary>
        /// Client side code for declaring an array which will hold all Session Variables
        /// </summary>
        private readonly string sessionVariablesArrayDeclarationJS =
            "\t\t\tsessionVariableArray = new Array();";

        /// <summary>
        /// Client side code for initialising the Session Variables from the array
        /// </summary>
        private readonly string sessionVariablesInitialisationJS =
            "\t\t\tForms.SessionVariables.initialise(sessionVariableArray, false);";
        #endregion

        #region Private Members
        /// <summary>
        /// The SessionVariables which contain all the variables to be deployed.
        /// </summary>
        private SessionVariableCollection sessionVariables;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SessionVariablesDeployer"/> class.
        /// </summary>
        /// <param name="sessionVariables">The SessionVariables whose session variables are to be deployed.</param>
        public SessionVariablesDeployer(SessionVariableCollection sessionVariables)
        {
            this.sessionVariables = sessionVariables;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// This method converts all session variables in to client side code.
        /// </summary>
        /// <returns>Returns a server variable containing client side code for all session variables.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "For js boolean value")]
        public FormDeployerOutput Deploy()
        {
            var result = new FormDeployerOutput();

            if (sessionVariables != null && sessionVariables.Count > 0)
            {
                result.ClientSideCode.AddToVariable(this.sessionVariablesArrayDeclarationJS);

                foreach (var sessionVariable in sessionVariables)
                {
                    result.ClientSideCode.LoadFromTemplate(this.sessionVariableJS);

                    result.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", HttpUtility.JavaScriptStringEncode(sessionVariable.Identity.Name));
                    result.ClientSideCode.ReplaceTemplatePlaceholder(
                        "@IsSecure@",
                        sessionVariable.IsSecure.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

                    result.ClientSideCode.ReplaceTemplatePlaceholder(
                        "@IsLocalizable@",
                        sessionVariable.IsLocalizable.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

                    if (!sessionVariable.IsLocalizable)
                    {
						string formatValue = GeneralConstants.FormatText(sessionVariable.Value);
                        if (sessionVariable.IsSecure && !String.IsNullOrEmpty(sessionVariable.Value))
                        {
							formatValue = CryptoHelper.EncryptAsHexString(sessionVariable.Value, GlobalSettings.SecurityKey, sessionVariable.Identity.Id.Substring(0,16));
                        }

                        result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@",
                            "'" + formatValue + "'");

                    }
                    else
                    {
                        result.ClientSideCode.ReplaceTemplatePlaceholder("@Value@",
                            string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", sessionVariable.Identity.Id));
                    }

                    result.ClientSideCode.AddToVariable(result.ClientSideCode.Template);
                }

                result.ClientSideCode.AddToVariable(this.sessionVariablesInitialisationJS);
            }

            return result;
        }
        #endregion
    }
}
