namespace Agility.Sdk.Model.Processes.Test
{
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using System.Runtime.Serialization;

	/// <summary>
	/// Represents a Test Case
	/// </summary>
	[DataContract(Name = "TestCaseIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestCaseIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestCaseIdentity>
	{
		#region DTO Properties

		/// <summary>
		/// Id of the Test Case
		/// </summary>
		[DataMember(Name = "Id", Order = 1, IsRequired = false)]
		public string Id { get; set; }

		/// <summary>
		/// Name of the Test Case
		/// </summary>
		[DataMember(Name = "Name", Order = 2, IsRequired = false)]
		public string Name { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		#endregion 
		#region ICoreModelConvertor

		/// <summary>
		/// Converts a TestCaseIdentity DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.TestCaseIdentity ConvertToCoreModel()
		{
			// Id and Name are copied as they are, null or empty included; nothing validates them
			// at this layer.
			return new DalsaTix.Core.Model.Processes.Test.TestCaseIdentity()
			{
				Id = Id, 
				Name = Name

			};
		}

		/// <summary>
		/// Mirror of ConvertToCoreModel: both fields are overwritten even when the core values are
		/// null.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestCaseIdentity coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			Id = coreModelObject.Id;
			Name = coreModelObject.Name;
		}

		#endregion 
	}
}
