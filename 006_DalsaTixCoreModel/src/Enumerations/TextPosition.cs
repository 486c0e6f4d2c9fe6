/*
 * Text positions with explicit numbers 0 to 10. Top is 0 and so the default value, and the numbers
 * do not follow a spatial order, e.g. Left is 3 and Right is 7.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TextPosition
    {
        [EnumMember]
        Top = 0,
        [EnumMember]
        TopLeft = 1,
        [EnumMember]
        TopRight = 2,
        [EnumMember]
        Left = 3,
        [EnumMember]
        BottomLeft = 4,
        [EnumMember]
        BottomRight = 5,
        [EnumMember]
        Bottom = 6,
        [EnumMember]
        Right = 7,
        [EnumMember]
        Centre = 8,
        [EnumMember]
        CentreRight = 9,
        [EnumMember]
        CentreBottom = 10
    }
}
