/*
 * Serializable list of JobRole items, converted as a set against core JobRole objects.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobRoleCollection : BaseCollection<JobRole, DalsaTix.Core.Model.Jobs.JobRole>
    {
    }
}
