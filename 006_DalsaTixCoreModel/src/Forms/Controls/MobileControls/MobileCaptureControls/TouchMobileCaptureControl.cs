using System.Runtime.Serialization;

using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls.MobileCaptureControls
{
	/// <summary>
	/// This class provides the ability to show a Mobile Capture control in a Form or TransactionTask.
	/// </summary>
	[DataContract]
	public class TouchMobileCaptureControl : MobileCaptureControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the MobileCaptureControl class.
		/// </summary>
		public TouchMobileCaptureControl()
		{
			// Unlike the barcode variant, this keeps the non-touch MobileCaptureControl type, so
			// it is not distinguished from its base by ControlType.
			this.ControlType = FormControlType.MobileCaptureControl;
		}
		/// <summary>
		/// Initializes a new instance of the MobileCaptureControl class using the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The FormIdentity.</param>
		public TouchMobileCaptureControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
			this.ControlType = FormControlType.MobileCaptureControl;
		}

		#endregion

		#region IRuntimeControl Members
		/// <summary>
		/// The Tap event is appended after the base events, so calling this twice adds a second Tap
		/// event.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
			FormEvent touchEvent = new FormEvent
			{
				Actions = new FormActionSummaryCollection(),
				EventType = FormEventType.Tap
			};
			this.FormControlEvents.Add(touchEvent);
		}

		#endregion

        #region Serialization

        /// <summary>
        /// Occurs when the object is deserialized.
        /// </summary>
        /// <param name="context">The StreamingContext object.</param>
        [OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Calls the base Initialize, because DataContract deserialization does not run a
			// constructor.
			this.Initialize();
		}

		#endregion
	}
}
