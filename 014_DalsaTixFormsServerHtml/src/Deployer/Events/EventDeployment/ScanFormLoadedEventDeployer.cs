/*
 * Generates the client-side script fragments for a form-loaded event by overriding the hooks of
 * EventDeployer. The initialization code marks the form as a capture form and sets an on-load
 * flag, and the completion code clears that flag. The failure callback redirects through
 * onFormLoadFailure while a form is still loading, shows an error otherwise, and in both cases
 * disables the complete-activity button. The two success callbacks differ only in whether the
 * service return values are applied, and the resume-layout code adds a call that initializes the
 * form content.
 */
using System;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.FormsServer.Common;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// This class is used for generating code for event CaptureFormLoadedEvent.
    /// </summary>
    public class ScanFormLoadedEventDeployer : EventDeployer
    {
        private const string EventHandlerMethodName = "onFormLoad_{0}";

        /// <summary>
        ///  ScanFormLoadedEventDeployer.
        /// </summary>
        /// <param name="controlName"></param>
        /// <param name="controlId"></param>
        /// <param name="formEvent"></param>
        public ScanFormLoadedEventDeployer(string controlName, string controlId, FormEvent formEvent)
            : base(controlName, controlId, formEvent)
        {
        }

        /// <summary>
        /// GetOnSuccessCallbackCode
        /// </summary>
        public override string GetOnSuccessCallbackCode()
        {
            // On the normal success path, the generated script passes the service result to
            // dotNetCallBack so that the returned values are applied to the form.
            return this.GenerateCallbackCode(true);
        }

        /// <summary>
        /// GetClientBatchOnSuccessCallbackCode.
        /// </summary>
        /// <returns></returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            // The client batch path emits an empty fragment, because GenerateCallbackCode adds
            // nothing when processReturnValues is false.
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// EventInitializationCode
        /// </summary>
        public override string EventInitializationCode()
        {
            // Form load is initiated only on Scan / review Document opening
            string formLoadInitiation = "thisForm.setIsCaptureForm(true)";
            // This sets the on-load flag that EventCompletionCode later resets to false, so the
            // two fragments have to be emitted as a pair around the event.
            return formLoadInitiation + Environment.NewLine + "thisForm.onFormLoadFailure.setIsOnLoadAction(true);";
        }

        /// <summary>
        /// EventCompletionCode
        /// </summary>
        public override string EventCompletionCode()
        {
            return "thisForm.onFormLoadFailure.setIsOnLoadAction(false);";
        }
        /// <summary>
        /// GetOnFailureCallback.
        /// </summary>
        /// <returns></returns>
        public override string GetOnFailureCallbackCode()
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            deployerOutput.ClientSideCode.AddCodeStatement(@"var ErrMsg = Forms.MessageHelper.ExtractErrorMesssage(serviceResult, false);", IndentLevel.IndentThree);
            // The braces are passed as format arguments so that literal braces survive
            // string.Format; the result reads "if (...) {
            // thisForm.onFormLoadFailure.Redirect(thisForm, ErrMsg); } else {", and the next two
            // lines finish the else block.
            string errorDetail = string.Format(System.Globalization.CultureInfo.InvariantCulture, "if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) \r\n                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); \r\n                   {2} else {3}", "{", "ErrMsg", "}", "{");
            errorDetail = errorDetail + Environment.NewLine + @"Forms.Common.CEBPMUtils.showError(Forms.Constants.PRODUCT_NAME, ErrMsg);";
            errorDetail = errorDetail + Environment.NewLine + "}";
            deployerOutput.ClientSideCode.AddCodeStatement(errorDetail, IndentLevel.IndentThree);
            // This line runs after either branch, so the complete-activity button is disabled
            // whether the failure redirected or showed an error.
            deployerOutput.ClientSideCode.AddCodeStatement(@"CEBPM.controller.AppConfig.getMainToolbar().enableCompleteActivityButton(false);", IndentLevel.IndentFour);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the code for adding resume layout code
        /// </summary>
        public override string GetResumeLayoutsCode()
        {
            // The call is appended after the base resume-layout code, so the form content is
            // initialized once the layouts resume.
            return base.GetResumeLayoutsCode() + Environment.NewLine + "thisForm.initializeContent();" + Environment.NewLine;
        }

        /// <summary>
        /// The method returns an empty string when processReturnValues is false, because nothing is
        /// added to the new DeployerOutput.
        /// </summary>
        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            if (processReturnValues)
            {
                deployerOutput.ClientSideCode.AddCodeStatement(@"Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
            }

            return deployerOutput.ClientSideCode.Code;
        }
    }
}
