/*
 * Generates the client-side JavaScript for a redirect form action. Deploy builds a named
 * redirectEvent_ function from Template and hands it to the form output through AddRedirectEvents.
 * That function's body sets redirect-confirmation flags and then opens a popup, opens a browser
 * tab, loads a form into a navigation view, navigates in the same window or goes back.
 * DeployClientSideScript writes the calls to that function into the event handler: one guarded
 * call per non-default language and then a default call, each passing userData and a callback
 * named from RedirectEventPrefix. BuildPage and ProcessParamStr assemble the target URL as pieces
 * of a single-quoted JavaScript literal, so control values are spliced in with ' + ... + ' and
 * read when the script runs. Popups take the callback from userData.RedirectCallback and call it
 * once when they are destroyed, and same-window redirects end the handler with return.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Forms;

#endregion

namespace DalsaTix.FormsServer.Html.Events
{
    #region RedirectEventDeployer Class

    /// <summary>
    /// Deployer for a RedirectAction form event. Deploy and DeployClientSideScript both cast
    /// FormEvent to RedirectAction, so any other action type throws InvalidCastException when the
    /// code reaches that cast.
    /// </summary>
    public class RedirectEventDeployer : FormEventDeployer
    {
        #region Constant Fields

        /// <summary>
        /// Call to the generated redirect function, where {0} is the function suffix and {1} the
        /// RedirectEventPrefix. Take event Go on control btnSave, with ReplaceCharacters leaving
        /// both names unchanged. The default call is then redirectEvent_Go(userData,
        /// thisForm.btnSave_redirectEvent_Go_Callback). A language call passes Go_fr_ as {0},
        /// giving redirectEvent_Go_fr_(userData, thisForm.btnSave_redirectEvent_Go_fr__Callback).
        /// </summary>
        private static readonly string CallFunctionValue = "\t\tredirectEvent_{0}(userData, thisForm.{1}_redirectEvent_{0}_Callback);" + Environment.NewLine;

        /// <summary>
        /// Appended after the popup script, so form layouts resume right after the popup is shown
        /// and before the block closes.
        /// </summary>
        private static readonly string ResumeFormLayoutsCallJS = Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;

        /// <summary>
        /// StartBlockJS and EndBlockJS enclose the whole popup script in one JavaScript block
        /// inside the generated try body.
        /// </summary>
        private static readonly string StartBlockJS = "{ " + Environment.NewLine;

        private static readonly string EndBlockJS = Environment.NewLine + "}";

        private static readonly string RedirectModalPopupConfigJS = Environment.NewLine +
                                                                           "var embeddedWebpage = thisForm.controlManager.createEmbeddedWebpageControl(); " + Environment.NewLine +
                                                                           Environment.NewLine +
                                                                           "// Set control height and width " + Environment.NewLine +
                                                                           "embeddedWebpage.setHeight('100%'); " + Environment.NewLine +
                                                                           "embeddedWebpage.setWidth('100%'); " + Environment.NewLine +
                                                                           Environment.NewLine +
                                                                           "// Set control margins " + Environment.NewLine +
                                                                           "embeddedWebpage.setMargin(0, 0, 0, 0); " + Environment.NewLine +
                                                                           Environment.NewLine +
                                                                           "// Set EmbeddedPage src " + Environment.NewLine +
                                                                           "embeddedWebpage.setControlData('@PopupURL@'); " + Environment.NewLine +
                                                                           Environment.NewLine +
                                                                           "// Set EmbeddedPage border " + Environment.NewLine +
                                                                           "embeddedWebpage.setBorder(0); ";

        private static readonly string RedirectModalPopupJS = Environment.NewLine +
                                                                     "var win = new Ext.Window({ " + Environment.NewLine +
                                                                     "   id: '@PopupWindowId@', " + Environment.NewLine +
                                                                     "	width: @PopupWidth@, " + Environment.NewLine +
                                                                     "   height: @PopupHeight@, " + Environment.NewLine +
                                                                     "   modal: @PopupModal@, " + Environment.NewLine +
                                                                     "   parentForm: thisForm, " + Environment.NewLine +
                                                                     "   layout: 'fit', " + Environment.NewLine +
                                                                     "   closable: true, " + Environment.NewLine +
                                                                     "   userData: userData, " + Environment.NewLine +
                                                                     "	autoScroll:false, " + Environment.NewLine +
                                                                     "   items: embeddedWebpage, " + Environment.NewLine +
                                                                     "   listeners: { " + Environment.NewLine +
                                                                     "       destroy: function() { " + Environment.NewLine +
                                                                     "   if(userData)" + Environment.NewLine +
                                                                     "   { " + Environment.NewLine +
                                                                     "       var callback = userData.RedirectCallback;" + Environment.NewLine +
                                                                     "       if(callback)" + Environment.NewLine +
                                                                     "       { " + Environment.NewLine +
                                                                     "           userData.RedirectCallback = null; " + Environment.NewLine +
                                                                     "           callback(userData); " + Environment.NewLine +
                                                                     "       } " + Environment.NewLine +
                                                                     "    } " + Environment.NewLine +
                                                                     "    } " + Environment.NewLine +
                                                                     "   } " + Environment.NewLine +
                                                                     "}); " + Environment.NewLine +
                                                                     Environment.NewLine +
                                                                     "win.show(); " + Environment.NewLine;

        /// <summary>
        /// Modeless desktop popup. The window id is fixed when the script is generated, so on later
        /// runs of the same handler the jQuery lookup finds the window already in the page and only
        /// shows it. The window from the modal template is built only when no element with that id
        /// exists.
        /// </summary>
        private static readonly string RedirectModelessPopupJS = Environment.NewLine +
                                                                        "var win = $('#@PopupWindowId@').get(0);" + Environment.NewLine +
                                                                        "if(win != undefined)" + Environment.NewLine +
                                                                        "{" + Environment.NewLine +
                                                                        "$('#@PopupWindowId@').show();" + Environment.NewLine +
                                                                        "}" + Environment.NewLine +
                                                                        "else" + Environment.NewLine +
                                                                        "{" + Environment.NewLine +
                                                                        RedirectModalPopupJS +
                                                                        Environment.NewLine +
                                                                        "}";

        /// <summary>
        /// Touch-enabled variant: a centered Ext.Panel added to Ext.Viewport. hideOnMaskTap is off,
        /// so tapping the mask does not close it. A top-right PanelAction plugin runs destroy,
        /// which fires the same callback listener as the desktop window.
        /// </summary>
        private static readonly string RedirectMobileModalPopupJS = Environment.NewLine +
                                                                           "var win = new Ext.Panel({ " + Environment.NewLine +
                                                                           "   id: '@PopupWindowId@', " + Environment.NewLine +
                                                                           "	width: @PopupWidth@, " + Environment.NewLine +
                                                                           "   height: @PopupHeight@, " + Environment.NewLine +
                                                                           "   centered: true, " + Environment.NewLine +
                                                                           "   modal: @PopupModal@, " + Environment.NewLine +
                                                                           "   parentForm: thisForm, " + Environment.NewLine +
                                                                           "   layout: 'fit', " + Environment.NewLine +
                                                                           "   hideOnMaskTap: false, " + Environment.NewLine +
                                                                           "	autoScroll:false, " + Environment.NewLine +
                                                                           "	plugins: { " + Environment.NewLine +
                                                                           "	xclass: 'Ext.ux.PanelAction', " + Environment.NewLine +
                                                                           "	position: 'tr', " + Environment.NewLine +
                                                                           "	actionMethod: ['destroy'], " + Environment.NewLine +
                                                                           "	iconPressedClass: '' " + Environment.NewLine +
                                                                           "	}, " + Environment.NewLine +
                                                                           "   items: embeddedWebpage, " + Environment.NewLine +
                                                                           "   listeners: { " + Environment.NewLine +
                                                                           "       destroy: function() { " + Environment.NewLine +
                                                                           "   if(userData)" + Environment.NewLine +
                                                                           "   { " + Environment.NewLine +
                                                                           "       var callback = userData.RedirectCallback;" + Environment.NewLine +
                                                                           "       if(callback)" + Environment.NewLine +
                                                                           "       { " + Environment.NewLine +
                                                                           "           userData.RedirectCallback = null; " + Environment.NewLine +
                                                                           "           callback(userData); " + Environment.NewLine +
                                                                           "       } " + Environment.NewLine +
                                                                           "    } " + Environment.NewLine +
                                                                           "    } " + Environment.NewLine +
                                                                           "   } " + Environment.NewLine +
                                                                           "}); " + Environment.NewLine +
                                                                           Environment.NewLine +
                                                                           "Ext.Viewport.add(win); " + Environment.NewLine +
                                                                           "win.show(); " + Environment.NewLine;

        /// <summary>
        /// Scan-settings variant of the touch popup. Width and height are quoted with a percent
        /// sign, so PopupWidth 80 and PopupHeight 60 become '80%' and '60%'. This variant has no
        /// PanelAction plugin.
        /// </summary>
        private static readonly string RedirectScanSettingActionMobileModalPopupJS = Environment.NewLine +
                                                                                           "var win = new Ext.Panel({ " + Environment.NewLine +
                                                                                           "   id: '@PopupWindowId@', " + Environment.NewLine +
                                                                                           "	width: '@PopupWidth@%', " + Environment.NewLine +
                                                                                           "   height: '@PopupHeight@%', " + Environment.NewLine +
                                                                                           "   centered: true, " + Environment.NewLine +
                                                                                           "   modal: @PopupModal@, " + Environment.NewLine +
                                                                                           "   parentForm: thisForm, " + Environment.NewLine +
                                                                                           "   layout: 'fit', " + Environment.NewLine +
                                                                                           "   hideOnMaskTap: false, " + Environment.NewLine +
                                                                                           "	autoScroll:false, " + Environment.NewLine +
                                                                                           "   items: embeddedWebpage, " + Environment.NewLine +
                                                                                           "   listeners: { " + Environment.NewLine +
                                                                                           "       destroy: function() { " + Environment.NewLine +
                                                                                           "   if(userData)" + Environment.NewLine +
                                                                                           "   { " + Environment.NewLine +
                                                                                           "       var callback = userData.RedirectCallback;" + Environment.NewLine +
                                                                                           "       if(callback)" + Environment.NewLine +
                                                                                           "       { " + Environment.NewLine +
                                                                                           "           userData.RedirectCallback = null; " + Environment.NewLine +
                                                                                           "           callback(userData); " + Environment.NewLine +
                                                                                           "       } " + Environment.NewLine +
                                                                                           "    } " + Environment.NewLine +
                                                                                           "    } " + Environment.NewLine +
                                                                                           "   } " + Environment.NewLine +
                                                                                           "}); " + Environment.NewLine +
                                                                                           Environment.NewLine +
                                                                                           "Ext.Viewport.add(win); " + Environment.NewLine +
                                                                                           "win.show(); " + Environment.NewLine;

        /// <summary>
        /// Flag statements that ApplyIgnoreRedirectConfirmation places at the start of the
        /// generated try body. Each statement already ends with a newline.
        /// </summary>
        private static readonly string IgnoreRedirectConfirmationTrue = "Forms.Common.Common.GetRedirectConfirmation().setIgnoreRedirectConfirmation(true);" + Environment.NewLine;

        private static readonly string FromRedirectActionTrue = "Forms.Common.Common.GetRedirectConfirmation().setFromRedirectAction(true);" + Environment.NewLine;

        private static readonly string IgnoreRedirectConfirmationFalse = "Forms.Common.Common.GetRedirectConfirmation().setIgnoreRedirectConfirmation(false);" + Environment.NewLine;

        /// <summary>
        /// Used only for Back redirects, chosen by Redirect.UseBreadcrumbTrail and written just
        /// before the processBackRequest call.
        /// </summary>
        private static readonly string UseBreadcrumbTrailTrue = "Forms.Common.Common.setUseBreadcrumbTrail(true);" + Environment.NewLine;

        private static readonly string UseBreadcrumbTrailFalse = "Forms.Common.Common.setUseBreadcrumbTrail(false);" + Environment.NewLine;

        /// <summary>
        /// Placeholder for the sanitized event name. Deploy replaces it in Template, and
        /// BuildSettings replaces it again in popup script, because the settings text is inserted
        /// after Template's own replacement.
        /// </summary>
        private const string RedirectEventName = "@REDIRECT_EVENT_NAME@";

        /// <summary>
        /// Placeholder in Template that receives the confirmation flags followed by the script from
        /// BuildSettings.
        /// </summary>
        private const string Settings = "@SETTINGS@";

        /// <summary>
        /// Skeleton of the generated redirect function. It stores callbackFunction on userData so
        /// popup destroy listeners can call it later, and a null userData skips that step. It logs
        /// start and end, and runs the settings inside try so a failure goes to the error handler
        /// that Deploy inserts.
        /// </summary>
        private const string Template = @"
                var redirectEvent_@REDIRECT_EVENT_NAME@ = function (userData, callbackFunction) {
                     if(userData)
                     {
                       userData.RedirectCallback = callbackFunction;     
                     }
                     Forms.Common.Common.LogMessage('@FormName@: Start of @REDIRECT_EVENT_NAME@ : ');
                    try
                    {
                        @SETTINGS@    
                    }
                    catch(err)
                    {
                        @EXCEPTION@
                    }
                   Forms.Common.Common.LogMessage('@FormName@: End of @REDIRECT_EVENT_NAME@ : ');
                };
                @RedirectEvents@";

        /// <summary>
        /// One query-string pair for a single-quoted JavaScript literal: it closes the literal,
        /// appends the escaped run-time value of control {1} read with type {2}, reopens the
        /// literal and ends with &amp;. For id=txtId it yields id=' +
        /// escape(thisForm.dataHelper.retriveRedirectInputData('txtId',
        /// Forms.Constants.TYPE.&lt;type&gt;)) + '&amp;. This works only where the result sits
        /// inside single quotes, as in the window.open and getTargetFormByName templates.
        /// </summary>
        private const string QueryStringParameter = @"{0}=' + escape(thisForm.dataHelper.retriveRedirectInputData('{1}', Forms.Constants.TYPE.{2})) + '&";

        /// <summary>
        /// Format that writes value {2} into control {0} of type {1} through the data helper.
        /// </summary>
        private const string SetControlValue = @"
thisForm.dataHelper.setData('{0}', Forms.Constants.TYPE.{1}.value, {2});";

        /// <summary>
        /// Expression that reads control {0} with type {1}. BuildPage uses it to build a dynamic
        /// URL from a control's value.
        /// </summary>
        private const string GetControlValue = @"thisForm.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

        /// <summary>
        /// Browser target. It clears FORM_REFERRER in sessionStorage, then opens {0} in a new tab
        /// when EmbeddedFormMode is set, and otherwise in target {1} with features {2}. The doubled
        /// braces become literal braces through string.Format.
        /// </summary>
        private const string RedirectTemplateJs =
                                                    @"  sessionStorage.setItem(Forms.Constants.FORM_REFERRER, ''); if(Forms.Common.Common.GetKeyValue('EmbeddedFormMode')){{
                                                        window.open('{0}', '_blank', '{2}'); }}
                                                     else {{
                                                        window.open('{0}', '{1}', '{2}');}}"
                                                ;

        /// <summary>
        /// Same-window script for every redirect type except AnotherFormComponent. In embedded mode
        /// the URL opens in a new tab; otherwise Forms.Common.Common.LoadFormInSameWindow loads it.
        /// </summary>
        private const string RedireTemplateSameWindowJs =
                                                       @"
                                                            formUrl='{0}';
                                                    if(Forms.Common.Common.GetKeyValue('EmbeddedFormMode')){{ 
                                                        window.open(formUrl, '_blank', '{1}'); }}
                                                     else {{
                                                        Forms.Common.Common.LoadFormInSameWindow(formUrl);}}"
                                                ;

        /// <summary>
        /// Same-window script for AnotherFormComponent. A URL without .form and without http is
        /// moved up one folder when the page has a site name: page.aspx and ./page.aspx both become
        /// ../page.aspx, while /page.aspx stays as it is. It then opens in a new tab in embedded
        /// mode, or sets window.location.href, and any error from that assignment is swallowed.
        /// </summary>
        private const string RedireTemplateSameJs =
                                                    @"                                                     
                                                      formUrl='{0}';
                                                      if (formUrl.indexOf('.form') < 0 && Forms.Common.Common.GetSiteName()!='' &&Forms.Common.Common.GetSiteName()!=null && formUrl.indexOf('http')<0 && formUrl.indexOf('https') <0) {{
                                        if(formUrl.indexOf('./')==0)                                                  
                                        formUrl = '.'+formUrl;
                                            else  if (formUrl.indexOf('/') != 0)                                                
                                    formUrl = '../'+ formUrl;
                                                    }}
                                                    if(Forms.Common.Common.GetKeyValue('EmbeddedFormMode')){{ 
                                                        window.open(formUrl, '_blank', '{1}'); }}
                                                     else {{
                                                            try{{
                                                            window.location.href = formUrl;}}catch(e){{}}}}";                     
                                                    
        /// <summary>
        /// Form being deployed. It is read for TouchEnabled, to find navigation containers, and to
        /// resolve the control types of query-string and dynamic-URL controls.
        /// </summary>
        private readonly Form form;

        /// <summary>
        /// Selects the percentage-sized touch popup. It only has an effect for NewWindow targets on
        /// touch-enabled forms.
        /// </summary>
        private readonly bool isScanSettingsActionRedirect;

        /// <summary>
        /// Optional owning deployer that supplies the callback prefix when there is no control, and
        /// the resume-layouts code for same-window redirects. When it is null, the prefix is empty
        /// and a plain ResumeFormLayouts() call is used.
        /// </summary>
        private readonly EventDeployer eventDeployer;
        #endregion

        /// <summary>
        /// Keeps the form, the owning deployer and the scan-settings flag for the deploy methods,
        /// and passes the event and control to the base class. The flag defaults to false, so only
        /// callers that pass true get the scan-settings popup.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is Required as the MFP Scan settings action uses redirect event deployer")]
        public RedirectEventDeployer(DalsaTix.Core.Model.Forms.Events.FormAction formEvent, FormControl formControl, Form form, EventDeployer eventDeployer, bool isScanSettingsActionRedirect = false)
            : base(formEvent, formControl)
        {
            this.form = form;
            this.isScanSettingsActionRedirect = isScanSettingsActionRedirect;
            this.eventDeployer = eventDeployer;
        }

        #region Properties

        /// <summary>
        /// Prefix for the generated callback name. It is the control's name when a control owns the
        /// event, else the owning deployer's JSEventName, else empty, which yields
        /// thisForm._redirectEvent_..._Callback.
        /// </summary>
        private string RedirectEventPrefix
        {
            get
            {
                if (this.FormControl != null)
                {
                    return FormControl.Name;
                }
                else if (eventDeployer != null)
                {
                    return eventDeployer.JSEventName;
                }
                return string.Empty;
            }
        }
        #endregion
        
        #region Methods

        /// <summary>
        /// Builds the redirect function text and hands it to output through AddRedirectEvents, but
        /// returns only the result of base.Deploy, so the function body travels apart from the
        /// event's own output. Nothing is added when FormEvent is null.
        /// </summary>
        public override FormEventDeployerOutput Deploy(FormDeployerOutput output)
        {
            ArgumentValidator.ValidateForNotNull("output", output);

            FormEventDeployerOutput returnOutput = base.Deploy(output);

            if (this.FormEvent != null)
            {
                StringBuilder javascript = new StringBuilder();
                var settings = new StringBuilder();
                
                // ReSharper disable StringIndexOfIsCultureSpecific.1

                javascript.Append(Template);
                // Sanitized with ReplaceCharacters, so the function name matches the one that
                // DeployClientSideScript calls.
                javascript.Replace(
                                   RedirectEventName,
                                   GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));

                // The confirmation flags come before the navigation script, so they are set on the
                // client before the redirect starts.
                settings.Append(this.ApplyIgnoreRedirectConfirmation((RedirectAction)this.FormEvent));
                settings.Append(this.BuildSettings((RedirectAction)this.FormEvent));

                // Message for the catch block: a localized format string filled with the event
                // name, with the JavaScript error text appended at run time.
                string uniqueFormNotFoundMessageBox = string.Format(CultureInfo.InvariantCulture, @"Ext.String.format(Forms.Common.Lang.GetLocaleString('8538729A9C9A40F2B05B5E779105E9AD',true), ""{0}"") + err.message", this.FormEvent.Identity.Name);
                // The braces are passed as format arguments {0}, {2} and {3} instead of being
                // escaped. The result is: if the form is still loading, hand the message to
                // onFormLoadFailure.Redirect, else show it through GetErrorMessage. The closing
                // brace and ResumeFormLayouts are appended below them, so layouts resume on both
                // paths.
                string validationErrorMessage = string.Format(CultureInfo.InvariantCulture, @"if (thisForm.onFormLoadFailure != null && thisForm.onFormLoadFailure.IsLoadingForm()) 
                   {0} thisForm.onFormLoadFailure.Redirect(thisForm, {1}); 
                   {2} else {3}", '{', uniqueFormNotFoundMessageBox, '}', '{');
                validationErrorMessage += Environment.NewLine + GeneralConstants.GetErrorMessage(uniqueFormNotFoundMessageBox);
                validationErrorMessage += Environment.NewLine + "}";
                validationErrorMessage += Environment.NewLine + "ResumeFormLayouts();" + Environment.NewLine;
                javascript.Replace(Settings, settings.ToString());
                javascript.Replace(ExceptionsPlaceholder, validationErrorMessage);

                // ReSharper restore StringIndexOfIsCultureSpecific.1
                FormDeployerOutput tempFormDeployerOutput = new FormDeployerOutput();
                // A new output object carries only this function, so AddRedirectEvents receives it
                // without any of the base output.
                tempFormDeployerOutput.ClientSideCode.Append(javascript.ToString());
                output.AddRedirectEvents(tempFormDeployerOutput);
            }

            return returnOutput;
        }

        /// <summary>
        /// Writes the calling side of the event handler. First comes DefaultVariable, then one call
        /// per non-Default language guarded by FunctionCallConditionLevel1, a second pass guarded
        /// by FunctionCallConditionLevel2, and finally the plain call inside FunctionCallDefault.
        /// The output starts from base.Deploy. For SameWindow targets the handler then ends with
        /// return.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        public override FormEventDeployerOutput DeployClientSideScript(FormDeployerOutput output)
        {
            FormEventDeployerOutput returnOutput = base.Deploy(output);

            returnOutput.ClientSideCode.AddCodeStatement(this.DefaultVariable, IndentLevel.None);
            foreach (var language in this.FormEvent.Languages)
            {
                // Language codes are lowercased for the condition, while the function suffix keeps
                // the code's case through ReplaceCharacters. For language fr and event Go, the
                // suffix passed to CallFunctionValue is Go_fr_.
                if (language.Language != "Default")
                {
                    returnOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel1,
                            language.Language.ToLowerInvariant(),
                            string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", this.RedirectEventPrefix)),
                        IndentLevel.None);
                }
            }

            // Second pass over the same languages, with the level-two condition format wrapped
            // around the same calls.
            foreach (var language in this.FormEvent.Languages)
            {
                if (language.Language != "Default")
                {
                    returnOutput.ClientSideCode.AddCodeStatement(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            FunctionCallConditionLevel2,
                            language.Language.ToLowerInvariant(),
                            string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name) + "_" + GeneralConstants.ReplaceCharacters(language.Language) + "_", this.RedirectEventPrefix)),
                        IndentLevel.None);
                }
            }

            // Default call whose suffix is just the event name, matching the redirectEvent_
            // function that Deploy generates.
            returnOutput.ClientSideCode.AddCodeStatement(
                string.Format(CultureInfo.InvariantCulture, FunctionCallDefault, string.Format(CultureInfo.InvariantCulture, CallFunctionValue, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name), this.RedirectEventPrefix)),
                IndentLevel.None);

            var redirectAction = (RedirectAction)this.FormEvent;
            var redirect = redirectAction.Redirect;

            // Same-window redirects write the callback code and resume layouts here, because the
            // return written below stops the handler before any later statement.
            if (redirect.RedirectTarget == RedirectEventTarget.SameWindow)
            {
                if (this.OnRedirectCallbackCode != null)
                {
                    returnOutput.ClientSideCode.AddCodeStatement(this.OnRedirectCallbackCode, IndentLevel.None);
                    if (this.eventDeployer != null)
                    {
                        // The owner's resume code is used when there is an owner; otherwise a
                        // plain ResumeFormLayouts() call is written.
                        returnOutput.ClientSideCode.AddCodeStatement(this.eventDeployer.GetResumeLayoutsCodeForRedirect(), IndentLevel.Level4);
                    }
                    else
                    {
                        returnOutput.ClientSideCode.AddCodeStatement("ResumeFormLayouts();", IndentLevel.Level4);
                    }
                    // Records on the base deployer that the cleanup code for this event has
                    // already been written.
                    this.CleanUpCodeCalled = true;
                }

                returnOutput.ClientSideCode.AddNewLine();

                // Written even when there is no callback code, so the handler always stops after a
                // same-window redirect call.
                returnOutput.ClientSideCode.AddCodeStatement("return;", IndentLevel.Level4);
            }

            return returnOutput;
        }

        /// <summary>
        /// Chooses the confirmation flag statements for the redirect function. ToAnotherForm,
        /// AnotherFormComponent and Dynamic redirects to SameWindow or CurrentForm take ignore from
        /// IgnoreRedirectConfirmation and also mark FromRedirectAction. Those same types with any
        /// other target always ignore confirmation and do not mark it. Back always marks it and
        /// follows the setting, and any other type gets an empty string.
        /// </summary>
        private string ApplyIgnoreRedirectConfirmation(RedirectAction redirectAction)
        {
            var outPut = string.Empty;
            switch (redirectAction.Redirect.RedirectFormType)
            {
                case RedirectEventType.ToAnotherForm:
                case RedirectEventType.AnotherFormComponent:
                case RedirectEventType.Dynamic:
                    {
                        if (redirectAction.Redirect.RedirectTarget == RedirectEventTarget.SameWindow ||
                            redirectAction.Redirect.RedirectTarget == RedirectEventTarget.CurrentForm)
                        {
                            // Each constant already ends with a newline, so the added newline
                            // leaves a blank line between the two statements.
                            outPut = redirectAction.Redirect.IgnoreRedirectConfirmation
                                         ? IgnoreRedirectConfirmationTrue + Environment.NewLine + FromRedirectActionTrue
                                         : IgnoreRedirectConfirmationFalse + Environment.NewLine + FromRedirectActionTrue;
                        }
                        else
                        {
                            outPut = IgnoreRedirectConfirmationTrue;
                        }
                        break;
                    }

                case RedirectEventType.Back:
                    {
                        outPut = redirectAction.Redirect.IgnoreRedirectConfirmation ? IgnoreRedirectConfirmationTrue : IgnoreRedirectConfirmationFalse;
                        outPut += Environment.NewLine + FromRedirectActionTrue;
                        break;
                    }

                default:
                    outPut = string.Empty;
                    break;
            }

            return outPut;
        }

        /// <summary>
        /// Builds the navigation part of the redirect function. For anything but Back, it splits
        /// Redirect.Page at the first ? and turns the query into run-time parameter pairs. It then
        /// adds the popup-id and return-control parameters and writes script for the target: popup,
        /// browser tab, navigation view or same window. Back writes the breadcrumb flag and a
        /// processBackRequest call.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        [SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "This is fine here")]
        private string BuildSettings(RedirectAction redirectEvent)
        {
            StringBuilder js = new StringBuilder();
            Redirect redirect = redirectEvent.Redirect;

            if (redirect.RedirectFormType != RedirectEventType.Back)
            {
                StringBuilder paramStr = new StringBuilder();
                string queryString = string.Empty;

                // ReSharper disable StringIndexOfIsCultureSpecific.1
                int formPartIndex = redirect.Page.IndexOf('?');

                // ReSharper restore StringIndexOfIsCultureSpecific.1
                string formName = this.BuildPage(redirect, formPartIndex);

                // Query text exists only when ? is present and is not the last character.
                // Orders.aspx?id=txtId gives id=txtId, while Orders.aspx? gives nothing.
                if (formPartIndex != -1 && formPartIndex + 1 < redirect.Page.Length)
                {
                    queryString = redirect.Page.Substring(formPartIndex + 1);
                }

                // Yields ? followed by the converted pairs, or an empty string when there is no
                // query. A query whose pairs all lack = still yields a lone ?.
                paramStr.Append(this.ProcessParamStr(queryString));

                string navigationTarget = string.Empty;
                string windowOptions = string.Empty;

                // Generated once at deploy time and built into the script, so every run of this
                // handler uses the same popup id. The underscore makes the id begin with a
                // non-digit.
                string windowId = "_" + BinaryConverter.GenerateGuid();

                // Browser uses target _blank. NewWindow gets no target but carries its popup id as
                // a parameter, and every other target uses _self.
                switch (redirect.RedirectTarget)
                {
                    case RedirectEventTarget.Browser:
                        navigationTarget = "_blank";
                        break;
                    case RedirectEventTarget.NewWindow:
                        // Converted pairs already end with &, so the id is appended directly.
                        // Without pairs it starts the query with ?.
                        if (paramStr.Length > 0)
                        {
                            paramStr.Append("POPUPWINDOWID=" + windowId);
                        }
                        else
                        {
                            paramStr.Append("?POPUPWINDOWID=" + windowId);
                        }

                        break;
                    default:
                        navigationTarget = "_self";
                        break;
                }
                
                StringBuilder returnDataString = new StringBuilder();
                // Return-data script goes into js ahead of the navigation code. RETURNCONTROL is
                // added to paramStr after any POPUPWINDOWID and before redirectLocation is built
                // from it.
                if (redirectEvent.ProcessReturnData != null)
                {
                    this.ProcessReturnData(redirectEvent, js, paramStr, returnDataString);
                }

                string redirectLocation = string.Empty;

                // Only ToAnotherForm gets the .form extension. Form name Invoice with parameters
                // ?id=' + ... + '& gives Invoice.form?id=' + ... + '&, while other types use the
                // page as given.
                if (redirect.RedirectFormType != RedirectEventType.ToAnotherForm)
                {
                   redirectLocation = formName + paramStr;
                }
                else
                {                    
                    var redirectPage = formName + ".form";
                    redirectLocation = redirectPage + paramStr;
                }

                if (redirect.RedirectFormType != RedirectEventType.Back)
                {
                    if (redirect.RedirectTarget == RedirectEventTarget.NewWindow)
                    {
                        // The popup script is assembled from templates first. Its placeholders are
                        // then replaced across the whole builder, including any return-data script
                        // already in js.
                        js.Append(StartBlockJS);
                        js.Append(RedirectModalPopupConfigJS);

                        // Touch-enabled forms always use a panel template, and IsModalWindow then
                        // only sets the modal flag.
                        if (this.form.TouchEnabled)
                        {
                            if (this.isScanSettingsActionRedirect)
                            {
                                js.Append(RedirectScanSettingActionMobileModalPopupJS);
                            }
                            else
                            {
                                js.Append(RedirectMobileModalPopupJS);
                            }
                        }
                        else
                        {
                            // Desktop forms choose by IsModalWindow: a modal popup always builds a
                            // new window, while a modeless popup reuses one that is already in the
                            // page.
                            if (redirect.IsModalWindow)
                            {
                                js.Append(RedirectModalPopupJS);
                            }
                            else
                            {
                                js.Append(RedirectModelessPopupJS);
                            }
                        }

                        js.Append(ResumeFormLayoutsCallJS);
                        js.Append(EndBlockJS);

                        js = js.Replace("@PopupWindowId@", windowId);
                        js = js.Replace("@PopupURL@", redirectLocation);
                        // Invariant culture keeps the numbers free of locale separators, so they
                        // stay valid as JavaScript numbers and as the percentage strings.
                        js = js.Replace("@PopupWidth@", redirect.PopupWidth.ToString(CultureInfo.InvariantCulture));
                        js = js.Replace("@PopupHeight@", redirect.PopupHeight.ToString(CultureInfo.InvariantCulture));
                        // bool.ToString gives True or False, so it is lowercased to the JavaScript
                        // literals true and false.
                        js = js.Replace("@PopupModal@", redirect.IsModalWindow.ToString().ToLowerInvariant());
                        // Fills in the event name here, because Deploy inserts the settings after
                        // its own name replacement.
                        js = js.Replace(RedirectEventName, GeneralConstants.ReplaceCharacters(this.FormEvent.Identity.Name));
                    }
                    else if (redirect.RedirectTarget == RedirectEventTarget.Browser)
                    {
                        // Browser tab: navigationTarget is _blank here, and the URL fragments
                        // close and reopen the quoted string inside window.open.
                        js.Append(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                RedirectTemplateJs,
                                redirectLocation,
                                navigationTarget,
                                windowOptions));
                    }
                    else if (redirect.RedirectTarget == RedirectEventTarget.CurrentForm)
                    {
                            // Navigation-view target. It uses the first NavigationContainer, and
                            // falls back to NavigationStackContainer controls when the form has
                            // none.
                            var formCoreControls = this.form.GetFormControlsBasedOnType(FormControlType.NavigationContainer);
                            if (formCoreControls == null || formCoreControls.Count == 0)
                            {
                                formCoreControls = this.form.GetFormControlsBasedOnType(FormControlType.NavigationStackContainer);                                
                            }

                            DeployerOutput formcallBackOutput = new DeployerOutput();
                            formcallBackOutput.ClientSideCode.AddNewLine();
                            // The generated callback pushes the loaded form onto the navigation
                            // view of thisForm.
                            formcallBackOutput.ClientSideCode.AddCodeStatement("var onSuccessCallback = function(formObject) {", IndentLevel.Level3);
                            formcallBackOutput.ClientSideCode.AddCodeStatement("    Forms.NavigationViewHelper.PushToNavigationView(thisForm, formObject, true);",IndentLevel.Level3);
                            formcallBackOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);                            
                            formcallBackOutput.ClientSideCode.AddNewLine();
    
                            // When there is no container of either type, the Reset call is skipped
                            // and only the controller lookup is written.
                            if (formCoreControls != null && formCoreControls.Count > 0)
                            {
                                formcallBackOutput.ClientSideCode.AddCodeStatement(
                                  string.Format(
                                     CultureInfo.InvariantCulture,
                                     "{0}.Reset(onSuccessCallback, null);",
                                     formCoreControls[0].Name 
                                     ),
                                  IndentLevel.Level3);
                                
                            }                     
                            
                            formcallBackOutput.ClientSideCode.AddCodeStatement("var redirectController = Ext.create('Forms.RedirectController',{});", IndentLevel.Level3);
                            // Passes formName rather than redirectLocation, so a ToAnotherForm
                            // target is named without .form. paramStr sits inside quotes, so its '
                            // + ... + ' fragments are evaluated at run time.
                            formcallBackOutput.ClientSideCode.AddCodeStatement(
                                  string.Format(
                                     CultureInfo.InvariantCulture,
                                     "redirectController.getTargetFormByName(onSuccessCallback, '{0}', '{1}', Forms.NavigationViewHelper.GetNavigationView(thisForm));",
                                     formName,
                                     paramStr
                                     ),
                                  IndentLevel.Level3);

                            js.Append(formcallBackOutput.ClientSideCode.Code);
                    }
                    else
                    {
                        // Remaining targets, SameWindow among them. AnotherFormComponent gets the
                        // template that adjusts relative paths, and every other type gets the
                        // LoadFormInSameWindow template.
                        if (redirect.RedirectFormType != RedirectEventType.AnotherFormComponent)
                        {
                            js.Append(string.Format(CultureInfo.InvariantCulture, RedireTemplateSameWindowJs, redirectLocation, windowOptions));
                        }
                        else
                        {
                            js.Append(
                                string.Format(
                                    CultureInfo.InvariantCulture,
                                    RedireTemplateSameJs,
                                    redirectLocation,
                                    windowOptions));
                        }
                    }
                }
            }
            else
            {
                // Back redirects ignore the page and its parameters. They only set the breadcrumb
                // flag and call processBackRequest.
                if (redirect.UseBreadcrumbTrail)
                {
                    js.Append(UseBreadcrumbTrailTrue);
                }
                else
                {
                    js.Append(UseBreadcrumbTrailFalse);
                }

                // The third argument is true only for a touch-enabled form with a CurrentForm
                // target.
                if (this.form.TouchEnabled && redirect.RedirectTarget == RedirectEventTarget.CurrentForm)
                {
                    js.Append("processBackRequest(false, thisForm, true);");
                }
                else
                {
                    js.Append("processBackRequest(false, thisForm, false);");
                }
            }

            return js.ToString();
        }

        /// <summary>
        /// Writes the return-data mapping for the target form and the return-control parameter.
        /// Each ReturnData entry becomes a four-slot array: parent control, property on the parent,
        /// child control, property on the child. The property is innerText for label and value for
        /// any other type. The array is stored in the ReturnData session variable. With no entries
        /// no array is written, but RETURNCONTROL is still added when a control is set.
        /// </summary>
        private void ProcessReturnData(RedirectAction redirectEvent, StringBuilder redirectEventString, StringBuilder queryString, StringBuilder returnDataString)
        {
            if (redirectEvent.ProcessReturnData.RedirectReturns.ReturnData.Count != 0)
            {
                // The array length is the entry count; two entries give new Array(2), with indexes
                // 0 and 1 filled below.
                returnDataString.Append("\r\n var returnDataArray = new Array(" + redirectEvent.ProcessReturnData.RedirectReturns.ReturnData.Count + ");");

                int i = 0;
                foreach (var r in redirectEvent.ProcessReturnData.RedirectReturns.ReturnData)
                {
                    returnDataString.Append("\r\n returnDataArray[" + i + "] = new Array(4);");

                    // Parent
                    returnDataString.Append("\r\n returnDataArray[" + i + "][0] = '" + r.ParentControl + "';");
                    // The type comparison is exact and case-sensitive, so only a lowercase label
                    // selects innerText.
                    if (r.ParentType == "label")
                    {
                        returnDataString.Append("\r\n returnDataArray[" + i + "][1] = 'innerText';");
                    }
                    else
                    {
                        returnDataString.Append("\r\n returnDataArray[" + i + "][1] = 'value';");
                    }

                    // Child
                    returnDataString.Append("\r\n returnDataArray[" + i + "][2] = '" + r.ChildControl + "';");
                    if (r.ChildType == "label")
                    {
                        returnDataString.Append("\r\n returnDataArray[" + i + "][3] = 'innerText';");
                    }
                    else
                    {
                        returnDataString.Append("\r\n returnDataArray[" + i + "][3] = 'value';");
                    }

                    i++;
                }

                returnDataString.Append("\r\n Forms.SessionVariables.setSessionVariable('ReturnData', returnDataArray); \r\n");
            }

            // The builder is empty when there were no entries, so in that case this append adds
            // nothing.
            redirectEventString.Append(returnDataString.ToString());
            if (!string.IsNullOrEmpty(redirectEvent.ProcessReturnData.RedirectReturns.Control))
            {
                // Same ? or & choice as for POPUPWINDOWID: & when the query already has content,
                // otherwise ? starts it.
                if (queryString.Length > 0)
                {
                    queryString.Append("&RETURNCONTROL=" + redirectEvent.ProcessReturnData.RedirectReturns.Control);
                }
                else
                {
                    queryString.Append("?RETURNCONTROL=" + redirectEvent.ProcessReturnData.RedirectReturns.Control);
                }
            }
        }

        private string BuildPage(Redirect redirect, int formPartIndex)
        {
            string page = string.Empty;

            if (string.IsNullOrEmpty(redirect.Page))
            {
                page = string.Empty;
            }
            else if (redirect.RedirectFormType == RedirectEventType.ToAnotherForm)
            {
                //The request is for redirect to another Form. 
                //The page is normalized to Form Identity first.
                //Now get the name of the form.
                page = this.GetFormNameFromCore(redirect.InternalRedirectFormIdentity.Id);
            }
            else
            {
                if (formPartIndex == -1)
                {
                    page = redirect.Page;
                }
                else
                {
                    page = redirect.Page.Substring(0, formPartIndex);
                }
            }

            if (redirect.RedirectFormType == RedirectEventType.Dynamic)
            {
                // dynamic pages
                string type = null;
                // The type comes from the source setting, except for expression-builder sources,
                // where it is looked up from the control named by page on the form.
                if (redirect.DynamicUrlSource != ParameterSource.ExpressionBuilder)
                {
                    type = GeneralConstants.DetermineControlType(redirect.DynamicUrlSource);
                }
                else
                {
                    type = GeneralConstants.DetermineControlType(page, this.form, false);
                }

                // Outside the navigation view, the control value passes through ProcessUrl; for
                // CurrentForm the raw value is spliced in. Either way the text closes and reopens
                // the surrounding quoted literal.
                if (redirect.RedirectTarget != RedirectEventTarget.CurrentForm)
                {
                    page = "' + ProcessUrl(" + string.Format(CultureInfo.InvariantCulture, GetControlValue, page, type) + ") + '";
                }
                else
                {
                    page = "' + " + string.Format(CultureInfo.InvariantCulture, GetControlValue, page, type) + " + '";
                }
            }
            else if (page.IndexOf("http://", StringComparison.OrdinalIgnoreCase) < 0 &&
                     page.IndexOf("https://", StringComparison.OrdinalIgnoreCase) < 0 &&
                     page.IndexOf("www.", StringComparison.OrdinalIgnoreCase) > -1 && 
                     redirect.RedirectFormType != RedirectEventType.ToAnotherForm)
            {
                page = "http://" + page;
            }

            return page;
        }

        /// <summary>
        /// Converts raw query text such as id=txtId&amp;x=y into ? followed by one
        /// QueryStringParameter fragment per pair, each ending with &amp;. Pairs that
        /// ProcessParamPair rejects are dropped.
        /// </summary>
        private string ProcessParamStr(string parameterPairs)
        {
            StringBuilder val = new StringBuilder();

            if (!string.IsNullOrEmpty(parameterPairs))
            {
                val.Append("?");

                string[] parameterPairArray = parameterPairs.Split(new[]
	            {
	                '&'
	            });

                foreach (string param in parameterPairArray)
                {
                    StringBuilder paramProcessed = this.ProcessParamPair(param);

                    if (!string.IsNullOrEmpty(paramProcessed.ToString()))
                    {
                        val.Append(paramProcessed);
                    }
                }
            }

            return val.ToString();
        }

        /// <summary>
        /// Splits a pair at =. With fewer than two parts, such as id or empty text, it returns an
        /// empty builder. Only the first two parts are used, so a=b=c reads control b. The value
        /// side names a control whose type is looked up on the form.
        /// </summary>
        private StringBuilder ProcessParamPair(string paramPair)
        {
            var paramPairSplit = paramPair.Split(new[] { '=' });

            var val = new StringBuilder();

            if (paramPairSplit.Length < 2)
            {
                return val;
            }

            // retrieve control
            string type = GeneralConstants.DetermineControlType(paramPairSplit[1], this.form, false);

            val.Append(string.Format(CultureInfo.InvariantCulture, QueryStringParameter, paramPairSplit[0], paramPairSplit[1], type));

            return val;
        }

        /// <summary>
        /// Looks up a form's name through the core form service, using the system session id. The
        /// channel factory is disposed when the using block ends, including when the call throws.
        /// </summary>
        private string GetFormNameFromCore(string formId)
        {
            using (CoreServiceChannelFactory<IFormService> cff = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                var cs = cff.CreateChannel();
                return cs.GetFormName(GlobalSettings.SystemSessionId, formId);
            }
        }
        #endregion
    }
    #endregion
}
