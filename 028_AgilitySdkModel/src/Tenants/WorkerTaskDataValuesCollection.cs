using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Tenants
{
	/// <summary>
	/// A worker task data values collection.
	/// </summary>
	[CollectionDataContract(Name = "WorkerTaskDataValuesCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class WorkerTaskDataValuesCollection : BaseCollection<WorkerTaskDataValues, DalsaTix.Core.Model.Tenants.WorkerTaskDataValues>
	{ }
}
