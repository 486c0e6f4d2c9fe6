/*
 * Maps a form action type to the deployer object that handles it. It passes the action and its
 * control, and, depending on the type, the form, session variables, target device or parent event
 * deployer. For MFPScanSettings it does not deploy the incoming action directly. It builds a new
 * RedirectAction with the same name, fills in redirect and return-data settings from the form's
 * scan variables through BuildRedirectScanSettingsAction, and deploys that as a redirect. Action
 * types with no case give null, so callers must handle a missing deployer.
 */
namespace DalsaTix.FormsServer.Html.Events
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Controls;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
    
    /// <summary>
    /// Static Factory class for creating FormEventDeployer objects
    /// </summary>
    public static class FormEventDeployerFactory
    {
        /// <summary>
        /// The deployer is chosen from formEventType alone; formEvent's own type matters only in
        /// the MFPScanSettings case. Each case passes just the arguments that its deployer's
        /// constructor takes. sessionVariables defaults to null and is forwarded as is.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Method is as required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Method is as required")]
        public static FormEventDeployer CreateFormEventDeployer(
            FormActionType formEventType,
            FormAction formEvent,
            FormControl formControl,
            Form form,
            FormTargetDevice formTargetDevice,
            Deployer.Events.EventDeployment.EventDeployer eventDeployer,
            SessionVariableCollection sessionVariables = null)
        {
            // Stays null when no case matches, which is then the method's result.
            FormEventDeployer eventDeployerToReturn = null;

            switch (formEventType)
            {
                case FormActionType.DotNet:
                    eventDeployerToReturn = new DotNetEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                // Web service and RESTful service actions share one deployer.
                case FormActionType.WebService:
                case FormActionType.RESTfulService:
                    eventDeployerToReturn = new WebServiceEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.DBQuery:
                    eventDeployerToReturn = new DBQueryEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                // The final flag is false here and true only for the redirect built for scan
                // settings below.
                case FormActionType.Redirect:
                    {
                        eventDeployerToReturn = new RedirectEventDeployer(
                            formEvent,
                            formControl,
                            form,
                            eventDeployer,
                            false);
                        break;
                    }

                // This deployer receives only the action and its control, not the form.
                case FormActionType.SamePage:
                    eventDeployerToReturn = new SamePageEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.DisplayLogic:
                    eventDeployerToReturn = new DisplayRuleEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.BusinessRule:
                    eventDeployerToReturn = new BusinessRuleEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.CalculationRule:
                    eventDeployerToReturn = new CalculationRuleEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.Clear:
                    eventDeployerToReturn = new ClearEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.ClearSelection:
                    eventDeployerToReturn = new ClearSelectionEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.Close:
                    eventDeployerToReturn = new CloseEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.BeginCondition:
                    eventDeployerToReturn = new BeginConditionEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.ElseCondition:
                    eventDeployerToReturn = new ElseConditionActionDeployer(formEvent, formControl);
                    break;
                case FormActionType.EndCondition:
                    eventDeployerToReturn = new EndConditionEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.SetFocus:
                    eventDeployerToReturn = new SetFocusEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.FileUpload:
                    eventDeployerToReturn = new FileUploadEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.AddTableRow:
                    eventDeployerToReturn = new AddTableRowEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.UpdateTableRow:
                    eventDeployerToReturn = new UpdateTableRowEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.ResetFormVariables:
                    eventDeployerToReturn = new ResetFormVariableEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.GetEntityAttributes:
                    eventDeployerToReturn = new GetAttributesEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.SetEntityAttributes:
                    eventDeployerToReturn = new SetAttributesEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.CreateEntityInstance:
                    eventDeployerToReturn = new CreateEntityInstanceEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.FindEntity:
                    eventDeployerToReturn = new FindEntityEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                case FormActionType.SetLanguageFromJob:
                    eventDeployerToReturn = new SetLanguageFromJobEventDeployer(formEvent, formControl, form, sessionVariables);
                    break;
                // CrossSearch actions are deployed by FuzzySearchActionDeployer.
                case FormActionType.CrossSearch:
                    eventDeployerToReturn = new FuzzySearchActionDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.AlternativeExtractionSearch:
                    eventDeployerToReturn = new AlternativeExtractionSearchActionDeployer(
                        formEvent,
                        formControl,
                        form);
                    break;
                case FormActionType.JavaScript:
                    eventDeployerToReturn = new JavaScriptEventDeployer(
                        formEvent,
                        formControl,
                        form);
                    break;
                // Kapow actions go to ZenderexEventDeployer, which also receives the session
                // variables.
                case FormActionType.Kapow:
                    eventDeployerToReturn = new ZenderexEventDeployer(
                        formEvent,
                        formControl,
                        form,
                        sessionVariables);
                    break;
                case FormActionType.ChangeStackOrder:
                    eventDeployerToReturn = new ChangeStackOrderEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.ShowActionMenuAction:
                    eventDeployerToReturn = new ShowActionMenuEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.HideActionMenuAction:
                    eventDeployerToReturn = new HideActionMenuEventDeployer(formEvent, formControl, form);
                    break;
                // Only this case and MessageBox forward formTargetDevice.
                case FormActionType.ShowNavigationAction:
                    eventDeployerToReturn = new ShowNavigationActionDeployer(formEvent, formControl, form, formTargetDevice);
                    break;
                case FormActionType.DeleteTableRow:
                    eventDeployerToReturn = new DeleteTableRowEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.RefreshPageRendition:
                    eventDeployerToReturn = new RefreshPageRenditionActionDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.SetDevice:
                    eventDeployerToReturn = new SetDeviceEventDeployer(formEvent, formControl, form);
                    break;
                case FormActionType.MFPScan:
                    eventDeployerToReturn = new MFPScanActionDeployer(formEvent, formControl, form);
                    break;
                // Scan settings are turned into a redirect to a popup form instead of having their
                // own deployer.
                case FormActionType.MFPScanSettings:
                    #pragma warning disable 6534,6606
                    // formEvent must be an MFPScanSettingsAction here; otherwise the as-cast gives
                    // null, and reading its Identity then throws a NullReferenceException.
                    MFPScanSettingsAction scanSettingAction = formEvent as MFPScanSettingsAction;
                    // The new action keeps the scan action's name but is typed as Redirect, so the
                    // redirect deployer handles it like any other redirect.
                    RedirectAction scanAction = new RedirectAction
                                                    {
                                                        Identity =
                                                            new FormActionIdentity
                                                                {
                                                                    Name = scanSettingAction.Identity.Name,
                                                                    ActionType = FormActionType.Redirect
                                                                }
                                                    };
                    // "ScanProfile" becomes the literal ScanProfileId value in the popup page's
                    // query string.
                    BuildRedirectScanSettingsAction(scanAction, form, "ScanProfile");
                    // The built action is deployed, not formEvent, with the flag set to true.
                    eventDeployerToReturn = new RedirectEventDeployer(scanAction, formControl, form, eventDeployer, true);
                    #pragma warning restore 6534,6606
                    break;

                case FormActionType.MFPPrint:
                    eventDeployerToReturn = new MFPPrintActionDeployer(formEvent, formControl);
                    break;
                case FormActionType.WebCapture:
                    eventDeployerToReturn = new WebCaptureEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.RefreshCaptureFormAction:
                    eventDeployerToReturn = new RefreshCaptureFormEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.UpdateControlAction:
                    eventDeployerToReturn = new UpdateControlActionDeployer(formEvent, formControl);
                    break;
                case FormActionType.MessageBox:
                    // MessageBox is the only case that gets both the target device and the parent
                    // event deployer.
                    eventDeployerToReturn = new MessageBoxEventDeployer(formEvent, formControl, form, formTargetDevice, eventDeployer);
                    break;
                case FormActionType.CompositeAction:
                    eventDeployerToReturn = new CompositeActionDeployer(formEvent, formControl);
                    break;
                case FormActionType.DataObjectAction:
                    eventDeployerToReturn = new DataObjectEventDeployer(formEvent, formControl);
                    break;
                case FormActionType.ApplyValidation:
                    eventDeployerToReturn = new ApplyValidationEventDeployer(formEvent, formControl, form);
                    break;
            }

            return eventDeployerToReturn;
        }

        /// <summary>
        /// Fills redirectAction in place. If form.FormVariables is null, nothing is set, and the
        /// action is deployed without a Redirect or ProcessReturnData.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private static void BuildRedirectScanSettingsAction(RedirectAction redirectAction, Form form, string profileVariable)
        {
            /* Argument validation */
            ArgumentValidator.ValidateForNotNull("form", form);

            /* Necessary parameters must be set on the latest form defininition where the redirect is being built */
            if (form != null && form.FormVariables != null)
            {
                /* Create Redirect ProcessReturnData mappings and add it to RedirectAction*/
                ProcessReturnData returnData = new ProcessReturnData();
                // The returned values are tied to the "btnOk" control.
                returnData.RedirectReturns = new RedirectReturns();
                returnData.RedirectReturns.Control = "btnOk";
                returnData.RedirectReturns.ReturnData = new ReturnDataCollection();

                // Each ReturnData links a popup drop-down (the child) to a form variable (the
                // parent). All four are added even when their variable is missing, with the parent
                // fields then left unset.
                ReturnData rdResolution = new ReturnData();
                FormVariable resolutionVariable = form.FormVariables.Find(x => x.Identity.Name == "Resolution");
                // Unlike the other three, Resolution also gets its child control and type only
                // when the variable exists.
                if (resolutionVariable != null && resolutionVariable.Identity != null)
                {
                    rdResolution.ChildControl = "drpPopupResolution";
                    rdResolution.ChildType = "TouchDropDownList";
                    // ParentControl and ParentType both receive the variable's name, which equals
                    // the name searched for.
                    rdResolution.ParentControl = form.FormVariables.Find(x => x.Identity.Name == "Resolution").Identity.Name;
                    rdResolution.ParentType = form.FormVariables.Find(x => x.Identity.Name == "Resolution").Identity.Name;
                }

                ReturnData rdColorMode = new ReturnData();
                rdColorMode.ChildControl = "drpPopupColorMode";
                rdColorMode.ChildType = "TouchDropDownList";
                FormVariable colorMode = form.FormVariables.Find(x => x.Identity.Name == "ColorMode");
                if (colorMode != null && colorMode.Identity != null)
                {
                    rdColorMode.ParentControl = form.FormVariables.Find(x => x.Identity.Name == "ColorMode").Identity.Name;
                    rdColorMode.ParentType = form.FormVariables.Find(x => x.Identity.Name == "ColorMode").Identity.Name;
                }

                ReturnData rdSideMode = new ReturnData();
                rdSideMode.ChildControl = "drpPopupSideMode";
                rdSideMode.ChildType = "TouchDropDownList";
                FormVariable sideMode = form.FormVariables.Find(x => x.Identity.Name == "SideMode");
                if (sideMode != null && sideMode.Identity != null)
                {
                    rdSideMode.ParentControl = form.FormVariables.Find(x => x.Identity.Name == "SideMode").Identity.Name;
                    rdSideMode.ParentType = form.FormVariables.Find(x => x.Identity.Name == "SideMode").Identity.Name;
                }

                ReturnData rdSizeMode = new ReturnData();
                rdSizeMode.ChildControl = "drpPopupSizeMode";
                rdSizeMode.ChildType = "TouchDropDownList";
                // The PaperSize variable feeds the size-mode drop-down.
                FormVariable sizeMode = form.FormVariables.Find(x => x.Identity.Name == "PaperSize");
                if (sizeMode != null && sizeMode.Identity != null)
                {
                    rdSizeMode.ParentControl = form.FormVariables.Find(x => x.Identity.Name == "PaperSize").Identity.Name;
                    rdSizeMode.ParentType = form.FormVariables.Find(x => x.Identity.Name == "PaperSize").Identity.Name;
                }

                returnData.RedirectReturns.ReturnData.Add(rdResolution);
                returnData.RedirectReturns.ReturnData.Add(rdColorMode);
                returnData.RedirectReturns.ReturnData.Add(rdSideMode);
                returnData.RedirectReturns.ReturnData.Add(rdSizeMode);

                /* Create Redirect , and add it to RedirectAction*/
                Redirect redirect = new Redirect();

                /* Set All Properties of Redirect */
                redirect.IgnoreRedirectConfirmation = false;
                // The target popup form is given by a fixed identity and name.
                redirect.InternalRedirectFormIdentity = new FormIdentity();
                redirect.InternalRedirectFormIdentity.Id = "F8077F8309A844D99FB9B72028CEF356";
                redirect.InternalRedirectFormIdentity.Name = "ScanSettingsPopupForm";
                redirect.IsModalWindow = false;
                // With all four variables present, this gives
                // ScanSettingsPopupForm?ScanProfileId=ScanProfile&PopupResolution=Resolution&PopupColor=ColorMode&PopupSide=SideMode&PopupSize=PaperSize.
                // A missing variable leaves its value empty, because string.Format writes null as
                // empty.
                redirect.Page = string.Format(
                    CultureInfo.InvariantCulture,
                    "{0}?{1}={2}&{3}={4}&{5}={6}&{7}={8}&{9}={10}", 
                    "ScanSettingsPopupForm",
                    "ScanProfileId",
                    profileVariable,
                    "PopupResolution",
                    rdResolution.ParentControl,
                    "PopupColor",
                    rdColorMode.ParentControl,
                    "PopupSide",
                    rdSideMode.ParentControl,
                    "PopupSize",
                    rdSizeMode.ParentControl);
                // Popup width and height are both set to 100.
                redirect.PopupHeight = 100;
                redirect.PopupWidth = 100;
                // The redirect form type is PreviousForm.
                redirect.RedirectFormType = RedirectEventType.PreviousForm;
                // Parsed case-insensitively; this throws an ArgumentException if
                // RedirectEventTarget has no member named PopupWindow. Target holds the same text.
                redirect.RedirectTarget = (RedirectEventTarget)Enum.Parse(typeof(RedirectEventTarget), "PopupWindow", true);
                redirect.Target = "PopupWindow";

                // Both values are attached only here, so a partly built redirect is never left on
                // the action.
                redirectAction.Redirect = redirect;
                redirectAction.ProcessReturnData = returnData;
            }
        }
    }
}
