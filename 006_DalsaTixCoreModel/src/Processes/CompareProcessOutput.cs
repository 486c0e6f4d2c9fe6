/*
 * Serializable result of comparing two processes, holding the artefact comparison results and both
 * compared processes.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class CompareProcessOutput
    {
        /// <summary>
        /// All three properties start as empty instances, not null.
        /// </summary>
        [DataMember]
        public Compare.ArtefactCompareResultCollection Artefacts { get; set; } = new Compare.ArtefactCompareResultCollection();

        [DataMember]
        public Process LeftsideProcess { get; set; } = new Process();

        [DataMember]
        public Process RightsideProcess { get; set; } = new Process();
    }
}
