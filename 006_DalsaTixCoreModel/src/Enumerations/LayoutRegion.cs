/*
 * Regions of a layout, numbered by position: East 0, West 1, Center 2, South 3.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum LayoutRegion
    {
        [EnumMember]
        East,
        [EnumMember]
        West,
        [EnumMember]
        Center,
        [EnumMember]
        South
    }
}
