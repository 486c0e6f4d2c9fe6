/*
 * Result kinds for an import, all numbered implicitly: Info 0, Warning 1 and Error 2, then the
 * later kinds take 3 to 11 in declaration order.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportResultType
    {
        [EnumMember]
        Info,
        [EnumMember]
        Warning,
        [EnumMember]
        Error,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ExistsInDatabase,
        [EnumMember]
        ProjectNameCollision,
        [EnumMember]
        FailToImport,
        [EnumMember]
        SuccessfulWithWarnings,
        /// <summary>
        /// Failed (7) and Failure (8) are separate values, not aliases, so comparing one against
        /// the other gives false.
        /// </summary>
        [EnumMember]
        Failed,
        [EnumMember]
        Failure,
        [EnumMember]
        ObjectAlreadyExists,
        [EnumMember]
        ObjectImportNotSupported,
        [EnumMember]
        OverwriteSkipped,
    }
}
