using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents a request to import a package to a server.
	///
	/// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "ok")]
    [DataContract]
	public class DesignerDeployment
	{

		/// <summary>
		/// Creates new instance of deployment.
		///
		/// </summary>
		public DesignerDeployment()
		{
			// The nested objects are created up front so callers can fill in fields directly.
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
		/// Gets or sets a list of target deployment servers to import the package to.
		///
		/// </summary>
		[DataMember]
		public DeploymentServerIdentityCollection DeploymentServers { get; set; }

		/// <summary>
		/// Gets or sets the import options.
		///
		/// </summary>
		[DataMember]
		public SpaPackageImportOptions ImportOptions { get; set; }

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
			// Starts empty; targets are added one per server to import to.
			DeploymentServers = new DeploymentServerIdentityCollection();
			// This type carries SpaPackageImportOptions, whereas Deployment carries
			// DeploymentImportOptions.
			ImportOptions = new SpaPackageImportOptions();
		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The serializer skips the constructor. This rebuilds the nested objects before
			// members are read, so any member missing from the payload is still non-null.
			Initialize();
		}

	}
}
