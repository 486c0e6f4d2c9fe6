/*
 * Same layout as ImportSettingsRetry, but value 1 here means EndlessRetries instead of
 * RejectAfterRetries.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportSettingsRetryDirect
    {
        [EnumMember]
        RejectWithoutRetries = 0,
        [EnumMember]
        EndlessRetries
    }
}
