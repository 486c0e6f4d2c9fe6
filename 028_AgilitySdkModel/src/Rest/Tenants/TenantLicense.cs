/*
 * Carries a product license's serial number, product code, activation code and
 * automatic-activation flag over the REST contract. It copies these four values one-to-one into
 * and out of the core ProductLicenseSettings.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Rest.Tenants
{
	[DataContract(Name = "TenantLicense", Namespace = "http://www.galtarix.com/agility/services/sdk")]	
	public class TenantLicense : ICoreModelConvertible<DalsaTix.Core.Model.Licensing.ProductLicenseSettings>
	{
		[DataMember(Name = "SerialNumber", Order = 0, IsRequired = false)]
		public string SerialNumber { get; set; }

		[DataMember(Name = "ProductCode", Order = 1, IsRequired = false)]
		public string ProductCode { get; set; }

		[DataMember(Name = "ActivationCode", Order = 2, IsRequired = false)]
		public string ActivationCode { get; set; }

		[DataMember(Name = "AutomaticActivation", Order = 3, IsRequired = false)]
		public bool AutomaticActivation { get; set; }

		/// <summary>
		/// Each call returns a new core object. Null strings pass through unchanged.
		/// </summary>
		public virtual DalsaTix.Core.Model.Licensing.ProductLicenseSettings ConvertToCoreModel()
		{
			return new DalsaTix.Core.Model.Licensing.ProductLicenseSettings
			{
				ProductCode = ProductCode,
				SerialNumber = SerialNumber,
				ActivationCode = ActivationCode,
				AutomaticActivation = AutomaticActivation
			};
		}

		/// <summary>
		/// All four properties are overwritten, including with null values. Nothing from the
		/// previous state survives.
		/// </summary>
		public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			this.SerialNumber = coreModelObject.SerialNumber;
            this.ProductCode = coreModelObject.ProductCode;
            this.ActivationCode = coreModelObject.ActivationCode;
            this.AutomaticActivation = coreModelObject.AutomaticActivation;
		}
	}
}
