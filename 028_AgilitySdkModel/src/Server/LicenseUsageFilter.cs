namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.LicenseUsageFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LicenseUsageFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LicenseUsageFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.LicenseUsageFilter>
    {
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the start date time.
        /// </summary>
        [DataMember(Name = "StartDateTime", Order = 2, IsRequired = false)]
        public System.DateTime? StartDateTime { get; set; }

        /// <summary>
        /// Gets or sets the end date time.
        /// </summary>
        [DataMember(Name = "EndDateTime", Order = 3, IsRequired = false)]
        public System.DateTime? EndDateTime { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.LicenseUsageFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.LicenseUsageFilter();
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.StartDateTime = this.StartDateTime;
            coreModelObject.EndDateTime = this.EndDateTime;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.LicenseUsageFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.StartDateTime = coreModelObject.StartDateTime;
            this.EndDateTime = coreModelObject.EndDateTime;
        }
    }
}
