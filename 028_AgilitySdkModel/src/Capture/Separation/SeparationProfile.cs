/*
 * Maps a separation profile between its service data contract and the core model, one member at a
 * time in each direction. ConvertToCoreModel builds and returns a new core object, while
 * ConvertFromCoreModel writes into this existing instance. The identity and both separation
 * settings convert through their own ConvertToCoreModel or ConvertFromCoreModel methods. Each
 * collection first gets a new empty target, which the collection call then fills. Scalar members
 * are copied directly. ExtensionData is never copied in either direction, so unknown contract
 * members stay with the SDK object and do not reach the core model.
 */
namespace Agility.Sdk.Model.Capture.Separation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Separation.SeparationProfile"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SeparationProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationProfile : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Separation.SeparationProfile>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the document separation.
        /// </summary>
        [DataMember(Name = "DocumentSeparation", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.DocumentSeparationSettings DocumentSeparation { get; set; }

        /// <summary>
        /// Gets or sets the folder separation.
        /// </summary>
        [DataMember(Name = "FolderSeparation", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Separation.FolderSeparationSettings FolderSeparation { get; set; }

        /// <summary>
        /// Gets or sets the resource ACL.
        /// </summary>
        [DataMember(Name = "ResourceACL", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection ResourceACL { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 6, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the resource access tokens.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Separation.SeparationProfile ConvertToCoreModel()
        {
            // The core object is built fresh on every call, so the returned value never shares
            // this object's nested SDK instances; each nested member is converted separately.
            var coreModelObject = new DalsaTix.Core.Model.Capture.Separation.SeparationProfile();
            // When a nested member is null, its assignment is skipped, so the core property keeps
            // whatever value its constructor gave it.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            if (this.DocumentSeparation != null)
            {
                coreModelObject.DocumentSeparation = this.DocumentSeparation.ConvertToCoreModel();
            }
            if (this.FolderSeparation != null)
            {
                coreModelObject.FolderSeparation = this.FolderSeparation.ConvertToCoreModel();
            }
            // Collections work differently from single objects: the SDK collection does not return
            // a result but fills a target it is given, so the empty core collection must exist
            // first.
            if (this.ResourceACL != null)
            {
                coreModelObject.ResourceACL = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertCollectionToCoreModel(coreModelObject.ResourceACL);
            }
            // LastModifiedDate is a DateTime, a value type, so it is copied as is with no null
            // check, Kind included.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            // The access tokens follow the same rule as ResourceACL: a null SDK collection leaves
            // the core property unset, but an empty one gives an empty core collection.
            if (this.ResourceAccessTokens != null)
            {
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessTokens);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Separation.SeparationProfile coreModelObject)
        {
            // The argument is checked before any member of this object is written, so a rejected
            // call never leaves the object partly filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null member on the core object skips the assignment, so whatever value this
            // instance already held stays in place instead of being cleared.
            if (coreModelObject.Identity != null)
            {
                // A new SDK identity is created before it is filled, because ConvertFromCoreModel
                // writes into an existing object and does not return one.
                this.Identity = new Agility.Sdk.Model.Capture.Separation.SeparationProfileIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.DocumentSeparation != null)
            {
                this.DocumentSeparation = new Agility.Sdk.Model.Capture.Separation.DocumentSeparationSettings();
                this.DocumentSeparation.ConvertFromCoreModel(coreModelObject.DocumentSeparation);
            }
            if (coreModelObject.FolderSeparation != null)
            {
                this.FolderSeparation = new Agility.Sdk.Model.Capture.Separation.FolderSeparationSettings();
                this.FolderSeparation.ConvertFromCoreModel(coreModelObject.FolderSeparation);
            }
            // The new collection replaces any earlier one instead of being added to, so calling
            // this method twice does not pile up entries from both calls.
            if (coreModelObject.ResourceACL != null)
            {
                this.ResourceACL = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.ResourceACL.ConvertFromCoreModel(coreModelObject.ResourceACL);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
        }
    }
}
