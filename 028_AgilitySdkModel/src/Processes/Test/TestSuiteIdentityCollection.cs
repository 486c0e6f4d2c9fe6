using Agility.Common.Validation;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using CoreTestSuiteIdentity = DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Collection of TestSuiteIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteIdentityCollection : BaseCollection<TestSuiteIdentity, CoreTestSuiteIdentity>
    {
    }
}
