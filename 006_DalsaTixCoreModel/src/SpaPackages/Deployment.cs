using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents details about a deployment of a SPA package to a specific target deployment server.
	///
	/// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "ok")]
    [DataContract]
	public class Deployment
	{

		/// <summary>
		/// Creates new instance of deployment.
		///
		/// </summary>
		public Deployment()
		{
			// The nested identities and options are created up front so callers can set their
			// fields directly.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity of the SPA package to be deployed.
		///
		/// </summary>
		[DataMember]
		public SpaPackageIdentity PackageIdentity { get; set; }

		/// <summary>
		/// Gets or sets the deployment information for the target deployment.
		///
		/// </summary>
		[DataMember]
		public PackageDeploymentIdentity PackageDeploymentIdentity { get; set; }

		/// <summary>
		/// Gets or sets the target deployment server.
		///
		/// </summary>
		[DataMember]
		public DeploymentServerIdentity DeploymentServerIdentity { get; set; }

		/// <summary>
		/// Gets or sets the import options.
		///
		/// </summary>
		[DataMember]
		public DeploymentImportOptions ImportOptions { get; set; }

		/// <summary>
		/// Gets or sets the option indicating whether test cases should also be executed and the results
		/// returned.
		///
		/// </summary>
		[DataMember]
		public bool ExecuteTestCases { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			PackageIdentity = new SpaPackageIdentity();
			PackageDeploymentIdentity = new PackageDeploymentIdentity();
			DeploymentServerIdentity = new DeploymentServerIdentity();
			// This type carries DeploymentImportOptions, whereas DesignerDeployment carries
			// SpaPackageImportOptions.
			ImportOptions = new DeploymentImportOptions();
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor. This restores the non-null nested objects, so
			// a payload lacking one of them still yields a usable object.
			Initialize();
		}

	}
}
