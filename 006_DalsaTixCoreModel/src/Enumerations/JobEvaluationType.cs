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
        [EnumMember]
        Initialization,
        Client = 4,
        Full = 5,
        JobQueue = 6,
        Normal = 7,
        Server = 8,
        UsePollingEvaluationForLocalStepsAndEventEvaluationForLongRunningSteps = 10,
        [EnumMember]
        BackupWorkerProcess = EvaluateAsynchronously,
        [EnumMember]
        Immediate = 12,
        [EnumMember]
        UseSystemSetting = 14,
        [EnumMember]
        WhenPossible = 15,
    }
}
