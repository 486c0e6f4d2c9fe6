namespace Agility.Sdk.Model.Processes.Debug
{
    using System.Runtime.Serialization;
    using CoreProcessesDebug = Server.Core.Model.Processes.Debug;
    using SDKConstants = Constants;

    /// <summary>
    /// Collection of <see cref="Model.Processes.Debug.NodeDebugInfo"/> objects.
    /// </summary>
    [CollectionDataContract(Name = "NodeDebugInfoCollection", Namespace = SDKConstants.DataContractNamespaceUri)]
    public class NodeDebugInfoCollection : BaseCollection<NodeDebugInfo, CoreProcessesDebug.NodeDebugInfo>
    {
    }
}
