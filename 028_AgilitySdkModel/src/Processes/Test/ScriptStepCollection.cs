namespace Agility.Sdk.Model.Processes.Test
{
	using System.Runtime.Serialization;

	using Agility.Common.Validation;

	/// <summary>
	/// Collection of script steps
	/// </summary>
	[CollectionDataContract(Name ="ScriptStepCollection",Namespace ="http://www.galtarix.com/agility/services/sdk")]
	public class ScriptStepCollection : BaseCollection<ScriptStep, DalsaTix.Core.Model.Processes.Test.ScriptStep>
	{
	}
}
