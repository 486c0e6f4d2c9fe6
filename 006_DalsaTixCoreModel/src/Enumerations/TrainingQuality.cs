using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Enumeration for Training Quality for document classification engine
    /// </summary>
    [DataContract]
    public enum TrainingQuality
    {
        /// <summary>
        /// don't use pre-training files for TOTAL training
        /// </summary>
        [EnumMember]
        None,
        /// <summary>
        /// Low setting (lean files that do not include low-scoring outlier pages)
        /// </summary>
        [EnumMember]
        Low,
        /// <summary>
        /// Medium setting
        /// </summary>
        [EnumMember]
        Medium,
        /// <summary>
        /// High setting
        /// </summary>
        [EnumMember]
        High
    }
}
