using System.Runtime.Serialization;

using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls.MobileCaptureControls
{
	/// <summary>
	/// This class provides the ability to show a Mobile Barcode capture control in a Form or TransactionTask.
	/// </summary>
	[DataContract]
	public class TouchMobileCaptureBarcodeControl : DalsaTix.Core.Model.Forms.Controls.MobileCaptureControls.MobileCaptureBarcodeControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the MobileCaptureBarcodeControl class.
		/// </summary>
		public TouchMobileCaptureBarcodeControl()
		{
			// Set after the base constructor runs, overriding whatever control type the base
			// assigned, so this control is identified as the touch variant.
			this.ControlType = FormControlType.TouchMobileCaptureBarcodeControl;
		}
		/// <summary>
		/// Initializes a new instance of the MobileCaptureBarcodeControl class using the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The FormIdentity.</param>
		public TouchMobileCaptureBarcodeControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
			this.ControlType = FormControlType.TouchMobileCaptureBarcodeControl;
		}

		#endregion

		#region IRuntimeControl Members
		/// <summary>
		/// The base events are created first and the Tap event is appended after them; its action
		/// list starts empty for the designer to fill.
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
			// Initialize comes from the base class; deserialization skips constructors, so
			// ControlType is not reassigned on this path and relies on the serialized value.
			this.Initialize();
		}

		#endregion
	}
}
