/*
 * Serializes a list of TestCaseSummary items under the contract name TestCaseSummaryCollection;
 * all its behaviour comes from BaseCollection.
 */
namespace Agility.Sdk.Model.Processes.Test
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;

	[CollectionDataContract(Name = "TestCaseSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestCaseSummaryCollection : BaseCollection<TestCaseSummary, DalsaTix.Core.Model.Processes.Test.TestCaseSummary>
	{
	}
}
