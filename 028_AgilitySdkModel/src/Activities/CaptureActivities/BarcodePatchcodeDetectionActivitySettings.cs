namespace Agility.Sdk.Model.Activities.CaptureActivities
{
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Activities.CaptureActivities;
	using Agility.Sdk.Model.Capture.BarcodePatchcodeProfiles;
	using DalsaTix.Core.Model.Enumerations;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.Activities;
	using Agility.Sdk.Model.Variables;
	using Agility.Common.Validation;


	#region BarcodePatchcodeDetectionActivitySettings

	/// <summary>
	/// Represents settings for Barcode Patchcode Detection Activity
	/// </summary>
	[DataContract(Name = "BarcodePatchcodeDetectionActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class BarcodePatchcodeDetectionActivitySettings : Agility.Sdk.Model.Activities.ActivitySettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitySettings>
	{

		#region Constructor

		/// <summary>
		/// Main constructor
		/// </summary>
		public BarcodePatchcodeDetectionActivitySettings()
		{
			// Both references start non-null because ConvertFromCoreModel fills them in place and
			// does not create them. If a caller sets either to null, converting a core object that
			// has that reference throws.
			this.BarcodePatchcodeProfile = new BarcodePatchcodeProfileIdentity();
			this.BarcodePatchcodeProfileVariable = new VariableIdentity2();

		}

		#endregion

		#region Public Properties

		/// <summary>
		/// This property represents reference to Barcode/Patchcode Profile
		/// </summary>
		[DataMember(Name = "BarcodePatchcodeProfile", Order = 0, IsRequired = false)]
		public BarcodePatchcodeProfileIdentity BarcodePatchcodeProfile { get; set; }

		/// <summary>
		/// This property represents a reference to binary variable of the Barcode/Patchcode Profile.
		/// </summary>
		[DataMember(Name = "BarcodePatchcodeProfileVariable", Order = 1, IsRequired = false)]
		public VariableIdentity BarcodePatchcodeProfileVariable { get; set; }

		/// <summary>
		/// This property represents a flag that indicates if search for Barcode/Patchcode must be performed
		/// it's needed in documents in which Barcodes/Patchcodes were already detected.
		/// </summary>
		[DataMember(Name = "RescanExistingBarcodes", Order = 2, IsRequired = false)]
		public bool RescanExistingBarcodes { get; set; }

		/// <summary>
		/// This property represents a set of Exceptions to check which causes to Reject documents as run-time exception occurred
		/// </summary>
		[DataMember(Name = "RejectDocumentsOnExceptions", Order = 3, IsRequired = false)]
		public short RejectDocumentsOnExceptions { get; set; }

		#endregion

		#region Public Methods

		/// <summary>
		/// This method converts SDK object to Core model
		/// </summary>
		/// <returns>Returns BarcodePatchcodeDetectionActivitySettings object for server model</returns>
		public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
		{
			var coreModelObj = new DalsaTix.Core.Model.Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings();
			// The base fills the common ActivitySettings fields. Its result is cast back to the
			// detection type, so the base must return an object of that type or the cast throws
			// InvalidCastException.
			coreModelObj = (DalsaTix.Core.Model.Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings)base.ConvertToCoreModel(coreModelObj);
			// A null SDK reference leaves the core object's default in place, so null does not
			// mean "clear the value".
			if (this.BarcodePatchcodeProfile != null)
			{
				coreModelObj.BarcodePatchcodeProfile = this.BarcodePatchcodeProfile.ConvertToCoreModel();
			}

			if (this.BarcodePatchcodeProfileVariable != null)
			{
				coreModelObj.BarcodePatchcodeProfileVariable = this.BarcodePatchcodeProfileVariable.ConvertToCoreModel();
			}

			coreModelObj.RescanExistingBarcodes = this.RescanExistingBarcodes;
			// Casting a short to an enum does not check that the value is a defined member, so any
			// short passes through unchanged.
			coreModelObj.RejectDocumentsOnExceptions = (RejectDocumentsOnExceptionsType)this.RejectDocumentsOnExceptions;
			return coreModelObj;
		}

		/// <summary>
		/// This method converts Core model object to  SDK model
		/// </summary>
		/// <param name="coreModelObject">object of core model object</param>
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			var coreModelObj = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.BarcodePatchcodeDetectionActivitySettings;
			base.ConvertFromCoreModel(coreModelObj);
			// A null reference in the core object leaves the current SDK value as it is.
			if (coreModelObj.BarcodePatchcodeProfile != null)
				this.BarcodePatchcodeProfile.ConvertFromCoreModel(coreModelObj.BarcodePatchcodeProfile);
			if (coreModelObj.BarcodePatchcodeProfileVariable != null)
				this.BarcodePatchcodeProfileVariable.ConvertFromCoreModel(coreModelObj.BarcodePatchcodeProfileVariable);
			this.RescanExistingBarcodes = coreModelObj.RescanExistingBarcodes;
			// This is the inverse of the cast in ConvertToCoreModel, so a stored value round-trips
			// unchanged.
			this.RejectDocumentsOnExceptions = (short)coreModelObj.RejectDocumentsOnExceptions;
		}

		#endregion
	}

	#endregion
}
