/*
 * Kinds of insight item, View 0 and Chart 1, each with a Description equal to its name.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum InsightItemType
    {
        [Description("View")]
        [EnumMember]
        View,
        
        [Description("Chart")]
        [EnumMember]
        Chart,
    }
}
