using Agility.Common.Validation;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Forms.Controls.MobileCaptureControls;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using Sdk = Agility.Sdk.Model.Forms.Controls;
using SdkCore = DalsaTix.Core.Model.Forms.Controls;
namespace Agility.Sdk.Model.Forms.Controls.MobileControls.MobileCaptureControls
{
	/// <summary>
	/// <para>
	/// TouchMobileCaptureBarcode Control</para>
	/// </summary>
	[DataContract(Name = "TouchMobileCaptureBarcodeControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TouchMobileCaptureBarcodeControl : MobileCaptureBarcodeControl
	{
		#region TouchMobileCaptureBarcodeControl Constructors
		/// <summary>
		/// Creates a TouchMobileCaptureBarcodeControl object
		/// </summary>
		public TouchMobileCaptureBarcodeControl()
		{
			// The type code is set after the base constructor has run, so it replaces the code set
			// by MobileCaptureBarcodeControl.
			ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchMobileCaptureBarcodeControl;
		}
		/// <summary>
		/// Creates a TouchMobileCaptureBarcodeControl object
		/// </summary>
		public TouchMobileCaptureBarcodeControl(FormIdentity formIdentity)
			: base(formIdentity)
		{
			ControlType = (int)DalsaTix.Core.Model.Enumerations.FormControlType.TouchMobileCaptureBarcodeControl;
		}
		#endregion

		#region TouchMobileCaptureBarcodeControl ICoreModelConvertible<TouchMobileCaptureBarcodeControl> Members
		/// <summary>
		/// Converts the Sdk Model to a Core Model.
		/// </summary>
		/// <returns>Core Model.</returns>
		public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Forms.Controls.MobileControls.MobileCaptureControls.TouchMobileCaptureBarcodeControl coreModel = new DalsaTix.Core.Model.Forms.Controls.MobileControls.MobileCaptureControls.TouchMobileCaptureBarcodeControl(FormIdentity.ConvertToCoreModel());
			// The overload's return value is ignored, so it must fill the core object in place.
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
		#region TouchMobileCaptureBarcodeControl Public Methods
		/// <summary>
		/// Create events if form control supports events.
		/// </summary>
		public override void CreateEvents()
		{
			// No barcode-specific events are added; the control gets only the base set.
			base.CreateEvents();
		}
		#endregion
	}
}
