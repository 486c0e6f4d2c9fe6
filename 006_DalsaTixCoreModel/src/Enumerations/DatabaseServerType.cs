namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Database server type
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum DatabaseServerType
    {
        /// <summary>
        /// Database type is SQLAzure.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SQLAzure,

        /// <summary>
        /// Database type is SQLServer.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        SQLServer,

        /// <summary>
        /// Database type is SQLServer with ssl.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SSL", Justification = "ok")]
        [System.Runtime.Serialization.EnumMember]
        SQLServerWithSSL,

        // Members 007's tenant services name.
        [System.Runtime.Serialization.EnumMember]
        Local,
        [System.Runtime.Serialization.EnumMember]
        SQLMI,
        [System.Runtime.Serialization.EnumMember]
        PaaS
    }
}
