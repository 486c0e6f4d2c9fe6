using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents a specific deployment options for a deployment of one or more package items.
	///
	/// </summary>
	[DataContract]
	public class PackageDeployment
	{
		/// <summary>
		/// Creates a new <see cref="PackageDeployment"/> instance.
		///
		/// </summary>
		public PackageDeployment()
		{
			// Identity and the item set are created so a new deployment never has them null.
			// Description stays null until set.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity of the package deployment.
		///
		/// </summary>
		[DataMember]
		public PackageDeploymentIdentity Identity { get; set; }


		/// <summary>
		/// Gets or sets the description of the package deployment.
		///
		/// </summary>
		[DataMember]
		public string Description { get; set; }


		/// <summary>
		/// Gets or sets details of what versions item versions should be included in the package.
		/// </summary>
		[DataMember]
		public PackageDeploymentItems PackageDeploymentItems { get; set; }


		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			Identity = new PackageDeploymentIdentity();
			// Starts with every item collection empty.
			PackageDeploymentItems = new PackageDeploymentItems();
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read, since the serializer skips the constructor.
			Initialize();
		}

	}

}
