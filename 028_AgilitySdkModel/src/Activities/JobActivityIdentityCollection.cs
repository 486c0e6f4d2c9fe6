/*
 * Declares the serializable collection of SDK job activity identities, which BaseCollection pairs
 * with the core JobActivityIdentity type for conversion.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    [CollectionDataContract(Name = "JobActivityIdentityCollection",
                    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityIdentityCollection : BaseCollection<JobActivityIdentity, DalsaTix.Core.Model.Activities.JobActivityIdentity>
    {
    }
}
