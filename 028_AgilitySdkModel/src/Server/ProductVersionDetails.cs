/*
 * Reports two version strings, the product's and the database's, and copies them one to one to and
 * from the core-model ProductVersionDetails; unknown members from a newer sender are kept in
 * ExtensionData.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Server
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ProductVersionDetails")]
    public class ProductVersionDetails : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.ProductVersionDetails>
    {
        /// <summary>
        /// Orders start at 0 here, so ProductVersion is written before DatabaseVersion; both are
        /// optional and stay null when missing.
        /// </summary>
        [DataMember(IsRequired = false, Name = "ProductVersion", Order = 0)]
        public string ProductVersion { get; set; }

        [DataMember(IsRequired = false, Name = "DatabaseVersion", Order = 1)]
        public string DatabaseVersion { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Server.ProductVersionDetails ConvertToCoreModel()
        {
            // Both strings pass through as they are, null included.
            return new DalsaTix.Core.Model.Server.ProductVersionDetails
            {
                ProductVersion = this.ProductVersion,
                DatabaseVersion = this.DatabaseVersion,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.ProductVersionDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ProductVersion = coreModelObject.ProductVersion;
            this.DatabaseVersion = coreModelObject.DatabaseVersion;
        }
    }
}
