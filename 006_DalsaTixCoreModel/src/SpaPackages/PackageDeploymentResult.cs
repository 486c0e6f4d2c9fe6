using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents the result of a package deployment operation.
	///
	/// </summary>
	[DataContract]
	public class PackageDeploymentResult
	{

		/// <summary>
		/// Creates new instance of deployment result.
		///
		/// </summary>
		public PackageDeploymentResult()
		{
			// Both result collections start empty rather than null.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the collection of results for each item imported in the import operation.
		///
		/// </summary>
		[DataMember]
		public ImportItemResultCollection ImportItemResults { get; set; }

		/// <summary>
		/// Gets or sets the test case output from any test cases that were executed at import time.
		///
		/// </summary>
		[DataMember]
		public DalsaTix.Core.Model.Processes.Test.TestPlanOutputCollection TestPlanOutputs { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			ImportItemResults = new ImportItemResultCollection();
			// Stays empty when no test cases were run, so callers can iterate without a null
			// check.
			TestPlanOutputs = new DalsaTix.Core.Model.Processes.Test.TestPlanOutputCollection();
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
