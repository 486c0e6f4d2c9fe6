/*
 * Bundles what a process viewer needs for one job. This covers map data, access flags, job and
 * sub-job properties, breakpoints, the variables used, the job identity and optional debug
 * information.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Variables;

    [DataContract]
    public class ProcessViewerData
    {
        [DataMember]
        public string MapData { get; set; }

        [DataMember]
        public bool HasCustomizeAccess { get; set; }

        [DataMember]
        public bool HasRestartAccess { get; set; }

        /// <summary>
        /// Fully qualified, so it resolves to JobProperties in the Jobs namespace.
        /// </summary>
        [DataMember]
        public DalsaTix.Core.Model.Jobs.JobProperties JobProperties { get; set; }

        [DataMember]
        public SubJobProperties SubJobProperties { get; set; }

        [DataMember]
        public JobBreakpointCollection Breakpoints { get; set; }

        [DataMember]
        public VariableCollection VariablesUsedInJob { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// IsRequired = false equals the default, so a payload without this member deserializes
        /// with null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DalsaTix.Core.Model.Processes.Debug.ProcessDebugInfo ProcessDebugInfo { get; set; }
    }
}
