// ReSharper disable once CheckNamespace
namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Possible values of activity times out action <see cref="ActivityTimedOutAction"/>.
    /// </summary>
    [DataContract]
    public enum ActivityTimedOutAction
    {
        /// <summary>
        /// Try again (default)
        /// </summary>
        [EnumMember]
        Retry,

        /// <summary>
        /// Suspend job
        /// </summary>
        [EnumMember]
        Suspend,
    }
}
