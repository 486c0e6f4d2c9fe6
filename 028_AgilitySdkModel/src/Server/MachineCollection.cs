using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreMachine = DalsaTix.Core.Model.Server.Machine;

namespace Agility.Sdk.Model.Server
{
	/// <summary>
	/// This class holds a collection of Agility machines.
	/// </summary>
	[CollectionDataContract(Name = nameof(MachineCollection), Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MachineCollection : BaseCollection<Machine, CoreMachine>
    {
		/// <summary>
		/// This default constructor initializes a newly created instance of
		/// the MachineCollection class.
		/// </summary>
		public MachineCollection() 
        {        
        }
    }
}
