namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Integration.DynamicsAxAction"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DynamicsAxAction", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DynamicsAxAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.DynamicsAxAction>
    {
        /// <summary>
        /// Gets or sets the instance id.
        /// </summary>
        [DataMember(Name = "InstanceId", Order = 1, IsRequired = false)]
        public string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the site id.
        /// </summary>
        [DataMember(Name = "SiteId", Order = 2, IsRequired = false)]
        public string SiteId { get; set; }

        /// <summary>
        /// Gets or sets the site url.
        /// </summary>
        [DataMember(Name = "SiteUrl", Order = 3, IsRequired = false)]
        public string SiteUrl { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember(Name = "UserName", Order = 4, IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 5, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        [DataMember(Name = "Domain", Order = 6, IsRequired = false)]
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the entity guid.
        /// </summary>
        [DataMember(Name = "EntityGuid", Order = 7, IsRequired = false)]
        public string EntityGuid { get; set; }

        /// <summary>
        /// Gets or sets the entity service name.
        /// </summary>
        [DataMember(Name = "EntityServiceName", Order = 8, IsRequired = false)]
        public string EntityServiceName { get; set; }

        /// <summary>
        /// Gets or sets the entity table name.
        /// </summary>
        [DataMember(Name = "EntityTableName", Order = 9, IsRequired = false)]
        public string EntityTableName { get; set; }

        /// <summary>
        /// Gets or sets the class name.
        /// </summary>
        [DataMember(Name = "ClassName", Order = 10, IsRequired = false)]
        public string ClassName { get; set; }

        /// <summary>
        /// Gets or sets the logical entity name.
        /// </summary>
        [DataMember(Name = "LogicalEntityName", Order = 11, IsRequired = false)]
        public string LogicalEntityName { get; set; }

        /// <summary>
        /// Gets or sets the dax fields.
        /// </summary>
        [DataMember(Name = "DaxFields", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Integration.DaxFieldCollection DaxFields { get; set; }

        /// <summary>
        /// Gets or sets the search details, the core class itself (passed as is).
        /// </summary>
        [DataMember(Name = "SearchDetails", Order = 13, IsRequired = false)]
        public DalsaTix.Core.Model.Integration.DaxSearchDetails SearchDetails { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Integration.DynamicsAxAction ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.DynamicsAxAction();
            coreModelObject.InstanceId = this.InstanceId;
            coreModelObject.SiteId = this.SiteId;
            coreModelObject.SiteUrl = this.SiteUrl;
            coreModelObject.UserName = this.UserName;
            coreModelObject.Password = this.Password;
            coreModelObject.Domain = this.Domain;
            coreModelObject.EntityGuid = this.EntityGuid;
            coreModelObject.EntityServiceName = this.EntityServiceName;
            coreModelObject.EntityTableName = this.EntityTableName;
            coreModelObject.ClassName = this.ClassName;
            coreModelObject.LogicalEntityName = this.LogicalEntityName;
            if (this.DaxFields != null)
            {
                coreModelObject.DaxFields = new DalsaTix.Core.Model.Integration.DaxFieldCollection();
                this.DaxFields.ConvertCollectionToCoreModel(coreModelObject.DaxFields);
            }
            coreModelObject.SearchDetails = this.SearchDetails;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.DynamicsAxAction coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.InstanceId = coreModelObject.InstanceId;
            this.SiteId = coreModelObject.SiteId;
            this.SiteUrl = coreModelObject.SiteUrl;
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.Domain = coreModelObject.Domain;
            this.EntityGuid = coreModelObject.EntityGuid;
            this.EntityServiceName = coreModelObject.EntityServiceName;
            this.EntityTableName = coreModelObject.EntityTableName;
            this.ClassName = coreModelObject.ClassName;
            this.LogicalEntityName = coreModelObject.LogicalEntityName;
            if (coreModelObject.DaxFields != null)
            {
                this.DaxFields = new Agility.Sdk.Model.Integration.DaxFieldCollection();
                this.DaxFields.ConvertFromCoreModel(coreModelObject.DaxFields);
            }
            this.SearchDetails = coreModelObject.SearchDetails;
        }
    }
}
