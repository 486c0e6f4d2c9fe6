namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.PackageFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PackageFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageFilter>
    {
        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the spa package type.
        /// </summary>
        [DataMember(Name = "SpaPackageType", Order = 3, IsRequired = false)]
        public Int16 SpaPackageType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.PackageFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.PackageFilter();
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.SpaPackageType = (DalsaTix.Core.Model.Enumerations.SpaPackageType)this.SpaPackageType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            this.SearchText = coreModelObject.SearchText;
            this.SpaPackageType = (Int16)coreModelObject.SpaPackageType;
        }
    }
}
