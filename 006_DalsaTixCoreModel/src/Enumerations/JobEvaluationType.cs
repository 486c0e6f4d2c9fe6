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
        Initialization
    }
}
