using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Events;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using Sdk = Agility.Sdk.Model.Forms.Controls;
using SdkCore = DalsaTix.Core.Model.Forms.Controls;
namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
	/// <summary>
	/// <para>
	/// TouchTable Control</para>
	/// </summary>
	[DataContract(Name = "TouchTableControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TouchTableControl : TableControl
	{
		#region TouchTableControl Constructors
		/// <summary>
		/// Creates a TouchTableControl object
		/// </summary>
		public TouchTableControl()
		{
			// The type code is set after the base constructor has run, so it replaces any code the
			// base TableControl assigned.
			ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTable;
		}
		/// <summary>
		/// Creates a TouchTableControl object
		/// </summary>
		public TouchTableControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
			ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchTable;
		}
		#endregion

		#region TouchTableControl ICoreModelConvertible<TouchTableControl> Members
		/// <summary>
		/// Converts the Sdk Model to a Core Model.
		/// </summary>
		/// <returns>Core Model.</returns>
		public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
		{
			// The core object is built from the converted form identity first. The overload below
			// ignores its own return value, so it must fill this object in place.
			DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControl coreModel = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchTableControl(FormIdentity.ConvertToCoreModel());
			ConvertToCoreModel(coreModel);
			return coreModel;
		}
		/// <summary>
		/// Converts from Core Model to Sdk model.
		/// </summary>
		/// <param name="coreModelObject">The Core Model to convert to an Sdk Model.</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
		{
			// Null is rejected here, before the base conversion reads the object.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			base.ConvertFromCoreModel(coreModelObject);
		}
		#endregion
		#region TouchTableControl Public Methods

		/// <summary>
		/// Create events if form control supports events.
		/// </summary>
		public override void CreateEvents()
		{
			base.CreateEvents();
			// The three key events come after the base events in FormControlEvents. Each starts
			// with an empty action collection.
			FormEvent keyPressEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPress };

			FormControlEvents.Add(keyPressEvent);
			FormEvent keyPressEnterEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPressEnter };

			FormControlEvents.Add(keyPressEnterEvent);
			FormEvent keyPressLeaveEvent = new FormEvent { Actions = new FormActionSummaryCollection(), EventType = (int)DalsaTix.Core.Model.Enumerations.FormEventType.KeyPressLeave };

			FormControlEvents.Add(keyPressLeaveEvent);
		}
		#endregion
	}
}
