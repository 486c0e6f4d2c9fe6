namespace Agility.Sdk.Model.Processes.Test
{
    using SDKConstants = Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Test.TestSuiteVersion"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteVersionCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteVersionCollection : BaseCollection<Model.Processes.Test.TestSuiteVersion, DalsaTix.Core.Model.Processes.Test.TestSuiteVersion>
    {
    }
}
