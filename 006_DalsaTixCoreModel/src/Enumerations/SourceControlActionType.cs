namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Source control action type
    /// </summary>
    [DataContract]
    public enum SourceControlActionType
    {
        /// <summary>
        /// Value representing checkout
        /// </summary>
        [EnumMember]
        Checkout,

        /// <summary>
        /// Value representing checkin
        /// </summary>
        [EnumMember]
        Checkin,

        /// <summary>
        /// Value representing get latest version
        /// </summary>
        [EnumMember]
        GetLatest
    }
}
