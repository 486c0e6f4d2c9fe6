using System.Runtime.Serialization;

using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// Represents a control that displays a single line of editable text
	/// </summary>
	[DataContract(Name = "TouchTextBoxControl")]
	public class TouchTextBoxControl : TextBoxControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TextBoxControl class.
		/// </summary>
		public TouchTextBoxControl()
		{
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TextBoxControl class using the poecified form Identity
		/// </summary>
		/// <param name="formIdentity">The FormIdentity</param>
		public TouchTextBoxControl(FormIdentity formIdentity)
			: base(formIdentity)
		{	
			this.Initialize();
		}

		#endregion

		#region Methods

		public override void CreateEvents()
		{
			base.CreateEvents();			
		}

		/// <summary>
		/// Runs before deserialized members are assigned, so these instances are defaults that any
		/// serialized values replace.
		/// </summary>
		private void Initialize()
		{
			this.Format = new RegularExpression();
			this.Font = new FontInfo();
			// The label is a TouchLabelControl rather than a plain label, so the touch variant
			// renders its caption with a touch label.
			this.Label = new TouchLabelControl();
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
			this.Initialize();
		}

		#endregion
	}
}
