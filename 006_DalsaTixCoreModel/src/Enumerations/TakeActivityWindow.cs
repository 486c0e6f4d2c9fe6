/*
 * Where a taken activity opens; SameWindow is 0, the default value.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum TakeActivityWindow
    {
        [EnumMember]
        SameWindow = 0,
        [EnumMember]
        NewWindow = 1
    }
}
