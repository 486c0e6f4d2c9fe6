/*
 * Chooses the concrete FormDeployer that will render a form, based on its FormType and, for some
 * types, on properties of the form itself. CreateFormDeployer switches on the type. Log-on forms
 * and the large group of ordinary form types branch again on the form's TouchEnabled flag, and
 * header forms are handed to FormHeaderDeployerFactory. Capture scan activity forms go through
 * CreateScanTakeActivityFormDeployer, which inspects the form's tablet form and its drop-down
 * policy controls. Every deployer is built from the same form, theme and target device, so the
 * caller supplies all three once and gets back a deployer ready to use.
 */
namespace DalsaTix.FormsServer.Html.Forms
{
	using System.Diagnostics.CodeAnalysis;

	using DalsaTix.Common;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Forms.Controls;
	using DalsaTix.FormsServer.Html.Forms.Deployer;
	using DalsaTix.FormsServer.Html.Header;

	/// <summary>
	/// The factory which generates a FormDeployer based on the type of the form.
	/// </summary>
	public static class FormDeployerFactory
	{
		/// <summary>
		/// Generates a FormDeployer based on the type of the form.
		/// </summary>
		/// <param name="formType">The type of the form for which a FormDeployer is required.</param>
		/// <param name="form">Form object</param>
		/// <param name="theme">The theme.</param>
		/// <param name="formTargetDevice">Mobile or desktop device</param>
		/// <returns>The FormDeployer depending upon the type of the form.</returns>
		[SuppressMessage("Microsoft.Design",
			"CA1062:Validate Arguments Of Public Methods",
			Justification = "Need method to allow build to succeed")]
		public static FormDeployer CreateFormDeployer(FormType formType, Form form, Theme theme, FormTargetDevice formTargetDevice)
		{
			// Stays null for any FormType that no case lists, so callers receive null rather than
			// an exception for a type this factory does not handle.
			FormDeployer formDeployer = null;
			switch (formType)
			{
				case FormType.LogOnForm:
					// Touch-enabled log-on forms get a dedicated touch deployer; all other log-on
					// forms use the standard log-on deployer.
					if (form.TouchEnabled)
					{
						formDeployer = new TouchLogOnFormDeployer(form, theme, formTargetDevice);
					}
					else
					{
						formDeployer = new LogOnFormDeployer(form, theme, formTargetDevice);
					}
					break;

				case FormType.SimpleForm:
				case FormType.CaptureProcessingForm:
				case FormType.ValidationActivityForm:
				case FormType.CaptureProcessingCompletedForm:
				case FormType.GenericDocumentForm:
				case FormType.UserInteraction:
				case FormType.MonitorEventNotActionable:
				case FormType.MonitorEventActionable:
				case FormType.MonitorEventInformation:
				case FormType.MonitorEventSummary:
				case FormType.CreateNewJob:
				case FormType.Task:
				case FormType.MFPTakeActivityForm:
				case FormType.MFPScanCNJForm:
				case FormType.MFPWorkQueueForm:
				case FormType.Entity:
					// These types share one rendering path. A null form, or one without touch
					// support, falls through to SimpleFormDeployer, so TouchFormDeployer is built
					// only when a form is present and TouchEnabled is true.
					if (form != null && form.TouchEnabled)
					{
						formDeployer = new TouchFormDeployer(form, theme, formTargetDevice);
					}
					else
					{
						formDeployer = new SimpleFormDeployer(form, theme, formTargetDevice);
					}
					break;

				case FormType.HeaderForm:
					// Header forms need a further choice made by a separate factory, and whatever
					// that factory returns is returned from here unchanged.
					formDeployer = FormHeaderDeployerFactory.CreateFormHeaderDeployer(form, theme, formTargetDevice);
					break;

				case FormType.WorkQueueForm:
					formDeployer = new WorkQueueFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.CustomForm:
					formDeployer = new CustomFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.CaptureScanCNJForm:
					formDeployer = new CaptureScanCNJFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.CaptureValidationActivityForm:
					formDeployer = new CaptureValidationActivityFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.CaptureVerificationActivityForm:
					formDeployer = new CaptureVerificationActivityFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.CaptureScanActivityForm:
					// The formDeployer passed here is still null; the helper picks between the
					// capture scan deployer and the simple deployer.
					formDeployer = CreateScanTakeActivityFormDeployer(form, theme, formTargetDevice, formDeployer);
					break;

				case FormType.CaptureDocumentReviewActivityForm:
					formDeployer = new CaptureDocumentReviewActivityFormDeployer(form, theme, formTargetDevice);
					break;

				// All four document form types share DocumentFormDeployer; the folder and
				// multiview groups below follow the same many-types-to-one-deployer pattern.
				case FormType.DocumentForm:
				case FormType.CaptureDocumentForm:
				case FormType.CaptureReindexDocumentForm:
				case FormType.CaptureValidationDocumentForm:
					formDeployer = new DocumentFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.FolderForm:
				case FormType.CaptureFolderForm:
				case FormType.CaptureFolderContentForm:
				case FormType.CaptureReindexFolderContent:
					formDeployer = new FolderFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.MultiviewForm:
				case FormType.CaptureMultiViewForm:
					formDeployer = new MultiviewFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.MultiViewActivityScanTypeForm:
					formDeployer = new ScanActivityMultiviewFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.MultiViewActivityValidateTypeForm:
					formDeployer = new ValidationActivityMultiviewFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.MultiViewActivityVerifyTypeForm:
					formDeployer = new VerificationActivityMultiviewFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.MultiViewActivityReviewTypeForm:
					formDeployer = new DocumentReviewActivityMultiviewFormDeployer(form, theme, formTargetDevice);
					break;

				case FormType.DeviceForm:
					formDeployer = new DeviceFormDeployer(form, theme, formTargetDevice);
					break;
			}

			return formDeployer;
		}

		/// <summary>
		/// Create an Device FormDeployer based on the Scan Policy defined on the form
		/// </summary>
		/// <param name="form">Form object</param>
		/// <param name="theme">The theme.</param>
		/// <param name="formTargetDevice">Mobile or desktop device</param>
		/// <param name="formDeployer">The FormDeployer depending upon the type of the form.</param>
		/// <returns>Returns the Device type FormDeployer</returns>
		private static FormDeployer CreateScanTakeActivityFormDeployer(Form form, Theme theme, FormTargetDevice formTargetDevice, FormDeployer formDeployer)
		{
			// Only a form that has a tablet form is inspected further; a null form, or one with no
			// tablet form, always gets CaptureScanActivityFormDeployer.
			if (form != null && form.TabletForm != null)
			{
				FormControlCollection scanPoliciesControl = form.GetFormControlsBasedOnType(FormControlType.DropDownPolicy);

				// One or more DropDownPolicy controls select the capture scan deployer; for
				// example, a tablet form with a count of zero such controls is deployed by
				// SimpleFormDeployer instead.
				if (scanPoliciesControl.Count > 0)
				{
					formDeployer = new CaptureScanActivityFormDeployer(form, theme, formTargetDevice);
				}
				else
				{
					formDeployer = new SimpleFormDeployer(form, theme, formTargetDevice);
				}
			}
			else
			{
				formDeployer = new CaptureScanActivityFormDeployer(form, theme, formTargetDevice);
			}

			// Each branch above assigns formDeployer, so the returned deployer is never the one
			// that was passed in.
			return formDeployer;
		}
	}
}
