using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// Represents a set of radio buttons where only one radio button can be selected at any one time.
	/// </summary>
	[DataContract(Name = "TouchRadioButtonListControl")]
	public class TouchRadioButtonListControl : RadioButtonListControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TouchRadioButtonListControl class.
		/// </summary>
		public TouchRadioButtonListControl()
		{
			// Only the parameterless constructor runs Initialize; the FormIdentity overload leaves
			// setup to the base class.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TouchRadioButtonListControl class using the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The FormIdentity</param>
		public TouchRadioButtonListControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Adds no events beyond those of RadioButtonListControl, unlike the touch capture
		/// controls, which also add a Tap event.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
		}

		private void Initialize()
		{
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
			// Constructors are bypassed when a DataContract is deserialized, so this keeps
			// deserialized instances consistent with ones built in code.
			this.Initialize();
		}

		#endregion
	}
}
