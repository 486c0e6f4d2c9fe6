using DalsaTix.Core.Model.Jobs;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    /// Used to serialize the <see cref="JobDocumentIdentityCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobDocumentIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobDocumentIdentityCollection : BaseCollection<JobDocumentIdentity, DalsaTix.Core.Model.Jobs.JobDocumentIdentity>
    {
    }
}
