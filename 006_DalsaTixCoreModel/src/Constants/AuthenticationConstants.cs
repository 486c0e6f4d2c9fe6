namespace DalsaTix.Core.Model.Constants
{
	/// <summary>
	/// The Authentication constants.
	/// </summary>
	public static class AuthenticationConstants
	{
		/// <summary>
		/// The name of the parameter containing the wresult in a post http form
		/// </summary>
		public const string WsFedResultParameter = "wresult";

		/// <summary>
		/// The root entry attribute string
		/// </summary>
		public const string RootEntry = "rootDSE";

		/// <summary>
		/// The SAML digital signature xml namespace prefix.
		/// </summary>
		public const string SamlDigitalSignatureXmlNamespacePrefix = "ds";

		/// <summary>
		/// The SAML xml namespace prefix.
		/// </summary>
		public const string SamlXmlNamespacePrefix = "saml";

		/// <summary>
		/// The SAML xml namespace URI.
		/// </summary>
		public const string SamlXmlNamespaceUri = "urn:oasis:names:tc:SAML:2.0:assertion";

		/// <summary>
		/// The fully qualified saml signature element name
		/// </summary>
		public const string SamlSignatureElementFullName = SamlDigitalSignatureXmlNamespacePrefix + ":Signature";

		/// <summary>
		/// The fully qualified saml issuer element name
		/// </summary>
		public const string SamlIssuerElementFullName = SamlXmlNamespacePrefix + ":Issuer";

		/// <summary>
		/// The fully qualified saml SessionIndex element name
		/// </summary>
		public const string SamlSessionIndexAttribute = "SessionIndex";

		/// <summary>
		/// The fully qualified saml NameID element name
		/// </summary>
		public const string SamlNameIdElementFullName = SamlXmlNamespacePrefix + ":NameID";

		/// <summary>
		/// The XML path to the assertion node
		/// </summary>
		public const string SamlAssertionNodePath = "/samlp:Response/saml:Assertion";

		/// <summary>
		/// The XML path to the encrypted assertion node
		/// </summary>
		public const string SamlEncryptedAssertionNodePath = "/samlp:Response/saml:EncryptedAssertion";

		/// <summary>
		/// The saml namespace URI
		/// </summary>
		public const string SamlNamespaceUri = "urn:oasis:names:tc:SAML:2.0:protocol";

		/// <summary>
		/// The saml response element name
		/// </summary>
		public const string ResponseElement = "Response";

		/// <summary>
		/// The saml response element prefix
		/// </summary>
		public const string SamlpPrefix = "samlp";

		/// <summary>
		/// The path for the Encrypted Data node
		/// </summary>
		public const string SamlEncryptedDataNodePath = "//xenc:EncryptedData";

		/// <summary>
		/// The path for the Encrypted Key node
		/// </summary>
		public const string SamlEncryptedKeyNode = "//ds:KeyInfo/xenc:EncryptedKey";

		/// <summary>
		/// '#' character
		/// </summary>
		public const char HashChar = '#';

		/// <summary>
		/// The encryption uri
		/// </summary>
		public const string SamlEncryptionUri = "http://www.w3.org/2001/04/xmlenc#";

		/// <summary>
		/// The algorithm node
		/// </summary>
		public const string SamlAlgorithmNode = "Algorithm";

		/// <summary>
		/// The used encryption algorithm name
		/// </summary>
		public const string RSAAlgorithmName = "rsa-1_5";
	}
}
