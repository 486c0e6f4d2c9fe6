/*
 * Holds an activity's test settings: output variable values, assigned resources, execution mode,
 * cost, expected duration, description, parent processes and the system-completion flag. It
 * converts them to and from the core model TestActivitySettings. ConvertToCoreModel fills the
 * collections the new core object already owns, while ConvertFromCoreModel fills the collections
 * this DTO already owns. Parent processes instead get a new collection on the target and are
 * copied only when non-empty. Enumerated values travel as short on the DTO side and are cast at
 * each conversion.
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
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Test activity settings
	/// </summary>
	[DataContract(Name = "TestActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class TestActivitySettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestActivitySettings>
	{
		/// <summary>
		/// The two collections created here are the ones ConvertFromCoreModel writes into, so
		/// instances built in code arrive there with non-null collections.
		/// </summary>
		public TestActivitySettings()
		{
			OutputVariables = new VariableValue3Collection();
			AssignedResources = new ResourceIdentityCollection();
			CompleteAsSystemIfNeeded =false;
		}
		#region DTO Properties


		/// <summary>
		/// Output Variables
		/// </summary>
		[DataMember(Name = "OutputVariables", Order = 1, IsRequired = false)]
		public VariableValue3Collection OutputVariables { get; set; }


		/// <summary>
		/// Assigned Resources
		/// </summary>
		[DataMember(Name = "AssignedResources", Order = 2, IsRequired = false)]
		public ResourceIdentityCollection AssignedResources { get; set; }

		/// <summary>
		/// Execution Mode of the Activity
		/// </summary>
		[DataMember(Name = "ExecutionMode", Order = 3, IsRequired = false)]
		public short ExecutionMode { get; set; }

		/// <summary>
		/// Activity's cost
		/// </summary>
		[DataMember(Name = "Cost", Order = 4, IsRequired = false)]
		public double Cost { get; set; }

		/// <summary>
		/// Expected duration of this Activity
		/// </summary>
		[DataMember(Name = "ExpectedDurationInSeconds", Order = 5, IsRequired = false)]
		public long ExpectedDurationInSeconds { get; set; }

		/// <summary>
		/// Activity description
		/// </summary>
		[DataMember(Name = "Description", Order = 6, IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// Parent Process Ids
		/// </summary>
		[DataMember(Name = "ParentProcesses", Order = 7, IsRequired = false)]
		public ProcessIdentityCollection ParentProcesses { get; set; }
		
		/// <summary>
		/// Indicates whether the Activity should be completed by system or manually, if needed
		/// </summary>
		[DataMember(Name = "CompleteAsSystemIfNeeded", Order = 8, IsRequired = false)]
		public bool CompleteAsSystemIfNeeded { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
		#endregion

		#region ICoreModelConvertor

		/// <summary>
		/// Converts a TestActivitySettings DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public DalsaTix.Core.Model.Processes.Test.TestActivitySettings ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Processes.Test.TestActivitySettings coreModelTestActivitySettings = new DalsaTix.Core.Model.Processes.Test.TestActivitySettings();

			// Items are written into the collections the new core object already holds, through
			// BaseCollection, instead of assigning new collections to it.
			if (OutputVariables != null)
			{
				OutputVariables.ConvertCollectionToCoreModel(coreModelTestActivitySettings.OutputVariables);
			}

			if (AssignedResources != null)
			{
				AssignedResources.ConvertCollectionToCoreModel(coreModelTestActivitySettings.AssignedResources);
			}
			
			coreModelTestActivitySettings.Cost = Cost;
			coreModelTestActivitySettings.ExpectedDurationInSeconds = ExpectedDurationInSeconds;
			// The short ExecutionMode is cast to TestActivityExecutionMode with no check that it
			// names a defined member.
			coreModelTestActivitySettings.ExecutionMode =(DalsaTix.Core.Model.Enumerations.TestActivityExecutionMode) ExecutionMode;
			coreModelTestActivitySettings.Description = string.Empty;
			// A null parent list and an empty one both skip this, so an empty list leaves the core
			// ParentProcesses as the core constructor left it.
			if (ParentProcesses != null && ParentProcesses.Count > 0)
			{
				coreModelTestActivitySettings.ParentProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
				coreModelTestActivitySettings.ParentProcesses.AddRange(ParentProcesses.ConvertToCoreModel());
			}

			// The flag is copied as is. The constructor's false is also the bool default, so a
			// deserialized instance without the flag converts the same way.
			coreModelTestActivitySettings.CompleteAsSystemIfNeeded = CompleteAsSystemIfNeeded;

			return coreModelTestActivitySettings;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestActivitySettings coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// OutputVariables and AssignedResources must be non-null on this instance, since they
			// are filled in place rather than replaced; a null source collection leaves them as
			// they are.
			if (coreModelObject.OutputVariables != null)
			{
				OutputVariables.ConvertFromCoreModel(coreModelObject.OutputVariables);
			}
			if (coreModelObject.AssignedResources != null)
			{
				AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);
			}

			ExecutionMode = (short) coreModelObject.ExecutionMode;
			Cost = coreModelObject.Cost;
			ExpectedDurationInSeconds = coreModelObject.ExpectedDurationInSeconds;
			Description = coreModelObject.Description;
			// Unlike the two collections above, ParentProcesses is replaced with a new collection,
			// and only when the core list has items.
			if (coreModelObject.ParentProcesses != null && coreModelObject.ParentProcesses.Count > 0)
			{
				ParentProcesses = new ProcessIdentityCollection();
				ParentProcesses.ConvertFromCoreModel(coreModelObject.ParentProcesses);
			}
			CompleteAsSystemIfNeeded = coreModelObject.CompleteAsSystemIfNeeded;
		}
		#endregion ICoreModelConvertor
	}
}
