namespace Agility.Sdk.Model.Processes.Test
{
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents a Script
	/// </summary>
	[DataContract(Name = "ScriptIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ScriptIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptIdentity>
	{
		#region DTO Properties

		/// <summary>
		/// Id of the owner of this script
		/// </summary>
		[DataMember(Name = "DataOwnerId", Order = 0, IsRequired = false)]
		public string DataOwnerId { get; set; }

		/// <summary>
		/// Version of this script
		/// </summary>
		[DataMember(Name = "Version", Order = 1, IsRequired = false)]
		public double Version { get; set; }

		/// <summary>
		/// Node Id of the script
		/// </summary>
		[DataMember(Name = "NodeId", Order = 2, IsRequired = false)]
		public short NodeId { get; set; }

		/// <summary>
		/// Depth in embedded process this script is  located at
		/// </summary>
		[DataMember(Name = "EmbeddedProcessCount", Order = 3, IsRequired = false)]
		public short EmbeddedProcessCount { get; set; }

		/// <summary>
		/// Type associated with dataownerid
		/// </summary>
		[DataMember(Name = "DataOwnerType", Order = 4, IsRequired = false)]
		public short DataOwnerType { get; set; }


		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		#endregion 
		#region ICoreModelConvertor

		/// <summary>
		/// Converts a ScriptIdentity DTO to a Core Model object
		/// </summary>
		/// <returns>Newly create core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.ScriptIdentity ConvertToCoreModel()
		{
			// Flat copy of all five fields. DataOwnerType is cast from short to the core
			// VariableScope enum without checking that the value is defined.
			return new DalsaTix.Core.Model.Processes.Test.ScriptIdentity()
			{
				DataOwnerId = DataOwnerId,
				Version = Version,
				NodeId = NodeId,
				EmbeddedProcessCount = EmbeddedProcessCount,
				DataOwnerType =(DalsaTix.Core.Model.Enumerations.VariableScope) DataOwnerType,
			};
		}

		/// <summary>
		/// Mirror of ConvertToCoreModel: every field is overwritten, nulls included.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptIdentity coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			DataOwnerId = coreModelObject.DataOwnerId;
			Version = coreModelObject.Version;
			NodeId = coreModelObject.NodeId;
			EmbeddedProcessCount = coreModelObject.EmbeddedProcessCount;
			// The enum is narrowed back to short to match the wire contract.
			DataOwnerType = (short)coreModelObject.DataOwnerType;
		}

		#endregion 

	}
}
