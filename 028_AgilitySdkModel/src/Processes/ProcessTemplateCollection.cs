using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Process templates collection.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ProcessTemplateCollection")]
    public class ProcessTemplateCollection : BaseCollection<ProcessTemplate, DalsaTix.Core.Model.Processes.ProcessTemplate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTemplateCollection"/> class.
        /// </summary>
        public ProcessTemplateCollection()
        {
        }
    }
}
