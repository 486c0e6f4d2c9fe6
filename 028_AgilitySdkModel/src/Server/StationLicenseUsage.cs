using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class defines station license usage.
	/// </summary>
	[DataContract(Name = nameof(StationLicenseUsage), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class StationLicenseUsage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.StationLicenseUsage>
	{
		/// <summary>
		/// This returns or sets the maximum concurrent logged on users.
		/// </summary>
		[DataMember(Name = "MaxConcurrentLoggedOnUsers", Order = 0, IsRequired = false)]
		public long MaxConcurrentLoggedOnUsers { get; set; }

		/// <summary>
		/// This gets or sets the structure that contains the extra data.
		/// </summary>
		public ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// This method converts this object to its corresponding core model object.
		/// </summary>
		/// <returns>Returns the station license usage core model.</returns>
		public DalsaTix.Core.Model.Server.StationLicenseUsage ConvertToCoreModel()
		{
			// Only the count is copied. ExtensionData stays on this object and is not passed into
			// the core model.
			var result = new DalsaTix.Core.Model.Server.StationLicenseUsage();
			// When the member is absent from a message it deserializes as 0, and that 0 is passed
			// to the core model as a real value.
			result.MaxConcurrentLoggedOnUsers = this.MaxConcurrentLoggedOnUsers;
			return result;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the station license usage core model object.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.StationLicenseUsage coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			this.MaxConcurrentLoggedOnUsers = coreModelObject.MaxConcurrentLoggedOnUsers;
		}
	}
}
