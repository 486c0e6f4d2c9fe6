namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Processes;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceAvailabilityFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceAvailabilityFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAvailabilityFilter>
    {
        public ResourceAvailabilityFilter()
        {
            // An unset filter asks for skill level 1, not 0. Nothing in this class enforces the 0
            // to 1000 range.
            this.SkillLevel = 1;
        }

        /// <summary>
        /// Gets or sets OnLoanGroupResource (ResourceIdentity) - A valid group user resource identity
        /// </summary>
        [DataMember(Name = "OnLoanGroupResource", Order = 1, IsRequired = false)]
        public ResourceIdentity OnLoanGroupResource { get; set; }

        /// <summary>
        /// Gets or sets Processes (ProcessIdentity) - A valid process identity
        /// </summary>
        [DataMember(Name = "Process", Order = 2, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Gets or sets SkillLevel(short) - SkillLevel constraints. A valid skill level between 0 and 1000
        /// </summary>
        [DataMember(Name = "SkillLevel", Order = 3, IsRequired = false)]
        public short SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets StartDate (DateTime) - Start Date and Time for the 'Resource Availability' report
        /// </summary>
        [DataMember(Name = "StartDate", Order = 4, IsRequired = false)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets EndDate (DateTime) - End Date and Time for the 'Resource Availability' report
        /// </summary>
        [DataMember(Name = "EndDate", Order = 5, IsRequired = false)]
        public DateTime? EndDate { get; set; }
        
        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceAvailabilityFilter> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceAvailabilityFilter ConvertToCoreModel()
        {
            var filter = new DalsaTix.Core.Model.Resources.ResourceAvailabilityFilter();

            // OnLoanGroupResource and Process are optional; when null, the core member is left
            // unassigned.
            if (this.OnLoanGroupResource != null)
            {
                filter.OnLoanGroupResource = this.OnLoanGroupResource.ConvertToCoreModel();
            }

            if (this.Process != null)
            {
                filter.Process = this.Process.ConvertToCoreModel();
            }

            // Copied without a range check, so values outside 0 to 1000 reach the core filter
            // unchanged.
            filter.SkillLevel = this.SkillLevel;

            // Null dates pass through as null, and nothing checks that StartDate precedes EndDate.
            filter.StartDate = this.StartDate;
            filter.EndDate = this.EndDate;

            return filter;
        }

        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceAvailabilityFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves this member unchanged instead of clearing it, so a reused
            // filter can keep an earlier value.
            if (coreModelObject.OnLoanGroupResource != null)
            {
                // Reuses the existing instance or creates one, since these members start null.
                this.OnLoanGroupResource = this.OnLoanGroupResource ?? new ResourceIdentity();
                this.OnLoanGroupResource.ConvertFromCoreModel(coreModelObject.OnLoanGroupResource);
            }

            if (coreModelObject.Process != null)
            {
                this.Process = this.Process ?? new ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }

            // Overwrites the default of 1 with the core value, 0 included.
            this.SkillLevel = coreModelObject.SkillLevel;

            this.StartDate = coreModelObject.StartDate;
            this.EndDate = coreModelObject.EndDate;
        }
        #endregion
    }
}
