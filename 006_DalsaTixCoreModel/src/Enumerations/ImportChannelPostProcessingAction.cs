/*
 * What happens to emails after import: DeleteEmails is 0 and the default, MoveEmails is 1.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum ImportChannelPostProcessingAction
    {
        [EnumMember]
        DeleteEmails,
        [EnumMember]
        MoveEmails,
    }
}
