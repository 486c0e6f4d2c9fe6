/*
 * Label styles. Plain is set to 4, leaving 3 unused, and noBorderWithColor follows as 5.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LabelType
    {
        [EnumMember]
        Basic,
        [EnumMember]
        Heading,
        [EnumMember]
        HTML,
        [EnumMember]
        Plain = 4,
        [EnumMember]
        noBorderWithColor,
    }
}
