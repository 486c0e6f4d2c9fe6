namespace Agility.Sdk.Model.Processes.Test
{
    using SDKConstants = Constants;
    using System.Runtime.Serialization;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Test.TestSuiteImportErrorWarning"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteImportErrorWarningCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteImportErrorWarningCollection : BaseCollection<Model.Processes.Test.TestSuiteImportErrorWarning, DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning>
    {
    }
}
