namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Dynamic resource filter.
    /// </summary>
    [DataContract]
    public class DynamicResourceFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicResourceFilter"/> class.
        /// </summary>
        public DynamicResourceFilter()
        {
            // Initialize also runs on deserialization, so fields absent from the payload take
            // these defaults.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the resource identity.
        /// </summary>
        /// <value>The resource identity.</value>
        [DataMember]
        public ResourceIdentity ResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the loan resource identity.
        /// </summary>
        /// <value>The loan resource identity.</value>
        [DataMember]
        public ResourceIdentity LoanResourceIdentity { get; set; }

        /// <summary>
        /// Gets or sets the resource type.
        /// </summary>
        /// <value>The resource type.</value>
        [DataMember]
        public short ResourceType { get; set; }

        /// <summary>
        /// Gets or sets the assigned resource filter.
        /// </summary>
        /// <value>The assigned resource filter.</value>
        [DataMember]
        public DynamicResourceFilterType AssignedResourceFilter { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether UseResourceId.
        /// </summary>
        /// <value><c>true</c> if UseResourceId; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool UseResourceId
        {
            get;
            set;
        }

        [DataMember]
        public bool UseCombinedWorkQueue { get; set; }

        [DataMember]
        public bool UseLoanResource { get; set; }

        [DataMember]
        public bool UseOnlyOwnGroups { get; set; }

        [DataMember]
        public bool RetrieveAllIndirectSubordinates { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // LoanResourceIdentity is not created and stays null unless set or sent. ResourceType
            // defaults to -1, not 0, when absent.
            this.ResourceIdentity = new ResourceIdentity();
            this.ResourceType = -1;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
