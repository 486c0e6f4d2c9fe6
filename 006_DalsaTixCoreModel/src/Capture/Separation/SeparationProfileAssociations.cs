namespace DalsaTix.Core.Model.Capture.Separation
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Processes;

    /// <summary>
    /// Data carrier listing the processes linked to a separation profile.
    /// </summary>
    [DataContract]
    public class SeparationProfileAssociations
    {
        /// <summary>
        /// Gets or sets an enumeration of associated process that
        /// associate to this separation profile.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }
    }
}
