/*
 * Builds the JavaScript that closes a form, either as an Ext popup or as the browser window.
 * Deploy wraps that logic in a function named after the event and registers it through
 * output.AddCloseEvents. DeployClientSideScript emits the call to that function. Both methods run
 * the event name through ReplaceCharacters, so the call matches the generated function name.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    using Agility.Common.Validation;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Forms;

    public class CloseEventDeployer : FormEventDeployer
    {
        #region Constants

        /// <summary>
        /// The {0} slot takes the cleaned event name, so a name X gives "closeEvent_X();" followed
        /// by a line break.
        /// </summary>
        private static readonly string CallFunctionValue = "closeEvent_{0}();" + Environment.NewLine;

        #endregion

        #region Constructors and Destructors

        public CloseEventDeployer(FormAction formEvent, FormControl formControl)
            : base(formEvent, formControl)
        {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Deploys the form content using the specified output and event data.
        /// </summary>
        /// <returns>
        /// The <see cref="FormEventDeployerOutput" />.
        /// </returns>
        /// <param name="output">
        /// The output.
        /// </param>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            // The base result is what this method returns. The close function itself goes into a
            // separate output, not into retVal.
            FormEventDeployerOutput retVal = base.Deploy(output);
            const string CloseEventName = "@CLOSE_NAME@";
            // When POPUPWINDOWID is non-empty, the script hides the parent's Ext component and
            // then closes it, or destroys it if it has no close method, 500 ms later. Otherwise it
            // reopens the window as _self before calling window.close(). @FormName@ and
            // @CloseEvents@ are not replaced in this method.
            const string CSharpTemplate = @"
                var closeEvent_@CLOSE_NAME@ = function () {    
                   
                    Forms.Common.Common.LogMessage('@FormName@: Start of @CLOSE_NAME@ : ');
                    try
                    {
                    var popupWindowId = Forms.Common.Common.GetKeyValue('POPUPWINDOWID');
                    if (popupWindowId !== '') {
                        this.parent.Ext.getCmp(popupWindowId).hide();
                        Ext.defer(function(){
                                    this.parent.Ext.getCmp(popupWindowId).close ? this.parent.Ext.getCmp(popupWindowId).close() : this.parent.Ext.getCmp(popupWindowId).destroy();
                                },500);
                    }
                    else {
                        window.open('', '_self', ''); 
                        window.close();
                    }
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }

                 Forms.Common.Common.LogMessage('@FormName@: End of @CLOSE_NAME@ : ');
                };
                @CloseEvents@";

            StringBuilder sb = new StringBuilder();

            sb.Append(CSharpTemplate);

            // This cleaned name must match the one used in DeployClientSideScript, or the emitted
            // call would name a function that does not exist.
            sb.Replace(CloseEventName, Constants.GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

            // Unlike the function name, the raw event name is used here, inside a quoted argument
            // to the localized message.
            var clientSideThrowString = string.Format(
                CultureInfo.InvariantCulture,
                "Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), \"{0}\") + err.message",
                this.FormEvent.Identity.Name);

            // The braces are passed as format arguments instead of being written as literals.
            // Together with the two appends below, the result is "if (...IsLoadingForm()) {
            // ...Redirect(thisForm, msg); } else {", then the error message code, then "}".
            var exceptions = string.Format(
                    CultureInfo.InvariantCulture,
                    @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}",
                    "{",
                    clientSideThrowString,
                    "}",
                    "{");
            exceptions += Environment.NewLine + GeneralConstants.GetErrorMessage(clientSideThrowString);

            exceptions += Environment.NewLine + "}";

            sb.Replace(ExceptionsPlaceholder, exceptions);

            // A fresh output holds only this event's function, so AddCloseEvents receives just
            // that code.
            FormDeployerOutput formDeployerOutputSingleEvent = new FormDeployerOutput();

            formDeployerOutputSingleEvent.ClientSideCode.Append(sb.ToString());
            output.AddCloseEvents(formDeployerOutputSingleEvent);
            return retVal;
        }

        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput retVal = base.Deploy(output);
            // The call is added at IndentLevel.L5 to the result of base.Deploy, which is called
            // here in place of base.DeployClientSideScript.
            retVal.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, CallFunctionValue, Constants.GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name)), IndentLevel.L5);
            return retVal;
        }

        #endregion
    }
}
