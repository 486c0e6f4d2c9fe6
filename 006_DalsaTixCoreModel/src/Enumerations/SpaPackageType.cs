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
        Application = 3,
        CaptureProjectSetupPackage = 4,
        MergePackage = 5,
        Migration = 6,
        Preconfigured = 7,
        Regular = 8,
        RegularSpaPackage = 9,
        Snapshot = 10,
    }
}
