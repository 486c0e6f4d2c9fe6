namespace Agility.Sdk.Model.Sections
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.RagAI.JsonClasses.Section"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Section", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Section : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.JsonClasses.Section>
    {
        /// <summary>
        /// Gets or sets the elements.
        /// </summary>
        [DataMember(Name = "elements", Order = 1, IsRequired = false)]
        public System.Collections.Generic.List<string> elements { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.RagAI.JsonClasses.Section ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.RagAI.JsonClasses.Section();
            coreModelObject.elements = this.elements;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.JsonClasses.Section coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.elements = coreModelObject.elements;
        }
    }
}
