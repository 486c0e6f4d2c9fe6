using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    ///  Specifies the solution status
    /// </summary>
    [DataContract]
    public enum CaptureSolutionStatus
    {
        /// <summary>
        /// All
        /// </summary>
        [EnumMember]
        All = 0,

        /// <summary>
        /// Published
        /// </summary>
        [EnumMember]
        Published = 1,

        /// <summary>
        /// Unpublished
        /// </summary>
        [EnumMember]
        Unpublished = 2,
    }
}
