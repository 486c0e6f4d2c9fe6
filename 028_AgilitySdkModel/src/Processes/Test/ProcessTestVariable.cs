namespace Agility.Sdk.Model.Processes.Test
{
	using VariableValue = DalsaTix.Core.Model.Variables.VariableValue;
	using VariableDisplayProperties = Agility.Sdk.Model.Variables.VariableDisplayProperties;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using Agility.Sdk.Model.Variables;
	using DalsaTix.Core.Model.Variables;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Test Variable
	/// </summary>
	[DataContract(Name = "ProcessTestVariable", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ProcessTestVariable : Agility.Sdk.Model.Variables.VariableValue3, ICoreModelConvertible<DalsaTix.Core.Model.Variables.VariableValue>
	{
		/// <summary>
		/// Creates new ProcessTestVariable instances
		/// </summary>
		public ProcessTestVariable() : base()
		{
			VariableDisplayProperties = new VariableDisplayProperties();
		}
		#region DTO Properties

		/// <summary>
		/// Display name of the variable
		/// </summary>
		[DataMember(Name = "DisplayName", Order = 0, IsRequired = false)]
		public string DisplayName { get; set; }

		/// <summary>
		/// Variable Display Properties
		/// </summary>
		[DataMember(Name = "VariableDisplayProperties", Order = 1, IsRequired = false)]
		public VariableDisplayProperties VariableDisplayProperties { get; set; }

		/// <summary>
		/// IsSecure
		/// </summary>
		[DataMember(Name = "IsSecure", Order = 2, IsRequired = false)]
		public bool IsSecure { get; set; }
		#endregion

		#region ICoreModelConvertor

		/// <summary>
		/// Converts a ProcessTestVariable DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public override VariableValue ConvertToCoreModel()
		{
			// The base class fills the value fields first; this class then adds the display name,
			// the display properties and the secure flag to the same core object.
			VariableValue coreModelVariableValue = base.ConvertToCoreModel();
			coreModelVariableValue.DisplayName = DisplayName;
			// Falls back to default display properties, as the constructor sets for instances
			// built in code, when deserialization left them unset.
			coreModelVariableValue.VariableDisplayProperties = (VariableDisplayProperties ?? new VariableDisplayProperties()).ConvertToCoreModel();
			coreModelVariableValue.IsSecure = IsSecure;
			return coreModelVariableValue;
		}

		public override void ConvertFromCoreModel(VariableValue coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// The base conversion runs first, then the display-related fields are layered on top.
			base.ConvertFromCoreModel(coreModelObject);
			DisplayName = coreModelObject.DisplayName;
			// A fresh display-properties instance is created on every call, so nothing from an
			// earlier conversion remains.
			VariableDisplayProperties = new VariableDisplayProperties();
			VariableDisplayProperties.ConvertFromCoreModel(coreModelObject.VariableDisplayProperties);
			IsSecure = coreModelObject.IsSecure;
		}
		#endregion ICoreModelConvertor
	}
}
