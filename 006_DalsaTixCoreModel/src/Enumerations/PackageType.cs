using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// High level package types.  NOTE - these are part of the PAC file definition, so cannot be changed
    /// MUST match the values in the packagetype column of the I_PackageInformation table (other than "All" which is a 0* for PIPackageType on the GetPackages API controller)
    /// </summary>
    [DataContract]
    public enum PackageType
    {
        /// <summary>
        /// All packages.
        /// </summary>
        [EnumMember]
        All = -1,

        /// <summary>
        /// Workflow Packages.
        /// </summary>
        [EnumMember]
        Workflow = 0,
        
        /// <summary>
        /// UserInterface Packages.
        /// </summary>
        [EnumMember]
        UserInterface = 1,

        /// <summary>
        /// Resources packages.
        /// </summary>
        [EnumMember]
        Resources = 2,

        /// <summary>
        /// Capture Packages.
        /// </summary>
        [EnumMember]
        Capture = 3,

        /// <summary>
        /// Business Monitoring packages.
        /// </summary>
        [EnumMember]
        BusinessMonitoring = 4,

        /// <summary>
        /// SystemData packages.
        /// </summary>
        [EnumMember]
        SystemData = 5,

        /// <summary>
        /// System packages.
        /// </summary>
        [EnumMember]
        System = 6,

        /// <summary>
        /// Package packages.
        /// </summary>
        [EnumMember]
        Package = 7,

        /// <summary>
        /// Query packages.
        /// </summary>
        [EnumMember]
        Queries = 8,

        /// <summary>
        /// Miscellaneous files.
        /// </summary>
        [EnumMember]
        MiscellaneousFiles = 12,

        /// <summary>
        /// Custom Service Groups packages
        /// </summary>
        [EnumMember]
        CustomServiceGroups = 13,
        [EnumMember]
        Any = 14,
        [EnumMember]
        None = 15,
        [EnumMember]
        Business_Events = BusinessMonitoring,
        [EnumMember]
        CSharp_CustomServices = CustomServiceGroups,
        [EnumMember]
        Data = SystemData,
        [EnumMember]
        Forms = UserInterface,
        [EnumMember]
        Jobs = 20,
        [EnumMember]
        KeyPhrasing = 21,
        [EnumMember]
        Processes = Workflow,
        [EnumMember]
        Query = Queries,
        [EnumMember]
        SPA = Package,
    }
}
