namespace DalsaTix.Core.Model.Security
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Resources;

	/// <summary>
	/// The security role entity.
	/// </summary>
	[DataContract]
	public class SecurityRole
	{
		/// <summary>
		/// Initializes a new instance of the SecurityRole class.
		/// </summary>
		public SecurityRole()
		{
			// Identity, Resources, Tokens and LastModifiedUser are all non-null on a new role.
			// Name, Description and LastModifiedDate keep language defaults.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the security role identity.
		/// </summary>
		[DataMember]
		public SecurityRoleIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the assigned Resources.
		/// </summary>
		[DataMember]
		public ResourceIdentityCollection Resources { get; set; }

		/// <summary>
		/// Gets or sets the assigned tokens.
		/// </summary>
		[DataMember]
		public SecurityTokenCollection Tokens { get; set; }

		/// <summary>
		/// Gets or sets the last modified date.
		/// </summary>
		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		/// <summary>
		/// Gets or sets the last modified user.
		/// </summary>
		[DataMember]
		public ResourceIdentity LastModifiedUser { get; set; }

		/// <summary>
		/// Performs the set up for the SecurityRole object.
		/// </summary>
		private void Initialize()
		{
			// Each reference member is created so that callers can add resources or tokens and
			// read identities without null checks.
			this.Identity = new SecurityRoleIdentity();
			this.Resources = new ResourceIdentityCollection();
			this.LastModifiedUser = new ResourceIdentity();
			// A member present in the payload replaces the instance created here; absent members
			// keep these empty ones.
			this.Tokens = new SecurityTokenCollection();
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Constructors do not run during deserialization, so this call keeps incoming roles
			// free of null collections.
			this.Initialize();
		}
	}
}
