/*
 * One compared property: its name, the value on each side and a status.
 */
namespace DalsaTix.Core.Model.Compare
{
    using System.Runtime.Serialization;

    using Enumerations;

[DataContract]
    public class ChildArtefactCompareResult
    {
        [DataMember]
        public string PropertyName { get; set; }

        /// <summary>
        /// AddComplexComparisonProperty stores the sNew string here when the source version is
        /// higher, otherwise an empty string.
        /// </summary>
        [DataMember]
        public object LeftsideValue { get; set; }

        [DataMember]
        public object RightsideValue { get; set; }

        [DataMember]
        public ArtefactCompareResultStatus Status { get; set; }
    }
}
