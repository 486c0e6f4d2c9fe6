using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Values are implicit, so inserting a member shifts every later one; None stays 0 as the
    /// default.
    /// </summary>
    [DataContract]
    public enum PIJobCategory
    {
        /// <summary>
        /// No category specified.
        /// </summary>
        [EnumMember]
        None,

        /// <summary>
        /// This category of jobs define operations that may be performed
        /// on the related business process, such as the ability to cancel or suspend it.
        /// </summary>
        [EnumMember]
        Process,

        /// <summary>
        /// This category of jobs define operations that may be performed on the related
        /// jobs of a business process.
        /// </summary>
        [EnumMember]
        JobOwner
    }
}
