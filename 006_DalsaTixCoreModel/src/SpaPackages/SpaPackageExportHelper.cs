using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContract]
    public class SpaPackageExportHelper
    {
        public SpaPackageExportHelper()
        {
            this.WorkTypes = new WorkQueueDefinitionCollection();
        }

        [DataMember]
        public AutomationPackageExportType SpaPackageType { get; set; }

        [DataMember]
        public WorkQueueDefinitionCollection WorkTypes { get; set; }
    }
}
