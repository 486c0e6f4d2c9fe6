/*
 * Maps a form control's type to the deployer object that will render it. The single factory method
 * switches on the FormControlType value and constructs the matching deployer. It passes the same
 * cell orientation, control, form, theme and target device to every deployer. The form action
 * events are forwarded only to the deployers whose constructors accept them. Callers get back a
 * FormControlDeployer and work with it through the base type, so the concrete class chosen here
 * decides how the control is deployed.
 */
namespace DalsaTix.FormsServer.Html.Controls
{
	using System.Diagnostics.CodeAnalysis;
	using DalsaTix.Common;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
	using DalsaTix.Core.Model.Forms.Controls;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.FormsServer.Html.Controls.Capture;

	/// <summary>
	/// Allows the creation of form control deployers that derive from the FormControlDeployer class.
	/// </summary>
	public static class FormControlDeployerFactory
	{
		/// <summary>
		/// Creates form control deployers of various kinds.
		/// </summary>
		/// <param name="cellOrientation">The orientation of the cell displaying the control.</param>
		/// <param name="formControlType">The type of form control deployer to return.</param>
		/// <param name="formControl">The form control to bind to the deployer.</param>
		/// <param name="events">Action events which are associated with this control.</param>
		/// <param name="form">The form that the control to be deployed exists within.</param>
		/// <param name="theme">The theme of the form that the control to be deployed exists within.</param>
		/// <param name="formTargetDevice">The form target device.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Coupling cannot be avoided")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "A simple switch is the most intuitive way to do this!")]
		public static FormControlDeployer CreateFormControlDeployer(short cellOrientation, FormControlType formControlType, FormControl formControl, FormActionCollection events, Form form, Theme theme, FormTargetDevice formTargetDevice)
		{
			// The deployer stays null when no case matches, because the switch has no default
			// branch. A FormControlType value that is not listed below therefore yields a null
			// return rather than an exception, and callers have to check for it.
			FormControlDeployer deployer = null;

			// Each case builds one concrete deployer and then breaks, so exactly one constructor
			// runs per call. Constructors come in two shapes. One takes the events collection as
			// its third argument and the other omits it. For a type whose deployer has no events
			// parameter, the events passed in are not used for that control.
			switch (formControlType)
			{
				// Button, Calendar, CheckBox, DropDownList, FileUpload, RadioButtonList, Tab,
				// Table and TextBox receive the events collection. The other basic controls in
				// this group are built without it.
				case FormControlType.Button:
					deployer = new ButtonControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.Calendar:
					deployer = new CalendarControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.CaseHealth:
					// CaseHealth is the first case here that uses the shorter constructor without
					// events. Any action events supplied with such a control are not passed to its
					// deployer.
					deployer = new CaseHealthControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.CheckBox:
					deployer = new CheckBoxControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.CustomControl:
					// CustomControl maps to CustomControlControlDeployer, which is built without
					// the events collection.
					deployer = new CustomControlControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.DashboardControl:
					deployer = new DashboardControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.DropDownList:
					deployer = new DropDownListControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.EmbeddedPageControl:
					deployer = new EmbeddedPageControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.FileUpload:
					deployer = new FileUploadControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.Grid:
					deployer = new GridControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.HorizontalRule:
					deployer = new HorizontalRuleControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.Hyperlink:
					deployer = new HyperlinkControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
                case FormControlType.Image:
					deployer = new ImageControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.Label:
					deployer = new LabelControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.LanguageSelectorControl:
					deployer = new LanguageSelectorControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.Panel:
					deployer = new PanelControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.ProcessViewer:
					deployer = new ProcessViewerControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.RadioButtonList:
					deployer = new RadioButtonListControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.ReportViewer:
					deployer = new ReportViewerControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.Tab:
					deployer = new TabControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.Table:
					deployer = new TableControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.TextBox:
					deployer = new TextBoxControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				#region Capture Controls

				// Every capture-control case in this region passes the events collection to its
				// deployer. The region markers only group the source and have no effect on how the
				// switch behaves.
				case FormControlType.CreateNewJobScanCaptureControl:
					deployer = new CreateNewJobScanCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.ValidationCaptureControl:
					deployer = new ValidationCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.VerificationCaptureControl:
					deployer = new VerificationCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.DocumentReviewCaptureControl:
					deployer = new DocumentReviewCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.CreateNewActivityScanCaptureControl:
					deployer = new CreateNewActivityScanCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
                // TextField, CheckBox, ComboBox and Table capture controls each have their own
                // deployer class, and each receives the same seven arguments.
                case FormControlType.TextFieldCaptureControl:
                    deployer = new TextFieldCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
		            break;
                case FormControlType.CheckBoxCaptureControl:
				    deployer = new CheckBoxCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.ComboBoxCaptureControl:
				    deployer = new ComboBoxCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.TableCaptureControl:
				    deployer = new TableCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.DeviceTextFieldControl:
                    deployer = new DeviceTextFieldControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.DeviceComboBoxControl:
                    deployer = new DeviceComboBoxControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
				#endregion
				// EntityInstance, WorkQueue, Summary and Checklist controls are deployed without
				// events. ResourceTree and JobList, which follow, receive the events collection.
				case FormControlType.EntityInstanceControl:
					deployer = new EntityInstanceControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.WorkQueueControl:
					deployer = new WorkQueueControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.SummaryControl:
					deployer = new SummaryControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
                case FormControlType.ChecklistControl:
                    deployer = new ChecklistControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
                    break;
                case FormControlType.ResourceTreeControl:
                    deployer = new ResourceTreeControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.JobListControl:
                    deployer = new JobListControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                // DocumentViewer, ThumbnailViewer, DocumentContainer, the two mobile capture
                // controls and Canvas all receive the events collection.
                case FormControlType.DocumentViewerControl:
					deployer = new DocumentViewerControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
				case FormControlType.ThumbnailViewerControl:
					deployer = new ThumbnailViewerControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
				case FormControlType.DocumentContainerControl:
					deployer = new DocumentContainerControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.MobileCaptureBarcodeControl:
                    deployer = new MobileCaptureBarcodeControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.MobileCaptureControl:
                    deployer = new MobileCaptureControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.CanvasControl:
                    deployer = new CanvasControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
				// ActivityAction, JobAction and CreateNewAssociatedJob controls are constructed
				// without events.
				case FormControlType.ActivityActionControl:
					deployer = new ActivityActionControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.JobActionControl:
					// The class name here does not simply append "Deployer" to the enum name.
					// JobActionControl is mapped to JobActionButtonControlDeployer.
					deployer = new JobActionButtonControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
				case FormControlType.CreateNewAssociatedJobControl:
					deployer = new CreateNewAssociatedJobControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
					break;
                // CCMComposer and Workload controls receive the events collection.
                // PerceptiveViewer, which follows, does not.
                case FormControlType.CCMComposerControl:
				    deployer = new CCMComposerControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.WorkloadControl:
				    deployer = new WorkloadControlDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
                    break;
                case FormControlType.PerceptiveViewerControl:
                    deployer = new PerceptiveViewerControlDeployer(cellOrientation, formControl, form, theme, formTargetDevice);
                    break;
				// CustomActionButton is the last mapped type. Its deployer receives the events
				// collection.
				case FormControlType.CustomActionButton:
					deployer = new CustomActionButtonDeployer(cellOrientation, formControl, events, form, theme, formTargetDevice);
					break;
			}

			// The result is either the newly constructed deployer for the matched type or null
			// when the type is not handled above.
			return deployer;
		}
	}
}
