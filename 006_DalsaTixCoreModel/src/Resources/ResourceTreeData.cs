namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Common.Utilities;

    /// <summary>
    /// Resource tree structure data.
    /// </summary>
    [DataContract]
    public class ResourceTreeData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceTreeData"/> class.
        /// </summary>
        public ResourceTreeData()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the root level categories.
        /// </summary>
        /// <value>The root level categories.</value>
        [DataMember]
        public CategorySummaryCollection RootLevelCategories { get; set; }

        /// <summary>
        /// Gets or sets the working category.
        /// </summary>
        /// <value>The working category.</value>
        [DataMember]
        public CategoryIdentity WorkingCategory { get; set; }

        /// <summary>
        /// Gets or sets the subcategories.
        /// </summary>
        /// <value>The subcategories.</value>
        [DataMember]
        public CategorySummaryCollection Subcategories { get; set; }

        /// <summary>
        /// Gets or sets the group resources.
        /// </summary>
        /// <value>The group resources.</value>
        [DataMember]
        public ResourceSummaryCollection GroupResources { get; set; }

        /// <summary>
        /// Gets or sets the external resources.
        /// </summary>
        /// <value>The external resources.</value>
        [DataMember]
        public ResourceSummaryCollection ExternalResources { get; set; }

        /// <summary>
        /// Gets or sets the roles.
        /// </summary>
        /// <value>The roles.</value>
        [DataMember]
        public RoleCollection Roles { get; set; }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        [DataMember]
        public ResourceSummaryCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets the subordinates.
        /// </summary>
        /// <value>The subordinates.</value>
        [DataMember]
        public SubordinateCollection Subordinates { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Every collection starts empty rather than null, after construction and after
            // deserialization, so callers can enumerate without null checks. WorkingCategory is
            // not created and stays null unless set or sent.
            this.Resources = new ResourceSummaryCollection();
            this.Roles = new RoleCollection();
            RootLevelCategories = new CategorySummaryCollection();
            Subcategories = new CategorySummaryCollection();
            GroupResources = new ResourceSummaryCollection();
            ExternalResources = new ResourceSummaryCollection();
            Subordinates = new SubordinateCollection();
        }

        /// <summary>
        /// Needed because the data contract serializer bypasses the constructor. Without it, a
        /// collection missing from the payload would come back null.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
