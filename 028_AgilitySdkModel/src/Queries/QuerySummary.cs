namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QuerySummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QuerySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuerySummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.QuerySummary>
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
        /// Gets or sets the owner.
        /// </summary>
        [DataMember(Name = "Owner", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Owner { get; set; }

        /// <summary>
        /// Gets or sets the is default.
        /// </summary>
        [DataMember(Name = "IsDefault", Order = 4, IsRequired = false)]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the is shared.
        /// </summary>
        [DataMember(Name = "IsShared", Order = 5, IsRequired = false)]
        public bool IsShared { get; set; }

        /// <summary>
        /// Gets or sets the return query total.
        /// </summary>
        [DataMember(Name = "ReturnQueryTotal", Order = 6, IsRequired = false)]
        public bool ReturnQueryTotal { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.QuerySummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.QuerySummary();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryType)this.QueryType;
            if (this.Owner != null)
            {
                coreModelObject.Owner = this.Owner.ConvertToCoreModel();
            }
            coreModelObject.IsDefault = this.IsDefault;
            coreModelObject.IsShared = this.IsShared;
            coreModelObject.ReturnQueryTotal = this.ReturnQueryTotal;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.QuerySummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Queries.QueryIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.QueryType = (Int16)coreModelObject.QueryType;
            if (coreModelObject.Owner != null)
            {
                this.Owner = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Owner.ConvertFromCoreModel(coreModelObject.Owner);
            }
            this.IsDefault = coreModelObject.IsDefault;
            this.IsShared = coreModelObject.IsShared;
            this.ReturnQueryTotal = coreModelObject.ReturnQueryTotal;
        }
    }
}
