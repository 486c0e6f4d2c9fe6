/*
 * Maps a process together with its variable sets, permission levels, associated process, work
 * queue definition and quick app identity between the serializable SDK contract and the core
 * model. ConvertToCoreModel builds a fresh core object from this one, and ConvertFromCoreModel
 * fills this object from a core object. Each nested member is handed to its own type's conversion,
 * so the depth of the copy depends on those types. The two permission members cross as Int16 on
 * the SDK side and as PermissionType in the core model.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessWithData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessWithData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessWithData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessWithData>
    {
        /// <summary>
        /// Gets or sets the process.
        /// </summary>
        [DataMember(Name = "Process", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Process Process { get; set; }

        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        [DataMember(Name = "Variables", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets the case variables.
        /// </summary>
        [DataMember(Name = "CaseVariables", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection CaseVariables { get; set; }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummaryCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the aCLpermission.
        /// </summary>
        [DataMember(Name = "ACLPermission", Order = 5, IsRequired = false)]
        public Int16 ACLPermission { get; set; }

        /// <summary>
        /// Gets or sets the process maintenance access.
        /// </summary>
        [DataMember(Name = "ProcessMaintenanceAccess", Order = 6, IsRequired = false)]
        public Int16 ProcessMaintenanceAccess { get; set; }

        /// <summary>
        /// Gets or sets the associated process.
        /// </summary>
        [DataMember(Name = "AssociatedProcess", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessSummary AssociatedProcess { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinition WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the quick app identity.
        /// </summary>
        [DataMember(Name = "QuickAppIdentity", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.QuickApps.QuickAppIdentity QuickAppIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessWithData ConvertToCoreModel()
        {
            // The result is always a new core object, so later changes to this SDK object do not
            // reach an earlier result.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessWithData();
            // A null SDK member is skipped, leaving the core member as the new core object's
            // constructor set it, so null does not become an empty object.
            if (this.Process != null)
            {
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            if (this.Variables != null)
            {
                // The core collection has to exist before the call below, because
                // ConvertCollectionToCoreModel fills the collection it is given rather than
                // returning one.
                coreModelObject.Variables = new DalsaTix.Core.Model.Variables.VariableSummaryCollection();
                this.Variables.ConvertCollectionToCoreModel(coreModelObject.Variables);
            }
            if (this.CaseVariables != null)
            {
                coreModelObject.CaseVariables = new DalsaTix.Core.Model.Variables.VariableSummaryCollection();
                this.CaseVariables.ConvertCollectionToCoreModel(coreModelObject.CaseVariables);
            }
            if (this.ServerVariables != null)
            {
                coreModelObject.ServerVariables = new DalsaTix.Core.Model.Variables.VariableSummaryCollection();
                this.ServerVariables.ConvertCollectionToCoreModel(coreModelObject.ServerVariables);
            }
            // The Int16 is cast straight to the enum, and C# does not check enum casts, so a value
            // with no named member still passes; for example 3 becomes the PermissionType whose
            // value is 3.
            coreModelObject.ACLPermission = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ACLPermission;
            coreModelObject.ProcessMaintenanceAccess = (DalsaTix.Core.Model.Enumerations.PermissionType)this.ProcessMaintenanceAccess;
            // The associated process is a ProcessSummary, not a full Process, so it goes through
            // the summary type's own conversion.
            if (this.AssociatedProcess != null)
            {
                coreModelObject.AssociatedProcess = this.AssociatedProcess.ConvertToCoreModel();
            }
            if (this.WorkQueueDefinition != null)
            {
                coreModelObject.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
            }
            if (this.QuickAppIdentity != null)
            {
                coreModelObject.QuickAppIdentity = this.QuickAppIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessWithData coreModelObject)
        {
            // The argument check runs before any member of coreModelObject is read, so a null
            // argument stops the method before this object changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core member leaves this object's current value in place; on an object that
            // was filled before, that earlier value stays rather than being cleared to null.
            if (coreModelObject.Process != null)
            {
                // A new SDK object is made for each non-null member instead of reusing the one
                // already held, so the fill never writes into an object that other code may still
                // reference.
                this.Process = new Agility.Sdk.Model.Processes.Process();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            if (coreModelObject.Variables != null)
            {
                // The new collection is filled by its own ConvertFromCoreModel, which takes the
                // core collection as its source.
                this.Variables = new Agility.Sdk.Model.Variables.VariableSummaryCollection();
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }
            if (coreModelObject.CaseVariables != null)
            {
                this.CaseVariables = new Agility.Sdk.Model.Variables.VariableSummaryCollection();
                this.CaseVariables.ConvertFromCoreModel(coreModelObject.CaseVariables);
            }
            if (coreModelObject.ServerVariables != null)
            {
                this.ServerVariables = new Agility.Sdk.Model.Variables.VariableSummaryCollection();
                this.ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            // The enum is cast back to Int16, so a value that came in through ConvertToCoreModel,
            // such as 3, comes back as 3.
            this.ACLPermission = (Int16)coreModelObject.ACLPermission;
            // Like ACLPermission, this value is always copied because a value type cannot be null
            // and needs no null check.
            this.ProcessMaintenanceAccess = (Int16)coreModelObject.ProcessMaintenanceAccess;
            if (coreModelObject.AssociatedProcess != null)
            {
                this.AssociatedProcess = new Agility.Sdk.Model.Processes.ProcessSummary();
                this.AssociatedProcess.ConvertFromCoreModel(coreModelObject.AssociatedProcess);
            }
            if (coreModelObject.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinition = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinition();
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
            if (coreModelObject.QuickAppIdentity != null)
            {
                this.QuickAppIdentity = new Agility.Sdk.Model.QuickApps.QuickAppIdentity();
                // As with the other reference members, the quick app identity is only replaced
                // when the core object has one.
                this.QuickAppIdentity.ConvertFromCoreModel(coreModelObject.QuickAppIdentity);
            }
        }
    }
}
