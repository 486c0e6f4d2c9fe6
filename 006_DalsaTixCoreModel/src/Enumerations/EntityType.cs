/*
 * Entity kinds with explicit values 0 to 6, one number per member, where Folder is 0 and so the
 * default.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum EntityType
    {
        [EnumMember]
        Folder = 0,
        [EnumMember]
        Document = 1, 
        [EnumMember]
        Page = 2,
        [EnumMember]
        Image = 3,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        DecisionActivity = 4,
        [EnumMember]
        LoopActivity = 5,
        [EnumMember]
        ResourceExtension = 6,
    }
}
