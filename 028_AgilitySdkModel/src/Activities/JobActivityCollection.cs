/*
 * Declares the data-contract collection of SDK job activities, which BaseCollection pairs with the
 * core JobActivity type for conversion.
 */
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    [CollectionDataContract(Name = "JobActivityCollection",
                    Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityCollection : BaseCollection<JobActivity, DalsaTix.Core.Model.Activities.JobActivity>
    {
    }
}
