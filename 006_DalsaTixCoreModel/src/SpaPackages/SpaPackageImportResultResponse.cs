/*
 * Extends the package import result with one extra contract member, a flag that reports test plan
 * errors.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Package;

namespace DalsaTix.Core.Model.SpaPackages
{
    [DataContract]
    public class SpaPackageImportResultResponse : SpaPackageImportResult
    {
        [DataMember]
        public bool HasTestPlanErrors { get; set; }
    }
}
