namespace Agility.Sdk.Model.Forms.Events
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Events.SearchQuery"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SearchQuery", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SearchQuery : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Events.SearchQuery>
    {
        /// <summary>
        /// Gets or sets the number of rows to return.
        /// </summary>
        [DataMember(Name = "NumberOfRowsToReturn", Order = 1, IsRequired = false)]
        public int NumberOfRowsToReturn { get; set; }

        /// <summary>
        /// Gets or sets the search words.
        /// </summary>
        [DataMember(Name = "SearchWords", Order = 2, IsRequired = false)]
        public string[] SearchWords { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Events.SearchQuery ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Events.SearchQuery();
            coreModelObject.NumberOfRowsToReturn = this.NumberOfRowsToReturn;
            coreModelObject.SearchWords = this.SearchWords;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Events.SearchQuery coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.NumberOfRowsToReturn = coreModelObject.NumberOfRowsToReturn;
            this.SearchWords = coreModelObject.SearchWords;
        }
    }
}
