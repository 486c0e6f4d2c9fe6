/*
 * Carries a saved query between its data-contract form on the SDK side and the core model Query.
 * ConvertToCoreModel builds a new core object and copies each member, while ConvertFromCoreModel
 * fills this instance from a core object in the same member order. Nested identities, info and
 * collections are converted through their own conversion methods. Enumerated values travel as
 * Int16 here and are cast to and from the core enumerations. Each nested member is converted only
 * when present, so a null on either side is skipped rather than passed on.
 */
namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.Query"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Query", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Query : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.Query>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Queries.QueryIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the query info.
        /// </summary>
        [DataMember(Name = "QueryInfo", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Queries.QueryInfo QueryInfo { get; set; }

        /// <summary>
        /// Gets or sets the query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 3, IsRequired = false)]
        public Int16 QueryType { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the owner.
        /// </summary>
        [DataMember(Name = "Owner", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Owner { get; set; }

        /// <summary>
        /// Gets or sets the shared resources.
        /// </summary>
        [DataMember(Name = "SharedResources", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection SharedResources { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 8, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the resource permission type.
        /// </summary>
        [DataMember(Name = "ResourcePermissionType", Order = 9, IsRequired = false)]
        public Int16 ResourcePermissionType { get; set; }

        /// <summary>
        /// Gets or sets the resources' permissions on the query's data, which the core keeps as the query's access.
        /// </summary>
        [DataMember(Name = "ResourcePermissions", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourcePermissionCollection ResourcePermissions { get; set; }

        /// <summary>
        /// Gets or sets the resources' functional access to the query.
        /// </summary>
        [DataMember(Name = "FunctionalAccess", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourcePermissionCollection FunctionalAccess { get; set; }

        /// <summary>
        /// Holds data members that the serializer receives but this contract does not define, so
        /// they survive a deserialize and re-serialize round trip; neither conversion method copies
        /// it into or out of the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.Query ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.Query();
            // Each nested member is converted only when it is set; a null leaves the matching core
            // member as the new core object has it.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.QueryInfo != null)
            {
                coreModelObject.QueryInfo = this.QueryInfo.ConvertToCoreModel();
            }
            // Enum casts do not check the range, so an Int16 such as 42 that matches no QueryType
            // member still becomes that numeric enum value instead of failing.
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryType)this.QueryType;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.Owner != null)
            {
                coreModelObject.Owner = this.Owner.ConvertToCoreModel();
            }
            // The core collection is created here and then filled by the SDK collection's own
            // conversion.
            if (this.SharedResources != null)
            {
                coreModelObject.SharedResources = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.SharedResources.ConvertCollectionToCoreModel(coreModelObject.SharedResources);
            }
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // A DateTime never set on the SDK object is DateTime.MinValue and is copied as such.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            // Uses the same unchecked cast as QueryType, here into the core PermissionType
            // enumeration.
            coreModelObject.ResourcePermissionType = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ResourcePermissionType;
            // Unlike SharedResources, these two fill the collections already held by the new core
            // object instead of assigning new ones; the null-conditional skips the call when the
            // SDK side has none.
            this.ResourcePermissions?.ConvertCollectionToCoreModel(coreModelObject.ResourcePermissions);
            this.FunctionalAccess?.ConvertCollectionToCoreModel(coreModelObject.FunctionalAccess);
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.Query coreModelObject)
        {
            // Rejects a null source before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core member is null, the matching property here is left unchanged, so filling
            // an instance that already holds values keeps the old ones for those members.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Queries.QueryIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.QueryInfo != null)
            {
                this.QueryInfo = new Agility.Sdk.Model.Queries.QueryInfo();
                this.QueryInfo.ConvertFromCoreModel(coreModelObject.QueryInfo);
            }
            // Narrowing the core enum to Int16 keeps its numeric value, so it converts back to the
            // same core value.
            this.QueryType = (Int16)coreModelObject.QueryType;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.Owner != null)
            {
                this.Owner = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Owner.ConvertFromCoreModel(coreModelObject.Owner);
            }
            // A fresh SDK collection is built each time, so items from an earlier fill are
            // replaced rather than merged with the new ones.
            if (coreModelObject.SharedResources != null)
            {
                this.SharedResources = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.SharedResources.ConvertFromCoreModel(coreModelObject.SharedResources);
            }
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.ResourcePermissionType = (Int16)coreModelObject.ResourcePermissionType;
            // Core ResourcePermissions and FunctionalAccess both map to a
            // ResourcePermissionCollection on this side and are filled the same way.
            if (coreModelObject.ResourcePermissions != null)
            {
                this.ResourcePermissions = new Agility.Sdk.Model.Resources.ResourcePermissionCollection();
                this.ResourcePermissions.ConvertFromCoreModel(coreModelObject.ResourcePermissions);
            }
            if (coreModelObject.FunctionalAccess != null)
            {
                this.FunctionalAccess = new Agility.Sdk.Model.Resources.ResourcePermissionCollection();
                this.FunctionalAccess.ConvertFromCoreModel(coreModelObject.FunctionalAccess);
            }
        }
    }
}
