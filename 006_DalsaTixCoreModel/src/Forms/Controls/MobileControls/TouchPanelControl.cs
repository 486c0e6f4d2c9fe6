using System.Runtime.Serialization;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// This control provides a panel for housing other UI Elements inside a Transaction Task or Form.
	/// </summary>
	///
	[DataContract(Name = "TouchPanelControl")]
	public class TouchPanelControl : PanelControl
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the TouchPanelControl class.
		/// </summary>
		public TouchPanelControl()
		{
			// The parameterless constructor is the only constructor that runs Initialize; the
			// FormIdentity overload relies on the base class alone.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the TouchPanelControl class usinig the specified FormIdentity.
		/// </summary>
		/// <param name="formIdentity">The instance of the FormIdentity to use.</param>
		public TouchPanelControl(FormIdentity formIdentity)
			: base(formIdentity)
		{

		}

		#endregion

		#region Methods

		/// <summary>
		/// Empty for now, but both construction and deserialization route through here, so defaults
		/// added later apply on both paths.
		/// </summary>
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
			// DataContract deserialization skips constructors, so without this call Initialize
			// would never run on deserialized instances.
			this.Initialize();
		}

		#endregion
	}
}
