/*
 * Toolbar item kinds; Item is 0, so an unset kind reads as Item.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ToolBarControlItemType
    {
        [EnumMember]
        Item = 0,
        [EnumMember]
        Separator = 1,
        [EnumMember]
        Spacer = 2
    }
}
