namespace Agility.Sdk.Model.Queries
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Queries.QuerySearchFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "QuerySearchFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuerySearchFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Queries.QuerySearchFilter>
    {
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 2, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the query type.
        /// </summary>
        [DataMember(Name = "QueryType", Order = 3, IsRequired = false)]
        public Int16 QueryType { get; set; }

        /// <summary>
        /// Gets or sets the ignore resource permission.
        /// </summary>
        [DataMember(Name = "IgnoreResourcePermission", Order = 4, IsRequired = false)]
        public bool IgnoreResourcePermission { get; set; }

        /// <summary>
        /// Gets or sets the access type.
        /// </summary>
        [DataMember(Name = "AccessType", Order = 5, IsRequired = false)]
        public Int16 AccessType { get; set; }

        /// <summary>
        /// Gets or sets the use access type.
        /// </summary>
        [DataMember(Name = "UseAccessType", Order = 6, IsRequired = false)]
        public bool UseAccessType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Queries.QuerySearchFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Queries.QuerySearchFilter();
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.QueryType = (DalsaTix.Core.Model.Enumerations.QueryType)this.QueryType;
            coreModelObject.IgnoreResourcePermission = this.IgnoreResourcePermission;
            coreModelObject.AccessType = (DalsaTix.Core.Model.Enumerations.QueryAccessPermissionType)this.AccessType;
            coreModelObject.UseAccessType = this.UseAccessType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Queries.QuerySearchFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.SearchText = coreModelObject.SearchText;
            this.QueryType = (Int16)coreModelObject.QueryType;
            this.IgnoreResourcePermission = coreModelObject.IgnoreResourcePermission;
            this.AccessType = (Int16)coreModelObject.AccessType;
            this.UseAccessType = coreModelObject.UseAccessType;
        }
    }
}
