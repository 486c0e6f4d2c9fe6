using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes.Test
{
	/// <summary>
	/// The collection of test suites.
	/// </summary>
	[CollectionDataContract]
	public class TestSuiteCollection : BaseCollection<TestSuite>
	{
		/// <summary>
		/// Adds the test suite to the collection if it is not already in the collection.
		/// </summary>
		/// <param name="testSuite">The test suite to add.</param>
		/// <remarks>Both the ids and the versions of the test suites are compared.</remarks>
		public void AddUnique(TestSuite testSuite)
		{
			// A null suite is ignored without error.
			if (testSuite != null)
			{
				// Entries with the same id but a different version are kept as distinct suites.
				TestSuite existingItem = this.Find(x => x.TestSuiteIdentity.Id == testSuite.TestSuiteIdentity.Id && x.TestSuiteIdentity.Version == testSuite.TestSuiteIdentity.Version);
				if (existingItem == null)
				{
					this.Add(testSuite);
				}
			}
		}
	}
}
