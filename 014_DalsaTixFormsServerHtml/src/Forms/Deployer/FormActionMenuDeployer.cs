/*
 * Generates the JavaScript for one action menu on a form, plus the server-side batch calls for the
 * actions its items trigger. The constructor stores the form, the menu, the target device and the
 * form's action collection, and Deploy reads them all. Deploy first writes the client code. It
 * fills a template with the menu name, a variable name, a hide-on-tap flag, a computed height and
 * an items array, then declares one tap handler function per item that has actions. It then adds
 * server-side calls for the same items to the same output object.
 */
namespace DalsaTix.FormsServer.Html.Forms.Deployer
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CodeGenerators;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.ActionMenus;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer;
    using DalsaTix.FormsServer.Html.Deployer.Events;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;

    /// <summary>
    /// Deploys a form action menu
    /// </summary>
    public class FormActionMenuDeployer
    {
        #region Fields

        /// <summary>
        /// Format string for reading a value at runtime; {0} is the data key and {1} is the name of
        /// a Forms.Constants.TYPE member.
        /// </summary>
        private const string GetControlValue = "thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";
        /// <summary>
        /// Handler name referenced from each item's literal in the items array, for example
        /// "onButtonTap_12" for item id 12.
        /// </summary>
        private const string EventHandlerMethodName = "onButtonTap_{0}";

        private Form form;
        private ActionMenu actionMenu;
        private FormTargetDevice formTargetDevice;
        private readonly string ActionMenuJS = "\t\t\t var @ControlVarName@data = [ @Items@ " + Environment.NewLine
            + "\t\t\t ];" + Environment.NewLine
            + Environment.NewLine
            + "\t\t\t var @ControlVarName@ = this.controlManager.createActionMenu('@Name@', @ControlVarName@data, @HideOnTap@, @Height@);" + Environment.NewLine;

        /// <summary>
        /// Opening of each handler function; {0} is the event handler name and {1} is the parameter
        /// list taken from the event deployer.
        /// </summary>
        private readonly string EventVariableDeclaration = "var {0} = function ({1})";
        private readonly string HideOnTap = "@HideOnTap@";
        private readonly string HeightPlaceHolder = "@Height@";
        /// <summary>
        /// Appended directly after the parameter text, so it forms a hide call on that parameter's
        /// parent.
        /// </summary>
        private readonly string HideOnActionComplete = ".getParent().hide();";
        /// <summary>
        /// Opens the confirm call, its callback function and the "yes" branch. The line "}});"
        /// written at the end of DeployClientSideEventCalls closes all three.
        /// </summary>
        private readonly string ConfirmBoxDeclaration = "Forms.MessageHelper.Confirm(Forms.Constants.PRODUCT_NAME, @ConfirmMessage@,function(confirm_result){" + Environment.NewLine
            + "if(confirm_result=='yes'){" + Environment.NewLine;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FormActionMenuDeployer class.
        /// </summary>
        /// <param name="events">Events.</param>
        /// <param name="form">The form.</param>
        /// <param name = "actionMenu" > Action Menu</param>
        public FormActionMenuDeployer(FormActionCollection events, Form form, ActionMenu actionMenu, FormTargetDevice formTargetDevice)
        {
            this.form = form;
            this.ControlEvents = events;
            this.formTargetDevice = formTargetDevice;
            this.actionMenu = actionMenu;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets ControlEvents.
        /// </summary>
        protected FormActionCollection ControlEvents { get; set; }

        /// <summary>
        /// Gets the ControlVariableName.
        /// </summary>
        protected string ControlVariableName
        {
            // Builds "{trimmed name}_{id}", so a menu named " Menu " with id 7 gives "Menu_7". It
            // returns an empty string when the menu or its identity is null.
            get
            {
                if (this.actionMenu != null && actionMenu.ActionMenuIdentity != null)
                {
                    return string.Format(
                                      CultureInfo.InvariantCulture,
                                      "{0}_{1}",
                                      actionMenu.ActionMenuIdentity.Name.Trim(),
                                      actionMenu.ActionMenuIdentity.Id);
                }

                return string.Empty;
            }
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Deploys a form action menu.
        /// </summary>
        /// <returns>A FormActionMenuDeployerOutput 
        /// that holds the form action menu deployer output.</returns>
        public Events.FormActionMenuDeployerOutput Deploy()
        {
            // The client code is written before the server-side calls, and both go into this one
            // output object.
            var ouput = new Events.FormActionMenuDeployerOutput();

            // client-side action menu code
            this.DeployClientSideCode(ouput, this.formTargetDevice);

            // server-side code
            this.DeployServerSideEvents(ouput);

            return ouput;
        }

        /// <summary>
        /// Deploys the Server-side code for a Action Menu control.
        /// </summary>
        /// <param name="formOutput">The form deployment output.</param>
        protected virtual void DeployServerSideEvents(Events.FormActionMenuDeployerOutput formOutput)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // Items are deployed in list order. Only items with at least one action lead to
            // server-side calls.
            foreach (var item in this.actionMenu.ActionMenuItems)
            {
                var tempControl = new ButtonControl();
                tempControl.Id = item.ActionMenuItemIdentity.Id;
                tempControl.Name = item.ActionMenuItemIdentity.Name;
                tempControl.FormControlEvents = new FormEventCollection();
                tempControl.FormControlEvents.Add(new FormEvent() { 
                    Actions = item.Actions,
                    EventType = FormEventType.AfterTap
                });
                if (item.Actions != null && item.Actions.Count > 0)
                {
                    var id = item.ActionMenuItemIdentity.Id;
                    var name = item.ActionMenuItemIdentity.Name;
                    // Each menu item is treated as a touch-aware Button control raising AfterTap.
                    // The handler name then comes from the same kind of deployer that buttons use.
                    // If the factory returns null, the item is skipped.
                    var eventDeployer = EventDeployerFactory.CreateEventDeployer(
                        FormEventType.AfterTap,
                        name,
                        id,
                        FormControlType.Button,
                        this.form.TouchEnabled);

                    if (eventDeployer != null)
                    {
                        var eventName = eventDeployer.GetEventHandlerMethodName(id);

                        this.DeployServerSideEventCalls(
                            formOutput,
                            item.Actions,
                            eventName);
                    }
                    
                }
            }
        }

        /// <summary>
        /// Deploys the list of actions to be performed on server-side.
        /// </summary>
        /// <param name="formOutput">The form deployment output.</param>
        /// <param name="eventsToCall">The list of events to call.</param>
        /// <param name="eventName">The DOM event name.</param>
        protected void DeployServerSideEventCalls(
            DeployerOutput formOutput,
            DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection eventsToCall,
            string eventName)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);
            // The batch deployer receives the result of GetCompositeActions for this form, not the
            // item's raw action list.
            eventsToCall = new DeployerHelper().GetCompositeActions(eventsToCall, this.form);
            EventBatchDeployer.GenerateServerSideBatchCalls(formOutput, eventsToCall, this.ControlEvents, eventName, this.form);
        }

        /// <summary>
        /// Deploys client side code.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name = "targetDevice" > Target device that is targeted for deployment</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok for now")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        protected virtual void DeployClientSideCode(Events.FormActionMenuDeployerOutput formOutput, FormTargetDevice targetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            // The template is loaded first, because every later ReplaceTemplatePlaceholder call
            // works on this loaded text.
            formOutput.ClientSideCode.LoadFromTemplate(this.ActionMenuJS);

            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", this.actionMenu.ActionMenuIdentity.Name);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);
            // bool.ToString yields "True" or "False", which is lowercased here into the JavaScript
            // literals true and false.
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HideOnTap, this.actionMenu.HideOnTap.ToString(CultureInfo.InvariantCulture).ToLowerInvariant());

            // Each row counts as its height plus 5, and 16 is added once. For example,
            // MenuItemHeight 40 with 3 items gives (45 × 3) + 16 = 151.
            double height = ((this.actionMenu.MenuItemHeight + 5) * this.actionMenu.ActionMenuItems.Count) + 16;
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder(this.HeightPlaceHolder, height.ToString(CultureInfo.InvariantCulture));

            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();

            if (this.actionMenu.ActionMenuItems.Count > 0)
            {
                foreach (var item in this.actionMenu.ActionMenuItems)
                {
                    // Each label is emitted as a runtime locale lookup on the string mapping
                    // stored for this item's id under the "text" key, not as literal text.
                    string str = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", DalsaTix.FormsServer.Html.Constants.GeneralConstants.GetStringMapping(form.StringMappingsCollection, item.ActionMenuItemIdentity.Id, "text"));
                    strBuilder.AppendLine();
                    strBuilder.Append("\t\t\t\t ");
                    strBuilder.Append("{");
                    strBuilder.Append("text: ");
                    strBuilder.Append(str + ", ");
                    strBuilder.Append("height: " + actionMenu.MenuItemHeight + ",");
                    // The item's style enum name, lowercased, becomes the ui value.
                    strBuilder.Append("ui: '" + item.Style.ToString().ToLowerInvariant() + "'");

                    if (item.Actions != null && item.Actions.Count > 0)
                    {
                        // This handler name is formatted locally from EventHandlerMethodName. The
                        // function declared in DeployClientSideEventCalls must carry this same
                        // name, or the reference fails in the browser.
                        var handler = string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, item.ActionMenuItemIdentity.Id);
                        strBuilder.Append(", handler: " + handler);
                    }

                    strBuilder.Append("},");
                }

                // Each item literal ends with "},". This removes only the final comma so the array
                // stays valid. With no items the builder is empty, so nothing is removed and
                // @Items@ becomes an empty string.
                strBuilder.Remove(strBuilder.Length - 1, 1);
            }

            formOutput.ClientSideCode.AddCommentStatement("// set ActionMenus Items", IndentLevel.Level3);
            formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Items@", strBuilder.ToString());

            // Handler functions are written after the menu creation code and before AppendToItem
            // stores the result under the menu's name.
            this.DeployClientSideEventCode(formOutput, targetDevice);

            formOutput.ClientSideCode.AppendToItem(this.actionMenu.ActionMenuIdentity.Name);
        }

        /// <summary>
        /// Deploys the event onTap for a action menu control.
        /// </summary>
        /// <param name="formOutput">The form output.</param>
        /// <param name = "targetDevice" > Target device that is targeted for deployment</param>
        protected virtual void DeployClientSideEventCode(Events.FormActionMenuDeployerOutput formOutput, FormTargetDevice targetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // For each item, a temporary ButtonControl carries the item's id, name, confirmation
            // settings and an AfterTap event holding its actions. This lets the button event
            // deployment code handle menu items.
            foreach (var item in this.actionMenu.ActionMenuItems)
            {
                var tempControl = new ButtonControl();
                tempControl.Id = item.ActionMenuItemIdentity.Id;
                tempControl.Name = item.ActionMenuItemIdentity.Name;
                tempControl.FormControlEvents = new FormEventCollection();
                tempControl.FormControlEvents.Add(new FormEvent()
                {
                    Actions = item.Actions,
                    EventType = FormEventType.AfterTap
                });
                tempControl.Confirmation = item.Confirmation;
                if (item.Actions != null && item.Actions.Count > 0)
                {
                    var id = item.ActionMenuItemIdentity.Id;
                    var name = item.ActionMenuItemIdentity.Name;
                    // This factory overload also takes the event itself, unlike the server-side
                    // call. The deployer then supplies the handler parameters and setup code
                    // passed on below.
                    var eventDeployer = EventDeployerFactory.CreateEventDeployer(
                        FormEventType.AfterTap,
                        tempControl.FormControlEvents[0],
                        name,
                        id,
                        FormControlType.Button,
                        this.form.TouchEnabled);

                    if (eventDeployer != null)
                    {
                        var eventName = eventDeployer.GetEventHandlerMethodName(id);

                        this.DeployClientSideEventCalls(
                            formOutput,
                            item.Actions,
                            eventName,
                            targetDevice,
                            eventDeployer.GetEventParameters(),
                            eventDeployer.GetEventData(),
                            eventDeployer,
                            tempControl);
                    }
                }
            }
        }

        /// <summary>
        /// Deploys the list of actions to be performed on client-side.
        /// </summary>
        /// <param name="formOutput">The form deployment output.</param>
        /// <param name="eventsToCall">The list of events to call.</param>
        /// <param name="eventName">The DOM event name.</param>
        /// <param name = "targetDevice" > Target device that is targeted for deployment</param>
        /// <param name = "eventParameters" > The event parameters.</param>
        /// <param name = "setupCode" > Setup code required before making discovery call.</param>
        /// <param name = "eventDeployer" > The eventDeployer used to deploy the events.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is okay")]
        protected virtual void DeployClientSideEventCalls(
            DeployerOutput formOutput,
            DalsaTix.Core.Model.Forms.Events.FormActionSummaryCollection eventsToCall,
            string eventName,
            FormTargetDevice targetDevice,
            string eventParameters,
            string setupCode,
            EventDeployer eventDeployer,
            FormControl formControl)
        {
            ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
            ArgumentValidator.ValidateForNotNull("eventsToCall", eventsToCall);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("eventName", eventName);

            // The handler function opens here and is closed by EndMethod at the end of this
            // method. Everything written in between ends up inside the function body.
            formOutput.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, this.EventVariableDeclaration, eventName, eventParameters));
            formOutput.ClientSideCode.AppendToCode(eventParameters + HideOnActionComplete);

            // check to see if methods needs to show confirm message 
            var tempControl = (ButtonControl)formControl;
            // This condition must match the one further down exactly. Otherwise the confirm
            // wrapper would be opened without being closed, or closed without being opened.
            if (tempControl.Confirmation.Show && !string.IsNullOrEmpty(tempControl.Confirmation.Message))
            {
                var controlType = GeneralConstants.DetermineControlType(tempControl.Confirmation.Message, form, false);
                string confirmationMsg = string.Empty;
                // An "INLINE" message is read from the string mapping stored for this control's id
                // under "confirmationmessage". For any other type, the message text is used as a
                // data key and read at runtime with that type.
                if (controlType == "INLINE")
                {
                    confirmationMsg = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", DalsaTix.FormsServer.Html.Constants.GeneralConstants.GetStringMapping(form.StringMappingsCollection, tempControl.Id, "confirmationmessage"));
                }
                else
                {
                    confirmationMsg = string.Format(CultureInfo.InvariantCulture, GetControlValue, tempControl.Confirmation.Message, controlType);
                }

                formOutput.ClientSideCode.AddCodeStatement(this.ConfirmBoxDeclaration, IndentLevel.Level4);
                formOutput.ClientSideCode.ReplaceCodePlaceholder("@ConfirmMessage@", confirmationMsg);
            }

            // Starts as an empty output, so the append after EndMethod adds nothing when no batch
            // calls are generated.
            DeployerOutput eventsServiceCallOutput = new DeployerOutput();
            if (eventsToCall != null)
            {
                if (eventsToCall.Count > 0)
                {
                    eventsToCall = new DeployerHelper().GetCompositeActions(eventsToCall, this.form);
                    // The batch call code is returned separately so it can be placed after the
                    // handler function rather than inside it.
                    eventsServiceCallOutput = EventBatchDeployer.GenerateClientSideBatchCalls(formOutput, eventsToCall, eventName, formControl, this.form, ControlEvents, targetDevice, setupCode, eventDeployer);
                }
                else if (eventDeployer != null && eventDeployer.AlwaysDeployOnSuccessCallback())
                {
                    formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetClientBatchOnSuccessCallbackCode(), IndentLevel.Level4);
                }
            }
            
            // finishing confirm message braces "})"
            if (tempControl.Confirmation.Show && !string.IsNullOrEmpty(tempControl.Confirmation.Message))
            {
                // Closes the "yes" branch, the confirm callback and the Confirm call that
                // ConfirmBoxDeclaration opened.
                formOutput.ClientSideCode.AddCodeStatement("}}); // closing confirm Message", IndentLevel.Level4);
            }
            
            formOutput.ClientSideCode.EndMethod(eventName);
            // The batch code is appended after the function has ended, so it sits at the same
            // level as the handler and not inside it.
            formOutput.ClientSideCode.AppendToCode(eventsServiceCallOutput.ClientSideCode.Code.ToString());
        }
        #endregion
    }
}
