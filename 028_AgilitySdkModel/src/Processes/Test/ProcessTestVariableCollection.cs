namespace Agility.Sdk.Model.Processes.Test
{
	using System.Runtime.Serialization;

	/// <summary>
	/// The variables a process test starts with, converted to and from core variable values.
	/// </summary>
	[CollectionDataContract(Name = "ProcessTestVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ProcessTestVariableCollection : BaseCollection<ProcessTestVariable, DalsaTix.Core.Model.Variables.VariableValue>
	{
	}
}
