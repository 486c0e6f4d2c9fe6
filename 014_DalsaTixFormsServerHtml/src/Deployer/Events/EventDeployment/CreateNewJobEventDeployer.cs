using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
    /// <summary>
    /// This class is used for generating code for event CreateNewJobEvent.
    /// </summary>
    public class CreateNewJobEventDeployer : EventDeployer
    {
        private const string EventParameters = "mainView, evtObj";
        private const string EventHandler = "{0}.on('create_new_job', onScanCreateNewJob_{1}, this);";
        private const string EventHandlerMethodName = "onScanCreateNewJob_{0}";
        /// <summary>
        /// This opens a block that GenerateCallbackCode closes with a lone "}". The success code
        /// runs only when form variables exist and BatchId is missing or empty, so a job that
        /// already has a batch skips the rest of the callback.
        /// </summary>
        private const string GetBatchId = "if (thisForm.formVariables != null && (thisForm.formVariables.getFormVariableByName('BatchId') == null || thisForm.formVariables.getFormVariableByName('BatchId').value == '')) {";

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="controlName">the control's name</param>
        /// <param name="controlId">the control's id</param>
        /// <param name="formEvent">the event object in the form object model</param>
        public CreateNewJobEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent) { }

        /// <summary>
        /// Gets the parameters for dynamically generated method which handles the event.
        /// </summary>
        /// <returns></returns>
        public override string GetEventParameters()
        {
            return EventParameters;
        }

        /// <summary>
        /// Returns the code for dynamically generated method which handles the event.
        /// </summary>
        public override string GetEventHandler(string controlName)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
        }

        /// <summary>
        /// Returns the dynamically generated method which handles the event.
        /// </summary>
        /// <param name="controlName">the control's name</param>
        /// <returns></returns>
        public override string GetEventHandlerMethodName(string controlName)
        {
            return string.Format(System.Globalization.CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
        }

        /// <summary>
        /// Returns the code for passing params needed tu run the data action.
        /// </summary>
        public override string GetEventData()
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            deployerOutput.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.IndentFour);
            // mainView is stored in userData so that the callbacks can reach it through userData
            // after the server call returns.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setMainView(mainView);", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCommentStatement(@"// validating form", IndentLevel.IndentFour);
            // The result of isValid is ignored, so the call does not stop the action; it only
            // marks the fields.
            deployerOutput.ClientSideCode.AddCodeStatement("thisForm.getForm().isValid();", IndentLevel.IndentFour);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the code for client side OnFailure callback
        /// </summary>
        public override string GetOnFailureCallbackCode()
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            // The event object is told of the failure first, before the batch is reloaded.
            deployerOutput.ClientSideCode.AddCodeStatement(@"userData.getEvtObj().onError(serviceResult);");
            deployerOutput.ClientSideCode.AddCodeStatement("var errorCode = Forms.MessageHelper.GetErrorCodeFromServiceResult(serviceResult);", IndentLevel.IndentFour);
            // The batch is reloaded for every error except an invalid session.
            deployerOutput.ClientSideCode.StartIf("errorCode != Forms.Constants.DOCUMENT_SERVICES_ERRORS.SESSION_NOT_VALID.value", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCodeStatement("Forms.Common.CEBPMUtils.reloadBatch();", IndentLevel.IndentFive);
            deployerOutput.ClientSideCode.EndIf("Not SESSION_NOT_VALID error", IndentLevel.IndentFour);
            return deployerOutput.ClientSideCode.Code;
        }

        /// <summary>
        /// Returns the code for client side OnSuccess callback
        /// </summary>
        public override string GetOnSuccessCallbackCode()
        {
            return GenerateCallbackCode(true);
        }

        /// <summary>
        /// GetClientBatchOnSuccessCallbackCode.
        /// </summary>
        /// <returns></returns>
        public override string GetClientBatchOnSuccessCallbackCode()
        {
            return this.GenerateCallbackCode(false);
        }

        /// <summary>
        /// Returns the code for adding resume layout code
        /// </summary>
        public override string GetResumeLayoutsCode()
        {
            // getCallbackCompleted is true only when the success callback ran inside the BatchId
            // block. Otherwise, such as after a failure or when a BatchId was already set, the
            // action is cancelled rather than the content initialized.
            string resumeLayout = "if (userData.getCallbackCompleted() == true) {thisForm.initializeContent();} else {CEBPM.util.ActionEvent.onCancel();}";
            return base.GetResumeLayoutsCode() + Environment.NewLine + resumeLayout + Environment.NewLine;
        }

        /// <summary>
        /// Returns the code for adding resume layout code in redirect
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not a propery.")]
        public override string GetResumeLayoutsCodeForRedirect()
        {
            // The redirect variant never calls initializeContent and only cancels when the
            // callback did not complete.
            string resumeLayout = "if (userData.getCallbackCompleted() == false) {CEBPM.util.ActionEvent.onCancel();}";
            return base.GetResumeLayoutsCode() + Environment.NewLine + resumeLayout + Environment.NewLine;
        }

        private string GenerateCallbackCode(bool processReturnValues)
        {
            DeployerOutput deployerOutput = new DeployerOutput();
            // This opens an if block, so every statement added below sits inside it until the
            // closing brace at the end.
            deployerOutput.ClientSideCode.AddCodeStatement(GetBatchId);
            deployerOutput.ClientSideCode.AddCodeStatement(@"userData.getEvtObj().onSuccess(null, null);");
            // This flag is what the resume layout code checks to choose between initializeContent
            // and onCancel.
            deployerOutput.ClientSideCode.AddCodeStatement("userData.setCallbackCompleted(true);");

            deployerOutput.ClientSideCode.AddNewLine();
            deployerOutput.ClientSideCode.AddCommentStatement("// Destroy the forms which are loaded in document, folder and process tabs", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddCodeStatement("var forms = thisForm.query('basethinclientview');", IndentLevel.IndentFour);
            // query returns an array, which is truthy even when empty, so its length is checked
            // before forms[0] is used.
            deployerOutput.ClientSideCode.AddCodeStatement("if(forms && forms.length > 0) { forms[0].setVariablesForm(false); forms[0].setFolderForm(false); forms[0].setDocumentForm(false);}", IndentLevel.IndentFour);
            deployerOutput.ClientSideCode.AddNewLine();

            if (processReturnValues)
            {
                // The return values are applied only after the activity tab has been populated, by
                // passing them in as the callback.
                deployerOutput.ClientSideCode.AddCodeStatement("var applyValuesCallback = function(){Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);};", IndentLevel.IndentFour);
                deployerOutput.ClientSideCode.AddCodeStatement("scanControlPopulateActivityTab(applyValuesCallback);", IndentLevel.IndentFour);
            }
            else
            {
                deployerOutput.ClientSideCode.AddCodeStatement("scanControlPopulateActivityTab();", IndentLevel.IndentFour);
            }

            // This closes the BatchId block opened by GetBatchId; removing it leaves the generated
            // script unbalanced.
            deployerOutput.ClientSideCode.AddCodeStatement("}");
            return deployerOutput.ClientSideCode.Code;
        }
    }
}
