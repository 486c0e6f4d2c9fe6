using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// All is a filter over both package kinds, not a kind a package itself has.
    /// </summary>
    [DataContract]
    public enum SpaPackageType
    {
        [EnumMember]
        Default = 0,
        [EnumMember]
        PatchPackage = 1,
        [EnumMember]
        All = 2,
        // Members the repositories (017, 037, 054) name.
        Normal = 3,
        NotSet = 4,
    }
}
