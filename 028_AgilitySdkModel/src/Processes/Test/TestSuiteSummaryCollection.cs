namespace Agility.Sdk.Model.Processes.Test
{
    using SDKConstants = Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Test.TestSuiteSummary"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteSummaryCollection", Namespace = SDKConstants.DataContractNamespaceUri)]
    public class TestSuiteSummaryCollection : BaseCollection<Model.Processes.Test.TestSuiteSummary, Server.Core.Model.Processes.Test.TestSuiteSummary>
    {
    }
}
