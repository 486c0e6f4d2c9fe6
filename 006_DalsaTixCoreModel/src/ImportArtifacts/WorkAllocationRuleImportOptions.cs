namespace DalsaTix.Core.Model.ImportArtifacts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// WorkAllocationRuleImportOptions object.
    /// </summary>
    [DataContract]
    public class WorkAllocationRuleImportOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether overwrite existing object.
        /// </summary>
        [DataMember]
        public bool OverwriteExisting { get; set; }
    }
}
