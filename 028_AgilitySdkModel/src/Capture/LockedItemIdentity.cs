/*
 * Holds the identifier and numeric type of a locked item for the service contract, and copies both
 * to and from the core-model LockedItemIdentity. LockedItem embeds it and converts it through
 * these two methods.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "LockedItemIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LockedItemIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.LockedItemIdentity>
    {
    
        /// <summary>
        /// A new instance has an empty ItemId and an ItemType of 0. ConvertFromCoreModel copies the
        /// core values as they are, so ItemId becomes null if the core value is null.
        /// </summary>
        public LockedItemIdentity()
        {
            ItemId = string.Empty;
            ItemType = 0;
        }

        [DataMember(Name = "ItemId", Order = 1, IsRequired = false)]
        public string ItemId {get;set;}

        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public Int16 ItemType {get;set;}

        #region IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible
    
        public DalsaTix.Core.Model.Capture.LockedItemIdentity ConvertToCoreModel()
        {
            return  new DalsaTix.Core.Model.Capture.LockedItemIdentity { 
						ItemId = ItemId , 
						ItemType = ItemType };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.LockedItemIdentity coreModelObject)
        {
            // The check runs before either member is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
            ItemId = coreModelObject.ItemId;
            ItemType = coreModelObject.ItemType;
        }
        #endregion ICoreModelConvertible

    }
}
