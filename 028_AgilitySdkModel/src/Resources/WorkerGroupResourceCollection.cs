namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;
    using Agility.Common.Settings;
    using Server = DalsaTix;

    /// <summary>
    /// Collection of worker group resource objects
    /// </summary>
    [CollectionDataContract(Name = "WorkerGroupResourceCollection", Namespace = Constants.Sdk)]
    public class WorkerGroupResourceCollection : BaseCollection<WorkerGroupResource, Server.Core.Model.Resources.Resource>
    {
    }
}
