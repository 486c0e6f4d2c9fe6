/*
 * Package kinds as a data contract enumeration with explicit numbers; 3, 10, 11 and 19 are
 * unnamed.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum SpaPackageType
    {
        /// <summary>
        /// Default (0) is what a zero-initialized field holds, so an unset package type reads as
        /// Default, not NotSet (4).
        /// </summary>
        [EnumMember]
        Default = 0,
        [EnumMember]
        PatchPackage = 1,
        [EnumMember]
        All = 2,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        NotSet = 4,
        [EnumMember]
        Application = 5,
        [EnumMember]
        CaptureProjectSetupPackage = 6,
        [EnumMember]
        MergePackage = 7,
        [EnumMember]
        Migration = 8,
        [EnumMember]
        Preconfigured = 9,
        [EnumMember]
        Snapshot = 12,
        [EnumMember]
        BPMContent = 13,
        [EnumMember]
        BPMProcess = 14,
        [EnumMember]
        GlobalLogic = 15,
        [EnumMember]
        MultiSite = 16,
        [EnumMember]
        SolutionProject = 17,
        [EnumMember]
        Spa3x = 18,
        [EnumMember]
        Process = 20,
    }
}
