/*
 * Data contract for a mobile capture form control. It holds target folder and document types,
 * mapped document, folder and session identifiers, a scan profile, and preview, framing,
 * stability, levelness and page detection settings. It also maps accept, retake and done buttons.
 * Initialize gives AxisThreshold its default of 75, on parameterless construction and before
 * deserialization, and CreateEvents adds the image captured, processed and uploaded events.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Scanning;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Queries;

	[DataContract]
	public class MobileCaptureControl : FormControl
	{
		public MobileCaptureControl()
		{
			this.Initialize();
		}

		/// <summary>
		/// Skips Initialize, so AxisThreshold stays 0 on controls built this way, while the
		/// parameterless constructor gives 75.
		/// </summary>
		public MobileCaptureControl(FormIdentity formIdentity)
			: base(formIdentity, FormControlType.MobileCaptureControl)
		{
		}

	    [DataMember]
		public string Text { get; set; }

		[DataMember]
		public FolderTypeIdentity FolderType { get; set; }

        [DataMember]
		public DocumentTypeIdentity DocumentType { get; set; }

        [DataMember]
		public MappedItem DocumentId { get; set; }

        [DataMember]
		public MappedItem FolderId { get; set; }

		[DataMember]
		public MappedItem SessionId { get; set; }

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Idenity", Justification = "Need to be like this")]
		[DataMember]
		public ScanVrsProfileIdentity ScanVrsProfileIdentity { get; set; }

		[DataMember]
		public bool PreviewEnabled { get; set; }

		[DataMember]
		public FrameSettings FrameSettings { get; set; }

		[DataMember]
		public short StabilityDelayThreshold { get; set; }

		[DataMember]
		public LevelnessThreshold LevelnessThreshold { get; set; }

		[DataMember]
		public bool StabilityIndicatorEnabled { get; set; }

		[DataMember]
		public MappedItem AcceptButton { get; set; }

		[DataMember]
		public MappedItem RetakeButton { get; set; }

		[DataMember]
		public MappedItem DoneButton { get; set; }

		[DataMember]
		public bool PageDetectionEnabled { get; set; }

        [DataMember]
        public short AxisThreshold { get; set; }

		/// <summary>
		/// Base events come first, then OnImageCaptured, OnImageProcessed and OnImageUploaded in
		/// that order, each starting with an empty action collection.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
			FormEvent eventCaptured = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnImageCaptured };
			FormEvent eventProcessed = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnImageProcessed };
			FormEvent eventUploaded = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnImageUploaded };
			this.FormControlEvents.Add(eventCaptured);
			this.FormControlEvents.Add(eventProcessed);
			this.FormControlEvents.Add(eventUploaded);
		}

		protected void Initialize()
		{
			this.AxisThreshold = 75;
		}

		#region Deserialization

		/// <summary>
		/// Runs before members are read, so a payload that carries AxisThreshold overrides the 75,
		/// while one without it keeps 75.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}

		#endregion
	}
}
