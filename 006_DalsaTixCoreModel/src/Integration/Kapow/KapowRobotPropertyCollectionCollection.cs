/*
 * A data-contract-serializable collection whose items are themselves KapowRobotPropertyCollection
 * lists, with all behaviour inherited from BaseCollection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    [CollectionDataContract]
    public class KapowRobotPropertyCollectionCollection : BaseCollection<KapowRobotPropertyCollection>
    {
    }
}
