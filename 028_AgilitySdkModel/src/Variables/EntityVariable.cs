/*
 * Converts an entity variable between this data contract and the core model Variable, relying on
 * the Variable base class for the shared members.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ServiceModel;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;

namespace Agility.Sdk.Model.Variables
{
	/// <summary>
	/// Represents a complex set of process data
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", 
	Name = "EntityVariable")]
	public class EntityVariable : Variable, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.Variable>
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public EntityVariable()
            : base()
		{
		}

        public override DalsaTix.Core.Model.Variables.Variable ConvertToCoreModel()
        {
			// The SDK VariableType is cast to the core enum so the factory can pick the concrete
			// core variable, which it builds around the converted ProcessSummary.
			DalsaTix.Core.Model.Variables.Variable variable = VariableFactory.CreateVariable(((DalsaTix.Core.Model.Enumerations.VariableType)this.VariableType), this.ProcessSummary.ConvertToCoreModel());
			// The base overload receives the factory-built object, and this method returns what
			// that call returns rather than the local it passed in.
			variable = base.ConvertToCoreModel(variable);
			return variable;
        }

		[SuppressMessage("Microsoft.Performance", "CA1804: Remove unused locals", Scope="class",
		Justification="Need to declare member")]
		public override void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.Variable coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			base.ConvertFromCoreModel(coreModelObject);
		}
	}
}
