namespace DalsaTix.Core.Integration.Cmis
{
    /// <summary>
    /// Service Constants
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Maximum size of message received by CMIS client
        /// </summary>
        public const long MaxReceivedMsgSize = 50000000;

        /// <summary>
        /// Maximum buffer size
        /// </summary>
        public const int MaxBufferSize = 50000000;

        /// <summary>
        /// Constant for datetime type.
        /// </summary>
        public const string DateType = "datetime";

        /// <summary>
        /// Constant for settings user.
        /// </summary>
        public const string SettingsUser = "User Credentials";

        /// <summary>
        /// Constant for settings normal password.
        /// </summary>
        public const string SettingsNormalPassword = "Password";

        /// <summary>
        /// Constant for settings password.
        /// </summary>
        public const string SettingsPassword = "EncryptedPassword";

        /// <summary>
        /// Constant for repository service.
        /// </summary>
        public const string RepositoryService = "RepositoryService";

        /// <summary>
        /// Constant for Object Service
        /// </summary>
        public const string ObjectService = "ObjectService";

        /// <summary>
        /// Constant for navigation service.
        /// </summary>
        public const string NavigationService = "NavigationalService";

        /// <summary>
        /// Constant for version service.
        /// </summary>
        public const string VersioningService = "VersionService";

        /// <summary>
        /// Constant for discovery service.
        /// </summary>
        public const string DiscoveryService = "DiscoveryService";

        /// <summary>
        /// Constant for authentication.
        /// </summary>
        public const string Authentication = "Authentication";

        /// <summary>
        /// Constant for Username Token
        /// </summary>
        public const string HeaderName = "Security";

        /// <summary>
        /// Constant for namespace of username token
        /// </summary>
        public const string HeaderNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";

        /// <summary>
        /// Cosntant
        /// </summary>
        public const string UserNameTokenProfile = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#";

        /// <summary>
        /// Format string whose {0} takes the password type name from the username token profile,
        /// e.g. "PasswordText" yields the profile URI ending in "#PasswordText". Its prefix must
        /// stay identical to UserNameTokenProfile.
        /// </summary>
        public const string UserNameTokenPasswordType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-username-token-profile-1.0#{0}";

        /// <summary>
        /// Name of the token element placed inside the Security header; it belongs to
        /// HeaderNamespace.
        /// </summary>
        public const string UserNameToken = "UsernameToken";

        /// <summary>
        /// Child element of the username token that carries the user name.
        /// </summary>
        public const string UserName = "Username";

        /// <summary>
        /// Child element of the username token that carries the password. It has the same text as
        /// SettingsNormalPassword, but that one names a settings key, so the two must not be
        /// merged.
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// Attribute on the password element whose value is the URI built from
        /// UserNameTokenPasswordType.
        /// </summary>
        public const string Type = "Type";
    }
}
