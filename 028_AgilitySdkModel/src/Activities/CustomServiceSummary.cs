/*
 * Carries a summary of a custom service as a data contract under a fixed namespace, and converts
 * it to and from the matching core model summary. ConvertToCoreModel copies each member into a new
 * core object and converts the nested identities only when they are non-null. ConvertFromCoreModel
 * first rejects a null argument, then rebuilds each nested identity only where the core object has
 * one. The source control status travels as a short on the wire and is cast to and from the
 * SourceControlItemStatus enum. ExtensionData holds members this contract does not know, so they
 * survive a round trip.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using DalsaTix.Common;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Activities
{
    using System.Runtime.Serialization;
    using System;

    /// <summary>
    /// A DataContract summarizing much of the information about a CustomService
    /// </summary>
    [DataContract(Name = "CustomServiceSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CustomServiceSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceSummary>
    {
        /// <summary>
        /// The constructor pre-fills the four nested identities so that code which builds an
        /// instance directly sees no null members. DataContractSerializer does not run constructors
        /// on deserialization, so members missing from a message stay null, which is why both
        /// conversions check for null.
        /// </summary>
        public CustomServiceSummary()
        {
            this.Identity = new CustomServiceIdentity();
            this.Category = new CategoryIdentity();
            this.LastModifiedBy = new ResourceIdentity();
            this.LockedBy = new ResourceIdentity();
        }

        /// <summary>
        /// CustomService Id / Name data
        /// </summary>
        [DataMember(Name = "Identity", IsRequired = false, Order = 0)]
        public CustomServiceIdentity Identity
        {
            get;
            set;
        }

        /// <summary>
        /// CustomService category Id / Name data
        /// </summary>
        [DataMember(Name = "Category", IsRequired = false, Order = 1)]
        public CategoryIdentity Category
        {
            get;
            set;
        }

        /// <summary>
        /// CustomService LastModifiedDate
        /// </summary>
        [DataMember(Name = "LastModifiedDate", IsRequired = false, Order = 2)]
        public DateTime LastModifiedDate
        {
            get;
            set;
        }

        /// <summary>
        /// CustomService LastModifiedBy Resource identity - id / name
        /// </summary>
        [DataMember(Name = "LastModifiedBy", IsRequired = false, Order = 3)]
        public ResourceIdentity LastModifiedBy
        {
            get;
            set;
        }

        /// <summary>
        /// CustomService LockedBy Resource identity - id / name
        /// </summary>
        [DataMember(Name = "LockedBy", IsRequired = false, Order = 4)]
        public ResourceIdentity LockedBy
        {
            get;
            set;
        }

        /// <summary>
        /// Source Control Status of the Design Item
        /// </summary>
        [DataMember(Name = "SourceControlStatus", Order = 5, IsRequired = false)]
        public short SourceControlStatus { get; set; }

        /// <summary>
        /// CustomService Description
        /// </summary>
        [DataMember]
        public string Description
        {
            // The DataMember has no explicit name or order, so it serializes under the property
            // name and, being unordered, comes before the ordered members.
            get;
            set;
        }

        /// <summary>
        /// Used to setup Extendible Data Objects
        /// </summary>   
        public ExtensionDataObject ExtensionData
        {
            // IExtensibleDataObject storage: the serializer fills this with unrecognised members
            // on read and writes them back out on write.
            get;
            set;
        }

        /// <summary>
        /// Converts the contract to a Core Model object for processing
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Activities.CustomServiceSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomServiceSummary coreModelObject = new DalsaTix.Core.Model.Activities.CustomServiceSummary();
            // A null nested identity is skipped rather than converted, so the core object keeps
            // its own default for that member.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            // DateTime is a value type, so it is always copied; if it was never set it arrives as
            // DateTime.MinValue.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            // The cast is unchecked, so any short passes through even without a matching enum
            // member; for example, 99 becomes (SourceControlItemStatus)99.
            coreModelObject.SourceControlStatus = (SourceControlItemStatus)this.SourceControlStatus;
            return coreModelObject;
        }

        /// <summary>
        /// Loads the contract object from a Core Model object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceSummary coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Convert
            if (coreModelObject.Identity != null)
            {
                // A fresh identity is created before loading, so nothing left from the constructor
                // or an earlier load carries into the new values; if the core member is null, the
                // existing identity is kept instead.
                this.Identity = new CustomServiceIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            // Value members such as the date, description and status are overwritten
            // unconditionally, unlike the nested identities.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            this.Description = coreModelObject.Description;
            this.SourceControlStatus = (short)coreModelObject.SourceControlStatus;
        }
    }
}
