namespace Agility.Sdk.Model.Tags
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tags.TagFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TagFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TagFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tags.TagFilter>
    {
        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tags.TagFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tags.TagFilter();
            coreModelObject.SearchText = this.SearchText;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tags.TagFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SearchText = coreModelObject.SearchText;
        }
    }
}
