namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Categories;

    /// <summary>
    /// This provides CaptureSolutionFilter data contract.
    /// </summary>
    [DataContract]
    public class CaptureSolutionFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionFilter"/> class.
        /// </summary>
        public CaptureSolutionFilter()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the CategoryIdentity.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the SearchText.
        /// </summary>
        [DataMember]
        public string SearchText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        [DataMember]
        public short Status
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ShowMFPSolutions.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:ShowMFPSolutions", MessageId = "MFP", Justification = "The casing is correct")]
        public bool ShowMFPSolutions
        {
            get; set;
        }

        /// <summary>
        /// Not set in Initialize, so this and ApplyCreationAccess default to false. They stay false
        /// when absent from a deserialized payload.
        /// </summary>
        [DataMember]
        public bool ApplyMaintenanceAccess
        {
            get;
            set;
        }

        [DataMember]
        public bool ApplyCreationAccess
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // The category is an empty instance and the search text is empty rather than null.
            this.CategoryIdentity = new CategoryIdentity();
            this.SearchText = string.Empty;
            this.Status = 0;
            // Defaults to true, so a new filter, or one deserialized without this member, has it
            // set.
            this.ShowMFPSolutions = true;
        }

        /// <summary>
        /// OnDeserializing method.
        /// </summary>
        /// <param name="context">StreamingContext context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
