using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using coreModel = DalsaTix.Core.Model;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Events;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Lookups;
using Agility.Sdk.Model;

namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
	/// <summary>
	/// Inherits FormControl and represents a control used in the Review of a captured Document
	/// </summary>
	[DataContract(Name = "DocumentReviewCaptureControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentReviewCaptureControl : CaptureFormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<coreModel.Forms.Controls.FormControl>
	{
		#region Member Variables
		private Boolean disableAutomaticFieldNavigation = false;
		private Boolean enableDocumentFields = false;
		private Boolean enableFolderFields = false;
		private LookupIdentity rejectionReasons = null;
		private CaptureVariablesView variablesView = null;
		private String documentDisplayText = null;
		private String folderDisplayText = null;
		private String activityDisplayText = null;
		private Boolean preserveDocumentTypeForSplitDocuments = false;
		private Boolean navigateToNextError = false;
		private Int16 thumbnailPanelDisplayMode;
		private Boolean disableMergeDocumentConfirmation = false;
		private Boolean disableSplitDocumentConfirmation = false;
		private Boolean showDocumentConfidence;
		private Int16 autoCompleteMatchType;
		#endregion
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentReviewCaptureControl" /> class.
		/// </summary>
		public DocumentReviewCaptureControl()
			: base()
		{
			RejectionReasons = new LookupIdentity();
			DisableMergeDocumentConfirmation = false;
			DisableSplitDocumentConfirmation = false;
			ShowDocumentConfidence = true;
			AutoCompleteMatchType = (Int16)coreModel.Enumerations.CaptureComboBoxAutoCompleteMatchType.PrefixMatch;
		}

		/// <summary>
		/// ﻿Initializes a new instance of the <see cref="DocumentReviewCaptureControl" /> class.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		public DocumentReviewCaptureControl(FormIdentity formIdentity)
			: base(formIdentity, (Int16)DalsaTix.Core.Model.Enumerations.FormControlType.DocumentReviewControl)
		{
			RejectionReasons = new LookupIdentity();
			DisableMergeDocumentConfirmation = false;
			DisableSplitDocumentConfirmation = false;
			ShowDocumentConfidence = true;
			AutoCompleteMatchType = (Int16)coreModel.Enumerations.CaptureComboBoxAutoCompleteMatchType.PrefixMatch;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The flag which determines if automatic field navigation is disabled.
		/// </summary>
		[DataMember(Name = "DisableAutomaticFieldNavigation", Order = 2, IsRequired = false)]
		public Boolean DisableAutomaticFieldNavigation
		{
			get
			{
				return disableAutomaticFieldNavigation;
			}
			set
			{
				disableAutomaticFieldNavigation = value;
				this.OnPropertyChanged("DisableAutomaticFieldNavigation");
			}
		}

		/// <summary>
		/// ﻿Gets and sets ﻿Rejection Reasons.
		/// </summary>
		[DataMember(Name = "RejectionReasons", Order = 4, IsRequired = false)]
		public LookupIdentity RejectionReasons
		{
			get
			{
				return rejectionReasons;
			}
			set
			{
				if (rejectionReasons != value)
				{
					rejectionReasons = value;
					this.OnPropertyChanged("RejectionReasons");
				}
			}
		}

		/// <summary>
		/// Gets and sets the variables view.
		/// </summary>
		[DataMember(Name = "VariablesView", Order = 6, IsRequired = false)]
		public CaptureVariablesView VariablesView
		{
			get { return variablesView; }
			set
			{
				variablesView = value;
				this.OnPropertyChanged("VariablesView");
			}
		}

		/// <summary>
		/// Gets and sets  ﻿the Document Display Text.
		/// </summary>
		[DataMember(Name = "DocumentDisplayText", Order = 7, IsRequired = false)]
		public String DocumentDisplayText
		{
			get
			{
				return documentDisplayText;
			}
			set
			{
				documentDisplayText = value;
				this.OnPropertyChanged("DocumentDisplayText");
			}
		}

		/// <summary>
		/// Gets and sets the Folder Display Text.
		/// </summary>
		[DataMember(Name = "FolderDisplayText", Order = 8, IsRequired = false)]
		public String FolderDisplayText
		{
			get
			{
				return folderDisplayText;
			}
			set
			{
				folderDisplayText = value;
				this.OnPropertyChanged("FolderDisplayText");
			}
		}

		/// <summary>
		/// Gets and sets the Activity Display Text.
		/// </summary>
		[DataMember(Name = "ActivityDisplayText", Order = 9, IsRequired = false)]
		public String ActivityDisplayText
		{
			get
			{
				return activityDisplayText;
			}
			set
			{
				activityDisplayText = value;
				this.OnPropertyChanged("ActivityDisplayText");
			}
		}

		/// <summary>
		/// ﻿Gets and sets Enable Document Fields.
		/// </summary>
		[DataMember(Name = "EnableDocumentFields", Order = 10, IsRequired = false)]
		public Boolean EnableDocumentFields
		{
			get
			{
				return enableDocumentFields;
			}
			set
			{
				enableDocumentFields = value;
				this.OnPropertyChanged("EnableDocumentFields");
			}
		}

		/// <summary>
		/// ﻿Gets and sets Enable Folder Fields.
		/// </summary>
		[DataMember(Name = "EnableFolderFields", Order = 11, IsRequired = false)]
		public Boolean EnableFolderFields
		{
			get
			{
				return enableFolderFields;
			}
			set
			{
				enableFolderFields = value;
				this.OnPropertyChanged("EnableFolderFields");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the flag which Preserve Document Type For Split Documents.
		/// </summary>
		[DataMember(Name = "PreserveDocumentTypeForSplitDocuments", Order = 12, IsRequired = false)]
		public Boolean PreserveDocumentTypeForSplitDocuments
		{
			get
			{
				return preserveDocumentTypeForSplitDocuments;
			}
			set
			{
				preserveDocumentTypeForSplitDocuments = value;
				this.OnPropertyChanged("PreserveDocumentTypeForSplitDocuments");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the  Navigate To Next Error.
		/// </summary>
		[DataMember(Name = "NavigateToNextError", Order = 13, IsRequired = false)]
		public Boolean NavigateToNextError
		{
			get
			{
				return navigateToNextError;
			}
			set
			{
				navigateToNextError = value;
				this.OnPropertyChanged("NavigateToNextError");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the  ﻿Thumbnail Panel Display Mode.
		/// </summary>
		[DataMember(Name = "ThumbnailPanelDisplayMode", Order = 14, IsRequired = false)]
		public Int16 ThumbnailPanelDisplayMode
		{
			get
			{
				return thumbnailPanelDisplayMode;
			}
			set
			{
				thumbnailPanelDisplayMode = value;
				this.OnPropertyChanged("ThumbnailPanelDisplayMode");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the flag which Disable Merge Document Confirmation.
		/// </summary>
		[DataMember(Name = "DisableMergeDocumentConfirmation", Order = 15, IsRequired = false)]
		public Boolean DisableMergeDocumentConfirmation
		{
			get
			{
				return disableMergeDocumentConfirmation;
			}
			set
			{
				disableMergeDocumentConfirmation = value;
				this.OnPropertyChanged("DisableMergeDocumentConfirmation");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the flag which Disable Split Document Confirmation.
		/// </summary>
		[DataMember(Name = "DisableSplitDocumentConfirmation", Order = 16, IsRequired = false)]
		public Boolean DisableSplitDocumentConfirmation
		{
			get
			{
				return disableSplitDocumentConfirmation;
			}
			set
			{
				disableSplitDocumentConfirmation = value;
				this.OnPropertyChanged("DisableSplitDocumentConfirmation");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the flag which Show Document Confidence.
		/// </summary>
		[DataMember(Name = "ShowDocumentConfidence", Order = 17, IsRequired = false)]
		public Boolean ShowDocumentConfidence
		{
			get
			{
				return showDocumentConfidence;
			}
			set
			{
				showDocumentConfidence = value;
				this.OnPropertyChanged("ShowDocumentConfidence");
			}
		}

		/// <summary>
		/// ﻿Gets and sets the  ﻿Auto Complete Match Type.
		/// </summary>
		[DataMember(Name = "AutoCompleteMatchType", Order = 18, IsRequired = false)]
		public Int16 AutoCompleteMatchType
		{
			get
			{
				return autoCompleteMatchType;
			}
			set
			{
				if (autoCompleteMatchType != value)
				{
					autoCompleteMatchType = value;
					this.OnPropertyChanged("AutoCompleteMatchType");
				}
			}
		}

		/// <summary>
		/// ﻿Gets and sets true if tab containing fields without form element associations will be hidden
		/// </summary>
		[DataMember(Name = "HideEmptyFieldsTab", Order = 19, IsRequired = false)]
		public Boolean HideEmptyFieldsTab { get; set; }
		#endregion

		/// <summary>
		/// Converts to core model form control.
		/// </summary>
		/// <returns></returns>
		public override coreModel.Forms.Controls.FormControl ConvertToCoreModel()
		{
			var core = new coreModel.Forms.Controls.CaptureControls.DocumentReviewCaptureControl(FormIdentity.ConvertToCoreModel());
			core = (coreModel.Forms.Controls.CaptureControls.DocumentReviewCaptureControl)base.ConvertToCoreModel(core);

			core.DisableAutomaticFieldNavigation = DisableAutomaticFieldNavigation;
			core.EnableDocumentFields = EnableDocumentFields;
			core.EnableFolderFields = EnableFolderFields;
			core.HideEmptyFieldsTab = HideEmptyFieldsTab;
			if (RejectionReasons != null)
				core.RejectionReasons = RejectionReasons.ConvertToCoreModel();

			if (VariablesView != null)
				core.VariablesView = VariablesView.ConvertToCoreModel();

			core.DocumentDisplayText = DocumentDisplayText;
			core.FolderDisplayText = FolderDisplayText;
			core.ActivityDisplayText = ActivityDisplayText;
			core.PreserveDocumentTypeForSplitDocuments = PreserveDocumentTypeForSplitDocuments;
			core.NavigateToNextError = NavigateToNextError;
			core.ThumbnailPanelDisplayMode = (coreModel.Enumerations.ThumbnailPanelDisplayMode)ThumbnailPanelDisplayMode;
			core.DisableMergeDocumentConfirmation = DisableMergeDocumentConfirmation;
			core.DisableSplitDocumentConfirmation = DisableSplitDocumentConfirmation;
			core.ShowDocumentConfidence = ShowDocumentConfidence;
			core.AutoCompleteMatchType = (coreModel.Enumerations.CaptureComboBoxAutoCompleteMatchType)AutoCompleteMatchType;
			return core;
		}

		/// <summary>
		/// Converts from core model form control.
		/// </summary>
		/// <param name="coreModelObject">The core model object.</param>
		public override void ConvertFromCoreModel(coreModel.Forms.Controls.FormControl coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			var core = coreModelObject as coreModel.Forms.Controls.CaptureControls.DocumentReviewCaptureControl;
			base.ConvertFromCoreModel(coreModelObject);

			DisableAutomaticFieldNavigation = core.DisableAutomaticFieldNavigation;
			EnableDocumentFields = core.EnableDocumentFields;
			EnableFolderFields = core.EnableFolderFields;
			HideEmptyFieldsTab = core.HideEmptyFieldsTab;
			if (core.RejectionReasons != null)
				RejectionReasons.ConvertFromCoreModel(core.RejectionReasons);

			if (VariablesView == null)
				VariablesView = new CaptureVariablesView();

			if (core.VariablesView != null)
				VariablesView.ConvertFromCoreModel(core.VariablesView);

			DocumentDisplayText = core.DocumentDisplayText;
			FolderDisplayText = core.FolderDisplayText;
			ActivityDisplayText = core.ActivityDisplayText;
			PreserveDocumentTypeForSplitDocuments = core.PreserveDocumentTypeForSplitDocuments;
			NavigateToNextError = core.NavigateToNextError;
			ThumbnailPanelDisplayMode = (Int16)core.ThumbnailPanelDisplayMode;
			DisableSplitDocumentConfirmation = core.DisableSplitDocumentConfirmation;
			DisableMergeDocumentConfirmation = core.DisableMergeDocumentConfirmation;
			ShowDocumentConfidence = core.ShowDocumentConfidence;
			AutoCompleteMatchType = (Int16)core.AutoCompleteMatchType;
		}

		/// <summary>
		///  Creates the events supported by the control.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "needed")]
		public override void CreateEvents()
		{
			base.CreateEvents();
			FormEvent tmpChangedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Changed
			};
			FormEvent tmpClickedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Clicked
			};
			FormEvent tmpDoubleClickedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.DoubleClicked
			};

			FormEvent tmpMouseDownEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseDown
			};

			FormEvent tmpMouseEnterEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseEnter
			};

			FormEvent tmpMouseHoverEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseHover
			};

			FormEvent tmpMouseLeaveEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseLeave
			};

			FormEvent tmpMouseMoveEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseMove
			};

			FormEvent tmpMouseUpEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseUp
			};

			FormEvent tmpMouseWheelEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.MouseWheel
			};

			FormEvent tmpFormInitializationEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.FormInitialization
			};

			FormEvent tmpControlInitializationEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.ControlInitialization
			};

			FormEvent tmpLeavingEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Leaving
			};

			FormEvent tmpEnteringEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Entering
			};

			FormEvent tmpCompletingEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Completing
			};

			FormEvent tmpCompletedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Completed
			};

			FormEvent tmpValueChangedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.ValueChanged
			};

			FormEvent tmpCheckEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Check
			};

			FormEvent tmpPreClickedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.PreClicked
			};

			FormEvent tmpGotFocusEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.GotFocus
			};

			FormEvent tmpLostFocusEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.LostFocus
			};

			FormEvent tmpDocumentRetrievedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.DocumentRetrieved
			};

			FormEvent tmpDocumentRefreshedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.DocumentRefreshed
			};

			FormEvent tmpZoomEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Zoom
			};

			FormEvent tmpFirstPageEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.FirstPage
			};

			FormEvent tmpLastPageEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.LastPage
			};

			FormEvent tmpNextPageEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.NextPage
			};

			FormEvent tmpPreviousPageEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.PreviousPage
			};

			FormEvent tmpSelectedThumbnailChangedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.SelectedThumbnailChanged
			};

			FormEvent tmpHotSpotClickEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.HotSpotClick
			};

			FormEvent activityMenuClickedEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.ActivityMenuClicked
			};

			FormEvent tmpLoadingEvent = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.Loading
			};

			FormEvent tmpDocumentExportClicked = new FormEvent()
			{
				Actions = new FormActionSummaryCollection(),
				EventType = (Int16)EventTypeIdentity.DocumentExportClicked
			};

			FormControlEvents.Add(tmpChangedEvent);
			FormControlEvents.Add(tmpClickedEvent);
			FormControlEvents.Add(tmpDoubleClickedEvent);
			FormControlEvents.Add(tmpMouseDownEvent);
			FormControlEvents.Add(tmpMouseEnterEvent);
			FormControlEvents.Add(tmpMouseHoverEvent);
			FormControlEvents.Add(tmpMouseLeaveEvent);
			FormControlEvents.Add(tmpMouseMoveEvent);
			FormControlEvents.Add(tmpFormInitializationEvent);
			FormControlEvents.Add(tmpControlInitializationEvent);
			FormControlEvents.Add(tmpLoadingEvent);
			FormControlEvents.Add(tmpMouseUpEvent);
			FormControlEvents.Add(tmpMouseWheelEvent);
			FormControlEvents.Add(tmpLeavingEvent);
			FormControlEvents.Add(tmpEnteringEvent);
			FormControlEvents.Add(tmpCompletingEvent);
			FormControlEvents.Add(tmpCompletedEvent);
			FormControlEvents.Add(tmpValueChangedEvent);
			FormControlEvents.Add(tmpCheckEvent);
			FormControlEvents.Add(tmpPreClickedEvent);
			FormControlEvents.Add(tmpGotFocusEvent);
			FormControlEvents.Add(tmpLostFocusEvent);
			FormControlEvents.Add(tmpDocumentRetrievedEvent);
			FormControlEvents.Add(tmpDocumentRefreshedEvent);
			FormControlEvents.Add(tmpZoomEvent);
			FormControlEvents.Add(tmpFirstPageEvent);
			FormControlEvents.Add(tmpLastPageEvent);
			FormControlEvents.Add(tmpNextPageEvent);
			FormControlEvents.Add(tmpPreviousPageEvent);
			FormControlEvents.Add(tmpSelectedThumbnailChangedEvent);
			FormControlEvents.Add(tmpHotSpotClickEvent);
			FormControlEvents.Add(activityMenuClickedEvent);
			FormControlEvents.Add(tmpDocumentExportClicked);
		}
	}
}
