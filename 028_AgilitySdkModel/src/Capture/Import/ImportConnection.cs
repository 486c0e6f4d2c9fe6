namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportConnection"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportConnection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportConnection : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportConnection>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportConnection"/> class with no sources, as its core twin.
        /// </summary>
        public ImportConnection()
        {
            this.ImportSources = new Agility.Sdk.Model.Capture.Import.ImportSourceCollection();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the active.
        /// </summary>
        [DataMember(Name = "Active", Order = 2, IsRequired = false)]
        public bool Active { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified resource.
        /// </summary>
        [DataMember(Name = "LastModifiedResource", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// Gets or sets the import sources.
        /// </summary>
        [DataMember(Name = "ImportSources", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Import.ImportSourceCollection ImportSources { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportConnection ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.ImportConnection();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Active = this.Active;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedResource != null)
            {
                coreModelObject.LastModifiedResource = this.LastModifiedResource.ConvertToCoreModel();
            }
            this.ImportSources?.ConvertCollectionToCoreModel(coreModelObject.ImportSources);
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportConnection coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Import.ImportConnectionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Active = coreModelObject.Active;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedResource != null)
            {
                this.LastModifiedResource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedResource.ConvertFromCoreModel(coreModelObject.LastModifiedResource);
            }
            if (coreModelObject.ImportSources != null)
            {
                this.ImportSources = new Agility.Sdk.Model.Capture.Import.ImportSourceCollection();
                this.ImportSources.ConvertFromCoreModel(coreModelObject.ImportSources);
            }
        }
    }
}
