/*
 * Lists client actions for capture, numbered implicitly from AutoNavigate at 0 to
 * MarkForOnlineLearning at 2.
 */
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// CaptureClientActionType.
    /// </summary>
    [DataContract]
    public enum CaptureClientActionType
    {
        /// <summary>
        /// AutoNavigate.
        /// </summary>
        [EnumMember]
        AutoNavigate,

        /// <summary>
        /// SelectScanProfile.
        /// </summary>
        [EnumMember]
        SelectScanProfile,

        /// <summary>
        /// MarkForOnlineLearning
        /// </summary>
        [EnumMember]
        MarkForOnlineLearning,
        /// <summary>
        /// OnlineLearning aliases MarkForOnlineLearning at 2; a switch cannot hold both as separate
        /// cases.
        /// </summary>
        [EnumMember]
        OnlineLearning = MarkForOnlineLearning
    }
}
