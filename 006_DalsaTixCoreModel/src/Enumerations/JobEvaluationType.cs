/*
 * When and where job evaluation runs. NoEvaluation is 0 and the default, and the first four
 * members run 0 to 3 implicitly. Later members take explicit values up to 15, leaving 9, 11 and 13
 * unnamed.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    [DataContract]
    public enum JobEvaluationType
    {
        [EnumMember]
        NoEvaluation = 0,

        [EnumMember]
        EvaluateAsynchronously,

        [EnumMember]
        EvaluateSynchronously,
        [EnumMember]
        Initialization,
        [EnumMember]
        Client = 4,
        [EnumMember]
        Full = 5,
        [EnumMember]
        JobQueue = 6,
        [EnumMember]
        Normal = 7,
        [EnumMember]
        Server = 8,
        [EnumMember]
        UsePollingEvaluationForLocalStepsAndEventEvaluationForLongRunningSteps = 10,
        /// <summary>
        /// BackupWorkerProcess aliases EvaluateAsynchronously, so both names mean 1.
        /// </summary>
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
