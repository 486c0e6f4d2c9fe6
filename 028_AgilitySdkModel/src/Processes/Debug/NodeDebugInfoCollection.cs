namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;
    using CoreProcessesDebug = DalsaTix.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Debug.NodeDebugInfo"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "NodeDebugInfoCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodeDebugInfoCollection : BaseCollection<NodeDebugInfo, CoreProcessesDebug.NodeDebugInfo>
    {
    }
}
