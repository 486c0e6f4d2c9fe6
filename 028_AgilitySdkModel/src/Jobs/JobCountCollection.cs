using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ServerCoreModel = DalsaTix.Core.Model.Jobs;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// JobCountCollection
    /// </summary>
    [CollectionDataContract(Name = "JobCountCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobCountCollection : BaseCollection<JobCount, ServerCoreModel.JobCount>
    {
        /// <summary>
        /// FutureExtension
        /// </summary>
        public JobCountCollection()
        {}
    }
}
