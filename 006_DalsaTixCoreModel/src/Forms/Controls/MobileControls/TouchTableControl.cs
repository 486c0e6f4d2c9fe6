using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// This class provides the ability to show a TouchTable control in a TransactionTask or Form.
	/// </summary>
	[DataContract(Name = "TouchTableControl")]
	public class TouchTableControl : TableControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TouchTableControl class.
		/// </summary>
		public TouchTableControl()
		{
			// The FormIdentity overload below does not call Initialize, so only this constructor
			// and deserialization run it.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TouchTableControl clas using the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The FormIdentity.</param>
		public TouchTableControl(FormIdentity formIdentity)
			: base(formIdentity)
		{

		}

		#endregion

		#region Methods

		/// <summary>
		/// No extra events over TableControl; the override only delegates to the base.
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
			// Runs Initialize before members are read, because deserialization skips the
			// constructor.
			this.Initialize();
		}

		#endregion
	}
}
