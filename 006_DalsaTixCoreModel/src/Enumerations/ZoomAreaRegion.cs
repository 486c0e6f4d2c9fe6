/*
 * Regions of a zoom area: None as the zero default, then four edges, the center and four corners,
 * each serialized by member name.
 */
#region Using

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ZoomAreaRegion
    {
        [EnumMember]
        None,
        [EnumMember]
        Top,
        [EnumMember]
        Bottom,
        [EnumMember]
        Left,
        [EnumMember]
        Right,
        [EnumMember]
        Center,
        [EnumMember]
        TopLeft,
        [EnumMember]
        TopRight,
        [EnumMember]
        BottomLeft,
        [EnumMember]
        BottomRight
    }
}
