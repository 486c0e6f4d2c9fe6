using System.Runtime.Serialization;
using DalsaTix.Core.Model.Package;

namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContract]
    public class SpaPackageImportResultResponse
    {
        [DataMember]
        public bool HasTestPlanErrors { get; set; }

        [DataMember]
        public RollbackLog RollbackLog { get; set; }
    }
}
