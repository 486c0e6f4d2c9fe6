using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents details about a deployment server.
	///
	/// </summary>
	[DataContract]
	public class DeploymentServer
	{

		/// <summary>
		/// Creates new instance of deployment server.
		///
		/// </summary>
		public DeploymentServer()
		{
			// The identity and the settings collection are created so a new server never has them
			// null.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the unique identity of the server.
		///
		/// </summary>
		[DataMember]
		public DeploymentServerIdentity ServerIdentity { get; set; }


		/// <summary>
		/// Gets or sets the server URL.
		///
		/// </summary>
		[DataMember]
		public string URL { get; set; }

		/// <summary>
		/// Gets or sets a collection of deployment settings for a server.
		///
		/// </summary>
		[DataMember]
		public DeployServerSettingCollection DeployServerSettings { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			// Starts empty; a server with no settings has an empty collection, not null.
			DeployServerSettings = new DeployServerSettingCollection();
			ServerIdentity = new DeploymentServerIdentity();
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read, since the serializer does not call the constructor.
			Initialize();
		}


	}
}
