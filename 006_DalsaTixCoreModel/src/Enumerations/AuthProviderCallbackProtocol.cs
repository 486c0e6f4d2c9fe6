/*
 * Lists the callback targets of an authentication provider as data-contract enum members, numbered
 * implicitly from Designer at 0.
 */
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
        /// <summary>
        /// The members from OAuth2 down take 3 through 8 in order, so WAUTH is 8.
        /// </summary>
        [EnumMember]
        OAuth2,
        [EnumMember]
        Saml2,
        [EnumMember]
        Saml2Redirect,
        [EnumMember]
        PIV,
        [EnumMember]
        SmartCard,
        [EnumMember]
        WAUTH,
    }
}
