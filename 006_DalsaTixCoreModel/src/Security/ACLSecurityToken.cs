namespace DalsaTix.Core.Model.Security
{
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Resources;

	/// <summary>
	/// Represents the security privileges of a Workbasket in an array of integers.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ACL", Justification = "iOS is a technology platform")]
	[DataContract]
	public class ACLSecurityToken
	{
		/// <summary>
		/// Initializes a new instance of the ACLSecurityToken class.
		/// </summary>
		public ACLSecurityToken()
		{
			// ResourceIdentity starts as an empty identity. AccessType and OwnerId keep their zero
			// values.
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the ACLSecurityToken class.
		/// </summary>
		/// <param name="securityToken">The security token.</param>
		public ACLSecurityToken(ACLSecurityToken securityToken)
		{
			// A null source token is rejected before any member is copied.
			ArgumentValidator.ValidateForNotNull(nameof(securityToken), securityToken);
			this.AccessType = securityToken.AccessType;
			// The resource identity is assigned from the source as is, not constructed anew.
			this.ResourceIdentity = securityToken.ResourceIdentity;
			this.OwnerId = securityToken.OwnerId;
		}

		/// <summary>
		/// Gets or sets the resource identity.
		/// </summary>
		[DataMember]
		public ResourceIdentity ResourceIdentity { get; set; }

		/// <summary>
		/// Gets or sets the access type.
		/// </summary>
		[DataMember]
		public PermissionType AccessType { get; set; }

		/// <summary>
		/// Gets or sets the owner id.
		/// </summary>
		[DataMember]
		public short OwnerId { get; set; }

		/// <summary>
		/// Performs the set up for the ACLSecurityToken object.
		/// </summary>
		private void Initialize()
		{
			// This is the only default, so a payload without ResourceIdentity still leaves a
			// non-null identity.
			this.ResourceIdentity = new ResourceIdentity();
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so this supplies the ResourceIdentity default
			// before the payload is read.
			this.Initialize();
		}
	}
}
