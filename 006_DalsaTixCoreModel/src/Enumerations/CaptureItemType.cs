namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureItemType.
    /// This enum relates to the CaptureJob Table
    /// CaptureGroups, can be group by extraction group, OR Classification Group.
    /// </summary>
    [DataContract]
    public enum CaptureItemType
    {
        /// <summary>
        /// Extraction.
        /// </summary>
        [EnumMember]
        ExtractionGroup,

        /// <summary>
        /// Classification.
        /// </summary>
        [EnumMember]
        ClassificationGroup,
    }
}
