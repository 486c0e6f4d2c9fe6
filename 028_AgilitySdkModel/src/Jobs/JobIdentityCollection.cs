using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    /// <summary>
    ///     Provides a collection
    ///     of SDK JobIdentity objects.
    /// </summary>
    [CollectionDataContract(Name = "JobIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobIdentityCollection : BaseCollection<JobIdentity, DalsaTix.Core.Model.Jobs.JobIdentity>
    {
    }
}
