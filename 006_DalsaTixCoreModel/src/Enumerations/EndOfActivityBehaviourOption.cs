/*
 * The end-of-activity behaviour options are numbered 1 to 3 and no member is zero.
 * default(EndOfActivityBehaviourOption) is therefore 0, which matches none of them, and the
 * SuppressMessage silences the analysis rule about a missing zero member.
 */
using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue", Justification = "Required")]
    public enum EndOfActivityBehaviourOption
    {
        [EnumMember]
        LeaveActivityOpenWhenValid = 1,
        [EnumMember]
        PromptToCompleteTheActivityWhenValid = 2,
        [EnumMember]
        AutomaticallyCompleteTheActivityWhenValid = 3

    }
}
