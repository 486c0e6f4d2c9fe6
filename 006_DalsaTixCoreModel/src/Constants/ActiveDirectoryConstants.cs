namespace DalsaTix.Core.Model.Constants
{
	using System.Diagnostics.CodeAnalysis;

	/// <summary>
	/// The Active Directory constants.
	/// </summary>
	public static class ActiveDirectoryConstants
	{
		/// <summary>
		/// The LDAP indentifier.
		/// </summary>
		public const string LdapQueryString = "LDAP://";

		/// <summary>
		/// The LDAPS indentifier.
		/// </summary>
		public const string SecuredLdapQueryString = "LDAPS://";

		/// <summary>
		/// The root entry attribute string
		/// </summary>
		public const string RootEntry = "rootDSE";

		/// <summary>
		/// The root entry dns host name
		/// </summary>
		public const string DnsHostName = "DnsHostName";

		/// <summary>
		/// The root entry dsservicename
		/// </summary>
		public const string DSServiceName = "dsServiceName";

		/// <summary>
		/// The invocation ID.
		/// </summary>
		public const string InvocationId = "invocationID";

		/// <summary>
		/// The highest committed sequence number.
		/// </summary>
		public const string HighestCommittedSequenceNumber = "highestCommittedUSN";

		/// <summary>
		/// The default naming context for the domain controller.
		/// </summary>
		public const string DefaultNamingContext = "defaultNamingContext";

		/// <summary>
		/// Foward (/) separator used to separate the objects in contauner path 
		/// </summary>
		public const char PathSeparator = '/';

		/// <summary>
		/// Primary mail attribute.
		/// </summary>
		public const string EmailProperty = "mail";

		/// <summary>
		/// The object whose rights and permissions can be used only by providing its GUID. 
		/// </summary>
		public const string ObjectGuid = "objectGUID";

		/// <summary>
		/// The unique identifier for an entry.
		/// </summary>
		public const string DistinguishedName = "distinguishedName";

		/// <summary>
		/// The display name for an object. This value can be different from the user's account name.
		/// </summary>
		public const string DisplayName = "displayName";

		/// <summary>
		/// Contains "group" if the object is a group.
		/// </summary>
		public const string ObjectClassGroup = "group";

		/// <summary>
		/// Contains "person" if the object is a person.
		/// </summary>
		public const string ObjectClassPerson = "person";

		/// <summary>
		/// Contains "user" if the object is a user.
		/// </summary>
		public const string ObjectClassUser = "user";

		/// <summary>
		/// The name supplied when the organizational unit object was created in LDAP service.
		/// </summary>
		public const string ObjectClassOrganizationalUnit = "organizationalunit";

		/// <summary>
		/// Contains "foreignsecurityprincipal" if the object is a foreignsecurityprincipal.
		/// </summary>
		public const string ObjectClassForeignSecurityPrincipal = "foreignsecurityprincipal";

		/// <summary>
		/// The foreign security principal name text
		/// </summary>
		public const string ForeignSecurityPrincipalNameText = "cn=foreignsecurityprincipal";

		/// <summary>
		/// The description assigned to the object.
		/// </summary>
		public const string Description = "Description";

		/// <summary>
		/// The string for organization unit.
		/// </summary>
		public const string AllOrganizationUnits = "OU=*";

		/// <summary>
		/// The string for resource search text.
		/// </summary>
		public const string ResourceSearchText = "CN=*";

		/// <summary>
		/// The name attribute indicates the object type.
		/// </summary>
		public const string Name = "name";

		/// <summary>
		/// The ADs path information.
		/// </summary>
		public const string AdsPath = "ADsPath";

		/// <summary>
		/// The sequence changed.
		/// </summary>
		public const string SequenceChanged = "uSNChanged";

		/// <summary>
		/// The is deleted attribute indicates that an object that was deleted from the directory.
		/// </summary>
		public const string IsDeleted = "isDeleted";

		/// <summary>
		/// The container name.
		/// </summary>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		public const string ContainerName = "cn";

		/// <summary>
		/// The object category.
		/// </summary>
		public const string ObjectCategory = "objectCategory";

		/// <summary>
		/// The members.
		/// </summary>
		public const string Members = "members";

		/// <summary>
		/// The domain filter string value.
		/// </summary>
		public const string DomainFilter = "DC=";

		/// <summary>
		/// Id used internally by AD when the object is in the deleted state
		/// </summary>
		public const string DeletedObjectsContainerId = "18e2ea80684f11d2b9aa00c04f79f805";

		/// <summary>
		/// The string for resource name.
		/// </summary>
		public const string ResourceNameText = "CN=";

		/// <summary>
		/// The name by which a client program identifies the object.
		/// </summary>
		public const string AccountName = "samAccountName";

		/// <summary>
		/// Error for "Directory object not found".
		/// </summary>
		public const int ErrorNotFoundOnServer = unchecked((int)0x80072030);

		/// <summary>
		/// The octet-string form of a security identifier that is used by NetWare.
		/// </summary>
		public const string ObjectSid = "objectSid";

		/// <summary>
		/// The unknown object type.
		/// </summary>
		public const string UnknownObject = "Unknown";

		/// <summary>
		/// The user principal name.
		/// </summary>
		public const string UserPrincipalName = "userPrincipalName";

		/// <summary>
		/// The unknown error.
		/// </summary>
		public const string UnknownError = "Unknown error";

		/// <summary>
		/// The default sequence number.
		/// </summary>
		public const string DefaultSequenceNumber = "0";

		/// <summary>
		/// The organization unit.
		/// </summary>
		public const string OrganizationUnit = "OU=";

		/// <summary>
		/// The unit separator.
		/// </summary>
		public const string UnitSeparator = ",";

		/// <summary>
		/// The domain component.
		/// </summary>
		public const string DomainComponent = "DC=";

		/// <summary>
		/// The Cnname.
		/// </summary>
		public const string CommonName = "CN=";

		/// <summary>
		/// The secure LDAPS port.
		/// </summary>
		public const int DefaultLDAPSPort = 636;

		/// <summary>
		/// The ldap port.
		/// </summary>
		public const int DefaultLDAPPort = 389;

		/// <summary>
		/// The unknown error error code.
		/// </summary>
		public const int UnknownErrorErrorCode = unchecked((int)0x80005000);
	}
}
