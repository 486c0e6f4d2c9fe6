using System;
using System.Globalization;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Constants;

namespace DalsaTix.FormsServer.Html.Forms
{
    /// <summary>
    /// Builds the client-side and server-side code for a form's load, visible, hidden, close,
    /// cancel and release events.
    /// </summary>
    public class FormOnLoadDeployer
    {
        #region Constants

        // These represetns how the on load functions to be added to the formjs file will look like.
        private const string OnFormLoadSignature = @"var {0} = function (userData)";
        /// <summary>
        /// {0} is the function name, so "onFormLoad_X" produces "onFormLoad_X();".
        /// </summary>
        private const string OnLoadCall = @"{0}();";

        // it represents how the code will look like to auto login in case of window authentication mode. 
        private const string LogonFormWithWindowsAuthOnLoadCall = @"function LogonFormWithWindowsAuthSucceeded(serviceResult) {{
            var session = serviceResult.d;
            Forms.SessionVariables.setSessionVariable('RESOURCE_ID',session.Session.ResourceId);
            Forms.SessionVariables.setSessionVariable('RESOURCE_NAME', session.Session.DisplayName);
            Forms.SessionVariables.setSessionVariable('SESSION_ID',session.Session.SessionId, session.SecureSession);

			var redirectUrl = session.Session.LogonState && session.Session.LogonState.FormName ? session.Session.LogonState.FormName : '';
			
            // if there is a redirectUrl the server sends, set the redirectUrl variable value to it, if not leave it with the default - GeneralWorkQueue.form
            if (redirectUrl) {{
                var redirectUrlVariable = thisForm.formVariables.getFormVariableByName('{0}');
                if (redirectUrlVariable) {{
                    redirectUrlVariable.value = redirectUrl;
                }}
            }}

            {1}();
        }}

        Forms.Common.Common.LogonUsingWindowsAuthentication(LogonFormWithWindowsAuthSucceeded);";


        #endregion

        #region Fields

        private Form form;

        #endregion

        #region Constructors

        public FormOnLoadDeployer(Form form)
        {
            this.form = form;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Client-side code is generated before server-side code, and both are written into the
        /// same output object.
        /// </summary>
        public FormOnLoadDeployerOutput Deploy(FormTargetDevice formTargetDevice)
        {
            FormOnLoadDeployerOutput deployerOutput = new FormOnLoadDeployerOutput();

            // Generating the client side Code in the upcoming method
            DeployClientSideCode(deployerOutput, formTargetDevice);

            // Generating the server side code in the upcoming method

            DeployServerSideCode(deployerOutput);

            return deployerOutput;
        }

        /// <summary>
        /// Wraps the batch calls in a function named eventName, then appends the code returned by
        /// the batch deployer after that function has been closed.
        /// </summary>
        private void DeployClientSideEventCalls(FormOnLoadDeployerOutput formOutput, FormActionSummaryCollection eventsToCall, string eventName, FormTargetDevice formTargetDevice, EventDeployer eventDeployer)
        {
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, OnFormLoadSignature, eventName));

            // generating the code to call the clientSideFunction handling the event being deployed inside our JS
            var output = Html.Deployer.Events.EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, null, form, form.Actions, formTargetDevice, eventDeployer);


            formOutput.ClientSideCode.EndMethod(eventName);

            formOutput.ClientSideCode.AppendToCode(output.ClientSideCode.Code.ToString());

        }


        /// <summary>
        /// this method deploys the events that have in their action at least one navigation action and one of the following event types, FormOnLoad, FormOnVisible, FormOnHidden, CloseForm, CancelForm, ReleaseForm.
        /// </summary>
        private void DeployClientSideCode(FormOnLoadDeployerOutput formOnLoadDeployerOutput, FormTargetDevice formTargetDevice)
        {
            // this variable represents whther we have FormOnLoad event defined in our form or not.
            bool hasFormOnLoadEvent = false;
            // this variable represents whther we want to call Fire form update form the on load or not.
            bool shouldCallFireFormUpdate = true;
            // for each form el loop on all the form events
            foreach (FormEvent formEvent in form.FormEvents)
            {
                // if the event has at least one action and the event is one of the on load events then let us create a method with name onLoad_{FormName} and deploy the code for this event.
                if (formEvent.Actions != null && formEvent.Actions.Count > 0 && IsOnLoadEvent(formEvent))
                {
                    // Names are trimmed, so a form name with surrounding spaces gives the same
                    // function name as one without.
                    EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(formEvent.EventType, formEvent, form.FormIdentity.Name.Trim(), form.FormIdentity.Id);
                    // Every qualifying event gets the same name, onFormLoad_{FormName}, so a form
                    // with several of these events emits functions with the same name.
                    string onLoadStatementName = string.Format(CultureInfo.InvariantCulture, "onFormLoad_{0}", GeneralConstants.ReplaceCharacters(form.FormIdentity.Name.Trim()));
                    // Getting the composite actions of the main event
                    var compositeActions = new DeployerHelper().GetCompositeActions(formEvent.Actions, form);
                    DeployClientSideEventCalls(formOnLoadDeployerOutput, compositeActions, onLoadStatementName, formTargetDevice, eventDeployer);
                    if (formEvent.EventType == FormEventType.FormOnLoad)
                    {
                        // Once this is set, the fallback after the loop does not run, even if
                        // every action of the event is disabled.
                        hasFormOnLoadEvent = true;
                        // we should not call Fire form updated when we have to execute the on load action and NO enabled action exists to execute once we are done!
                        if (formEvent.Actions.FindAll(item => !item.Disabled).Count == 0)
                        {
                            // The on load function that will execute the after batch action!
                            var batchOnLoadSuccessCode = eventDeployer.GetClientBatchOnSuccessCallbackCode();

                            // The code that handle executing the function that executes the after batch code immediately after the on load event handling is done.
                            var eventHandleCode = string.Format(CultureInfo.InvariantCulture, "thisForm.on('form_updated', function(){{{0}}}, thisForm);", eventDeployer.GetClientBatchOnSuccessCallbackCode());
                            formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement(eventHandleCode, IndentLevel.CodeOnReadyCode);

                            // For document or folder forms the callback is only registered and is
                            // not run straight away.
                            if (!Core.Model.Enumerations.Enums.IsDocumentOrFolderForm(form.FormType))
                            {
                                formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement(batchOnLoadSuccessCode);
                            }
                           

                            // stop the calling of the Fire Form Updated.
                            shouldCallFireFormUpdate = false;
                        }
                    }

                    // if the form is one of the form that we shoud trigger its load functions take care of it, by the end of the loop. 
                    if (form.ShouldTriggerOnLoad)
                    {
                        // register the on load event
                        if (shouldCallFireFormUpdate)
                        {
                            string innerCode = string.Empty;
                            // On a logon form that uses Windows authentication, the load function
                            // runs only after the automatic sign-in succeeds, and form_updated is
                            // not fired here.
                            if (form.FormType == FormType.LogOnForm && ((LogOnForm)form).IsWindowsAuthenticationForm())
                            {
                                innerCode = string.Format(CultureInfo.InvariantCulture, LogonFormWithWindowsAuthOnLoadCall, "RedirectUrl", onLoadStatementName);
                            }
                            else
                            {
                                // Document and folder forms register the listener but do not fire
                                // form_updated themselves.
                                if (Core.Model.Enumerations.Enums.IsDocumentOrFolderForm(form.FormType))
                                {
                                    var codeOutput = new DeployerOutput();
                                    codeOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, @"thisForm.on('form_updated', function(){{ if(typeof setRefreshInterval != ""undefined"")setRefreshInterval(); {0}(this) }}, thisForm);", onLoadStatementName), IndentLevel.CodeOnReadyCode);
                                    innerCode = codeOutput.ClientSideCode.Code.ToString();
                                }
                                else
                                {
                                    var codeOutput = new DeployerOutput();
                                    codeOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, @"thisForm.on('form_updated', function(){{ if(typeof setRefreshInterval != ""undefined"")setRefreshInterval(); {0}(this) }}, thisForm);", onLoadStatementName), IndentLevel.CodeOnReadyCode);

                                    // The event must be fired after the listener has been
                                    // registered, or the handler would miss it.
                                    codeOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('form_updated');", IndentLevel.CodeOnReadyCode);
                                    innerCode = codeOutput.ClientSideCode.Code.ToString();
                                }
                                
                            }
                            
                        
                       
                            formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement(innerCode, IndentLevel.CodeOnReadyCode);
                        }
                    }


                }
            }

            // In the event that we don't have the FormOnLoad event or that event have no actions, register the form load handling and fire the form updated event.
            if (!hasFormOnLoadEvent)
            {
                // Register the Form Load Event so that when your Forms are loaded in mobile that can handle this event, opposed to the Form on ready calls.
                var eventDeployer = EventDeployerFactory.CreateEventDeployer(FormEventType.FormOnLoad, form.FormIdentity.Name.Trim(), form.FormIdentity.Id);

                // The on load function that will execute the after batch action!
                var batchOnLoadSuccessCode = eventDeployer.GetClientBatchOnSuccessCallbackCode();

                // The code that handle executing the function that executes the after batch code immediately after the on load event handling is done.
                var eventHandleCode = string.Format(CultureInfo.InvariantCulture, "thisForm.on('form_updated', function(){{ if(typeof setRefreshInterval != \"undefined\")setRefreshInterval(); {0}}}, thisForm);", batchOnLoadSuccessCode);
                formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement(eventHandleCode, IndentLevel.CodeOnReadyCode);

                // we should register the event handleing for the on load so that the mobile app take action instead of using the form ready call.
                formOnLoadDeployerOutput.ClientSideCode.AddCodeStatement("thisForm.fireEvent('form_updated');", IndentLevel.CodeOnReadyCode);
            }
          

        }



        /// <summary>
        /// Deploying the server side code the invokes the server side events that are defined in the FormJS
        /// This code executes events with the following event types: FormOnLoad, FormOnVisible, FormOnHidden, CloseForm, CancelForm, ReleaseForm..
        /// </summary>
        private void DeployServerSideCode(FormOnLoadDeployerOutput formOnLoadDeployerOutput)
        {
            // Validate the arguemnt
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("formOnLoadDeployerOutput", formOnLoadDeployerOutput);

            // for each form el loop on all the form events
            foreach (FormEvent formEvent in form.FormEvents)
            {
                // if the event has at least one action and the event is one of the on load events then let us create a method with name onLoad_{FormName} and deploy the code for this event.
                if (formEvent.Actions != null && formEvent.Actions.Count > 0 && IsOnLoadEvent(formEvent))
                {
                    string onLoadStatementName = string.Format(System.Globalization.CultureInfo.InvariantCulture, "onFormLoad_{0}", GeneralConstants.ReplaceCharacters(form.FormIdentity.Name.Trim()));
                    // Getting the composite actions of the main event
                    var compositeActions = new DeployerHelper().GetCompositeActions(formEvent.Actions, form);
                
                    Html.Deployer.Events.EventBatchDeployer.GenerateServerSideBatchCalls(formOnLoadDeployerOutput, compositeActions, form.Actions, onLoadStatementName, form);
                }
            }
        }

        // Checks whether the event param is on of the events we should Load.
        private bool IsOnLoadEvent(FormEvent formControlEvent)
        {
            if (formControlEvent.EventType == FormEventType.FormOnLoad ||
                formControlEvent.EventType == FormEventType.FormOnHidden ||
                formControlEvent.EventType == FormEventType.FormOnVisible ||
                formControlEvent.EventType == FormEventType.CloseForm ||
                formControlEvent.EventType == FormEventType.ReleaseForm ||
                formControlEvent.EventType == FormEventType.CancelForm)
            {
                return true;
            }
            return false;
        }

        #endregion

    }
}
