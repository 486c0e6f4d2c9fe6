/*
 * Generates the browser script and server-side event code for a scan capture control that creates
 * new jobs, and deploys a capture activity form alongside it. Deploy runs the base deployment,
 * then DeployClientSideCode, then DeployServerSideEvents. The client side is a set of JavaScript
 * functions: a rendered callback that sets control properties, initializes the environment and
 * loads the activity tab, plus helpers for variables, lookups and rejection reasons. The activity
 * form is deployed through its own deployer. When a full deployment is requested, that form's
 * script is saved into the deployed site folder, and the server code from its last end marker
 * onward is appended to this control's server code.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.FormsServer.Html.Constants;
using DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Forms.Controls.CaptureControls;


namespace DalsaTix.FormsServer.Html.Controls.Capture
{	
		public class CreateNewJobScanCaptureControlDeployer : CaptureControlDeployer 
	{
		/// <summary>
		/// Emitted inside the rendered callback, after the control properties are set and before
		/// the activity form is included.
		/// </summary>
		private const string InitializeEnvironment =
		"thisForm.initializeEnvironment();";
		
		/// <summary>
		/// The {0} placeholder takes the trimmed control name, giving one uniquely named rendered
		/// callback per control.
		/// </summary>
		private const string ScanControlRenderedHandler =
		"var scanControl{0}Rendered = function ()";
		/// <summary>
		/// Has no placeholders; the generated function takes an optional callback that is passed on
		/// to getActivityForm.
		/// </summary>
		private const string ScanControlPopulateActivityTab =
		"var scanControlPopulateActivityTab = function (returnValuesCallback)";
		

		/// <summary>
		/// Takes three format arguments. {1} is reused as the prefix of the rendered callback and
		/// of the OnSelectFolder and OnSelectDocument handlers. The callback reference resolves
		/// only if {1} equals the trimmed control name used to name scanControl{0}Rendered.
		/// </summary>
		private readonly string CreateControlJS =
			"\t\t\t\t{0} = thisForm.controlManager.createCaptureScanCNJControl('{1}', scanControl{1}Rendered, {1}OnSelectFolder, {1}OnSelectDocument, {2}); " +
			Environment.NewLine;
		
		
			/// <summary>
			/// Doubled braces are string.Format escapes for literal JavaScript braces, and {0} is
			/// the control variable name. Prefixing the declared variables with that name keeps
			/// them separate when several such controls share a page. The emitted function builds a
			/// lookup identity from the given id and asks the server service for the lookup,
			/// passing succeededFunction as the completion callback.
			/// </summary>
			private readonly string RejectionReasonsLookupJS =
			"\t\t\t var {0}inputPromptValue; " +
			Environment.NewLine +
			"\t\t\t var {0}rejectionReasons = []; " +
			Environment.NewLine +
			"\t\t\t var {0}defaultValue; " +
			Environment.NewLine +
			"\t\t\t function PopulateLookupInRejectionReasonsDropDownList (lookupId, succeededFunction) {{ " +
			Environment.NewLine +
			"\t\t\t\t var serverService = Ext.create('Forms.Custom.ServiceCalls.ServerService', {{}}); " +
			Environment.NewLine +
			"\t\t\t\t var lookupIdentity = Ext.create('Forms.Custom.Classes.LookupIdentity', {{}});" +
			Environment.NewLine +
			"\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); " +
			Environment.NewLine +
			"\t\t\t\t\t lookupIdentity.setId(lookupId); " +
			Environment.NewLine +
			"\t\t\t\t\t serverService.GetLookup(succeededFunction, lookupIdentity);" +
			Environment.NewLine +
			"\t\t\t\t\t }}" +
			Environment.NewLine;

			/// <summary>
			/// The emitted callback normalizes the response through a Lookup object and uses the
			/// item list for the current locale, matched case-insensitively, when one exists.
			/// Otherwise it keeps the default items. The first IsInputPrompt item becomes the
			/// prompt and is not added to the reasons. Every other item is pushed, and the last
			/// IsDefaultValue item wins. For example, items [A (prompt), B, C (default)] give
			/// prompt A, reasons [B, C] and default C. The prompt and default are applied to the
			/// control even when the response is undefined.
			/// </summary>
			private readonly string RejectionReasonsLookupSucceedJS =
			"\t\t\t function {0}LookupSucceeded (serviceResult, UserData) {{ " +
			Environment.NewLine +
			"\t\t\t\t var response = serviceResult.d; " +
			Environment.NewLine + 
			"\t\t\t\t if (response !== undefined) {{ " +
			Environment.NewLine + 
			"\t\t\t\t\t var lookupObj = Ext.create('Forms.Custom.Classes.Lookup', {{}}); " +
			Environment.NewLine +
			"\t\t\t\t\t lookupObj.fromObject(response); " +
			Environment.NewLine +
			"\t\t\t\t\t response = lookupObj.toObject(); " +
			Environment.NewLine +
			Environment.NewLine +
			"\t\t\t\t\t   var lookupItems = response.Items;" +
			Environment.NewLine +
			"\t\t\t\t\t //localization" +
			Environment.NewLine +
			"\t\t\t\t\t  if (response.LanguageItems && response.LanguageItems.length > 0) {{" +
			Environment.NewLine +
			"\t\t\t\t\t    for (var n = 0; n < response.LanguageItems.length; n++) {{" +
			Environment.NewLine +
			"\t\t\t\t\t       if (response.LanguageItems[n].Language.toLowerCase() == Forms.Common.Lang.getLocale().toLowerCase()) {{" +
			Environment.NewLine +
			"\t\t\t\t\t           lookupItems=response.LanguageItems[n].Items;" +
			Environment.NewLine +
			"\t\t\t\t\t           break;" +
			Environment.NewLine +
			"\t\t\t\t\t        }}" +
			Environment.NewLine +
			"\t\t\t\t\t     }}" +
			Environment.NewLine +
			"\t\t\t\t\t     }}" +
			Environment.NewLine +
			"\t\t\t\t\t for (var p = 0; p < lookupItems.length; p++) {{ " +
			Environment.NewLine +
			"\t\t\t\t\t\t //add inputprompt from the items which has isInputPrompt true " +
			Environment.NewLine +
			"\t\t\t\t\t\t if (lookupItems[p].IsInputPrompt == true && {0}inputPromptValue == undefined) " +
			Environment.NewLine +
			"\t\t\t\t\t\t {{ " +
			Environment.NewLine +
			"\t\t\t\t\t\t\t {0}inputPromptValue = lookupItems[p].DisplayMember; " +
			Environment.NewLine +
			"\t\t\t\t\t\t }} " +
			Environment.NewLine +
			Environment.NewLine +
			"\t\t\t\t\t\t else {{ " +
			Environment.NewLine +
			"\t\t\t\t\t\t         //add inputprompt from the items which has isDefaultValue true " +
			Environment.NewLine +
			"\t\t\t\t\t\t         if (lookupItems[p].IsDefaultValue == true) " +
			Environment.NewLine +
			"\t\t\t\t\t\t         {{ " +
			Environment.NewLine +
			"\t\t\t\t\t\t\t            {0}defaultValue = lookupItems[p].DisplayMember; " +
			Environment.NewLine +
			"\t\t\t\t\t\t         }} " +
			Environment.NewLine +
			Environment.NewLine +
			"\t\t\t\t\t\t         {0}rejectionReasons.push(lookupItems[p].DisplayMember) " +
			Environment.NewLine +
			"\t\t\t\t\t    }} " +
			Environment.NewLine +
			"\t\t\t\t\t }} " +
			Environment.NewLine +
			"\t\t\t\t }} " +
			Environment.NewLine +
			"\t\t\t\t {0}.setRejectionReasonInputPrompt({0}inputPromptValue)" +
			Environment.NewLine +
			"\t\t\t\t {0}.setRejectionReasonDefaultValue({0}defaultValue)" +
			Environment.NewLine +
			"\t\t\t }}; " +
			Environment.NewLine;
		
		[SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields",   Justification = "Not used yet.")]
		private DocumentTypeIdentity docTypeIdentity;
		/// <summary>
		/// Deploy skips the activity form entirely when this is null.
		/// </summary>
		private CaptureActivityFormDeployer captureActivityFormDeployer; 
		
		/// <summary>
		/// The document type is read before the activity deployer is created. The activity deployer
		/// is always built as a CaptureScanControl type and shares this control's events, form,
		/// theme and device.
		/// </summary>
		public CreateNewJobScanCaptureControlDeployer(short cellOrientation, FormControl formControl,
									FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice) : base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("formControl", formControl);
			ArgumentValidator.ValidateForNotNull("form", form);
			// The form is cast to CaptureScanCNJForm, and its document type identity is read from
			// the cast result.
			ExtractDocumentAndFolderType(form);
			captureActivityFormDeployer = new CaptureActivityFormDeployer(formControl, FormControlType.CaptureScanControl, events, form, theme, formTargetDevice);

		}
		
		/// <summary>
		/// Deploy reads this each time it runs, so a replacement assigned before Deploy is the one
		/// used.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId="value", Justification="Ok")]
		public CaptureActivityFormDeployer CaptureActivityFormDeployer { 
			get {
				return captureActivityFormDeployer; 
			}
			set{
				captureActivityFormDeployer = value;
			}
		}

		#region Public Methods
		
		/// <summary>
		/// The base deployment and the activity form's device settings use TargetDeviceForm. The
		/// targetDevice argument is used only to look up the site.
		/// </summary>
		public override FormControlDeployerOutput Deploy(string folder, DeployMode deployMode, SessionVariableCollection sessionVariables, bool isDefaultSite, LocalisationStringsCollection localisationStringsCollection, bool runtimeAssemblyOnly, FormTargetDevice targetDevice)
		{
			
			// This is an as-cast, so a control of another type arrives in DeployClientSideCode as
			// null.
			CreateNewJobScanCaptureControl control = this.FormControl as CreateNewJobScanCaptureControl;
			
			FormControlDeployerOutput formOutput = base.Deploy(TargetDeviceForm, isDefaultSite);

			DeployClientSideCode(formOutput, control, TargetDeviceForm, folder, sessionVariables);					
			DeployServerSideEvents(formOutput, control);
			

			//CaptureActivityFormDeployer - deploy the activity form and append its server-side code
			if (this.captureActivityFormDeployer != null)
			{
				// The final true argument is passed to the activity deployer's own Deploy. Its
				// server code is merged below whether or not runtimeAssemblyOnly is set.
				FormDeployerOutput output = this.captureActivityFormDeployer.Deploy(folder, deployMode, sessionVariables, isDefaultSite, runtimeAssemblyOnly, localisationStringsCollection, true);
				// Strip out the bits that we don't need
				if (!runtimeAssemblyOnly)
				{
					// These removals stop the activity form's script from replacing the thisForm
					// control manager, form variables and data helper that the hosting form sets
					// up.
					output.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.controlManager = Ext.create('Forms.ControlManager', {});", string.Empty);
					output.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.formVariables = Ext.create('Forms.FormVariables', {});", string.Empty);
					output.ClientSideCode.ReplaceTemplatePlaceholder("thisForm.dataHelper = Ext.create('Forms.ControlDataHelper', {controlManager: thisForm.controlManager, variables: thisForm.formVariables});", string.Empty);

					// Attach the Form properties for back-end deployment
					FormIdentity formIdentity = new FormIdentity();
					formIdentity.Id = this.Form.FormIdentity.Id;
					formIdentity.Name = this.Form.FormIdentity.Name;
					formIdentity.Version = this.Form.FormIdentity.Version;
					output.FormIdentity = formIdentity;
					output.FormTargetDevice = this.TargetDeviceForm;
					output.IsCustomForm = false;
					output.FormType = this.Form.FormType;		
					
					//Saving the JavaScript of the activity form to the deployed site folder.
					string outputFolder = DalsaTix.Common.Utilities.FileAccessor.GetOutputFolder + "Deployed\\"; 
					// Receives the site-relative path returned by the site deployer, which is
					// joined to the Deployed output folder.
					string siteFilePath;
					//getting required information to retrieve the version of the Form and to call the Site Deployer
					RuntimeFormIdentity runtimeFormIdentity = new RuntimeFormIdentity();
					runtimeFormIdentity.FormIdentity = new FormIdentity();
					runtimeFormIdentity.SiteIdentity = new SiteIdentity();
					runtimeFormIdentity.FormIdentity = this.Form.FormIdentity;
					runtimeFormIdentity.SiteIdentity = this.Form.SiteIdentity;
					RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
					HtmlFormsServer server = new HtmlFormsServer();
					// The summary is always requested for the default target device, whatever
					// device this deployment targets.
					runtimeFormSummary = server.GetRuntimeFormSummary(runtimeFormIdentity, FormTargetDevice.Default);
					runtimeFormIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;
					formIdentity.Version = runtimeFormIdentity.FormIdentity.Version;
					SiteSummary siteSummary = new Deployer.DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, targetDevice);
					SiteDeployer siteDeployer = new SiteDeployer(siteSummary, outputFolder);
					bool Completed = false;
					// The Completed flag filled in by the site deployer is not read afterwards.
					siteFilePath = siteDeployer.Deploy(false, isDefaultSite, false, ref Completed);					
					outputFolder = System.IO.Path.Combine(outputFolder, siteFilePath);
					// Only the activity form's JavaScript is written, into the deployed site's
					// folder.
					output.SaveJavaScriptOnlyForCaptureActivityForm(outputFolder, isDefaultSite, false);
				}
				
				// Takes the text from the last occurrence of the end marker, marker included, to
				// the end of the activity form's server code. The marker is matched
				// case-insensitively. It must be present, because a -1 index would make Substring
				// throw.
				formOutput.ServerSideCode.Code.Append(output.ServerSideCode.Code.ToString().Substring(output.ServerSideCode.Code.ToString().LastIndexOf("//END OF FORM CODE//", StringComparison.OrdinalIgnoreCase)));
			}
			return formOutput;
		}

		#endregion

		#region protected Methods

		
		

		/// <summary>
		/// The first loop registers client handlers, wrapped in "if (!isPreviewForm)" so preview
		/// forms register none. It skips LoadScannedDocument events. The second loop generates
		/// server-side calls for every event that has actions, LoadScannedDocument included.
		/// </summary>
		protected override void DeployServerSideEvents(FormControlDeployerOutput formOutput, FormControl control)
		{
			ArgumentValidator.ValidateForNotNull("control", control);
	        ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

            // This opening brace is closed by the "}" statement after the loop, so the two lines
            // must stay paired.
            formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Level3);
			//Deploy handlers for all server side events
    	    	        
	        foreach (FormEvent formEvent in control.FormControlEvents)
	        {
				// Events with a null or empty action list are skipped in both loops.
				if (formEvent.Actions != null && formEvent.Actions.Count > 0 && DeployThisEvent(formEvent))
				{					
					EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(formEvent.EventType, control.Name.Trim(), control.Id);
                    formOutput.ClientSideCode.AddCodeStatement(eventDeployer.GetEventHandler(control.Name.Trim()), 
                       IndentLevel.Level3);
				}
	        }	        
	        
            formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);

			foreach (FormEvent formEvent in control.FormControlEvents)
	        {
				if (formEvent.Actions != null && formEvent.Actions.Count > 0)
				{
					EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(formEvent.EventType, control.Name.Trim(), control.Id);
					string eventHandler = eventDeployer.GetEventHandlerMethodName(control.Name.Trim());
				
					DeployServerSideEventCalls(formOutput, formEvent.Actions, eventHandler);
				}
			}
		}

		/// <summary>
		/// Uses the factory overload that also receives the event itself, so event parameters and
		/// data can be passed to the generated client calls. LoadScannedDocument events produce no
		/// client calls here.
		/// </summary>
		protected override void DeployClientSideEventCode(FormControl control, FormControlDeployerOutput formOutput, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("control", control);
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);
			
		    foreach (FormEvent formEvent in control.FormControlEvents)
			{
				if (formEvent.Actions != null && formEvent.Actions.Count > 0 && DeployThisEvent(formEvent))
				{
					EventDeployer eventDeployer = EventDeployerFactory.CreateEventDeployer(formEvent.EventType, formEvent, control.Name.Trim(), control.Id);
					string eventHandler = eventDeployer.GetEventHandlerMethodName(control.Name.Trim());
					
					DeployClientSideEventCalls(formOutput, formEvent.Actions, eventHandler, formTargetDevice, eventDeployer.GetEventParameters(), eventDeployer.GetEventData(), eventDeployer);
				}
			}	
		}

		/// <summary>
		/// LoadScannedDocument is the only event type excluded from client handler registration and
		/// client calls.
		/// </summary>
		private bool DeployThisEvent(FormEvent formControlEvent)
		{
			if(formControlEvent.EventType == FormEventType.LoadScannedDocument)
				return false;
				
			return true;
		}
		
		#endregion
		
		#region private Methods
			/// <summary>
			/// The form is cast to CaptureScanCNJForm with as, so a form of another type yields
			/// null before its DocTypeIdentity is read.
			/// </summary>
			private void ExtractDocumentAndFolderType(Form form)
        {
            CaptureScanCNJForm frm = form as CaptureScanCNJForm;
            this.docTypeIdentity = frm.DocTypeIdentity;
            
        }
		
		
		/// <summary>
		/// The order matters: the helper functions are emitted before the control variable is
		/// declared, and the control is created through the init and cleanup handlers with the
		/// ScanClientController class. Client event calls come last.
		/// </summary>
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, CreateNewJobScanCaptureControl control, FormTargetDevice formTargetDevice, string folder, SessionVariableCollection sessionVariables)
		{
			SubscribeInternalEvents(formOutput);
			
			// Rejection-reason script is emitted only when a lookup is set and has an id.
			if (control.RejectionReasons != null && control.RejectionReasons.Id != null)
			{
				AddRejectionReasons(formOutput, control.RejectionReasons);
            } 

			this.AddScanControlRenderedCallbackMethod(formOutput, control, folder, sessionVariables);
			this.AddPopulateActivityTab(formOutput);
			this.AddVariablesFormLoadMethod(formOutput);
			this.AddDocumentFormLoadMethod(formOutput);
			this.AddFolderFormLoadMethod(formOutput);
			
			this.AddFolderSelectedMethod(formOutput, FormType.CaptureFolder);
			this.AddDocumentSelectedMethod(formOutput, FormType.CaptureDocument);

			// Makes the page load ScanClient.js from the given folder.
			IncludeCaptureControl(formOutput, "ScanClient.js", folder);

			// Load the js
			formOutput.ClientSideCode.AppendToTemplate(string.Format(CultureInfo.InvariantCulture, "\t\tvar {0} = null;", ControlVariableName));
			
			this.AddInitializeAndCleanupHandlers(formOutput, control, this.CreateControlJS, "'CEBPM.controller.ScanClientController'");
			formOutput.ClientSideCode.AppendToItem(ControlVariableName);
			
			// Deploy the onsave/onload/capturesave event handlers
            this.DeployClientSideEventCode(control, formOutput, formTargetDevice);
		}
		
		/// <summary>
		/// Emits, as initialize statements in this order: the call that fetches the lookup, a
		/// comment, the helper function, the success callback, and the call that hands the reasons
		/// array to the control.
		/// </summary>
		private void AddRejectionReasons(FormControlDeployerOutput formOutput, LookupIdentity rejectionReasons)
		{
			    // For example, a lookup id L and control variable ctl produce
			    // "PopulateLookupInRejectionReasonsDropDownList('L', ctlLookupSucceeded, ctl);".
			    string lookupsPopulateJs = string.Format(
				CultureInfo.InvariantCulture, 
				"PopulateLookupInRejectionReasonsDropDownList('{0}', {1}LookupSucceeded, {1});", 
				rejectionReasons.Id, ControlVariableName);

			   formOutput.ClientSideCode.AddInitializeStatement(lookupsPopulateJs, IndentLevel.Level3); 
		       
		      formOutput.ClientSideCode.AddInitializationCommentStatement("// Populate from Lookups", IndentLevel.Level3);
		       
		    string rejectReasonLookupLoad = string.Format(
				CultureInfo.InvariantCulture, 
				RejectionReasonsLookupJS, ControlVariableName);
		    
		    formOutput.ClientSideCode.AddInitializeStatement(rejectReasonLookupLoad, IndentLevel.Level3);
			
		       
		      string rejectReasonLookupSucceed = string.Format(
				CultureInfo.InvariantCulture, 
				RejectionReasonsLookupSucceedJS, ControlVariableName);
		    
		      formOutput.ClientSideCode.AddInitializeStatement(rejectReasonLookupSucceed, IndentLevel.Level3);
		       
		       string setRejectReasonsJS= string.Format(
				CultureInfo.InvariantCulture, 
				"{0}.setRejectionReasons({0}rejectionReasons);", 
				ControlVariableName);
		        
		       formOutput.ClientSideCode.AddInitializeStatement(setRejectReasonsJS, IndentLevel.Level3);
			
  
	}


		
		/// <summary>
		/// Boolean settings are lower-cased because C# prints True and False, while JavaScript
		/// literals must be true and false. For example, true becomes "true".
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification="I need lower case!")]
		private void SetControlProperties(DeployerOutput formOutput, CreateNewJobScanCaptureControl control)
		{
	
		    
		    // Set some properties
			string value = control.DisableAutomaticFieldNavigation.ToString().ToLowerInvariant();
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
				"{0}.setDisableAutomaticFieldNavigation({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);

			value = control.EnableDocumentFields.ToString().ToLowerInvariant();
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
				"{0}.setEnableDocumentFields({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);

			value = control.EnableFolderFields.ToString().ToLowerInvariant();
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
				"{0}.setEnableFolderFields({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);
				
			// Each tab title is emitted as a runtime lookup of a localized string. The key is the
			// string mapping found for this control id and a display-text name.
			value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')", FormsServer.Html.Constants.GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "DocumentDisplayText"));
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getDocumentTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);

			value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",  FormsServer.Html.Constants.GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "FolderDisplayText"));
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getFolderTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);

			value = string.Format(CultureInfo.InvariantCulture, "Forms.Common.Lang.GetLocaleString('{0}')",  FormsServer.Html.Constants.GeneralConstants.GetStringMapping(this.Form.StringMappingsCollection, control.Id, "ProcessDisplayText"));
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.getActivityTab().setTitle({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);
			
			// PreserveDocumentTypeForSplitDocuments is emitted as setInheritDocumentData.
			value = control.PreserveDocumentTypeForSplitDocuments.ToString().ToLowerInvariant();
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
			"{0}.setInheritDocumentData({1});", ControlVariableName.Trim(), value), IndentLevel.Level3);
			
			string showThumbnailPanel = string.Empty;
			// The thumbnail setting is emitted only when the mode is not DEFAULT_VALUE. In that
			// case SHOW yields "false" and any other mode yields "true".
			if (control.ThumbnailPanelDisplayMode != ThumbnailPanelDisplayMode.DEFAULT_VALUE)
			{
				showThumbnailPanel = (control.ThumbnailPanelDisplayMode == ThumbnailPanelDisplayMode.SHOW) ? "false" : "true";
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "{0}.setUseSingleThumbnailPanel({1});", ControlVariableName.Trim(), showThumbnailPanel), IndentLevel.Level3);
			}
			AddVariantSettings(formOutput, control.DocumentVariant, null);

			formOutput.ClientSideCode.AddNewLine();
		}

		
		/// <summary>
		/// The callback is built in a separate output and then loaded into the template together
		/// with setActivityTabAndTriggerOnLoad, which it calls.
		/// </summary>
		private void AddScanControlRenderedCallbackMethod(FormControlDeployerOutput formOutput, CreateNewJobScanCaptureControl control, string folder, SessionVariableCollection sessionVariables)
		{		
			DeployerOutput scanRenderedCallback = new DeployerOutput();
			scanRenderedCallback.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, ScanControlRenderedHandler, this.FormControl.Name.Trim()), IndentLevel.Level2); 
           	 
           	this.SetControlProperties(scanRenderedCallback, control);
           	scanRenderedCallback.ClientSideCode.AddCodeStatement(InitializeEnvironment,IndentLevel.Level3);
           	
           	this.IncludeActivityForm(folder, sessionVariables, scanRenderedCallback);

			// Outside preview the activity tab loads immediately and again after every
			// 'form_updated' event on thisForm. The closing brace is part of the third statement.
			scanRenderedCallback.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Level3);
           	scanRenderedCallback.ClientSideCode.AddCodeStatement("setActivityTabAndTriggerOnLoad();", IndentLevel.Level3);
           	scanRenderedCallback.ClientSideCode.AddCodeStatement("thisForm.on('form_updated', setActivityTabAndTriggerOnLoad, thisForm);}", IndentLevel.Level3);
           
 			scanRenderedCallback.ClientSideCode.EndMethod(ScanControlRenderedHandler, IndentLevel.Level2);

			SetActivityTabAndTriggerOnLoad(scanRenderedCallback);

			formOutput.ClientSideCode.LoadFromTemplate(scanRenderedCallback.ClientSideCode.Code);			                      
		}
		
		
		/// <summary>
		/// The generated function loads the activity tab without a callback, then calls the form's
		/// onFormLoad_ handler with userData. The handler name comes from the form name after
		/// ReplaceCharacters.
		/// </summary>
		private void SetActivityTabAndTriggerOnLoad(DeployerOutput scanRenderedCallback)
		{
			scanRenderedCallback.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, "var setActivityTabAndTriggerOnLoad = function (userData)"), IndentLevel.Level2); 
			{
				scanRenderedCallback.ClientSideCode.AddCodeStatement("scanControlPopulateActivityTab();", IndentLevel.Level3);
				string controlFormName = FormsServer.Html.Constants.GeneralConstants.ReplaceCharacters(this.Form.FormIdentity.Name);
				
				scanRenderedCallback.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "onFormLoad_{0}(userData);", controlFormName), IndentLevel.Level3);
			}
			scanRenderedCallback.ClientSideCode.EndMethod("setActivityTabAndTriggerOnLoad", IndentLevel.Level2);
				
		
		}
		
		/// <summary>
		/// The activity form name is the form name with every case-sensitive occurrence of
		/// DocumentReview, Verification, Validation and Scan removed. For example,
		/// "ClaimsScanValidation" becomes "ClaimsScan" and then "Claims". SetVariablesForm is
		/// passed as the callback that receives the loaded form.
		/// </summary>
		private void AddPopulateActivityTab(FormControlDeployerOutput formOutput)
		{
			DeployerOutput populateActivity = new DeployerOutput();
			populateActivity.ClientSideCode.StartMethod(string.Format(CultureInfo.InvariantCulture, ScanControlPopulateActivityTab), IndentLevel.Level2); 
			
            populateActivity.ClientSideCode.AddCodeStatement("var formsController = Ext.create('Forms.TAController',{});", IndentLevel.Level3);
            populateActivity.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, "formsController.getActivityForm(SetVariablesForm, returnValuesCallback, '{0}', thisForm);", 
			this.Form.FormIdentity.Name.Replace("DocumentReview", string.Empty).Replace("Verification", string.Empty).Replace("Validation", string.Empty).Replace("Scan", string.Empty)), IndentLevel.Level3);
            
            // The name given to EndMethod is ScanControlRenderedHandler, not the populate
            // function's name.
            populateActivity.ClientSideCode.EndMethod(ScanControlRenderedHandler, IndentLevel.Level2);
			
			// Appended to the template rather than loaded through LoadFromTemplate as the rendered
			// callback is.
			formOutput.ClientSideCode.AppendToTemplate(populateActivity.ClientSideCode.Code);
		}
		
		
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId="DalsaTix.Common.CodeGenerators.JavaScriptCodeGenerator.AppendToCode(System.String)", Justification="Ok")]
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId="ScanControl", Justification="Ok")]
		private void AddVariablesFormLoadMethod(FormControlDeployerOutput formOutput)
		{
		   
			// The generated function hands the activity form to the control. It then calls
			// returnValuesCallback only when one was given, which is not the case when the tab is
			// loaded from setActivityTabAndTriggerOnLoad.
			DeployerOutput variableFormSet = new DeployerOutput();
			
			variableFormSet.ClientSideCode.StartMethod("var SetVariablesForm = function (form, returnValuesCallback)", IndentLevel.Level2);  
			string varformENsure = string.Format(CultureInfo.InvariantCulture, "{0}.setVariablesForm(form);", ControlVariableName);
    	    variableFormSet.ClientSideCode.AddCodeStatement(varformENsure, IndentLevel.Level3);
        
            variableFormSet.ClientSideCode.StartIf("returnValuesCallback != undefined", IndentLevel.Level3);
            variableFormSet.ClientSideCode.AddCodeStatement("returnValuesCallback();", IndentLevel.Level4);
            variableFormSet.ClientSideCode.EndIf("returnValuesCallback", IndentLevel.Level3);
			variableFormSet.ClientSideCode.EndMethod("SetVariablesForm", IndentLevel.Level2);
			
			formOutput.ClientSideCode.AppendToTemplate(variableFormSet.ClientSideCode.Code);
		}
		
		#endregion
		

	}
}
