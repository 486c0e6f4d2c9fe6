/*
 * Where a label sits beside its content: left, top, right, or chosen automatically.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;


    [DataContract]
    public enum LabelPosition
    {
        [EnumMember]
        Left,
        [EnumMember]
        Top,
        [EnumMember]
        Right,
        [EnumMember]
        Automatic,
    }
}
