using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// No explicit values: Theme is 0 and is the default when unset.
    /// </summary>
    [DataContract]
    public enum StyleSource
    {
        [EnumMember]
        Theme,
        [EnumMember]
        Inline,
        [EnumMember]
        Class
    }
}
