/*
 * Legend placement. None is 4, so an unset value is 0, which is Top.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;


    [DataContract]
    public enum LegendPosition
    {
        [EnumMember]
        Top,
        [EnumMember]
        Bottom,
        [EnumMember]
        Left,
        [EnumMember]
        Right,
        [EnumMember]
        None
    }
}
