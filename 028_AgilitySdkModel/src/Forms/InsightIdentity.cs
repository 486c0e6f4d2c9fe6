namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.InsightIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "InsightIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InsightIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.InsightIdentity>
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        [DataMember(Name = "Url", Order = 2, IsRequired = false)]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the item type.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 3, IsRequired = false)]
        public Int16 ItemType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.InsightIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.InsightIdentity();
            coreModelObject.Name = this.Name;
            coreModelObject.Url = this.Url;
            coreModelObject.ItemType = (DalsaTix.Core.Model.Enumerations.InsightItemType)this.ItemType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.InsightIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Url = coreModelObject.Url;
            this.ItemType = (Int16)coreModelObject.ItemType;
        }
    }
}
