using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.FormsServer.Html.Deployer.Events;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Controls.Capture
{
	/// <summary>
	/// Deployer class for Mobile Capture Barcode control
	/// </summary>
	/// Known Issue - A known FxCop(code analysis) bug. Read remarks part of the post for more details. 
	/// Ref - https://social.msdn.microsoft.com/Forums/en-US/68a9ae2d-2dc4-428e-b6ba-fb5ce689dc8d/552-fxcop-cannot-find-namespace-when-project-has-a-sibling-namespace?forum=vsto	
	public class MobileCaptureBarcodeControlDeployer : FormControlDeployer
	{
		#region Constants

		private readonly string MobileCaptureBarcodeControllJS = "			 var @ControlVarName@ = " +
																"this.controlManager.createMobileCaptureBarcodeControl('@Name@'); " + Environment.NewLine;

		/// <summary>
		/// The {1} item is quoted in the script, so the barcode types are passed as one
		/// comma-separated string.
		/// </summary>
		private readonly string setMobileBarcodeTypesJS = "{0}." +
															"setMobileBarcodeTypes('{1}'); " + Environment.NewLine;

		private readonly string setBarcodeGuidingLineEnabledJS = "{0}." +
															"setBarcodeGuidingLineEnabled({1}); " + Environment.NewLine;

		private readonly string setBarcodeGuidingLineOrientationJS = "{0}." +
															"setBarcodeGuidingLineOrientation({1}); " + Environment.NewLine;

		/// <summary>
		/// {0} is the data key and {1} is a member name under Forms.Constants.TYPE in the script.
		/// </summary>
		private const string GetControlValue = "this.dataHelper.retrieveData('{0}', Forms.Constants.TYPE.{1})";

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor for MobileCaptureBarcodeControlDeployer object.
		/// </summary>
		/// <param name="cellOrientation">The cell orientation.</param>
		/// <param name="formControl">Form control object.</param>
		/// <param name="events">Form action collection object.</param>
		/// <param name="form">Form object.</param>
		/// <param name="theme">Form theme object</param>
		/// <param name="formTargetDevice">Target device of the form.</param>
		public MobileCaptureBarcodeControlDeployer(short cellOrientation, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
			: base(cellOrientation, formControl, events, form, theme, formTargetDevice)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// This method is used to deploy the Mobile Capture Barcode control object.
		/// </summary>
		/// <param name="formTargetDevice">Target device based on caller UserAgent,Viewport,Default Agility Instance</param>
		/// <param name="isDefaultSite">Flag to indicate whether this is default site or not</param>
		/// <returns>A param object for FormControlDeployerOutput object.</returns>
		public override FormControlDeployerOutput Deploy(FormTargetDevice formTargetDevice, bool isDefaultSite)
		{
			// The cast gives null when the form control is not a MobileCaptureBarcodeControl;
			// DeployClientSideCode then reads its members without a check.
			MobileCaptureBarcodeControl mobileCaptureBarcodeControl = this.FormControl as MobileCaptureBarcodeControl;

			FormControlDeployerOutput output = base.Deploy(formTargetDevice, isDefaultSite);

			// Client-side code comes before the server-side events, so the control variable is
			// declared before the handlers that use it are written.
			this.DeployClientSideCode(output, mobileCaptureBarcodeControl, formTargetDevice);
			this.DeployServerSideEvents(output, mobileCaptureBarcodeControl);

			return output;
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// This method is used to deploy javascript events for the Mobile Capture Barcode control.
		/// </summary>
		/// <param name="control">Form control object.</param>
		/// <param name="formOutput">A param object of type FormControlDeployerOutput.</param>
		/// <param name="formTargetDevice">Target device based on caller UserAgent,Viewport,Default Agility Instance</param>
		protected override void DeployClientSideEventCode(FormControl control, FormControlDeployerOutput formOutput, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("control", control);
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// Control.Name is trimmed before it is used in handler names, so leading or trailing
			// spaces in the name do not change the generated identifiers.
			foreach (FormEvent currentEvent in control.FormControlEvents)
			{
				// Events with no actions are skipped, so no handler is generated for them.
				if (currentEvent.Actions != null && currentEvent.Actions.Count > 0)
				{
					Deployer.Events.EventDeployment.EventDeployer deployer = Deployer.Events.EventDeployment.EventDeployerFactory.CreateEventDeployer(
						currentEvent.EventType, currentEvent, control.Name.Trim(), control.Id);
					string eventHandlerMethodName = deployer.GetEventHandlerMethodName(control.Name.Trim());

					this.DeployClientSideEventCalls(formOutput, currentEvent.Actions, eventHandlerMethodName,
						formTargetDevice, deployer.GetEventParameters(), deployer.GetEventData(), deployer);
				}
			}
		}

		/// <summary>
		/// Deploy a list of server side event calls.
		/// </summary>
		/// <param name="formOutput">Form Control Deployer Output object.</param>
		/// <param name="control">Control object</param>
		protected override void DeployServerSideEvents(FormControlDeployerOutput formOutput, FormControl control)
		{
			ArgumentValidator.ValidateForNotNull("control", control);
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// Event handler registrations are wrapped in a script block that runs only when
			// isPreviewForm is false; the closing brace is always emitted after the loop, so the
			// block stays balanced even when no event has actions.
			formOutput.ClientSideCode.AddCodeStatement("if (!isPreviewForm){", IndentLevel.Level3);

			foreach (FormEvent currentEvent in control.FormControlEvents)
			{
				if (currentEvent.Actions != null && currentEvent.Actions.Count > 0)
				{
					Deployer.Events.EventDeployment.EventDeployer deployer = Deployer.Events.EventDeployment.EventDeployerFactory.CreateEventDeployer(
						currentEvent.EventType, control.Name.Trim(), control.Id);

					formOutput.ClientSideCode.AddCodeStatement(deployer.GetEventHandler(control.Name.Trim()), IndentLevel.Level3);
				}
			}

			formOutput.ClientSideCode.AddCodeStatement("}", IndentLevel.Level3);

			// A second pass over the same events emits the server-side calls outside the preview
			// guard, after the handlers are registered.
			foreach (FormEvent currentEvent in control.FormControlEvents)
			{
				if (currentEvent.Actions != null && currentEvent.Actions.Count > 0)
				{
					Deployer.Events.EventDeployment.EventDeployer deployer = Deployer.Events.EventDeployment.EventDeployerFactory.CreateEventDeployer(
						currentEvent.EventType, control.Name.Trim(), control.Id);
					string eventHandlerMethodName = deployer.GetEventHandlerMethodName(control.Name.Trim());
					this.DeployServerSideEventCalls(formOutput, currentEvent.Actions, eventHandlerMethodName);
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// This method is used to deploy the client side code associated with the Mobile Capture Barcode control
		/// </summary>
		/// <param name="formOutput">A param to return the Form Deployment Output</param>
		/// <param name="control">A param object of type MobileCaptureBarcodeControl</param>
		/// <param name="formTargetDevice">A param object of type FormTargetDevice</param>
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString", Justification = "For testing")]
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int16.ToString", Justification = "For testing")]
		[SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "For Testing")]
		private void DeployClientSideCode(FormControlDeployerOutput formOutput, MobileCaptureBarcodeControl control, FormTargetDevice formTargetDevice)
		{
			ArgumentValidator.ValidateForNotNull("formOutput", formOutput);

			// The template declares the control variable; both placeholders must be replaced
			// before statements that use ControlVariableName are appended.
			formOutput.ClientSideCode.LoadFromTemplate(this.MobileCaptureBarcodeControllJS);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@Name@", control.Name);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

			// Load Galtarix.MobileCapture cordova plugin
			formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture,
			"Forms.Common.Common.LoadCordovaPlugin();"), IndentLevel.Level3);

			// Set barcode types
			if (control.MobileBarcodeTypes != null && control.MobileBarcodeTypes.Count > 0)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set barcode types", IndentLevel.Level3);

				string barcodeTypeString = string.Empty;

				foreach (short mobileBarcodeType in control.MobileBarcodeTypes)
				{
					// Each stored short is cast to the MobileBarcodeTypes enum and its name is
					// upper-cased; a value with no matching member becomes its digits instead of a
					// name.
					barcodeTypeString += ((MobileBarcodeTypes)mobileBarcodeType).ToString().ToUpper(CultureInfo.InvariantCulture) + ',';
				}

				// Cuts the trailing comma left by the loop, e.g. "QR,EAN13," becomes "QR,EAN13".
				// The count check above guarantees at least one comma, so LastIndexOf never
				// returns -1 here.
				string barcodeTypes = barcodeTypeString.Remove(barcodeTypeString.LastIndexOf(','));

				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setMobileBarcodeTypesJS,
																			this.ControlVariableName,
																			barcodeTypes),
																			IndentLevel.Level3);
			}

			// Set barcode guiding line
			if (control.GuidingLineSettings != null)
			{
				formOutput.ClientSideCode.AddCommentStatement("// Set if barcode guiding line is enabled", IndentLevel.Level3);

				// Boolean.ToString gives "True" or "False", which is lower-cased so the script
				// receives the literals true or false.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setBarcodeGuidingLineEnabledJS,
																			this.ControlVariableName,
																			control.GuidingLineSettings.Enabled.ToString().ToLower(CultureInfo.InvariantCulture)),
																			IndentLevel.Level3);

				formOutput.ClientSideCode.AddCommentStatement("// Set barcode guiding line orientation type", IndentLevel.Level3);

				// The orientation goes into the script as its numeric enum value, not its name, so
				// the client side must map the same numbers.
				formOutput.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, this.setBarcodeGuidingLineOrientationJS,
																				this.ControlVariableName,
																				((short)control.GuidingLineSettings.Orientation).ToString().ToLower(CultureInfo.InvariantCulture)),
																				IndentLevel.Level3);
			}

			formOutput.ClientSideCode.ReplaceCodePlaceholder("@Name@", control.Name);
			formOutput.ClientSideCode.ReplaceTemplatePlaceholder("@ControlVarName@", this.ControlVariableName);

			// Client-side events are attached after the control is fully configured, so the
			// handlers see the final settings.
			this.DeployClientSideEventCode(control, formOutput, formTargetDevice);

			// Adds the control variable to the output item after all of its statements have been
			// written.
			formOutput.ClientSideCode.AppendToItem(this.ControlVariableName);
		}

		#endregion
	}
}
