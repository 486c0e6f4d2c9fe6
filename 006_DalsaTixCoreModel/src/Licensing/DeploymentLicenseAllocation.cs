namespace DalsaTix.Core.Model.Licensing
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Deployment level license allocations.
    /// </summary>
    [DataContract]
    public class DeploymentLicenseAllocation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeploymentLicenseAllocation"/> class.
        /// </summary>
        public DeploymentLicenseAllocation()
        {
            // Both collections start as new instances, so callers can add allocations without null
            // checks.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the deployment type.
        /// </summary>
        [DataMember]
        public string DeploymentType { get; set; }

        /// <summary>
        /// Gets or sets the station licenses.
        /// </summary>
        [DataMember]
        public StationLicenseAllocationCollection StationLicenses { get; set; }

        /// <summary>
        /// Gets or sets the volume licenses.
        /// </summary>
        [DataMember]
        public VolumeLicenseAllocationCollection VolumeLicenses { get; set; }

        /// <summary>
        /// Initializes the license collections.
        /// </summary>
        private void Initialize()
        {
            this.StationLicenses = new StationLicenseAllocationCollection();
            this.VolumeLicenses = new VolumeLicenseAllocationCollection();
        }

        /// <summary>
        /// called during deserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The data contract serializer skips the constructor, so this call recreates the
            // collections before members are read. A payload that omits either collection still
            // leaves it non-null.
            this.Initialize();
        }
    }
}
