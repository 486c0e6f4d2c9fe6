namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// TargetAndEventImportOptions object.
    /// </summary>
    [DataContract]
    public class TargetAndEventImportOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether OverwriteExisting.
        /// </summary>
        [DataMember]
        public bool OverwriteExisting { get; set; }
    }
}
