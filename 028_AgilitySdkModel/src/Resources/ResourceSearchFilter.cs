namespace Agility.Sdk.Model.Resources
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Server;

    /// <summary>
    /// Name and Namespace form the wire contract; renaming either breaks existing clients.
    /// </summary>
    [DataContract(Name = "ResourceSearchFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceSearchFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceSearchFilter>
    {
        /// <summary>
        /// Supervisor, Group, Category and CategoryResource start null, so the search is not
        /// narrowed by them. Server starts as an empty identity.
        /// </summary>
        public ResourceSearchFilter()
        {
            this.SearchText = string.Empty;
            this.Server = new ServerIdentity();
            this.Supervisor = null;
            this.Group = null;
            this.Category = null;
            this.CategoryResource = null;
        }

        /// <summary>
        /// Gets or sets the text to search for.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 1, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets Server (ServerIdentity) - A valid Server Identity.  This should be specified only if you are interested in
        /// searching on a specific Server. 
        /// </summary>
        [DataMember(Name = "Server", Order = 2, IsRequired = false)]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets Supervisor (ResourceIdentity) - A valid Resource Identity.  This should be specified only if you are interested in
        /// searching on a specific Resource.
        /// </summary>
        [DataMember(Name = "Supervisor", Order = 3, IsRequired = false)]
        public ResourceIdentity Supervisor { get; set; }

        /// <summary>
        /// Gets or sets Group (ResourceIdentity) - A valid Resource Identity.  This should be specified only if you are interested in
        /// searching on a specific Group.
        /// </summary>
        [DataMember(Name = "Group", Order = 4, IsRequired = false)]
        public ResourceIdentity Group { get; set; }

        /// <summary>
        /// Gets or sets CategoryResource (ResourceIdentity) - Supervisor Id will include the supervisor or manager of the service delivery team/group who is responsible for providing support. 
        /// </summary>
        [DataMember(Name = "CategoryResource", Order = 5, IsRequired = false)]
        public ResourceIdentity CategoryResource { get; set; }

        /// <summary>
        /// Gets or sets Category (CategoryIdentity) - A valid CategoryIdentity.  This should only be specified if you are interested in resources
        /// in a specific part of the category hierarchy.
        /// </summary>
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData object for this object. Required by IExtensibleDataObject interface.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.Resources.ResourceSearchFilter> Members

        /// <summary>
        /// Converts this SDK model object instance to an AMS core model object instance.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Resources.ResourceSearchFilter ConvertToCoreModel()
        {
            var filter = new DalsaTix.Core.Model.Resources.ResourceSearchFilter();

            // Only non-null members are converted; a null one leaves the core member unassigned.
            if (this.Category != null)
            {
                filter.Category = this.Category.ConvertToCoreModel();
            }

            // Server is non-null by default, so an untouched filter still sends an empty server
            // identity rather than null.
            if (this.Server != null)
            {
                filter.Server = this.Server.ConvertToCoreModel();
            }

            if (this.Supervisor != null)
            {
                filter.Supervisor = this.Supervisor.ConvertToCoreModel();
            }

            if (this.Group != null)
            {
                filter.Group = this.Group.ConvertToCoreModel();
            }

            // CategoryResource is converted independently of Category, so either may be set
            // without the other.
            if (this.CategoryResource != null)
            {
                filter.CategoryResource = this.CategoryResource.ConvertToCoreModel();
            }

            // Copied as is, without trimming; null is accepted since the setter does no checking.
            filter.SearchText = this.SearchText;

            return filter;
        }
        /// <summary>
        /// Converts the AMS core model object instance to an SDK model object instance.
        /// </summary>
        /// <param name="coreModelObject">The AMS core model object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.ResourceSearchFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves the matching member unchanged instead of clearing it, so a
            // reused filter can keep an earlier value.
            if (coreModelObject.Category != null)
            {
                // Reuses the existing instance or creates one, since this member may be null.
                this.Category = this.Category ?? new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.CategoryResource != null)
            {
                this.CategoryResource = this.CategoryResource ?? new ResourceIdentity();
                this.CategoryResource.ConvertFromCoreModel(coreModelObject.CategoryResource);
            }

            if (coreModelObject.Group != null)
            {
                this.Group = this.Group ?? new ResourceIdentity();
                this.Group.ConvertFromCoreModel(coreModelObject.Group);
            }

            if (coreModelObject.Server != null)
            {
                // Like the other members, Server is recreated here if it is null.
                this.Server = this.Server ?? new ServerIdentity();
                this.Server.ConvertFromCoreModel(coreModelObject.Server);
            }

            if (coreModelObject.Supervisor != null)
            {
                this.Supervisor = this.Supervisor ?? new ResourceIdentity();
                this.Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
            }

            // Always overwritten, null included.
            this.SearchText = coreModelObject.SearchText;
        }
        #endregion
    }
}
