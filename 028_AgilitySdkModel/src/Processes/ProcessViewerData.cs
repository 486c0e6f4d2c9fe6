/*
 * Carries the data a process viewer is given across the service contract and converts it both ways
 * to the core model type of the same name. Going out, ConvertToCoreModel builds a new core object,
 * copies the map text and the two access flags directly, and hands each non-null nested member to
 * that member's own converter. Coming in, ConvertFromCoreModel fills an existing instance. It
 * validates the argument, copies the simple members, then builds a fresh SDK object for each
 * non-null nested member and has that object fill itself.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessViewerData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessViewerData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessViewerData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessViewerData>
    {
        /// <summary>
        /// Gets or sets the map data.
        /// </summary>
        [DataMember(Name = "MapData", Order = 1, IsRequired = false)]
        public string MapData { get; set; }

        /// <summary>
        /// Gets or sets the has customize access.
        /// </summary>
        [DataMember(Name = "HasCustomizeAccess", Order = 2, IsRequired = false)]
        public bool HasCustomizeAccess { get; set; }

        /// <summary>
        /// Gets or sets the has restart access.
        /// </summary>
        [DataMember(Name = "HasRestartAccess", Order = 3, IsRequired = false)]
        public bool HasRestartAccess { get; set; }

        /// <summary>
        /// Gets or sets the job properties.
        /// </summary>
        [DataMember(Name = "JobProperties", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobProperties JobProperties { get; set; }

        /// <summary>
        /// Gets or sets the sub job properties.
        /// </summary>
        [DataMember(Name = "SubJobProperties", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.SubJobProperties SubJobProperties { get; set; }

        /// <summary>
        /// Gets or sets the breakpoints.
        /// </summary>
        [DataMember(Name = "Breakpoints", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobBreakpointCollection Breakpoints { get; set; }

        /// <summary>
        /// Gets or sets the variables used in job.
        /// </summary>
        [DataMember(Name = "VariablesUsedInJob", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection VariablesUsedInJob { get; set; }

        /// <summary>
        /// Gets or sets the job identity.
        /// </summary>
        [DataMember(Name = "JobIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Jobs.JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the process debug info.
        /// </summary>
        [DataMember(Name = "ProcessDebugInfo", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Processes.Debug.ProcessDebugInfo ProcessDebugInfo { get; set; }

        /// <summary>
        /// The data contract serializer keeps members it reads but this contract does not declare
        /// here, so they survive a serialization round trip. Neither conversion method reads or
        /// writes it, so it never reaches the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessViewerData ConvertToCoreModel()
        {
            // Each call makes a new core object, so the result shares no container with this
            // instance. Any member this method leaves alone keeps whatever the core type sets by
            // default.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessViewerData();
            // Strings and flags are assigned directly. A null map text is carried across as null,
            // and false flags stay false.
            coreModelObject.MapData = this.MapData;
            coreModelObject.HasCustomizeAccess = this.HasCustomizeAccess;
            coreModelObject.HasRestartAccess = this.HasRestartAccess;
            // Each nested member is guarded on its own, and a null one is skipped rather than
            // converted. For example, a viewer with job properties but no sub-job properties
            // yields a core object whose SubJobProperties is left at its default.
            if (this.JobProperties != null)
            {
                coreModelObject.JobProperties = this.JobProperties.ConvertToCoreModel();
            }
            if (this.SubJobProperties != null)
            {
                coreModelObject.SubJobProperties = this.SubJobProperties.ConvertToCoreModel();
            }
            if (this.Breakpoints != null)
            {
                // Collections convert the other way round from single members. The target core
                // collection is created here first and the SDK collection copies its items into
                // it, rather than returning a new object.
                coreModelObject.Breakpoints = new DalsaTix.Core.Model.Jobs.JobBreakpointCollection();
                this.Breakpoints.ConvertCollectionToCoreModel(coreModelObject.Breakpoints);
            }
            if (this.VariablesUsedInJob != null)
            {
                coreModelObject.VariablesUsedInJob = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.VariablesUsedInJob.ConvertCollectionToCoreModel(coreModelObject.VariablesUsedInJob);
            }
            if (this.JobIdentity != null)
            {
                coreModelObject.JobIdentity = this.JobIdentity.ConvertToCoreModel();
            }
            if (this.ProcessDebugInfo != null)
            {
                coreModelObject.ProcessDebugInfo = this.ProcessDebugInfo.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessViewerData coreModelObject)
        {
            // Validation comes first, so no member of this instance changes before the argument
            // has been checked.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MapData = coreModelObject.MapData;
            this.HasCustomizeAccess = coreModelObject.HasCustomizeAccess;
            this.HasRestartAccess = coreModelObject.HasRestartAccess;
            // A null nested member on the core side leaves this instance's current value untouched
            // rather than clearing it. Filling an instance that already held job properties from a
            // core object without any keeps the old ones.
            if (coreModelObject.JobProperties != null)
            {
                this.JobProperties = new Agility.Sdk.Model.Jobs.JobProperties();
                this.JobProperties.ConvertFromCoreModel(coreModelObject.JobProperties);
            }
            if (coreModelObject.SubJobProperties != null)
            {
                this.SubJobProperties = new Agility.Sdk.Model.Jobs.SubJobProperties();
                this.SubJobProperties.ConvertFromCoreModel(coreModelObject.SubJobProperties);
            }
            if (coreModelObject.Breakpoints != null)
            {
                // A fresh SDK collection is made each time, so items from an earlier fill are not
                // mixed with the new ones.
                this.Breakpoints = new Agility.Sdk.Model.Jobs.JobBreakpointCollection();
                this.Breakpoints.ConvertFromCoreModel(coreModelObject.Breakpoints);
            }
            if (coreModelObject.VariablesUsedInJob != null)
            {
                this.VariablesUsedInJob = new Agility.Sdk.Model.Variables.VariableCollection();
                this.VariablesUsedInJob.ConvertFromCoreModel(coreModelObject.VariablesUsedInJob);
            }
            if (coreModelObject.JobIdentity != null)
            {
                this.JobIdentity = new Agility.Sdk.Model.Jobs.JobIdentity();
                this.JobIdentity.ConvertFromCoreModel(coreModelObject.JobIdentity);
            }
            if (coreModelObject.ProcessDebugInfo != null)
            {
                this.ProcessDebugInfo = new Agility.Sdk.Model.Processes.Debug.ProcessDebugInfo();
                this.ProcessDebugInfo.ConvertFromCoreModel(coreModelObject.ProcessDebugInfo);
            }
        }
    }
}
