namespace Agility.Sdk.Model.Processes.Test
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;

	/// <summary>
	/// Implementation of a simple collection class that contains TestActivityConfigurations.
	/// </summary>
	[CollectionDataContract(Name = "TestActivityConfigurationCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestActivityConfigurationCollection : BaseCollection<TestActivityConfiguration, DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration>
	{
	}
}
