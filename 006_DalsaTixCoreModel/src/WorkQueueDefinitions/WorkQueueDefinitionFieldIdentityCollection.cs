/*
 * Declares a data-contract collection of field identities, with all of its behaviour inherited
 * from BaseCollection.
 */
namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class WorkQueueDefinitionFieldIdentityCollection : BaseCollection<WorkQueueDefinitionFieldIdentity>
    {

    }
}
