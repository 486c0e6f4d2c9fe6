namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QueryInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QueryInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QueryInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.QueryInfo>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Queries.QueryIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 2, IsRequired = false)]
        public Int16 QueryType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.QueryInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.QueryInfo();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryType)this.QueryType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.QueryInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Queries.QueryIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.QueryType = (Int16)coreModelObject.QueryType;
        }
    }
}
