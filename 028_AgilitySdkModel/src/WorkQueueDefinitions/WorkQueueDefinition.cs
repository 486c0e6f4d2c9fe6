/*
 * Carries a work queue definition across the SDK service contract and converts it to and from the
 * core model object of the same name. Nested identities and collections are converted by their own
 * conversion methods, plain values are assigned directly, and the permission type crosses the
 * contract as an Int16 that is cast to and from the core enumeration. Both directions skip null
 * nested members, so one of those left null on one side is never built on the other.
 */
namespace Agility.Sdk.Model.WorkQueueDefinitions
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkQueueDefinition", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueDefinition : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        [DataMember(Name = "Fields", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldCollection Fields { get; set; }

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        [DataMember(Name = "Metadata", Order = 4, IsRequired = false)]
        public string Metadata { get; set; }

        /// <summary>
        /// Gets or sets the resource access tokens.
        /// </summary>
        [DataMember(Name = "ResourceAccessTokens", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessTokens { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 6, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition();
            // Each nested member is converted only when present, so a null Identity or
            // CategoryIdentity stays null on the new core object.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            if (this.Fields != null)
            {
                // The core collection has to exist before the call, because
                // ConvertCollectionToCoreModel gets it as an argument and fills it rather than
                // returning a new one.
                coreModelObject.Fields = new DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldCollection();
                this.Fields.ConvertCollectionToCoreModel(coreModelObject.Fields);
            }
            // Metadata is a string, so it is assigned without any conversion step.
            coreModelObject.Metadata = this.Metadata;
            if (this.ResourceAccessTokens != null)
            {
                coreModelObject.ResourceAccessTokens = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessTokens);
            }
            // The cast does not check that the number names a member of the enumeration. For
            // example, an Int16 of 2 becomes (PermissionType)2 here, and casting back in
            // ConvertFromCoreModel gives 2 again.
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinition coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a nested core member is null, the matching property on this object is not
            // reset. A reused object therefore keeps its earlier Identity, CategoryIdentity,
            // Fields or ResourceAccessTokens, while Metadata and ResourcePermissionType are always
            // overwritten.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            if (coreModelObject.Fields != null)
            {
                // A fresh SDK collection is built each time and then filled from the core
                // collection, so nothing from an earlier Fields instance is carried over.
                this.Fields = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldCollection();
                this.Fields.ConvertFromCoreModel(coreModelObject.Fields);
            }
            this.Metadata = coreModelObject.Metadata;
            if (coreModelObject.ResourceAccessTokens != null)
            {
                this.ResourceAccessTokens = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessTokens.ConvertFromCoreModel(coreModelObject.ResourceAccessTokens);
            }
            // This is the inverse of the cast in ConvertToCoreModel, so the numeric value survives
            // a round trip unchanged.
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
        }
    }
}
