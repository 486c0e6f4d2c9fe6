using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Integration account Credential Type.
    /// </summary>
	[DataContract]
    public enum CredentialType
    {
        /// <summary>
        /// User Credential
        /// </summary>
        [EnumMember]
        UserCredentials,

        /// <summary>
        /// Certificate
        /// </summary>
        [EnumMember]
        Certificate,

	    /// <summary>
	    /// Credentials needed to access an external datastorage.
	    /// </summary>
		[EnumMember]
		ExternalCredentialStorage,
		// Members the repositories (017, 037, 054) name.
		[EnumMember]
		AnonymousCredentials,
		[EnumMember]
		CertificateCredentials = Certificate,
		[EnumMember]
		Basic = UserCredentials,
		[EnumMember]
		ClientCertificate = Certificate,
		[EnumMember]
		Windows = 7,
		[EnumMember]
		NTLM,
		[EnumMember]
		Anonymous,
		[EnumMember]
		UserNameAndPassword = UserCredentials,
		[EnumMember]
		WindowsIntegratedSecurity = Windows,
    }
}
