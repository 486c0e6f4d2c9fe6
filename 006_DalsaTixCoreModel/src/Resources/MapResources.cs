namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;

    [DataContract]
    public class MapResources
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapResources"/> class.
        /// </summary>
        public MapResources()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the resources.
        /// </summary>
        /// <value>The resources.</value>
        [DataMember]
        public ResourceCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets the categories.
        /// </summary>
        /// <value>The categories.</value>
        [DataMember]
        public CategoryCollection Categories { get; set; }

        /// <summary>
        /// Gets or sets the category ids.
        /// </summary>
        /// <value>The category ids.</value>
        [DataMember]
        public StringCollection CategoryIds { get; set; }

        /// <summary>
        /// Gets or sets the resource ids.
        /// </summary>
        /// <value>The resource ids.</value>
        [DataMember]
        public StringCollection ResourceIds { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // All four collections start empty rather than null, so the id lists and the object
            // lists can be read without null checks.
            this.Categories = new CategoryCollection();
            this.Resources = new ResourceCollection();
            CategoryIds = new StringCollection();
            ResourceIds = new StringCollection();

        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
