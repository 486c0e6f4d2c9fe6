namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.SpaPackageVersion"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SpaPackageVersion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SpaPackageVersion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.SpaPackageVersion>
    {
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the last modified by name.
        /// </summary>
        [DataMember(Name = "LastModifiedByName", Order = 2, IsRequired = false)]
        public string LastModifiedByName { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = "Comments", Order = 4, IsRequired = false)]
        public string Comments { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.SpaPackageVersion ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.SpaPackageVersion();
            coreModelObject.Version = this.Version;
            coreModelObject.LastModifiedByName = this.LastModifiedByName;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.Comments = this.Comments;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.SpaPackageVersion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Version = coreModelObject.Version;
            this.LastModifiedByName = coreModelObject.LastModifiedByName;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.Comments = coreModelObject.Comments;
        }
    }
}
