using System.Runtime.Serialization;

namespace DalsaTix.Common
{
    /// <summary>
    /// CollectPolicyOperator
    /// </summary>
    [DataContract]
    public enum CollectPolicyOperator
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Sum
        /// </summary>
        [EnumMember]
        Sum,
        /// <summary>
        /// Min
        /// </summary>
        [EnumMember]
        Min,
        /// <summary>
        /// Max
        /// </summary>
        [EnumMember]
        Max,
        /// <summary>
        /// Count
        /// </summary>
        [EnumMember]
        Count,
        /// <summary>
        /// Average
        /// </summary>
        [EnumMember]
        Average,
        /// <summary>
        /// Try to Collect all document data as Array
        /// </summary>
        [EnumMember]
        ReturnArray,
    }
}
