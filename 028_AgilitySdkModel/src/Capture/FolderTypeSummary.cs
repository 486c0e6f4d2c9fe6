namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.FolderTypeSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FolderTypeSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderTypeSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderTypeSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FolderTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the locked by.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the locked by module.
        /// </summary>
        [DataMember(Name = "LockedByModule", Order = 3, IsRequired = false)]
        public Int16 LockedByModule { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.FolderTypeSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.FolderTypeSummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            coreModelObject.LockedByModule = (DalsaTix.Core.Model.Enumerations.TransConfModule)this.LockedByModule;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderTypeSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.FolderTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.LockedByModule = (Int16)coreModelObject.LockedByModule;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
        }
    }
}
