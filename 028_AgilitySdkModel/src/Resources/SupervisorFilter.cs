namespace Agility.Sdk.Model.Resources
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Server = DalsaTix;

    /// <summary>
    /// Defines supervisor resources search criteria.
    /// </summary>
    [DataContract(Name = "SupervisorFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SupervisorFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.SupervisorFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupervisorFilter"/> class.
        /// </summary>
        public SupervisorFilter()
        {
            // Deserialization does not run this constructor, so a message without these elements
            // yields null identities.
            this.ResourceIdentity = new ResourceIdentity();
            this.CategoryIdentity = new Sdk.Model.Categories.CategoryIdentity();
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
        /// Gets or sets the managerial level.
        /// </summary>
        /// <value>The managerial level.</value>
        [DataMember(Name = "ManagerialLevel", Order = 3, IsRequired = false)]
        public short ManagerialLevel { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<SupervisorFilter> Members

        /// <summary>
        /// Convert to core model.
        /// </summary>
        /// <returns>SupervisorFilter.</returns>
        public DalsaTix.Core.Model.Resources.SupervisorFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.SupervisorFilter filter = new DalsaTix.Core.Model.Resources.SupervisorFilter();
            // A null ResourceIdentity or CategoryIdentity is simply left off the core filter.
            if (this.ResourceIdentity != null)
            {
                filter.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            if (this.CategoryIdentity != null)
            {
                filter.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }
            filter.ManagerialLevel = this.ManagerialLevel;
			return filter;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.SupervisorFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Both nested identities are filled in place, so neither may be null when this runs.
            this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            this.ManagerialLevel = coreModelObject.ManagerialLevel;
        }

        #endregion
    }
}
