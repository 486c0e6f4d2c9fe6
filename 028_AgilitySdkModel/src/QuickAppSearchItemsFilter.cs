/*
 * Holds a filter for searching quick app items by name, item type, lock status and the resource
 * holding the lock, as a serializable contract converted to and from the core filter. ItemType and
 * LockedStatus travel as Int16 and are cast to the core QuickAppType and SearchLockedStatus
 * enumerations and back. LockedByResource is the only nested object, and it is converted only when
 * present.
 */
using System;
using System.Security.AccessControl;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Enumerations;

namespace
    Agility.Sdk.Model.QuickApps
{
    [DataContract(
        Name = "QuickAppSearchItemsFilter",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppSearchItemsFilter: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter>
    {
        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public String Name { get; set; }

        /// <summary>
        /// No range check is made on the cast, so a number with no enum member passes through as an
        /// undefined value.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 1, IsRequired = false)]
        public Int16 ItemType { get; set; }

        [DataMember(Name = "LockedStatus", Order = 2, IsRequired = false)]
        public Int16 LockedStatus { get; set; }

        [DataMember(Name = "LockedByResource", Order = 3, IsRequired = false)]
        public ResourceIdentity LockedByResource { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Name and the two casts are always set. A null LockedByResource leaves the core member at
        /// the core type's default.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter filter = new DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter();
            filter.Name = this.Name;
            filter.ItemType = (QuickAppType)this.ItemType;
            filter.LockedStatus = (SearchLockedStatus)this.LockedStatus;
            if (LockedByResource != null)
            {
                filter.LockedByResource = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                filter.LockedByResource = LockedByResource.ConvertToCoreModel();
            }
            return filter;
        }

        /// <summary>
        /// When the core lock holder is null, the current LockedByResource is kept rather than
        /// cleared; otherwise a new identity replaces it.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.ItemType = (short)coreModelObject.ItemType;
            this.LockedStatus = (short)coreModelObject.LockedStatus;
            if (coreModelObject.LockedByResource != null)
            {
                this.LockedByResource = new ResourceIdentity();
                this.LockedByResource.ConvertFromCoreModel(coreModelObject.LockedByResource);
            }
        }
    }
}
