namespace Agility.Sdk.Model.Management
{
    #region Namespaces  
    using System.Runtime.Serialization;

    using Core = DalsaTix.Core.Model;  
    #endregion

    /// <summary>
    /// Represents the worker task details list.
    /// </summary>
    [CollectionDataContract(Name = WorkerTaskDetailsCollection.DataContractName, Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskDetailsCollection : BaseCollection<WorkerTaskDetails, DalsaTix.Core.Model.Management.WorkerTaskDetails>
    {
        #region CollectionDataContract Name.

        /// <summary>
        /// The DataContractName of the WorkerTaskDetailsList class.
        /// </summary>
        private const string DataContractName = "WorkerTaskDetailsCollection";
        #endregion
    }
}
