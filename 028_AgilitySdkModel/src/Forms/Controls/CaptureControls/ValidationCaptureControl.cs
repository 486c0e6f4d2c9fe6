/*
 * Holds the settings of a Validation control on a Capture form as a DataContract-serializable SDK
 * object, and converts it to and from the matching core-model ValidationCaptureControl. Each
 * setter stores its value in a private field and mostly reports the change through
 * OnPropertyChanged. ConvertToCoreModel builds a new core object, lets the base overload copy the
 * shared control members, then copies each setting here, casting the short-typed modes to core
 * enums. ConvertFromCoreModel runs the base conversion first and then copies the settings back,
 * filling the existing RejectionReasons and VariablesView objects in place. CreateEvents adds one
 * empty FormEvent per supported event type after the base class adds its own.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

using Agility.Common;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Enumerations;

using Agility.Sdk.Model.Lookups;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
	/// <summary>
	/// Defines a Capture Validation control.
	/// </summary>
	/// <example>
	/// The following example creates three dictionary lookup tables that can be used for a configured combo box locations like rejection reasons, and for autocomplete.
	/// <code source="..\Source Code\ObjectModel\OMExamples.cs" region="CreateThreeLookupTableCollections" language="C#" />
	/// The following example configures rejection reasons in the Validation control of a Capture form. It uses a dictionary lookup table defined elsewhere named "BadImageReasons".
	/// <code source="..\Source Code\ObjectModel\Forms\Controls\CaptureControls\ValidationCaptureControl1.cs" region="ValidationCaptureControl1" language="C#" />
	/// The following example configures autocomplete in the Validation control of a Capture form. The values are chosen from either one of three dictionary lookup tables. Two of those tables are defined elsewhere.
	/// <code source="..\Source Code\ObjectModel\Forms\Controls\CaptureControls\ValidationCaptureControl2.cs" region="ValidationCaptureControl1" language="C#" />
	/// </example>
	[DataContract(Name = "ValidationCaptureControl", Namespace = "http://www.vendor.example/agility/services/sdk")]
	public class ValidationCaptureControl : CaptureFormControl
	{
		/// <summary>
		/// Raw short form of the core ThumbnailPanelDisplayMode enum; it is cast both ways during
		/// conversion and nothing here checks that the number matches a defined enum member.
		/// </summary>
		private short thumbnailPanelDisplayMode;
		private bool preserveDocumentTypeForSplitDocuments;
		private bool disableAutomaticFieldNavigation;
		/// <summary>
		/// The constructors set this to a new LookupIdentity, because ConvertFromCoreModel fills it
		/// in place rather than replacing it.
		/// </summary>
		private LookupIdentity rejectionReasons;
		private CaptureVariablesView variablesView;
		private string documentDisplayText;
		private string folderDisplayText;
		private string activityDisplayText;
		private bool disableMergeDocumentConfirmation;
		private bool disableSplitDocumentConfirmation;
		private bool enableInPlaceEditor;
		private bool disableChangeDocumentTypeConfirmation;
		/// <summary>
		/// Raw short form of CaptureComboBoxAutoCompleteMatchType, kept as a short in the same way
		/// as the thumbnail mode.
		/// </summary>
		private short autoCompleteMatchType;
		/// <summary>
		/// Initializes a new instance of this class with default settings.
		/// </summary>
		public ValidationCaptureControl()
		{
			// The constructors both set the same defaults; going through the setters means change
			// notifications can fire during construction, for example RejectionReasons going from
			// null to a new instance.
			this.RejectionReasons = new LookupIdentity();
			this.DisableMergeDocumentConfirmation = false;
			this.DisableSplitDocumentConfirmation = false;
			this.DisableChangeDocumentTypeConfirmation = false;
			this.AutoCompleteMatchType = (short)CaptureComboBoxAutoCompleteMatchType.None;
		}

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public ValidationCaptureControl(FormIdentity formIdentity)
			: base(formIdentity, (short)FormControlType.ValidationCaptureControl)
		{
			// Same defaults as the parameterless constructor; keep the two lists in step when
			// adding a setting.
			this.RejectionReasons = new LookupIdentity();
			this.DisableMergeDocumentConfirmation = false;
			this.DisableSplitDocumentConfirmation = false;
			this.DisableChangeDocumentTypeConfirmation = false;
			this.AutoCompleteMatchType = (short)CaptureComboBoxAutoCompleteMatchType.None;
		}

		/// <summary>
		/// Disables automatic navigation through fields as they are filled in.
		/// </summary>
		/// <value><b><see langword="true" /></b> if automatic navigation is disabled; 
		/// otherwise, <b>false</b>.</value>
		[DataMember(Name = "DisableAutomaticFieldNavigation", Order = 2, IsRequired = false)]
		public bool DisableAutomaticFieldNavigation
		{
			get { return this.disableAutomaticFieldNavigation; }
			set
			{
				// No equality check, so assigning the current value still raises a change
				// notification.
				this.disableAutomaticFieldNavigation = value;
				this.OnPropertyChanged("DisableAutomaticFieldNavigation");
			}
		}

		/// <summary>
		/// The collection of rejection reasons for a capture form.
		/// </summary>
		[DataMember(Name = "RejectionReasons", Order = 4, IsRequired = false)]
		public LookupIdentity RejectionReasons
		{
			get { return this.rejectionReasons; }
			set
			{
				// Only an assignment that differs by the != operator raises a notification, so
				// assigning the same instance again is silent.
				if (this.rejectionReasons != value)
				{
					this.rejectionReasons = value;
					this.OnPropertyChanged("RejectionReasons");
				}
			}
		}

		/// <summary>
		/// Gets or sets variables view settings configuration.
		/// </summary>
		/// <value>The variables view settings.</value>
		[DataMember(Name = "VariablesView", Order = 5, IsRequired = false)]
		public CaptureVariablesView VariablesView
		{
			get { return this.variablesView; }
			set
			{
				// No null check; a null view is allowed here and skipped during
				// ConvertToCoreModel.
				this.variablesView = value;
				this.OnPropertyChanged("VariablesView");
			}
		}
		/// <summary>
		/// The text to display for a document.
		/// </summary>
		[DataMember(Name = "DocumentDisplayText", Order = 6, IsRequired = false)]
		public string DocumentDisplayText
		{
			get { return this.documentDisplayText; }
			set
			{
				// Display text is stored as given; null and empty strings are copied unchanged to
				// the core model.
				this.documentDisplayText = value;
				this.OnPropertyChanged("DocumentDisplayText");
			}
		}
		/// <summary>
		/// the text to display for a folder. 
		/// </summary>
		[DataMember(Name = "FolderDisplayText", Order = 7, IsRequired = false)]
		public string FolderDisplayText
		{
			get { return this.folderDisplayText; }
			set
			{
				this.folderDisplayText = value;
				this.OnPropertyChanged("FolderDisplayText");
			}
		}
		/// <summary>
		/// The title of the activity.
		/// </summary>
		[DataMember(Name = "ActivityDisplayText", Order = 8, IsRequired = false)]
		public string ActivityDisplayText
		{
			get { return this.activityDisplayText; }
			set
			{
				this.activityDisplayText = value;
				this.OnPropertyChanged("ActivityDisplayText");
			}
		}

		/// <summary>
		/// <para>
		/// Indicates that the document type is preserved for original documents after a split and also for
		/// the split documents created. When <b>False</b>, operators must manually verify all the document
		/// at each new document.
		/// </para>
		/// <para>
		/// Use this property to preserve a document type only when additional documents belong to one 
		/// existing document.
		/// </para>
		/// </summary>
		[DataMember(Name = "PreserveDocumentTypeForSplitDocuments", Order = 9, IsRequired = false)]
		public bool PreserveDocumentTypeForSplitDocuments
		{
			get { return this.preserveDocumentTypeForSplitDocuments; }
			set
			{
				// Stored and copied as a plain flag; this class adds no behaviour around document
				// splits.
				this.preserveDocumentTypeForSplitDocuments = value;
				this.OnPropertyChanged("PreserveDocumentTypeForSplitDocuments");
			}
		}
		/// <summary>
		/// Sets ThumbnailPanelDisplayMode for the Validation control.
		/// </summary>
		/// <value>The thumbnail panel display mode.</value>
		[DataMember(Name = "ThumbnailPanelDisplayMode", Order = 10, IsRequired = false)]
		public short ThumbnailPanelDisplayMode
		{
			get { return this.thumbnailPanelDisplayMode; }
			set
			{
				// Any short is accepted; the enum cast during ConvertToCoreModel does not reject
				// numbers outside the defined members.
				this.thumbnailPanelDisplayMode = value;
				this.OnPropertyChanged("ThumbnailPanelDisplayMode");
			}

		}

		/// <summary>
		/// Disables the merge document confirmation check box.
		/// </summary>
		/// <value><c>true</c> if [disable merge document confirmation]; otherwise, <c>false</c>.</value>
		[DataMember(Name = "DisableMergeDocumentConfirmation", Order = 11, IsRequired = false)]
		public bool DisableMergeDocumentConfirmation
		{
			get { return this.disableMergeDocumentConfirmation; }
			set
			{
				// Like the other confirmation flags, this is copied one to one in both conversion
				// directions.
				this.disableMergeDocumentConfirmation = value;
				this.OnPropertyChanged("DisableMergeDocumentConfirmation");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to [disable split document confirmation].
		/// </summary>
		/// <value><c>true</c> if [disable split document confirmation]; otherwise, <c>false</c>.</value>
		[DataMember(Name = "DisableSplitDocumentConfirmation", Order = 12, IsRequired = false)]
		public bool DisableSplitDocumentConfirmation
		{
			get { return this.disableSplitDocumentConfirmation; }
			set
			{
				this.disableSplitDocumentConfirmation = value;
				this.OnPropertyChanged("DisableSplitDocumentConfirmation");
			}
		}

		/// <summary>
		/// Enables In Place Editor (IPE).
		/// </summary>
		[DataMember(Name = "EnableInPlaceEditor", Order = 13, IsRequired = false)]
		public bool EnableInPlaceEditor
		{
			get { return this.enableInPlaceEditor; }
			set
			{
				// Plain flag copied one to one to and from the core model.
				this.enableInPlaceEditor = value;
				this.OnPropertyChanged("EnableInPlaceEditor");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [disable change document type confirmation].
		/// </summary>
		/// <value><c>true</c> if [disable change document type confirmation]; otherwise, <c>false</c>.</value>
		[DataMember(Name = "DisableChangeDocumentTypeConfirmation", Order = 14, IsRequired = false)]
		public bool DisableChangeDocumentTypeConfirmation
		{
			get { return this.disableChangeDocumentTypeConfirmation; }
			set { this.disableChangeDocumentTypeConfirmation = value; }
		}

		/// <summary>
		/// Match type for combo box autocomplete, stored as the short value of
		/// CaptureComboBoxAutoCompleteMatchType; the setter raises a notification only when the
		/// number actually changes, so setting None twice notifies at most once.
		/// </summary>
		[DataMember(Name = "AutoCompleteMatchType", Order = 15, IsRequired = false)]
		public short AutoCompleteMatchType
		{
			get { return this.autoCompleteMatchType; }
			set
			{
				if (this.autoCompleteMatchType != value)
				{
					this.autoCompleteMatchType = value;
					this.OnPropertyChanged("AutoCompleteMatchType");
				}
			}
		}

		/// <summary>
		/// Hides the fields without a value in the Validation view.
		/// </summary>
		[DataMember(Name = "HideEmptyFieldsTab", Order = 16, IsRequired = false)]
		public bool HideEmptyFieldsTab { get; set; }

		#region ICoreModelConvertible<FormControl> Members

		/// <summary>
		/// Builds a new core-model control; FormIdentity must be set, because its own
		/// ConvertToCoreModel result is passed to the core constructor.
		/// </summary>
		public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Forms.Controls.CaptureControls.ValidationCaptureControl target =
				new DalsaTix.Core.Model.Forms.Controls.CaptureControls.ValidationCaptureControl(this.FormIdentity.ConvertToCoreModel());
			// The base overload fills the members shared by all form controls and returns the
			// control it was given; the cast back relies on it returning that same core
			// ValidationCaptureControl.
			target = (DalsaTix.Core.Model.Forms.Controls.CaptureControls.ValidationCaptureControl)this.ConvertToCoreModel(target);

			// Settings specific to this control are copied after the shared ones, so they are not
			// overwritten by the base step.
			target.DisableAutomaticFieldNavigation = this.DisableAutomaticFieldNavigation;
			// A null RejectionReasons or VariablesView is skipped, leaving whatever the core
			// constructor set on the target.
			if (this.RejectionReasons != null)
			{
				target.RejectionReasons = this.RejectionReasons.ConvertToCoreModel();
			}
			if (this.VariablesView != null)
			{
				target.VariablesView = this.VariablesView.ConvertToCoreModel();
			}
			target.DocumentDisplayText = this.DocumentDisplayText;
			target.FolderDisplayText = this.FolderDisplayText;
			target.ActivityDisplayText = this.ActivityDisplayText;
			target.PreserveDocumentTypeForSplitDocuments = this.PreserveDocumentTypeForSplitDocuments;
			// Plain numeric cast: a stored 2 becomes the enum member whose underlying value is 2,
			// or an undefined enum value if there is none.
			target.ThumbnailPanelDisplayMode = (ThumbnailPanelDisplayMode)this.ThumbnailPanelDisplayMode;

			target.DisableMergeDocumentConfirmation = this.DisableMergeDocumentConfirmation;
			target.DisableSplitDocumentConfirmation = this.DisableSplitDocumentConfirmation;
			target.EnableInPlaceEditor = this.EnableInPlaceEditor;
			target.DisableChangeDocumentTypeConfirmation = this.DisableChangeDocumentTypeConfirmation;
			// Same unchecked numeric cast as the thumbnail mode.
			target.AutoCompleteMatchType = (CaptureComboBoxAutoCompleteMatchType)this.AutoCompleteMatchType;
			// HideEmptyFieldsTab is an auto-property, so its value is copied straight across.
			target.HideEmptyFieldsTab = this.HideEmptyFieldsTab;

			return target;
		}

		/// <summary>
		/// Precondition: coreModelObject must be a core ValidationCaptureControl; the as cast gives
		/// null for any other control type, and the first use of source then throws
		/// NullReferenceException.
		/// </summary>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
		{
			// A null argument is rejected here, before the cast or the base conversion runs.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			DalsaTix.Core.Model.Forms.Controls.CaptureControls.ValidationCaptureControl source =
				coreModelObject as DalsaTix.Core.Model.Forms.Controls.CaptureControls.ValidationCaptureControl;
			// The base conversion takes the original argument and runs before the control-specific
			// members are copied.
			base.ConvertFromCoreModel(coreModelObject);

			this.DisableAutomaticFieldNavigation = source.DisableAutomaticFieldNavigation;
			if (source.RejectionReasons != null)
			{
				// The existing RejectionReasons is updated in place, which relies on it being
				// non-null (the constructors ensure this); when the source has none, the current
				// value stays unchanged.
				this.RejectionReasons.ConvertFromCoreModel(source.RejectionReasons);
			}
			// After this step VariablesView is never null, even when the source has no view, so
			// callers can read it without a check.
			if (this.VariablesView == null)
			{
				this.VariablesView = new CaptureVariablesView();
			}
			if (source.VariablesView != null)
			{
				// Like RejectionReasons, the view is filled in place and left as is when the
				// source has none.
				this.VariablesView.ConvertFromCoreModel(source.VariablesView);
			}
			this.DocumentDisplayText = source.DocumentDisplayText;
			this.FolderDisplayText = source.FolderDisplayText;
			this.ActivityDisplayText = source.ActivityDisplayText;
			this.PreserveDocumentTypeForSplitDocuments = source.PreserveDocumentTypeForSplitDocuments;
			// The enum is narrowed to short without a range check.
			this.ThumbnailPanelDisplayMode = (short)source.ThumbnailPanelDisplayMode;
			// The split and merge flags are read here in the reverse of the order used in
			// ConvertToCoreModel; each is a separate assignment, so the order has no effect on the
			// result.
			this.DisableSplitDocumentConfirmation = source.DisableSplitDocumentConfirmation;
			this.DisableMergeDocumentConfirmation = source.DisableMergeDocumentConfirmation;
			this.EnableInPlaceEditor = source.EnableInPlaceEditor;
			this.DisableChangeDocumentTypeConfirmation = source.DisableChangeDocumentTypeConfirmation;
			// This goes through the setter, so a notification fires only when the incoming match
			// type differs from the current one.
			this.AutoCompleteMatchType = (short)source.AutoCompleteMatchType;
			this.HideEmptyFieldsTab = source.HideEmptyFieldsTab;
		}

		#endregion

		/// <summary>
		/// Adds one FormEvent for each event type this control supports, 28 in all, on top of
		/// whatever the base class adds.
		/// </summary>
		public override void CreateEvents()
		{
			// The base events are added first, so they come before the ones added below in
			// FormControlEvents.
			base.CreateEvents();
			// Each event starts with a new, empty action collection and the event type cast to
			// short; actions are attached elsewhere.
			Model.Forms.Events.FormEvent activateEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnActivate
			};

			Model.Forms.Events.FormEvent blurEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnBlur
			};

			Model.Forms.Events.FormEvent changeEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnChange
			};

			Model.Forms.Events.FormEvent clickEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnClick
			};

			Model.Forms.Events.FormEvent deActivateEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnDeActivate
			};

			Model.Forms.Events.FormEvent deleteRowEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnDeleteRow
			};

			Model.Forms.Events.FormEvent insertRowEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnInsertRow
			};

			Model.Forms.Events.FormEvent loadDataEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnLoadData
			};

			Model.Forms.Events.FormEvent mouseDoubleClickEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnMouseDoubleClick
			};

			Model.Forms.Events.FormEvent mouseMoveEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnMouseMove
			};

			Model.Forms.Events.FormEvent rowChangeEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnRowChange
			};

			Model.Forms.Events.FormEvent selectSubformEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnSelectSubform
			};

			Model.Forms.Events.FormEvent submitEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnSubmit
			};

			Model.Forms.Events.FormEvent unloadFormEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnUnloadForm
			};

			Model.Forms.Events.FormEvent cancelEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnCancel
			};

			// The thumbnail, zoom, rotate, image flip and item mouse events cover the document
			// image and thumbnail views of this control.
			Model.Forms.Events.FormEvent changeThumbnailEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnChangeThumbnail
			};
			Model.Forms.Events.FormEvent zoomEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnZoom
			};

			Model.Forms.Events.FormEvent rotateEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnRotate
			};

			Model.Forms.Events.FormEvent afterLoadingEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnAfterLoading
			};

			Model.Forms.Events.FormEvent beforeSubmittingEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnBeforeSubmitting
			};

			Model.Forms.Events.FormEvent keyDownEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnKeyDown
			};

			Model.Forms.Events.FormEvent itemMouseDownEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnItemMouseDown
			};

			Model.Forms.Events.FormEvent itemMouseMoveEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnItemMouseMove
			};

			Model.Forms.Events.FormEvent itemMouseDoubleClickEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnItemMouseDoubleClick
			};

			Model.Forms.Events.FormEvent imageFlipEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnImageFlip
			};

			Model.Forms.Events.FormEvent popupMenuEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnPopupMenu
			};

			Model.Forms.Events.FormEvent windowResizeEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnWindowResize
			};

			Model.Forms.Events.FormEvent scrollEvent = new Model.Forms.Events.FormEvent()
			{
				Actions = new Model.Forms.Events.FormActionSummaryCollection(),
				EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.OnScroll
			};

			// The order of these Add calls sets the order of FormControlEvents, and it differs
			// from the creation order above: the item mouse move, item double click and image flip
			// events come right after load data. Each call appends a full new set, and nothing
			// here checks for events that are already present.
			base.FormControlEvents.Add(activateEvent);
			base.FormControlEvents.Add(blurEvent);
			base.FormControlEvents.Add(changeEvent);
			base.FormControlEvents.Add(clickEvent);
			base.FormControlEvents.Add(deActivateEvent);
			base.FormControlEvents.Add(deleteRowEvent);
			base.FormControlEvents.Add(insertRowEvent);
			base.FormControlEvents.Add(loadDataEvent);
			base.FormControlEvents.Add(itemMouseMoveEvent);
			base.FormControlEvents.Add(itemMouseDoubleClickEvent);
			base.FormControlEvents.Add(imageFlipEvent);
			base.FormControlEvents.Add(mouseDoubleClickEvent);
			base.FormControlEvents.Add(itemMouseDownEvent);
			base.FormControlEvents.Add(mouseMoveEvent);
			base.FormControlEvents.Add(rowChangeEvent);
			base.FormControlEvents.Add(selectSubformEvent);
			base.FormControlEvents.Add(submitEvent);
			base.FormControlEvents.Add(unloadFormEvent);
			base.FormControlEvents.Add(cancelEvent);
			base.FormControlEvents.Add(changeThumbnailEvent);
			base.FormControlEvents.Add(zoomEvent);
			base.FormControlEvents.Add(rotateEvent);
			base.FormControlEvents.Add(afterLoadingEvent);
			base.FormControlEvents.Add(beforeSubmittingEvent);
			base.FormControlEvents.Add(keyDownEvent);
			base.FormControlEvents.Add(popupMenuEvent);
			base.FormControlEvents.Add(windowResizeEvent);
			base.FormControlEvents.Add(scrollEvent);
		}
	}

}
