using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// SDK object to hold resource Name to search.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CalendarAuditLogFilter")]
    public class CalendarAuditLogFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.CalendarAuditLogFilter>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CalendarAuditLogFilter()
        {
        }

        /// <summary>
        /// Resource to be used for get Availability this field is Optional
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 2, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Query From this date to till date. 
        /// </summary>
        [DataMember(Name = "FromDate", Order = 3, IsRequired = false)]
        public DateTime? FromDate { get; set; }

        /// <summary>
        /// Query From this date to till date.
        /// </summary>
        [DataMember(Name = "ToDate", Order = 4, IsRequired = false)]
        public DateTime? ToDate { get; set; }

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Core Object Mapping - To Convert SDK object into Core object
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Resources.CalendarAuditLogFilter</returns>
        public DalsaTix.Core.Model.Resources.CalendarAuditLogFilter ConvertToCoreModel()
        {
            // A null ResourceIdentity stays null in the core filter, and null dates pass through
            // unchanged, so the filter stays optional in every part.
            var coreModelObject = new DalsaTix.Core.Model.Resources.CalendarAuditLogFilter
                                   {
                                       ResourceIdentity = this.ResourceIdentity != null ? this.ResourceIdentity.ConvertToCoreModel() : null,
                                       FromDate = FromDate,
                                       ToDate = ToDate
                                   };
            return coreModelObject;
        }

        /// <summary>
        /// Core Object Mapping - To Convert Core object into SDK object
        /// </summary>
        /// <param name="coreModelObject">Core calendar audit log filter</param>
        /// <returns>void</returns>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.CalendarAuditLogFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This direction always produces a ResourceIdentity, even when the core identity is
            // null, so a round trip can turn an absent identity into an allocated one.
            if (this.ResourceIdentity == null)
            {
                this.ResourceIdentity = new ResourceIdentity();
            }
            // The core identity is handed over even when it is null, so how null is treated
            // depends on ResourceIdentity.ConvertFromCoreModel.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            this.FromDate = coreModelObject.FromDate;
            this.ToDate = coreModelObject.ToDate;
        }
    }
}
