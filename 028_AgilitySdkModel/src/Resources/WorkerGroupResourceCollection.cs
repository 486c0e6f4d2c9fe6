namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of worker group resource objects
    /// </summary>
    [CollectionDataContract(Name = "WorkerGroupResourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerGroupResourceCollection : BaseCollection<WorkerGroupResource, DalsaTix.Core.Model.Resources.Resource>
    {
    }
}
