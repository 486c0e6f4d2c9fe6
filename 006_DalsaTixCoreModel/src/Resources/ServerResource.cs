using System.Runtime.Serialization;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
	[DataContract]
	public class ServerResource
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ServerResource"/> class.
		/// </summary>
		public ServerResource()
		{
			Initialize();
		}


		/// <summary>
		/// Gets or sets the server.
		/// </summary>
		/// <value>The server.</value>
		[DataMember]
		public ServerIdentity Server { get; set; }

		/// <summary>
		/// Gets or sets the identity.
		/// </summary>
		/// <value>The identity.</value>
		[DataMember]
		public ResourceIdentity Identity { get; set; }

		/// <summary>
		/// Both identities always have an instance after construction or deserialization.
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
