namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Test.TestCaseCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "TestCaseCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestCaseCollection : BaseCollection<Agility.Sdk.Model.Processes.Test.TestCase, DalsaTix.Core.Model.Processes.Test.TestCase>
    {
    }
}
