namespace DalsaTix.Core.Model.CaptureSolutions
{
    using System;
    using System.Runtime.Serialization;
    using Categories;

    /// <summary>
    /// This provides CaptureSolutionIdentity data contract.
    /// </summary>
    [DataContract]
    public class CaptureSolutionIdentity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionIdentity"/> class.
        /// </summary>
        public CaptureSolutionIdentity()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets PrimaryKey.
        /// </summary>
        [DataMember]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        [DataMember]
        public double Version
        {
            // Holds the same kind of value as CaptureSolution.Version. The whole part changes on a
            // major increment and the hundredths on a minor one.
            get;
            set;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initialize()
        {
            // Id and Name start empty rather than null and Version starts at 0, both after
            // construction and after deserialization.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Version = 0;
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
