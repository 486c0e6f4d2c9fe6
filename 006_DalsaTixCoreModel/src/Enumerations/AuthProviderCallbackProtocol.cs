namespace DalsaTix.Core.Model.Enumerations
{
    using System.Runtime.Serialization;

    /// <summary>
    /// AuthProviderCallbackProtocol.
    /// </summary>
    [DataContract]
    public enum AuthProviderCallbackProtocol
    {
        /// <summary>
        /// Designer.
        /// </summary>
        [EnumMember]
        Designer,

        /// <summary>
        /// Workspace.
        /// </summary>
        [EnumMember]
        Workspace,

        /// <summary>
        /// Transformation IDE.
        /// </summary>
        [EnumMember]
        TransformationIde,
        OAuth2,
        Saml2,
        Saml2Redirect,
        [EnumMember]
        PIV,
        [EnumMember]
        SmartCard,
        [EnumMember]
        WAUTH,
    }
}
