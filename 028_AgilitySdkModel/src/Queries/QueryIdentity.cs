namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QueryIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QueryIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QueryIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.QueryIdentity>
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 3, IsRequired = false)]
        public Int16 QueryType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.QueryIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.QueryIdentity();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryType)this.QueryType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.QueryIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.QueryType = (Int16)coreModelObject.QueryType;
        }
    }
}
