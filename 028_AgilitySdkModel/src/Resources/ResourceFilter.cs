namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Resource Filter Object
    /// </summary>
    [DataContract(Name = "ResourceFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceFilter"/> class.
        /// </summary>
        public ResourceFilter()
        {
            // These defaults apply only to filters built with new. DataContractSerializer does not
            // run constructors, so a deserialized filter that lacks these elements arrives with
            // null identities, null SearchText, ResourceType 0 and OrderByName false.
            this.OrderByName = true;
            this.ResourceIdentity = new ResourceIdentity();
            this.CategoryIdentity = new Sdk.Model.Categories.CategoryIdentity();
            // ResourceType starts at -1 here, so a filter from new and one deserialized without a
            // ResourceType element differ: -1 against 0.
            this.ResourceType = -1;
            this.SearchText = string.Empty;
        }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember(Name = "ResourceIdentity", Order = 1, IsRequired = false)]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        /// <value>The category identity.</value>
        [DataMember(Name = "CategoryIdentity", Order = 2, IsRequired = false)]
        public Sdk.Model.Categories.CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [order by name].
        /// </summary>
        /// <value><c>true</c> if [order by name]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "OrderByName", Order = 3, IsRequired = false)]
        public bool OrderByName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use skill level].
        /// </summary>
        /// <value><c>true</c> if [use skill level]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "UseSkillLevel", Order = 5, IsRequired = false)]
        public bool UseSkillLevel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [use security level].
        /// </summary>
        /// <value><c>true</c> if [use security level]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "UseSecurityLevel", Order = 6, IsRequired = false)]
        public bool UseSecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the type of the resource.
        /// </summary>
        /// <value>The type of the resource.</value>
        [DataMember(Name = "ResourceType", Order = 7, IsRequired = false)]
        public short ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>The search text.</value>
        [DataMember(Name = "SearchText", Order = 8, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<ResourceFilter> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>ResourceFilter.</returns>
        public DalsaTix.Core.Model.Resources.ResourceFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.ResourceFilter filter =
                    new DalsaTix.Core.Model.Resources.ResourceFilter();
            // These null checks cover deserialized filters whose identity elements were absent.
            // The core filter then keeps whatever its own constructor gave these members.
            if (this.ResourceIdentity != null)
            {
                filter.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                filter.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            filter.OrderByName = this.OrderByName;
            filter.UseSecurityLevel = this.UseSecurityLevel;
            filter.UseSkillLevel = this.UseSkillLevel;
            filter.ResourceType = this.ResourceType;
            // SearchText is passed through as it is, null included.
            filter.SearchText = this.SearchText;
            return filter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The nested identities are filled in place rather than replaced, so ResourceIdentity
            // and CategoryIdentity must be non-null when this runs. ConvertToCoreModel, by
            // contrast, skips a null one.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.OrderByName = coreModelObject.OrderByName;
            this.UseSecurityLevel = coreModelObject.UseSecurityLevel;
            this.UseSkillLevel = coreModelObject.UseSkillLevel;
            this.ResourceType = coreModelObject.ResourceType;
            this.SearchText = coreModelObject.SearchText;
        }

        #endregion
    }
}
