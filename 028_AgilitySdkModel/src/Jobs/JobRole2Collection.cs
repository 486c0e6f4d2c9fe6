namespace Agility.Sdk.Model.Jobs
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Jobs.JobRoleCollection"/>.
    /// </summary>
    [CollectionDataContract(Name = "JobRole2Collection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRole2Collection : BaseCollection<Agility.Sdk.Model.Jobs.JobRole2, DalsaTix.Core.Model.Jobs.JobRole>
    {
    }
}
