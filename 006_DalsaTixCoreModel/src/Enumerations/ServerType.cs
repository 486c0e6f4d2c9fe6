namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provdes server type
    /// </summary>
    [DataContract]
    public enum ServerType
    {
        /// <summary>
        /// Value representing local server
        /// </summary>
        [EnumMember]
        LocalServer,

        /// <summary>
        /// Value representing linked server
        /// </summary>
        [EnumMember]
        LinkedServer,

        /// <summary>
        /// Value representing deployment server
        /// </summary>
        [EnumMember]
        DeploymentServer,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        LocalNetwork,
        [EnumMember]
        PartnerAms,
    }
}
