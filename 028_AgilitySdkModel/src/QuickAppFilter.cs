/*
 * Holds a filter for searching quick apps (category, search text, status with a UseStatus flag,
 * app type and two access flags) as a serializable contract, converted to and from the core
 * filter. Status and AppType travel as Int16 values. AppType is cast to the core QuickAppType
 * enumeration on the way to the core model and back to short on the way out.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;

using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Capture;

namespace
    Agility.Sdk.Model.QuickApps
{
    [DataContract(
        Name = "QuickAppFilter",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppFilter>
    {
        /// <summary>
        /// The default category lets ConvertFromCoreModel write into it without creating one.
        /// </summary>
        public QuickAppFilter()
        {
            this.CategoryIdentity = new CategoryIdentity();
        }


        [DataMember(Name = "CategoryIdentity", Order = 0, IsRequired = false)]
        public CategoryIdentity CategoryIdentity { get; set; }

        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        [DataMember(Name = "Status", Order = 2, IsRequired = false)]
        public Int16 Status { get; set; }

        [DataMember(Name = "UseStatus", Order = 3, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// The cast to QuickAppType has no range check, so a value with no matching member, e.g.
        /// 99, becomes an undefined enum value rather than failing.
        /// </summary>
        [DataMember(Name = "AppType", Order = 4, IsRequired = false)]
        public Int16 AppType { get; set; }

        [DataMember(Name = "ApplyMaintenanceAccess", Order = 5, IsRequired = false)]
        public bool ApplyMaintenanceAccess { get; set; }

        [DataMember(Name = "ApplyCreationAccess", Order = 6, IsRequired = false)]
        public bool ApplyCreationAccess { get; set; }


        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds the core filter in one initializer, copying every field and casting AppType to
        /// the enumeration.
        /// </summary>
        public DalsaTix.Core.Model.QuickApps.QuickAppFilter ConvertToCoreModel()
        {
            // A missing CategoryIdentity is treated like the default one the constructor sets.
            return new DalsaTix.Core.Model.QuickApps.QuickAppFilter()
            {
                CategoryIdentity = (CategoryIdentity ?? new CategoryIdentity()).ConvertToCoreModel(),
                SearchText = this.SearchText,
                Status = this.Status,
                UseStatus = this.UseStatus,
                AppType = (DalsaTix.Core.Model.Enumerations.QuickAppType)this.AppType,
                ApplyMaintenanceAccess = this.ApplyMaintenanceAccess,
                ApplyCreationAccess = this.ApplyCreationAccess

            };
        }

        /// <summary>
        /// Copies each core value after the argument is validated. The category is converted into
        /// the existing CategoryIdentity instance, so that property must still hold an object. The
        /// core CategoryIdentity is passed on without a null check.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;

            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.Status = coreModelObject.Status;
            this.UseStatus = coreModelObject.UseStatus;
            // Casting back to short keeps the enum's numeric value, so AppType survives a round
            // trip as long as the value fits in Int16.
            this.AppType = (short)coreModelObject.AppType;
            this.ApplyMaintenanceAccess = coreModelObject.ApplyMaintenanceAccess;
            this.ApplyCreationAccess = coreModelObject.ApplyCreationAccess;

        }
    }
}
