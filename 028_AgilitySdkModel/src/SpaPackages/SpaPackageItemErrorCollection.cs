namespace Agility.Sdk.Model.SpaPackages
{
    using System.Runtime.Serialization;
    using SdkModelSpaPackages = Agility.Sdk.Model.SpaPackages;
    using CoreModelConversions = Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using ValidationLib = Agility.Common.Validation;
    using Core_Model_SpaPackages = DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// The SDK DTO object for SpaPackageItemErrorCollection.
    /// </summary>
    [CollectionDataContract(Name = "SpaPackageItemErrorCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SpaPackageItemErrorCollection : BaseCollection<SpaPackageItemError, Core_Model_SpaPackages.SpaPackageItemError>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageItemErrorCollection" /> class.
        /// </summary>
        public SpaPackageItemErrorCollection()
            : base()
        {
        }
    }
}
