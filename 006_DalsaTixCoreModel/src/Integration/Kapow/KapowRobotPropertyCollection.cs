/*
 * A data-contract-serializable collection of KapowRobotProperty items, with all behaviour
 * inherited from BaseCollection.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    [CollectionDataContract]
    public class KapowRobotPropertyCollection : BaseCollection<KapowRobotProperty>
    {
    }
}
