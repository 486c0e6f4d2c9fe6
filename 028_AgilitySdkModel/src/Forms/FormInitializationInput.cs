namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormInitializationInput"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormInitializationInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormInitializationInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormInitializationInput>
    {
        /// <summary>
        /// Gets or sets the populate insight server url.
        /// </summary>
        [DataMember(Name = "PopulateInsightServerUrl", Order = 1, IsRequired = false)]
        public bool PopulateInsightServerUrl { get; set; }

        /// <summary>
        /// Gets or sets the populate associated groups.
        /// </summary>
        [DataMember(Name = "PopulateAssociatedGroups", Order = 2, IsRequired = false)]
        public bool PopulateAssociatedGroups { get; set; }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        [DataMember(Name = "ResourceIdentity", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the get resource name.
        /// </summary>
        [DataMember(Name = "GetResourceName", Order = 4, IsRequired = false)]
        public bool GetResourceName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormInitializationInput ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormInitializationInput();
            coreModelObject.PopulateInsightServerUrl = this.PopulateInsightServerUrl;
            coreModelObject.PopulateAssociatedGroups = this.PopulateAssociatedGroups;
            if (this.ResourceIdentity != null)
            {
                coreModelObject.ResourceIdentity = this.ResourceIdentity.ConvertToCoreModel();
            }
            coreModelObject.GetResourceName = this.GetResourceName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormInitializationInput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.PopulateInsightServerUrl = coreModelObject.PopulateInsightServerUrl;
            this.PopulateAssociatedGroups = coreModelObject.PopulateAssociatedGroups;
            if (coreModelObject.ResourceIdentity != null)
            {
                this.ResourceIdentity = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.ResourceIdentity.ConvertFromCoreModel(coreModelObject.ResourceIdentity);
            }
            this.GetResourceName = coreModelObject.GetResourceName;
        }
    }
}
