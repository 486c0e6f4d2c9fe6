using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumerates the storage of the credentials 
    /// There is only a local credential and an external credential (that is the external Vault credentials) 
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags", Justification = "Required")]
    public enum CredentialStorageType
    {
        /// <summary>
        /// Local at the target system i.e. AD / Active Directory
        /// </summary>
        [EnumMember]
        Local,

        /// <summary>
        /// External External Vault Credential
        /// </summary>
        [EnumMember]
        External,
        [EnumMember]
        ApplicationSpecific,
    }
}
