using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms
{
	/// <summary>
	/// Represents the Capture Validation Confirmation Form type.
	/// </summary>
	[DataContract]
	public class CaptureValidationActivityForm : CaptureActivityForm
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="T:CaptureValidationActivityForm"/> class.
		/// </summary>
		public CaptureValidationActivityForm()
			: base(FormType.CaptureValidationActivityForm)
		{
			Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:CaptureValidationActivityForm"/> class
		/// with the specified form type
		/// </summary>
		/// <param name="formType">The Form type.</param>
		public CaptureValidationActivityForm(FormType formType)
			: base(formType)
		{
			Initialize();
		}

		/// <summary>
		/// Indication of how the rows of a table should scale when override is set to true.
		/// </summary>
		/// <value>
		/// A value indicating weither a table rows should scale when Override Auto Height is set to true. 
		/// </value>
		[DataMember]
		public TableRowAutoHeightType OverrideTableRowsAutoHeight { get; set; }

		/// <summary>
		/// Replaces FormEvents with a new collection, discarding any existing events, and adds
		/// exactly three, each with an empty action list.
		/// </summary>
		public override void CreateEvents()
		{
			this.FormEvents = new FormEventCollection();

			// onvalidationformload event
			FormEvent formEventOnValidationFormLoad = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.OnValidationFormLoaded };

			// before render event
			FormEvent formEventBeforeRender = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.BeforeRender };

			// after render event
			FormEvent formEventAfterRender = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = FormEventType.AfterRender };

			// Added in the order validation form loaded, before render, after render. The
			// collection keeps this order.
			this.FormEvents.Add(formEventOnValidationFormLoad);
			this.FormEvents.Add(formEventBeforeRender);
			this.FormEvents.Add(formEventAfterRender);
		}

		private void Initialize()
		{
			// Runs after the base constructor, so it overrides whatever value the base set. During
			// deserialization it sets the default before members are read, and a received value
			// wins.
			ShouldTriggerOnLoad = false;
		}

		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	} // End of Class CaptureValidationActivityForm
} // End of Namespace DalsaTix.Core.Model.Forms
