namespace Agility.Sdk.Model.Processes.Test
{
	using System;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;

	/// <summary>
	/// Represents a Test Case
	/// </summary>
	[DataContract(Name = "TestCaseSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestCaseSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestCaseSummary>
	{
		/// <summary>
		/// Creates new TestCaseSummary instances
		/// </summary>
		public TestCaseSummary()
		{
		}
		#region DTO Properties
		/// <summary>
		/// Test Case identity
		/// </summary>
		[DataMember(Name = "TestCaseIdentity", Order = 1, IsRequired = false)]
		public TestCaseIdentity TestCaseIdentity { get; set; }

		/// <summary>
		/// Description of Test Case
		/// </summary>
		[DataMember(Name = "Description", Order = 2, IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// Last Modified User
		/// </summary>
		[DataMember(Name = "LastModifiedByUser", Order = 3, IsRequired = false)]
		public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedByUser { get; set; }

		/// <summary>
		/// Last Modified Date
		/// </summary>
		[DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
		public System.DateTime LastModifiedDate { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertor

		/// <summary>
		/// Converts a TestCaseSummary DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.TestCaseSummary ConvertToCoreModel()
		{
			// This is a lighter form of TestCase that carries only the identity, description, last
			// modifier and date.
			DalsaTix.Core.Model.Processes.Test.TestCaseSummary coreModelTestCaseSummary = new DalsaTix.Core.Model.Processes.Test.TestCaseSummary();
			if (this.TestCaseIdentity != null)
			{
				coreModelTestCaseSummary.TestCaseIdentity = this.TestCaseIdentity.ConvertToCoreModel();
			}
			if (LastModifiedByUser != null)
			{
				coreModelTestCaseSummary.LastModifiedByUser = LastModifiedByUser.ConvertToCoreModel();
			}
			// The date is always copied. A DTO that never set it sends DateTime.MinValue.
			coreModelTestCaseSummary.LastModifiedDate = LastModifiedDate;

			coreModelTestCaseSummary.Description = Description;
			return coreModelTestCaseSummary;
		}

		/// <summary>
		/// Unlike TestCase, LastModifiedByUser is only created when the core object has one, so a
		/// missing user stays null here.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestCaseSummary coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			if (coreModelObject.TestCaseIdentity != null)
			{
				this.TestCaseIdentity = new TestCaseIdentity();
				this.TestCaseIdentity.ConvertFromCoreModel(coreModelObject.TestCaseIdentity);
			}

			if (coreModelObject.LastModifiedByUser != null)
			{
				LastModifiedByUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
				LastModifiedByUser.ConvertFromCoreModel(coreModelObject.LastModifiedByUser);
			}
			LastModifiedDate = coreModelObject.LastModifiedDate;
			Description = coreModelObject.Description;
		}
		#endregion ICoreModelConvertor
	}
}
