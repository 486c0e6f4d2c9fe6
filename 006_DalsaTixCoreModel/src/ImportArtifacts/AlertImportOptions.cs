namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AlertImportOptions object.
    /// </summary>
    [DataContract]
    public class AlertImportOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether OverwriteExisting.
        /// </summary>
        [DataMember]
        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ImportAlertAssociatedFiles.
        /// </summary>
        [DataMember]
        public bool ImportAlertAssociatedFiles { get; set; }
    }
}
