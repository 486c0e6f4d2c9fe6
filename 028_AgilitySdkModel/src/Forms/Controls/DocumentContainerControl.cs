namespace Agility.Sdk.Model.Forms.Controls
{
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Forms.Events;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	/// <summary>
	/// Provides the information and events related to a DocumentContainerControl that permits a user to load and save documents
	/// </summary>
	[DataContract(Name = "DocumentContainerControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentContainerControl : FormControl, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
	{
		#region Private member variables

		private bool visible;
		private MappedItem sessionId;
		private MappedItem jobId;
		private string selectedDocumentType;
		private string selectedDocumentId;
		private MappedItem caseReference;
		private short opertionMode;
		private string uploadDocumentForm;

		#endregion

		#region Constructor

		/// <summary>
		/// Use this constructor for deserialization
		/// </summary>
		public DocumentContainerControl()
		{
			this.Initialize();
		}

		/// <summary>
		/// Initializes an instance of the DocumentContainerControl
		/// </summary>
		/// <param name="formIdentity">Identifies the form containing this control</param>
		public DocumentContainerControl(FormIdentity formIdentity)
			: base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.DocumentContainer)
		{
			this.Initialize();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Indicates whether the document container control is visible
		/// </summary>
		[DataMember(Name = "Visible", Order = 1, IsRequired = false)]
		public bool Visible
		{
			get { return this.visible; }
			// Every setter raises PropertyChanged only when the stored value actually changes, so
			// assigning the current value again is silent.
			set { if (this.visible != value) { this.visible = value; this.OnPropertyChanged("Visible"); } }
		}

		/// <summary>
		/// The identity of the session to which the documents belong.
		/// </summary>
		[DataMember(Name = "SessionId", Order = 2, IsRequired = false)]
		public MappedItem SessionId
		{
			get { return this.sessionId; }
			// For MappedItem values, the != test decides whether a replacement counts as a change.
			set { if (this.sessionId != value) { this.sessionId = value; this.OnPropertyChanged("SessionId"); } }
		}

		/// <summary>
		/// Identity of the job to which the documents belong.
		/// </summary>
		[DataMember(Name = "JobId", Order = 3, IsRequired = false)]
		public MappedItem JobId
		{
			get { return this.jobId; }
			set { if (this.jobId != value) { this.jobId = value; this.OnPropertyChanged("JobId"); } }
		}

		/// <summary>
		/// The document type id of the document to be selected.
		/// </summary>
		[DataMember(Name = "SelectedDocumentType", Order = 4, IsRequired = false)]
		public string SelectedDocumentType
		{
			get { return this.selectedDocumentType; }
			set { if (this.selectedDocumentType != value) { this.selectedDocumentType = value; this.OnPropertyChanged("SelectedDocumentType"); } }
		}

		/// <summary>
		/// The document id of the document to be selected.
		/// </summary>
		[DataMember(Name = "SelectedDocumentId", Order = 5, IsRequired = false)]
		public string SelectedDocumentId
		{
			get { return this.selectedDocumentId; }
			set { if (this.selectedDocumentId != value) { this.selectedDocumentId = value; this.OnPropertyChanged("SelectedDocumentId"); } }
		}

		/// <summary>
		/// The reference of the case to which documents belong.
		/// </summary>
		[DataMember(Name = "CaseReference", Order = 6, IsRequired = false)]
		public MappedItem CaseReference
		{
			get { return this.caseReference; }
			set { if (this.caseReference != value) { this.caseReference = value; this.OnPropertyChanged("CaseReference"); } }
		}

		/// <summary>
		///  Gets or sets a value that determines the operation being done in the container. It gives us the context in which the Container is acting whether Viewing Documents or Uploading Documents
		/// </summary>
		[DataMember(Name = "OperationMode", Order = 7, IsRequired = false)]
		public short OperationMode
		{
			get { return this.opertionMode; }
			set { if (this.opertionMode != value) { this.opertionMode = value; this.OnPropertyChanged("OperationMode"); } }
		}

		/// <summary>
		/// The object container for upload form associated with container.
		/// </summary>
		[DataMember(Name = "UploadDocumentForm", Order = 8, IsRequired = false)]
		public string UploadDocumentForm
		{
			get { return this.uploadDocumentForm; }
			set { if (this.uploadDocumentForm != value) { this.uploadDocumentForm = value; this.OnPropertyChanged("UploadDocumentForm"); } }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Converts this SDK object into its equivalent CoreModel.
		/// The SDK Model and the CoreModel have equivalent control object models.
		/// </summary>
		/// <returns>CoreModel equivalent object of FormControl type.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
		{
			var coreControl = new DalsaTix.Core.Model.Forms.Controls.DocumentContainerControl(this.FormIdentity.ConvertToCoreModel());
			// The base conversion copies the shared FormControl settings and returns the base
			// type, so the result is cast back. The type-specific assignments below run after it,
			// so they take precedence over anything the base set on the same members.
			coreControl = (DalsaTix.Core.Model.Forms.Controls.DocumentContainerControl)this.ConvertToCoreModel(coreControl);

			// A null mapping leaves the core member as the core constructor created it, rather
			// than setting it to null.
			if (this.SessionId != null)
			{
				coreControl.SessionId = this.SessionId.ConvertToCoreModel();
			}

			if (this.JobId != null)
			{
				coreControl.JobId = this.JobId.ConvertToCoreModel();
			}

			if (this.CaseReference != null)
			{
				coreControl.CaseReference = this.CaseReference.ConvertToCoreModel();
			}

			coreControl.SelectedDocumentType = this.SelectedDocumentType;
			coreControl.SelectedDocumentId = this.SelectedDocumentId;
			coreControl.Visible = this.Visible;
			// This cast is by numeric value with no range check, so a short that matches no
			// defined mode still converts unchanged.
			coreControl.OperationMode = (DalsaTix.Core.Model.Enumerations.DocumentContainerOperationMode)this.OperationMode;
			coreControl.UploadDocumentForm = this.UploadDocumentForm;

			return coreControl;
		}

		/// <summary>
		/// Converts from a CoreModel instance of this type into an instance of the corresponding SDK object.
		/// </summary>
		/// <param name="coreModelObject">A CoreModel instance of a FormControl.</param>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required" )]
		public override void ConvertFromCoreModel( DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject )
		{
			// This throws before any state is changed when the argument is null.
			ArgumentValidator.ValidateForNotNull( "coreModelObject", coreModelObject );
			DalsaTix.Core.Model.Forms.Controls.DocumentContainerControl sourceObject = coreModelObject as DalsaTix.Core.Model.Forms.Controls.DocumentContainerControl;

			// Shared settings are copied first, then the document-specific values below.
			base.ConvertFromCoreModel(coreModelObject);

			if (sourceObject.SessionId != null)
			{
				// This fills the existing MappedItem in place instead of assigning a new one, so
				// it relies on Initialize having created SessionId. No SessionId change
				// notification is raised. A null core value keeps the current mapping as it is.
				this.SessionId.ConvertFromCoreModel(sourceObject.SessionId);
			}

			if (sourceObject.JobId != null)
			{
				// This is an in-place update on the JobId instance created in Initialize.
				this.JobId.ConvertFromCoreModel(sourceObject.JobId);
			}
			if (sourceObject.CaseReference != null)
			{
				// This is an in-place update on the CaseReference instance created in Initialize.
				this.CaseReference.ConvertFromCoreModel(sourceObject.CaseReference);
			}

			this.SelectedDocumentType = sourceObject.SelectedDocumentType;
			this.SelectedDocumentId = sourceObject.SelectedDocumentId;
			this.Visible = sourceObject.Visible;
			// This reverses the numeric cast used in ConvertToCoreModel, so a mode keeps its value
			// through a round trip.
			this.OperationMode = (short)sourceObject.OperationMode;
			this.UploadDocumentForm = sourceObject.UploadDocumentForm;
		}

		public override void  CreateEvents()
		{
		  base.CreateEvents();
		  // The base events are kept, and one button-click event with an empty action list is
		  // appended.
		  FormEvent documentContainerControlButtonClickEvent = new FormEvent
		  {
			Actions = new FormActionSummaryCollection(),
			EventType = (short)DalsaTix.Core.Model.Enumerations.FormEventType.DocumentContainerControlButtonClick
		  };
		  FormControlEvents.Add(documentContainerControlButtonClickEvent);
		}

		#endregion

		#region Private helpers

		// Initialize default values for this documentContainer control
		private void Initialize()
		{
		  // Both constructors call this, so every instance starts enabled and visible, with a
		  // non-null SessionId, JobId and CaseReference that the in-place updates in
		  // ConvertFromCoreModel depend on.
		  this.Enabled = true;
		  this.Visible = true;
		  // Going through the setters raises PropertyChanged, but no handler can be attached yet
		  // while the constructor is running.
		  this.SessionId = new MappedItem();
		  this.JobId = new MappedItem();
		  this.CaseReference = new MappedItem();
		  // Zero equals the field's default, so this assignment raises no notification.
		  this.OperationMode = 0;
		}

		#endregion
	}
}
