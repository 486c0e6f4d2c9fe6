using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// This control provides a mechanism to display controls in Tab groups
	/// </summary>
	[DataContract(Name = "TouchTabControl")]
	public class TouchTabControl : TabControl
	{

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TouchTabControl class.
		/// </summary>
		public TouchTabControl()
		{
			// Unlike the other touch controls, both constructors here call Initialize, so either
			// construction path gets the same setup.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TouchTabControl class using the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The FormIdentity.</param>
		public TouchTabControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
			this.Initialize();
		}

		#endregion

		#region IRuntimeControl Members
		/// <summary>
		/// Only forwards to the base TabControl; no touch-specific events are added.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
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
			// Needed because DataContract deserialization does not call any constructor.
			this.Initialize();
		}



		#endregion
	}
}
