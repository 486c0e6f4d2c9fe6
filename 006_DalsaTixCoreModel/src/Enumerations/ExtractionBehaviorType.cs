/*
 * Text extraction behaviours are numbered implicitly from AllText at 0 to LearningExtracting at 5,
 * so adding a member in the middle renumbers those after it.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ExtractionBehaviorType
    {
        [EnumMember]
        AllText,
        [EnumMember]
        VisibleTextOnly,
        [EnumMember]
        Automatic,
        [EnumMember]
        IgnoreAllTextLayer,
        [EnumMember]
        Disable,
        [EnumMember]
        LearningExtracting
    }
}
