namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold methods and properties for custom service filters
    /// </summary>
    [DataContract(Name = "CustomServiceFilter", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceFilter>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomServiceFilter()
        {
            // These defaults hold only for filters built in code. A deserialized filter skips this
            // constructor, which is why ConvertToCoreModel checks for null.
            Category = new CategoryIdentity();
            CustomServiceGroup = new CustomServiceGroupIdentity();
            SearchText = string.Empty;
        }

        #region Public properties

        /// <summary>
        /// Gets or sets category for filter.
        /// </summary>
        [DataMember(Name = "Category", Order = 0, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets group for filter.
        /// </summary>
        [DataMember(Name = "CustomServiceGroup", Order = 1, IsRequired = false)]
        public CustomServiceGroupIdentity CustomServiceGroup { get; set; }

        /// <summary>
        /// Gets or sets search text for filter.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets status for filter.
        /// </summary>
        [DataMember(Name = "Status", Order = 3, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets UseStatus flag for filter.
        /// </summary>
        [DataMember(Name = "UseStatus", Order = 4, IsRequired = false)]
        public bool UseStatus { get; set; }

        /// <summary>
        /// Gets or sets UseAccessToken flag for filter.
        /// </summary>
        [DataMember(Name = "UseAccessToken", Order = 5, IsRequired = false)]
        public bool UseAccessToken { get; set; }

        /// <summary>
        /// Gets or sets access type for filter.
        /// </summary>
        [DataMember(Name = "AccessType", Order = 6, IsRequired = false)]
        public short AccessType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceFilter.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomServiceFilter coreCustomServiceFilter = new DalsaTix.Core.Model.Activities.CustomServiceFilter();

            // A null Category or group is skipped, and the core property keeps its core
            // constructor value.
            if (Category != null)
            {
                coreCustomServiceFilter.Category = Category.ConvertToCoreModel();
            }

            if (CustomServiceGroup != null)
            {
                coreCustomServiceFilter.CustomServiceGroup = CustomServiceGroup.ConvertToCoreModel();
            }

            // SearchText is copied as it is. It can be null on a deserialized filter, because the
            // empty-string default was never applied.
            coreCustomServiceFilter.SearchText = SearchText;
            // Status and AccessType travel as plain shorts. The enum casts do not check that the
            // number is a defined member, so any value passes through unchanged; for example, 99
            // stays 99.
            coreCustomServiceFilter.Status = (DalsaTix.Core.Model.Enumerations.ProcessStatusType)Status;
            coreCustomServiceFilter.UseStatus = UseStatus;
            coreCustomServiceFilter.UseAccessToken = UseAccessToken;
            coreCustomServiceFilter.AccessType = (DalsaTix.Core.Model.Enumerations.AccessType)AccessType;

            return coreCustomServiceFilter;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service filter.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            // The group is replaced only when the core object has one; otherwise the current group
            // stays.
            if (coreModelObject.CustomServiceGroup != null)
            {
                CustomServiceGroup = new CustomServiceGroupIdentity();
                CustomServiceGroup.ConvertFromCoreModel(coreModelObject.CustomServiceGroup);
            }

            // Each flag and its value are copied separately. Nothing here links UseStatus to
            // Status or UseAccessToken to AccessType.
            UseStatus = coreModelObject.UseStatus;
            Status = (short)coreModelObject.Status;
            SearchText = coreModelObject.SearchText;
            UseAccessToken = coreModelObject.UseAccessToken;
            AccessType = (short)coreModelObject.AccessType;
        }

        #endregion Public methods
    }
}
