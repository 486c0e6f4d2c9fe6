using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Indicates the identity of a deployment server.
	///
	/// </summary>
	[DataContract]
	public class DeploymentServerIdentity
	{

		/// <summary>
		/// Creates new instance.
		///
		/// </summary>
		public DeploymentServerIdentity()
		{
			// Initialize assigns nothing, so Name and Id are null until set or received.
			Initialize();
		}


		/// <summary>
		/// Gets or sets the server display name.
		///
		/// </summary>
		[DataMember]
        public string Name { get; set; }


		/// <summary>
		/// Gets or sets the unique Id of a deployment server.
		///
		/// </summary>
		[DataMember]
        public string Id { get; set; }


		/// <summary>
		/// Initializes.
		///
		/// </summary>
		private void Initialize()
		{
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Nothing is defaulted here, so a payload without Name or Id leaves them null.
			Initialize();
		}
	}

}
