/*
 * Carries a saved form across the service contract: its identity plus three string mapping
 * collections, one general and one each for mobile and tablet. ConvertToCoreModel builds a new
 * core object from this one, and ConvertFromCoreModel fills this one from a core object. Each
 * nested member is converted by its own type's converter, and only when it is non-null. The SDK
 * collections are of type StringMappingCollection, while their core counterparts are
 * StringMappingEntityCollection.
 */
namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SavedForm"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SavedForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SavedForm : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.SavedForm>
    {
        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the string mapping entity collection.
        /// </summary>
        [DataMember(Name = "StringMappingEntityCollection", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Entities.StringMappingCollection StringMappingEntityCollection { get; set; }

        /// <summary>
        /// Gets or sets the mobile string mapping collection.
        /// </summary>
        [DataMember(Name = "MobileStringMappingCollection", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Entities.StringMappingCollection MobileStringMappingCollection { get; set; }

        /// <summary>
        /// Gets or sets the tablet string mapping collection.
        /// </summary>
        [DataMember(Name = "TabletStringMappingCollection", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Entities.StringMappingCollection TabletStringMappingCollection { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.SavedForm ConvertToCoreModel()
        {
            // Each call builds a fresh core object, so repeated calls give separate results.
            var coreModelObject = new DalsaTix.Core.Model.Forms.SavedForm();
            // A null nested member is skipped, so the matching core property is never assigned and
            // keeps whatever the core constructor gives it.
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            if (this.StringMappingEntityCollection != null)
            {
                // The target collection is created here and handed in, because
                // ConvertCollectionToCoreModel takes the collection to fill rather than returning
                // one. An empty SDK collection gives an empty core collection, not null.
                coreModelObject.StringMappingEntityCollection = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                this.StringMappingEntityCollection.ConvertCollectionToCoreModel(coreModelObject.StringMappingEntityCollection);
            }
            if (this.MobileStringMappingCollection != null)
            {
                // Same pattern as the general mappings, applied to the mobile set.
                coreModelObject.MobileStringMappingCollection = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                this.MobileStringMappingCollection.ConvertCollectionToCoreModel(coreModelObject.MobileStringMappingCollection);
            }
            if (this.TabletStringMappingCollection != null)
            {
                // Same pattern again, applied to the tablet set.
                coreModelObject.TabletStringMappingCollection = new DalsaTix.Core.Model.Entities.StringMappingEntityCollection();
                this.TabletStringMappingCollection.ConvertCollectionToCoreModel(coreModelObject.TabletStringMappingCollection);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.SavedForm coreModelObject)
        {
            // A null argument is rejected before any member is touched, so that failure leaves
            // this object unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a source member is null, the value this object already holds is kept rather
            // than cleared. Refilling a reused instance can therefore mix old and new members.
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            if (coreModelObject.StringMappingEntityCollection != null)
            {
                // A new collection replaces any existing one, so items from an earlier fill are
                // dropped rather than merged.
                this.StringMappingEntityCollection = new Agility.Sdk.Model.Entities.StringMappingCollection();
                this.StringMappingEntityCollection.ConvertFromCoreModel(coreModelObject.StringMappingEntityCollection);
            }
            if (coreModelObject.MobileStringMappingCollection != null)
            {
                this.MobileStringMappingCollection = new Agility.Sdk.Model.Entities.StringMappingCollection();
                this.MobileStringMappingCollection.ConvertFromCoreModel(coreModelObject.MobileStringMappingCollection);
            }
            if (coreModelObject.TabletStringMappingCollection != null)
            {
                this.TabletStringMappingCollection = new Agility.Sdk.Model.Entities.StringMappingCollection();
                this.TabletStringMappingCollection.ConvertFromCoreModel(coreModelObject.TabletStringMappingCollection);
            }
        }
    }
}
