using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ResourceDetails
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ResourceDetails"/> class.
		/// </summary>
		public ResourceDetails()
		{
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		/// <value>The identity.</value>
		[DataMember]
		public ResourceIdentity Identity { get; set; }

		/// <summary>
		/// Gets or sets the server.
		/// </summary>
		/// <value>The server.</value>
		[DataMember]
		public ServerIdentity Server { get; set; }

		/// <summary>
		/// Gets or sets the email address.
		/// </summary>
		/// <value>The email address.</value>
		[DataMember]
		public string EmailAddress { get; set; }

		/// <summary>
		/// Gets or sets the user id.
		/// </summary>
		/// <value>The user id.</value>
		[DataMember]
		public string UserId { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether ResourceDetails was found.
		/// </summary>
		/// <value><c>true</c> if found; otherwise, <c>false</c>.</value>
		[DataMember]
		public bool Found { get; set; }

		/// <summary>
		/// Identity and Server exist even when Found is false, so a not-found result still has
		/// objects to read. Found starts false.
		/// </summary>
		private void Initialize()
		{
			Identity = new ResourceIdentity();
			Server = new ServerIdentity();
		}

		/// <summary>
		/// Runs before members are read, because the serializer skips the constructor.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
