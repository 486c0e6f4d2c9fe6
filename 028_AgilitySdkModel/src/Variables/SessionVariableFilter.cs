namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.SessionVariableFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SessionVariableFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SessionVariableFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.SessionVariableFilter>
    {
        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the is secure.
        /// </summary>
        [DataMember(Name = "IsSecure", Order = 4, IsRequired = false)]
        public bool IsSecure { get; set; }

        /// <summary>
        /// Gets or sets the use is secure.
        /// </summary>
        [DataMember(Name = "UseIsSecure", Order = 5, IsRequired = false)]
        public bool UseIsSecure { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.SessionVariableFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.SessionVariableFilter();
            coreModelObject.SearchText = this.SearchText;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.IsSecure = this.IsSecure;
            coreModelObject.UseIsSecure = this.UseIsSecure;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.SessionVariableFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.IsSecure = coreModelObject.IsSecure;
            this.UseIsSecure = coreModelObject.UseIsSecure;
        }
    }
}
