/*
 * Defines the contracts for a user's recently accessed items: the item, its identity, a query
 * filter and a collection type. RecentItem, RecentItemFilter and RecentItemIdentity each copy
 * their fields to a new core model object in ConvertToCoreModel and back in ConvertFromCoreModel.
 * RecentItem's conversions call into its nested RecentItemIdentity and ResourceIdentity.
 * Converting from the core model fills those nested objects in place rather than creating new
 * ones.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;


namespace Agility.Sdk.Model.RecentItems
{
    /// <summary>
    /// One entry of a user's recently accessed items. The constructor creates Identity and
    /// LastAccessedResource because ConvertFromCoreModel dereferences them without null checks.
    /// </summary>
    [DataContract(Name = "RecentItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RecentItems.RecentItem>
    {
        public RecentItem()
        {
            this.Identity = new RecentItemIdentity();
            this.LastAccessedResource = new ResourceIdentity();
        }

        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public RecentItemIdentity Identity { get; set; }

        /// <summary>
        /// The value is held as a short and cast to and from the core enum. The cast does not check
        /// that the value names a defined member, so any short passes through unchanged; for
        /// example 7 becomes (RecentItemType)7.
        /// </summary>
        [DataMember(Name = "RecentItemType", Order = 1, IsRequired = false)]
        public short RecentItemType { get; set; }

        [DataMember(Name = "LastAccessedDate", Order = 2, IsRequired = false)]
        public DateTime LastAccessedDate { get; set; }

        [DataMember(Name = "LastAccessedResource", Order = 3, IsRequired = false)]
        public ResourceIdentity LastAccessedResource { get; set; }

        /// <summary>
        /// Holds members that appear in incoming data but are not declared by this contract, so
        /// they are written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.RecentItems.RecentItem ConvertToCoreModel()
        {
            // The ?? fallbacks stand in an empty instance when a caller has set a nested identity
            // to null. A null Identity therefore reaches the core model as an identity with empty
            // Id and Name instead of causing a null dereference.
            return new DalsaTix.Core.Model.RecentItems.RecentItem
                {
                    Identity = (this.Identity ?? new RecentItemIdentity()).ConvertToCoreModel(),
                    RecentItemType =
                        (DalsaTix.Core.Model.Enumerations.RecentItemType)
                        this.RecentItemType,
                    LastAccessedDate = this.LastAccessedDate,
                    LastAccessedResource = (this.LastAccessedResource ?? new ResourceIdentity()).ConvertToCoreModel()
                };
        }

        /// <summary>
        /// Fields are assigned one after another into this instance. If a nested conversion throws,
        /// the fields assigned before it keep their new values. Because Identity is filled in
        /// place, any other holder of the same Identity object also sees the new Id and Name.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.RecentItems.RecentItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RecentItemType = (short)coreModelObject.RecentItemType;
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.LastAccessedDate = coreModelObject.LastAccessedDate;
            this.LastAccessedResource.ConvertFromCoreModel(coreModelObject.LastAccessedResource);
        }
    }

    [DataContract(Name = "RecentItemFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentItemFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RecentItems.RecentItemFilter>
    {
        public RecentItemFilter()
        {
            this.SearchText = string.Empty;
            // The default of -1 reaches the core filter as (RecentItemType)(-1), because the cast
            // in ConvertToCoreModel does not check the value.
            this.RecentItemType = -1; 
            this.MaxNumberToRetrieve = 0;
        }

        [DataMember(Name = "SearchText", Order = 0, IsRequired = false)]
        public string SearchText { get; set; }

        [DataMember(Name = "RecentItemType", Order = 1, IsRequired = false)]
        public short RecentItemType { get; set; }

        [DataMember(Name = "MaxNumberToRetrieve", Order = 2, IsRequired = false)]
        public short MaxNumberToRetrieve { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.RecentItems.RecentItemFilter ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.RecentItems.RecentItemFilter
            {
                SearchText = this.SearchText,
                RecentItemType = (DalsaTix.Core.Model.Enumerations.RecentItemType)this.RecentItemType,
                MaxNumberToRetrieve = this.MaxNumberToRetrieve
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.RecentItems.RecentItemFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // SearchText is copied as is, so a null core value replaces the empty-string default.
            this.SearchText = coreModelObject.SearchText;
            this.RecentItemType = (short)coreModelObject.RecentItemType;
            this.MaxNumberToRetrieve = coreModelObject.MaxNumberToRetrieve;
        }
        
    }

    [DataContract(Name = "RecentItemIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentItemIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.RecentItems.RecentItemIdentity>
    {
        public RecentItemIdentity()
        {
            // Both strings start empty, so a new identity converts to a core identity with empty
            // strings rather than nulls. ConvertFromCoreModel can still set them to null if the
            // core values are null.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.RecentItems.RecentItemIdentity ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.RecentItems.RecentItemIdentity
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.RecentItems.RecentItemIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
    }

    [CollectionDataContract(Name = "RecentItemCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RecentItemCollection : BaseCollection<RecentItem, DalsaTix.Core.Model.RecentItems.RecentItem>
    {
    }
}
