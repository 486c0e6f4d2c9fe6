/*
 * Carries a test script action across the service boundary as a data contract and converts it both
 * ways to and from the core model ScriptAction. The KnownType attributes let
 * DataContractSerializer accept the four derived action types wherever this base type is declared.
 * The two ConvertToCoreModel methods copy the same fields: one copies them into a new core object,
 * and the other into a caller-supplied object that it then returns. ConvertFromCoreModel copies
 * the core fields back. Nested identities and parent process lists are converted only when
 * present, so missing values stay unset on the target.
 */
namespace Agility.Sdk.Model.Processes.Test
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using Agility.Sdk.Model.Interfaces.CoreModelConversion;

	/// <summary>
	/// Base class for all script actions.
	/// </summary>
	[DataContract(Name = "ScriptAction", Namespace = "http://www.galtarix.com/agility/services/sdk"), KnownType(typeof(ScriptAssertionAction))]
	[KnownType(typeof(EventScriptAction))]
	[KnownType(typeof(StateScriptAction))]
	[KnownType(typeof(VariableValueAction))]
	public class ScriptAction : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.ScriptAction>
	{
		#region DTO Properties 
		
		/// <summary>
		/// Identity of script node
		/// </summary>
		[DataMember(Name = "ScriptNodeIdentity", Order = 0, IsRequired = false)]
		public ScriptIdentity ScriptNodeIdentity { get; set; }

		/// <summary>
		/// Action type discriminator
		/// </summary>
		[DataMember(Name = "ActionType", Order = 1, IsRequired = false)]
		public short ActionType { get; set; }

		/// <summary>
		/// Description
		/// </summary>
		[DataMember(Name = "Description", Order = 2, IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// Identities of Parent Processes
		/// </summary>
		[DataMember(Name = "ParentProcesses", Order = 3, IsRequired = false)]
		public ProcessIdentityCollection ParentProcesses { get; set; }

		/// <summary>
		/// Extended Data (for future enhancement)
		/// </summary>
		public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

		/// <summary>
		/// Converts a ScriptAction DTO to a Core Model object
		/// </summary>
		/// <returns>Newly created core model object populated with DTO data.</returns>
		public virtual DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel()
		{
			DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelScriptAction = new DalsaTix.Core.Model.Processes.Test.ScriptAction();
			// A null identity leaves the core object's ScriptNodeIdentity at whatever its
			// constructor set.
			if (ScriptNodeIdentity != null)
			{
				coreModelScriptAction.ScriptNodeIdentity = ScriptNodeIdentity.ConvertToCoreModel(); 
			}
			// The short is cast to TestActionType with no check against the defined members;
			// ConvertFromCoreModel casts the enum back to short.
			coreModelScriptAction.ActionType = (DalsaTix.Core.Model.Enumerations.TestActionType)ActionType;
			coreModelScriptAction.Description = string.Empty;
			// A null list and an empty list both skip this block, so after conversion an empty
			// ParentProcesses cannot be told apart from a missing one.
			if (ParentProcesses != null && ParentProcesses.Count > 0)
			{
				coreModelScriptAction.ParentProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
				coreModelScriptAction.ParentProcesses.AddRange(ParentProcesses.ConvertToCoreModel());
			}
			return coreModelScriptAction;
		}

		/// <summary>
		/// Convert object to core model
		/// </summary>
		/// <param name="coreModelScriptAction">ScriptAction instance to populate with DTO values</param>
		public virtual DalsaTix.Core.Model.Processes.Test.ScriptAction ConvertToCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelScriptAction)
		{
			// This does the same mapping as the parameterless overload, but into an instance the
			// caller supplies, which must not be null. The same instance is returned, so the call
			// can be chained.
			ArgumentValidator.ValidateForNotNull("coreModelScriptAction", coreModelScriptAction);
			if (ScriptNodeIdentity != null)
			{
				coreModelScriptAction.ScriptNodeIdentity = ScriptNodeIdentity.ConvertToCoreModel();
			}
			coreModelScriptAction.ActionType = (DalsaTix.Core.Model.Enumerations.TestActionType)ActionType;
			coreModelScriptAction.Description = string.Empty;
			if (ParentProcesses != null && ParentProcesses.Count > 0)
			{
				coreModelScriptAction.ParentProcesses = new DalsaTix.Core.Model.Processes.ProcessIdentityCollection();
				coreModelScriptAction.ParentProcesses.AddRange(ParentProcesses.ConvertToCoreModel());
			}
			return coreModelScriptAction;
		}

		public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.ScriptAction coreModelObject)
		{
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
			// When the core identity is null, the DTO keeps its current ScriptNodeIdentity rather
			// than being set to null.
			if (coreModelObject.ScriptNodeIdentity != null)
			{
				ScriptNodeIdentity = new ScriptIdentity();
				ScriptNodeIdentity.ConvertFromCoreModel(coreModelObject.ScriptNodeIdentity);
			}
			ActionType = (short)coreModelObject.ActionType;
			Description = coreModelObject.Description;
			if (coreModelObject.ParentProcesses != null && coreModelObject.ParentProcesses.Count > 0)
			{
				ParentProcesses = new ProcessIdentityCollection();
				ParentProcesses.ConvertFromCoreModel(coreModelObject.ParentProcesses);
			}
		}
		#endregion
	}
}
