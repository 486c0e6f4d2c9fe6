/*
 * Outcome of a document rule on a job. NotRun is 0, so an unset value reads as NotRun.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobDocumentRuleStatus
    {
        [EnumMember]
        NotRun = 0,
        [EnumMember]
        Passed,
        [EnumMember]
        Failed
    }
}
