/*
 * A data-contract-serializable collection of KapowRobotComplexType items, with all behaviour
 * inherited from BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.Kapow
{
    [CollectionDataContract]
    public class KapowRobotComplexTypeCollection : BaseCollection<KapowRobotComplexType>
    {
    }
}
