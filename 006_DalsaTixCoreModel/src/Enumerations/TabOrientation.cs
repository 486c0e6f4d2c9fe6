/*
 * Tab placement; Bottom is 0, so an unset orientation reads as Bottom.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TabOrientation
    {
        [EnumMember]
        Bottom = 0,
        [EnumMember]
        Top = 1
    }
}
