using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class defines a service type.
	/// </summary>
	[DataContract(Name = nameof(ServiceType), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ServiceType : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.ServiceType>
	{
		/// <summary>
		/// This method returns the corresponding ServiceType core model object.
		/// </summary>
		/// <returns>Returns the service type.</returns>
		public DalsaTix.Core.Model.Enumerations.ServiceType ConvertToCoreModel()
		{
			// The short value is cast straight to the core enumeration, and the cast does not
			// check that it names a defined member.
			return (DalsaTix.Core.Model.Enumerations.ServiceType)this.Value;
		}

		/// <summary>
		/// This method converts a specified core model object to this object.
		/// </summary>
		/// <param name="coreModelObject">Specifies the service type.</param>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.ServiceType coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

			this.Value = (short)coreModelObject;
			// The text comes from the enumeration's description, so it follows the core value
			// rather than any text a caller set before.
			this.FormattedAsText = EnumDescriptor.GetDescription(coreModelObject);
		}
	}
}
