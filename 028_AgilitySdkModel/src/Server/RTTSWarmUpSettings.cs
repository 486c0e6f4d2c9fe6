using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds the RTTS warm up settings.
	/// </summary>
	[DataContract(Name = nameof(RTTSWarmUpSettings), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class RTTSWarmUpSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.RTTSWarmUpSettings>
	{
		/// <summary>
		/// This returns or sets the process identity.
		/// </summary>
		[DataMember(Name = "ProcessIdentity", Order = 0, IsRequired = false)]
		public ProcessIdentity ProcessIdentity { get; set; }

		/// <summary>
		/// This returns or sets the test image.
		/// </summary>
		[DataMember(Name = "TestImage", Order = 1, IsRequired = false)]
		public string TestImage { get; set; }

		/// <summary>
		/// This gets or sets the structure that contains the extra data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// This method converts this object to its corresponding core model object.
		/// </summary>
		/// <returns>Returns the RTTS warm up settings core model.</returns>
		public DalsaTix.Core.Model.Server.RTTSWarmUpSettings ConvertToCoreModel()
		{
			// ExtensionData is not carried into the core model, so unknown data members kept by
			// the serializer stop here.
			var settings = new DalsaTix.Core.Model.Server.RTTSWarmUpSettings();
			// A missing process identity stays null in the core model rather than becoming an
			// empty identity.
			if (ProcessIdentity != null)
			{
				settings.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
			}

			settings.TestImage = TestImage;

			return settings;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the core model object of RTTS warm up settings.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.RTTSWarmUpSettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			// When the core model has no process identity, any ProcessIdentity already on this
			// instance is left as it was, not cleared.
			if (coreModelObject.ProcessIdentity != null)
			{
				this.ProcessIdentity = new ProcessIdentity();
				this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
			}

			this.TestImage = coreModelObject.TestImage;
		}
	}
}
