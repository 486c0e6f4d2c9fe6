namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// This represents the BarcodePatchcodeProfileAssociations Object
    /// </summary>
    [DataContract]
    public class BarcodePatchcodeProfileAssociations
    {
        /// <summary>
        /// Gets or Sets the associated Processes
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }
    }
}
