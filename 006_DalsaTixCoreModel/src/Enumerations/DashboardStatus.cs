namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Denotes the Dashboard Status
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DashboardStatus
    {
        /// <summary>
        /// Denotes the New status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        New,

        /// <summary>
        /// Denotes the Saved status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Saved,

        /// <summary>
        /// Denotes the Published status
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Published
    }
}
