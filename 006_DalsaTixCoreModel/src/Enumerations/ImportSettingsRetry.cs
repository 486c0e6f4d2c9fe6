/*
 * Rejection policy on failure: RejectWithoutRetries is 0 and the default, RejectAfterRetries is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum ImportSettingsRetry
    {
        [EnumMember]
        RejectWithoutRetries = 0,
        [EnumMember]
        RejectAfterRetries
    }
}
