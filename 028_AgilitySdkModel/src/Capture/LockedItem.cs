/*
 * Describes a locked item for the service contract: its identity, type details, who holds the lock
 * and since when, and a numeric status. It converts that data to and from the core-model
 * LockedItem. ConvertFromCoreModel updates the Identity made by the constructor in place instead
 * of replacing it.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    [DataContract(Name = "LockedItem", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LockedItem : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.LockedItem>
    {
    
        /// <summary>
        /// DataContractSerializer does not run this constructor when it creates an instance, so
        /// after deserialization Identity is null if the payload omits it.
        /// </summary>
        public LockedItem()
        {
            Identity = new LockedItemIdentity();
            ItemTypeName = string.Empty;
            LockedBy = string.Empty;
            // LockedAt starts as a nullable holding default(DateTime), not as null, so HasValue is
            // true on a new instance.
            LockedAt = new DateTime?(default(DateTime));
            TypeName = string.Empty;
            TypeId = string.Empty;
            TypeVersion = 0.0D;
        }

        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public LockedItemIdentity Identity {get;set;}

        [DataMember(Name = "ItemTypeName", Order = 2, IsRequired = false)]
        public string ItemTypeName {get;set;}

        [DataMember(Name = "LockedBy", Order = 3, IsRequired = false)]
        public string LockedBy {get;set;}

        [DataMember(Name = "LockedAt", Order = 4, IsRequired = false)]
        public DateTime? LockedAt {get;set;}

        [DataMember(Name = "TypeName", Order = 5, IsRequired = false)]
        public string TypeName {get;set;}

        [DataMember(Name = "TypeId", Order = 6, IsRequired = false)]
        public string TypeId {get;set;}

        [DataMember(Name = "TypeVersion", Order = 7, IsRequired = false)]
        public Double TypeVersion {get;set;}

        /// <summary>
        /// Status has no constructor default, so it stays 0 until it is set or converted.
        /// </summary>
        [DataMember(Name = "Status", Order = 8, IsRequired = false)]
        public Int16 Status {get;set;}

        #region IExtensibleDataObject
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region ICoreModelConvertible
    
        public DalsaTix.Core.Model.Capture.LockedItem ConvertToCoreModel()
        {
            // A null Identity maps to a null core Identity, and every other member, including the
            // nullable LockedAt, is copied as it is.
            return  new DalsaTix.Core.Model.Capture.LockedItem { 
						Identity = Identity == null ? null : Identity.ConvertToCoreModel(), 
						ItemTypeName = ItemTypeName , 
						LockedBy = LockedBy , 
						LockedAt = LockedAt , 
						Status = Status , 
						TypeName = TypeName , 
						TypeId = TypeId , 
						TypeVersion = TypeVersion };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.LockedItem coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			
            // Identity is not null-checked, so it must still hold an instance, either the one from
            // the constructor or one set later. It receives the core Identity's values rather than
            // being replaced.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            ItemTypeName = coreModelObject.ItemTypeName;
            LockedBy = coreModelObject.LockedBy;
            LockedAt = coreModelObject.LockedAt;
            Status = coreModelObject.Status;
            TypeName = coreModelObject.TypeName;
            TypeId = coreModelObject.TypeId;
            TypeVersion = coreModelObject.TypeVersion;
        }
        #endregion ICoreModelConvertible

    }
}
