/*
 * Represents a test case, linking its identity with the tested process, the case process,
 * initialization data, script steps, per-activity configurations and last-modified data, and
 * converts it to and from the core model TestCase. ConvertToCoreModel creates a new core object
 * and converts each non-null nested member through its own ConvertToCoreModel. It fills the core
 * object's existing ActivityConfigurations and ScriptSteps collections in place.
 * ConvertFromCoreModel validates its argument, then builds a fresh DTO for each nested member the
 * core object provides and copies the description and modification date.
 */
namespace Agility.Sdk.Model.Processes.Test
{
	using System.Collections.Generic;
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
	/// Test Case
	/// </summary>
	[DataContract(Name = "TestCase", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestCase : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestCase>
	{
		/// <summary>
		/// Creates new TestCase instances
		/// </summary>
		public TestCase()
		{
			// Only these five members get defaults, while ActivityConfigurations and
			// LastModifiedUser start null. A deserialized instance skips this constructor
			// altogether, so any member may be null when converting.
			TestCaseIdentity = new TestCaseIdentity();
			ProcessIdentity = new ProcessIdentity();
			CaseProcessIdentity = new ProcessIdentity();
			InitializationData = new TestInitData();
			ScriptSteps = new ScriptStepCollection();
		}
		#region DTO Properties

		/// <summary>
		/// Test Case identity
		/// </summary>
		[DataMember(Name = "TestCaseIdentity", Order = 0, IsRequired = false)]
		public TestCaseIdentity TestCaseIdentity { get; set; }


		/// <summary>
		/// Process identity
		/// </summary>
		[DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = false)]
		public ProcessIdentity ProcessIdentity { get; set; }
		
		/// <summary>
		/// Case identity
		/// </summary>
		[DataMember(Name = "CaseProcessIdentity", Order = 2, IsRequired = false)]
		public ProcessIdentity CaseProcessIdentity { get; set; }

		/// <summary>
		/// Test initialization data (defined on a process task variable basis)
		/// </summary>
		[DataMember(Name = "InitializationData", Order = 3, IsRequired = false)]
		public TestInitData InitializationData { get; set; }

		/// <summary>
		/// Description of Test Case
		/// </summary>
		[DataMember(IsRequired = false, Name = "Description", Order = 4)]
		public string Description { get; set; }

		/// <summary>
		/// Script Steps
		/// </summary>
		[DataMember(IsRequired = false, Name = "ScriptSteps", Order = 5)]
		public ScriptStepCollection ScriptSteps { get; set; }

		/// <summary>
		/// Last Modified User
		/// </summary>
		[DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
		public ResourceIdentity LastModifiedUser { get; set; }

		/// <summary>
		/// Last Modified Date
		/// </summary>
		[DataMember(Name = "LastModifiedOn", Order = 7, IsRequired = false)]
		public System.DateTime LastModifiedOn { get; set; }

		/// <summary>
		/// List of all activity instances that will be encountered during this Test Case's excecution
		/// </summary>
		[DataMember(Name = "ActivityConfigurations", Order = 8, IsRequired = false)]
		public TestActivityConfigurationCollection ActivityConfigurations { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertor

		/// <summary>
		/// Converts a TestCase DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.TestCase ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Processes.Test.TestCase coreModelTestCase = new DalsaTix.Core.Model.Processes.Test.TestCase();
			if (this.TestCaseIdentity != null)
			{
				coreModelTestCase.TestCaseIdentity = this.TestCaseIdentity.ConvertToCoreModel(); 
			}

			if (this.ProcessIdentity != null)
			{
				coreModelTestCase.ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel();
			}

			if (CaseProcessIdentity != null)
			{
				coreModelTestCase.CaseProcessIdentity = CaseProcessIdentity.ConvertToCoreModel();
			}

			if (InitializationData != null)
			{
				coreModelTestCase.InitializationData = InitializationData.ConvertToCoreModel();
			}
			// A null LastModifiedUser, which is its state after the constructor, leaves the core
			// object's LastModifiedUser as the core constructor set it.
			if (LastModifiedUser != null)
			{
				coreModelTestCase.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
			}
			// Activity configurations and script steps are added into the collections the new core
			// object already holds rather than assigned as new collections; a null DTO collection
			// leaves them untouched.
			if (ActivityConfigurations != null)
			{
				ActivityConfigurations.ConvertCollectionToCoreModel(coreModelTestCase.ActivityConfigurations);
			}
			if (ScriptSteps != null)
			{
				ScriptSteps.ConvertCollectionToCoreModel(coreModelTestCase.ScriptSteps);
			}
			// Description is copied as is here, so a null or empty description reaches the core
			// object unchanged.
			coreModelTestCase.Description = Description;
			coreModelTestCase.LastModifiedOn = LastModifiedOn; 

			return coreModelTestCase;
		}

		/// <summary>
		/// Each nested member present on the core object is rebuilt as a fresh DTO, replacing what
		/// this instance held. A null core member keeps the current value, which for a code-built
		/// instance is the constructor default.
		/// </summary>
		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestCase coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			if (coreModelObject.TestCaseIdentity != null)
			{
				this.TestCaseIdentity = new TestCaseIdentity();
				this.TestCaseIdentity.ConvertFromCoreModel(coreModelObject.TestCaseIdentity);
			}

			if (coreModelObject.ProcessIdentity != null)
			{
				this.ProcessIdentity = new ProcessIdentity();
				this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
			}

			if (coreModelObject.CaseProcessIdentity != null)
			{
				CaseProcessIdentity = new ProcessIdentity();
				CaseProcessIdentity.ConvertFromCoreModel(coreModelObject.CaseProcessIdentity);
			}

			if (coreModelObject.InitializationData != null)
			{
				InitializationData = new TestInitData();
				InitializationData.ConvertFromCoreModel(coreModelObject.InitializationData);
			}

			// ScriptSteps and ActivityConfigurations are replaced with new collections before
			// filling, so items from an earlier conversion are not kept alongside the new ones.
			if (coreModelObject.ScriptSteps != null)
			{
				ScriptSteps = new ScriptStepCollection();
				ScriptSteps.ConvertFromCoreModel(coreModelObject.ScriptSteps);
			}

			if (coreModelObject.ActivityConfigurations != null)
			{
				ActivityConfigurations = new TestActivityConfigurationCollection();
				ActivityConfigurations.ConvertFromCoreModel(coreModelObject.ActivityConfigurations);
			}

			Description = coreModelObject.Description;
			LastModifiedUser = new ResourceIdentity();
			LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
			// LastModifiedOn is a DateTime value and is copied directly, with no conversion of its
			// kind or time zone.
			LastModifiedOn = coreModelObject.LastModifiedOn; 
		}
		#endregion ICoreModelConvertor
	}
}
