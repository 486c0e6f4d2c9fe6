using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobEvaluationType
    {
        /// <summary>
        /// NoEvaluation is 0, so an unset value means no evaluation is done.
        /// </summary>
        [EnumMember]
        NoEvaluation = 0,

        [EnumMember]
        EvaluateAsynchronously,

        [EnumMember]
        EvaluateSynchronously,
        Client = 3,
        Full = 4,
        JobQueue = 5,
        Normal = 6,
        Server = 7,
        Synchronous = 8,
        UsePollingEvaluationForLocalStepsAndEventEvaluationForLongRunningSteps = 9,
    }
}
