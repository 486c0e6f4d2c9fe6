namespace DalsaTix.Core.Model.Security
{
	using System;
	using System.Runtime.Serialization;

	using DalsaTix.Core.Model.Resources;

	/// <summary>
	/// The security token entity.
	/// </summary>
	[DataContract]
	public class SecurityToken
	{
		/// <summary>
		/// Initializes a new instance of the SecurityToken class.
		/// </summary>
		public SecurityToken()
		{
			// Identity and LastModifiedUser start non-null, and LastModifiedDate starts at the
			// current local time.
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		[DataMember]
		public SecurityTokenIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether selected.
		/// </summary>
		[DataMember]
		public bool Selected { get; set; }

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
		/// Performs the set up for the SecurityToken object.
		/// </summary>
		private void Initialize()
		{
			// Each reference member is created so callers can read it without a null check.
			this.Identity = new SecurityTokenIdentity();
			this.LastModifiedUser = new ResourceIdentity();
			// DateTime.Now is local time. A received token whose payload lacks LastModifiedDate
			// therefore carries the moment it was deserialized.
			this.LastModifiedDate = DateTime.Now;
		}

		/// <summary>
		/// Method invoked during the deserialization process, used to invoke the class initialize to ensure the object is correctly setup.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips constructors, so this call sets the defaults, including the
			// current time, before the payload is read.
			this.Initialize();
		}
	}
}
