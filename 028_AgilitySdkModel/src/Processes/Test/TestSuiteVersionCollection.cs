namespace Agility.Sdk.Model.Processes.Test
{
    using SDKConstants = Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Test.TestSuiteVersion"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteVersionCollection", Namespace = SDKConstants.DataContractNamespaceUri)]
    public class TestSuiteVersionCollection : BaseCollection<Model.Processes.Test.TestSuiteVersion, Server.Core.Model.Processes.Test.TestSuiteVersion>
    {
    }
}
