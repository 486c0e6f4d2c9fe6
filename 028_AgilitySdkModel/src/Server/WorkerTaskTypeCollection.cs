using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreWorkerTaskType = DalsaTix.Core.Model.Server.CoreWorkerTaskType;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds a collection of Agility worker task types.
	/// </summary>
	[CollectionDataContract(Name = nameof(WorkerTaskTypeCollection), Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class WorkerTaskTypeCollection : BaseCollection<WorkerTaskType, DalsaTix.Core.Model.Server.CoreWorkerTaskType>
    {
		/// <summary>
		/// This default constructor initializes a newly created instance of
		/// the WorkerTaskTypeCollection class.
		/// </summary>
		public WorkerTaskTypeCollection() 
        {        
        }
    }
}
