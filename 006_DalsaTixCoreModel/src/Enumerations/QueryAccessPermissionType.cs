using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// To indicate query access permission type.
    /// </summary>
    [DataContract]
    public enum QueryAccessPermissionType
    {
        /// <summary>
        /// To indicate query access permission for maintender access.
        /// </summary>
        [EnumMember]
        MaintenanceAccess = 0,

        /// <summary>
        /// To indicate query access permission for functional access.
        /// </summary>
        [EnumMember]
        FunctionalAccess = 1,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        DataAccess = MaintenanceAccess,
        [EnumMember]
        Functional = FunctionalAccess,
        [EnumMember]
        Execute = FunctionalAccess,
        [EnumMember]
        ViewQuery = FunctionalAccess,
        [EnumMember]
        ModifyDeleteAllowed = MaintenanceAccess,
    }
}
