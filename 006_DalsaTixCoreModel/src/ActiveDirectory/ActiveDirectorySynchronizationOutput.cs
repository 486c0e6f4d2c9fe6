namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// ActiveDirectorySynchronizationOutput object with the output of the Synchronize method.
    /// </summary>
    [DataContract]
    public class ActiveDirectorySynchronizationOutput
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectorySynchronizationOutput" /> class.
        /// </summary>
        public ActiveDirectorySynchronizationOutput()
        {
            // Defaults to "0" so a fresh output always carries a sequence number, even before any
            // change has been read.
            this.LatestSequenceChangedNumber = "0";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveDirectorySynchronizationOutput" /> class with the latest LatestSequenceChangedNumber.
        /// </summary>
        /// <param name="previousSequenceNumber">The latestSequenceChangedNumber.</param>
        public ActiveDirectorySynchronizationOutput(string previousSequenceNumber)
        {
            // The value is stored as given, including null. This lets a caller carry forward the
            // previous number when nothing newer is found.
            this.LatestSequenceChangedNumber = previousSequenceNumber;
        }

        /// <summary>
        /// Gets or sets organizational units.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection OrganizationalUnits { get; set; }

        /// <summary>
        /// Gets or sets groups.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection Groups { get; set; }

        /// <summary>
        /// Gets or sets users.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection Users { get; set; }

        /// <summary>
        /// Gets or sets containers to delete.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection ItemsToDelete { get; set; }

        /// <summary>
        /// Gets or sets LatestSequenceChangedNumber.
        /// </summary>
        [DataMember]
        public string LatestSequenceChangedNumber { get; set; }

        /// <summary>
        /// Gets or sets errors.
        /// </summary>
        [DataMember]
        public ActiveDirectoryContainerCollection Errors { get; set; }
    }
}
