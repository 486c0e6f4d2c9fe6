using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum IncludeAnnotationOption
    {
        /// <summary>
        /// Values are explicit, and each option includes more than the previous one.
        /// </summary>
        [EnumMember]
        None = 0,
        [EnumMember]
        AnnotationsOnly = 1,
        [EnumMember]
        AnnotationsAndMasks = 2,
        [EnumMember]
        FlattenImage = 3,
        [EnumMember]
        NoAnnotationOutput = 4,

        /// <summary>
        /// The choice of a yes/no flag: with annotations (and masks) or without any annotation output.
        /// </summary>
        [EnumMember]
        IncludeWithAnnotations = AnnotationsAndMasks,

        [EnumMember]
        IncludeWithoutAnnotations = NoAnnotationOutput,
    }
}
