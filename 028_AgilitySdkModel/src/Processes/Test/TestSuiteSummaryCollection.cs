namespace Agility.Sdk.Model.Processes.Test
{
    using SDKConstants = Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Test.TestSuiteSummary"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteSummaryCollection : BaseCollection<Model.Processes.Test.TestSuiteSummary, DalsaTix.Core.Model.Processes.Test.TestSuiteSummary>
    {
    }
}
