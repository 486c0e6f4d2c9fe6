namespace Agility.Sdk.Model.Management
{
    #region Namespaces  
    using System.Runtime.Serialization;

    using Core = DalsaTix.Core.Model;  
    #endregion

    /// <summary>
    /// Represents the worker task details list.
    /// </summary>
    [CollectionDataContract(Name = WorkerTaskDetailsCollection.DataContractName, Namespace = Constants.CoreModelNamespace)]
    public class WorkerTaskDetailsCollection : BaseCollection<WorkerTaskDetails, Core.Management.WorkerTaskDetails>
    {
        #region CollectionDataContract Name.

        /// <summary>
        /// The DataContractName of the WorkerTaskDetailsList class.
        /// </summary>
        private const string DataContractName = "WorkerTaskDetailsCollection";
        #endregion
    }
}
