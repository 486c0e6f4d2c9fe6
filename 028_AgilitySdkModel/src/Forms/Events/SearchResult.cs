namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.SearchResult"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SearchResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SearchResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.SearchResult>
    {
        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.SearchResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.SearchResult();
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.SearchResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }
}
