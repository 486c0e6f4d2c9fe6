/*
 * Whether a layout panel's size is fixed or a percentage.
 */
namespace DalsaTix.Core.Model.Enumerations
{

    using System.Runtime.Serialization;

    [DataContract]
    public enum LayoutPanelMode
    {
        [EnumMember]
        Fixed,
        [EnumMember]
        Percentage
    }

}
