using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;

    /// <summary>
    /// This enum is to represent the SAML Authentication Context types
    /// </summary>
    [DataContract]
    public enum SAMLAuthContextType
    {
        /// <summary>
        /// Authentication due to password protection on a URI or Right
        /// </summary>
        [EnumMember]
        PasswordProtectedTransport = 0,

        /// <summary>
        /// Authentication due to internal protocol based protection
        /// </summary>
        [EnumMember]
        InternetProtocol = 1,

        /// <summary>
        /// Authentication due to internal protocol and password protected transport
        /// </summary>
        [EnumMember]
        InternetProtocolPassword = 2,

        /// <summary>
        /// Authentication due to ticket-based strong network authentication protocol known as Kerberos
        /// </summary>
        [EnumMember]
        Kerberos = 3,

        /// <summary>
        /// Authentication due to a mobile phone where the user does not register and where there is no mobile 
        /// contract or the user account has not been activated.
        /// </summary>
        [EnumMember]
        MobileOneFactorUnregistered = 4,

        /// <summary>
        /// Authentication due to a mobile phone and a secondary authentication where the user does not register 
        /// and where there is no mobile contract or the user account has not been activated.
        /// </summary>
        [EnumMember]
        MobileTwoFactorUnregistered = 5,

        /// <summary>
        /// Authentication due to mobile phone where user registers and has a contract or an activated account.
        /// </summary>
        [EnumMember]
        MobileOneFactorContract = 6,

        /// <summary>
        /// Authentication due to mobile phone and a secondary authentication where user registers and has contract or an activated account.
        /// </summary>
        [EnumMember]
        MobileTwoFactorContract = 7,

        /// <summary>
        /// Authentication due to a password being provided by an authentication type other than <see cref="SAMLAuthContextType.PasswordProtectedTransport"/> or <see cref="SAMLAuthContextType.InternetProtocolPassword"/>.
        /// </summary>
        [EnumMember]
        Password = 8,

        /// <summary>
        /// Any authentication was due to an actual authentication contained in a previous session with the IdP.
        /// </summary>
        [EnumMember]
        PreviousSession = 9,

        /// <summary>
        /// Authentication due to X.509 ceritifcate being validated as provided by user agent or an SP
        /// </summary>
        [EnumMember]
        PublicKeyX509 = 10,

        /// <summary>
        /// Authentication type by providing a Pretty Good Privay(PGP) certificate
        /// </summary>
        [EnumMember]
        PublicKeyPGP = 11,

        /// <summary>
        /// Authentication type by providing a PKI ceritificate. Simple Public Key Infrastructure(SPKI) replaces X.509 and PGP.
        /// </summary>
        [EnumMember]
        PublicKeySPKI = 12,

        /// <summary>
        /// Authentication type by providing a key whose corresponding public key has been provided to the IdP as defined in the W3C XML digital signature specification.
        /// </summary>
        [EnumMember]
        PublicKeyXMLDigitalSignature = 13,

        /// <summary>
        /// Authentication type by providing a key as provided in a hardware device
        /// </summary>
        [EnumMember]
        SmartCard = 14,

        /// <summary>
        /// Authentication type by a system using a hardware device with a Public Key Infrastructure (PKI). 
        /// This probably applies to a Virtual Private Network(VPN) type connection or digital signature 
        /// technologies like hardware digital signatures.
        /// </summary>
        [EnumMember]
        SmartCardPKI = 15,

        /// <summary>
        /// Authentication type by a SW device with a Public Key Infrastructure (PKI). This probably applies 
        /// to a Virtual Private Network(VPN) type connection or digital signature technologies like SW digital 
        /// signatures.
        /// </summary>
        [EnumMember]
        SoftwarePKI = 16,

        /// <summary>
        /// Authentication type by Internet Telephony or by Public Switched Telephone Network(PSTN) network
        /// </summary>
        [EnumMember]
        Telephony = 17,

        /// <summary>
        /// Authentication type by providing a different subscriber with a different authentication credential 
        /// when you use a mobile phone via Code Division Multiple Access(CDMA) cell phones.
        /// </summary>
        [EnumMember]
        TelephonyNomadic = 18,

        /// <summary>
        /// Authentication type by providing a telephone with a personalized authentication credential.
        /// </summary>
        [EnumMember]
        TelephonyPersonalized = 19,

        /// <summary>
        /// Authentication type by providing an operator with authentication credentials defined for the 
        /// telephony environment.
        /// </summary>
        [EnumMember]
        TelephonyAuthenticated = 20,

        /// <summary>
        /// Authentication type by providing a strong password designed by Stanford University that can 
        /// authenticate the network clients to the server using a zero-knowledge password proof 
        /// protocol without dependence on public key infrastructure(PKI)
        /// </summary>
        [EnumMember]
        SecureRemotePassword = 21,

        /// <summary>
        /// Authentication type by providing a X.509 certificate when you use a TLS network protocol.
        /// </summary>
        [EnumMember]
        SSL_TLSCertificateBasedClientAuthentication = 22,

        /// <summary>
        /// Authentication type by providing a time synchronization service
        /// </summary>
        [EnumMember]
        TimeSyncToken = 23,

        /// <summary>
        /// Authentication type is unknown and any authentication can be used.
        /// </summary>
        [EnumMember]
        Any = 24
    }
}
