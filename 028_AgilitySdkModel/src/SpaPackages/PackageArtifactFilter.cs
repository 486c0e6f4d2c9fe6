namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PackageArtifactFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageArtifactFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter>
    {
        /// <summary>
        /// Gets or sets the use category filter.
        /// </summary>
        [DataMember(Name = "UseCategoryFilter", Order = 1, IsRequired = false)]
        public bool UseCategoryFilter { get; set; }

        /// <summary>
        /// Gets or sets the artifact type.
        /// </summary>
        [DataMember(Name = "ArtifactType", Order = 2, IsRequired = false)]
        public Int16 ArtifactType { get; set; }

        /// <summary>
        /// Gets or sets the use modified date filter.
        /// </summary>
        [DataMember(Name = "UseModifiedDateFilter", Order = 3, IsRequired = false)]
        public bool UseModifiedDateFilter { get; set; }

        /// <summary>
        /// Gets or sets the start last modified date.
        /// </summary>
        [DataMember(Name = "StartLastModifiedDate", Order = 4, IsRequired = false)]
        public System.DateTime? StartLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the end last modified date.
        /// </summary>
        [DataMember(Name = "EndLastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime? EndLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the modified date filter type.
        /// </summary>
        [DataMember(Name = "ModifiedDateFilterType", Order = 6, IsRequired = false)]
        public Int16 ModifiedDateFilterType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter();
            coreModelObject.UseCategoryFilter = this.UseCategoryFilter;
            coreModelObject.ArtifactType = (DalsaTix.Core.Model.Enumerations.PackageType)this.ArtifactType;
            coreModelObject.UseModifiedDateFilter = this.UseModifiedDateFilter;
            coreModelObject.StartLastModifiedDate = this.StartLastModifiedDate;
            coreModelObject.EndLastModifiedDate = this.EndLastModifiedDate;
            coreModelObject.ModifiedDateFilterType = (DalsaTix.Core.Model.Enumerations.DueDateFilter)this.ModifiedDateFilterType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.UseCategoryFilter = coreModelObject.UseCategoryFilter;
            this.ArtifactType = (Int16)coreModelObject.ArtifactType;
            this.UseModifiedDateFilter = coreModelObject.UseModifiedDateFilter;
            this.StartLastModifiedDate = coreModelObject.StartLastModifiedDate;
            this.EndLastModifiedDate = coreModelObject.EndLastModifiedDate;
            this.ModifiedDateFilterType = (Int16)coreModelObject.ModifiedDateFilterType;
        }
    }
}
