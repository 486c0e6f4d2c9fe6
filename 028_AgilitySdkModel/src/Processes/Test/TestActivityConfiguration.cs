/*
 * Carries one activity instance's test configuration, pairing a test case identity and a process
 * node identity with the activity's settings, iteration and last-modified data, and converts it to
 * and from the core model TestActivityConfiguration. ConvertToCoreModel builds a new core object
 * and converts each nested DTO through its own ConvertToCoreModel, skipping null members.
 * ConvertFromCoreModel validates its argument, then rebuilds the nested DTOs from the core members
 * that are present and copies the plain values.
 */
namespace Agility.Sdk.Model.Processes.Test
{
	using System.Runtime.Serialization;
	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;
	using Agility.Sdk.Model.Processes;
	using Agility.Sdk.Model.Resources;
	using Agility.Sdk.Model.Variables;
	using System;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Test Activity Configuration
	/// </summary>
	[DataContract(Name = "TestActivityConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestActivityConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration>
	{
		/// <summary>
		/// Creates new TestActivityConfiguration instances.
		/// </summary>
		public TestActivityConfiguration()
		{
			// These defaults apply only to instances built in code. DataContractSerializer does
			// not run constructors, so a deserialized instance has null members wherever the
			// message omitted them, which is why ConvertToCoreModel tests each one.
			TestCaseIdentity = new TestCaseIdentity();
			ProcessNodeIdentity = new Agility.Sdk.Model.Nodes.ProcessNodeIdentity();
			TestActivitySettings = new TestActivitySettings();
		}

		#region DTO Properties

		/// <summary>
		/// Test Case identity
		/// </summary>
		[DataMember(Name = "TestCaseIdentity", Order = 0, IsRequired = false)]
		public TestCaseIdentity TestCaseIdentity { get; set; }

		/// <summary>
		/// Process Node Instance identity
		/// </summary>
		[DataMember(Name = "ProcessNodeIdentity", Order = 1, IsRequired = false)]
		public Nodes.ProcessNodeIdentity ProcessNodeIdentity { get; set; }

		/// <summary>
		/// Test Activity Settings
		/// </summary>
		[DataMember(Name = "TestActivitySettings", Order = 2, IsRequired = false)]
		public TestActivitySettings TestActivitySettings { get; set; }

		/// <summary>
		/// Activity Instance Iteration
		/// </summary>
		[DataMember(Name = "Iteration", Order = 3, IsRequired = false)]
		public int Iteration { get; set; }

		/// <summary>
		/// Last Modified User
		/// </summary>
		[DataMember(Name = "LastModifiedUser", Order = 4, IsRequired = false)]
		public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

		/// <summary>
		/// Last Modified Date
		/// </summary>
		[DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
		public System.DateTime LastModifiedOn { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertor

		/// <summary>
		/// Converts a TestActivityConfiguration DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration coreModelTestActivityConfiguration = new DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration();
			if (this.TestCaseIdentity != null)
			{
				coreModelTestActivityConfiguration.TestCaseIdentity = this.TestCaseIdentity.ConvertToCoreModel();
			}

			if (ProcessNodeIdentity != null)
			{
				coreModelTestActivityConfiguration.ProcessNodeIdentity = ProcessNodeIdentity.ConvertToCoreModel();
			}

			if (this.TestActivitySettings != null)
			{
				coreModelTestActivityConfiguration.TestActivitySettings = this.TestActivitySettings.ConvertToCoreModel();
			}

			// Iteration and LastModifiedOn are value types and are copied without checks; an unset
			// LastModifiedOn stays DateTime.MinValue.
			coreModelTestActivityConfiguration.Iteration = Iteration;
			// A null LastModifiedUser leaves the core object's value as its constructor set it.
			if (LastModifiedUser != null)
			{
				coreModelTestActivityConfiguration.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
			}
			coreModelTestActivityConfiguration.LastModifiedOn = LastModifiedOn; 


			return coreModelTestActivityConfiguration;
		}

		/// <summary>
		/// Each nested member present in the core object gets a fresh DTO that replaces whatever
		/// this instance held, so converting twice does not merge old and new data.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestActivityConfiguration coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// The members are independent, so the order here differing from ConvertToCoreModel has
			// no effect.
			if (coreModelObject.ProcessNodeIdentity != null)
			{
				ProcessNodeIdentity = new Agility.Sdk.Model.Nodes.ProcessNodeIdentity();
				ProcessNodeIdentity.ConvertFromCoreModel(coreModelObject.ProcessNodeIdentity);
			}

			if (coreModelObject.TestActivitySettings != null)
			{
				this.TestActivitySettings = new TestActivitySettings();
				this.TestActivitySettings.ConvertFromCoreModel(coreModelObject.TestActivitySettings);
			}

			// A null source member keeps the current value. For a code-built instance that is the
			// empty TestCaseIdentity from the constructor, so in that case the result is never
			// null.
			if (coreModelObject.TestCaseIdentity != null)
			{
				this.TestCaseIdentity = new TestCaseIdentity();
				this.TestCaseIdentity.ConvertFromCoreModel(coreModelObject.TestCaseIdentity);
			}
			LastModifiedUser = new ResourceIdentity();
			LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser); 
			Iteration = coreModelObject.Iteration;
			LastModifiedOn = coreModelObject.LastModifiedOn; 
		}
		#endregion ICoreModelConvertor
	}
}
