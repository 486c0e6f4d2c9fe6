/*
 * Holds the property-level comparison results for one node, together with a grouping value.
 */
namespace DalsaTix.Core.Model.Compare
{
    using System.Runtime.Serialization;

    using Enumerations;

[DataContract]
    public class ArtefactCompareResult
    {
        [DataMember]
        public ProcessCompareResultGrouping Grouping { get; set; }

        [DataMember]
        public short NodeId { get; set; }

        /// <summary>
        /// Starts empty, so callers can add child results without checking for null.
        /// </summary>
        [DataMember]
        public ChildArtefactCompareResultCollection ChildArtefacts { get; set; } = new ChildArtefactCompareResultCollection();
    }
}
