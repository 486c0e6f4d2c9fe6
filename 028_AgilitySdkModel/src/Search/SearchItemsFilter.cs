/*
 * Holds the criteria a caller sends to narrow a search: name, item type, lock state, locking
 * resource and a flag. It maps them one to one onto the core SearchItem. Enum-valued criteria
 * travel as shorts and are cast on each conversion, and the optional LockedByResource is converted
 * only when present.
 */
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Search
{
    /// <summary>
    /// This class represents the parameters to filter and refine a search.
    /// </summary>
    [DataContract(
        Name = "SearchItemsFilter",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SearchItemsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Search.SearchItem>
    {
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public short ItemType { get; set; }

        /// <summary>
        /// A short on the wire. ConvertToCoreModel casts it to SearchLockedStatus and
        /// ConvertFromCoreModel casts it back, with no range check in either direction.
        /// </summary>
        [DataMember(Name = "LockedStatus", Order = 3, IsRequired = false)]
        public short LockedStatus { get; set; }

        [DataMember(Name = "LockedByResource", Order = 4, IsRequired = false)]
        public Resources.ResourceIdentity LockedByResource { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember(Name = "IsBPOEnabled", Order = 5, IsRequired = false)]
        public bool IsBPOEnabled { get; set; }

        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Search.SearchItem ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Search.SearchItem();
            coreModelObject.Name = this.Name;
            coreModelObject.ItemType = (SearchItemType)this.ItemType;
            coreModelObject.LockedStatus = (SearchLockedStatus)this.LockedStatus;
            // Without a LockedByResource, the core object's property keeps whatever value a new
            // SearchItem starts with.
            if (this.LockedByResource != null)
            {
                coreModelObject.LockedByResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                coreModelObject.LockedByResource = this.LockedByResource.ConvertToCoreModel();
            }
            coreModelObject.IsBPOEnabled = IsBPOEnabled;

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Search.SearchItem coreModelObject)
        {
            // Checked first because every following line reads from coreModelObject.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            ItemType = (short)coreModelObject.ItemType;
            LockedStatus = (short)coreModelObject.LockedStatus;
            // A null core LockedByResource leaves this filter's current LockedByResource untouched
            // rather than clearing it.
            if (coreModelObject.LockedByResource != null)
            {
                LockedByResource = new Resources.ResourceIdentity();
                LockedByResource.ConvertFromCoreModel(coreModelObject.LockedByResource);
            }
            IsBPOEnabled = coreModelObject.IsBPOEnabled;
        }
    }
}
