namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold properties to set filter for custom service group
    /// </summary>
    [DataContract(Name = "CustomServiceGroupFilter", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceGroupFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceGroupFilter>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomServiceGroupFilter()
        {
            // These defaults apply only to filters built in code. A deserialized filter may have a
            // null SearchText or Category.
            SearchText = string.Empty;
            Category = new CategoryIdentity();
        }

        #region Public properties

        [DataMember(Name = "SearchText", Order = 0, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// This member has no Order, so DataContractSerializer writes it before all members that
        /// have one. Category therefore comes before SearchText in the message, and its element
        /// name is the property name.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceGroupFilter.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceGroupFilter ConvertToCoreModel()
        {
            // A null Category becomes a null core Category. SearchText is passed on as it is.
            return new DalsaTix.Core.Model.Activities.CustomServiceGroupFilter
            {
                SearchText = this.SearchText,
                Category = this.Category?.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service group filter.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceGroupFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
            // When the core Category is null, the current Category is kept.
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
        }

        #endregion Public methods
    }
}
