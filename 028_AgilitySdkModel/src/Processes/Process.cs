/*
 * Maps a process between the serialized SDK contract and the core model, in both directions,
 * member by member. ConvertToCoreModel builds a fresh core object, while ConvertFromCoreModel
 * fills the current SDK object in place. In both directions each reference member is carried
 * across only when it is non-null. Collections are carried by creating an empty target collection
 * and filling it from the source, and single objects are carried by delegating to their own
 * conversion methods. The boolean flag is always copied. ExtensionData is not touched by either
 * method, so unknown contract members survive serialization but not a trip through the core model.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Process"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Process", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Process : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Process>
    {
        /// <summary>
        /// Gets or sets the variables.
        /// </summary>
        [DataMember(Name = "Variables", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection Variables { get; set; }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        [DataMember(Name = "Data", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessData Data { get; set; }

        /// <summary>
        /// Gets or sets the nodes.
        /// </summary>
        [DataMember(Name = "Nodes", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Nodes.NodeCollection Nodes { get; set; }

        /// <summary>
        /// Gets or sets the associated business rule.
        /// </summary>
        [DataMember(Name = "AssociatedBusinessRule", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity AssociatedBusinessRule { get; set; }

        /// <summary>
        /// Gets or sets the decision table data.
        /// </summary>
        [DataMember(Name = "DecisionTableData", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.DecisionTableData DecisionTableData { get; set; }

        /// <summary>
        /// Gets or sets the process summary.
        /// </summary>
        [DataMember(Name = "ProcessSummary", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets the variables used in map.
        /// </summary>
        [DataMember(Name = "VariablesUsedInMap", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection VariablesUsedInMap { get; set; }

        /// <summary>
        /// Gets or sets the source process identity.
        /// </summary>
        [DataMember(Name = "SourceProcessIdentity", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity SourceProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the ignore source control item check out warning.
        /// </summary>
        [DataMember(Name = "IgnoreSourceControlItemCheckOutWarning", Order = 9, IsRequired = false)]
        public bool IgnoreSourceControlItemCheckOutWarning { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Process ConvertToCoreModel()
        {
            // Created fresh on every call, so members skipped below keep whatever the core
            // constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Processes.Process();
            if (this.Variables != null)
            {
                // Collections are converted by allocating an empty core collection and letting the
                // SDK collection fill it. Single members below work the other way: their
                // ConvertToCoreModel returns the finished object. An empty but non-null SDK
                // collection therefore yields an empty core collection, not null.
                coreModelObject.Variables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.Variables.ConvertCollectionToCoreModel(coreModelObject.Variables);
            }
            if (this.Data != null)
            {
                coreModelObject.Data = this.Data.ConvertToCoreModel();
            }
            if (this.Nodes != null)
            {
                // Same fill-into-target pattern as Variables. A null Nodes is not turned into an
                // empty collection, so core code sees null exactly when the SDK side sent none.
                coreModelObject.Nodes = new DalsaTix.Core.Model.Nodes.NodeCollection();
                this.Nodes.ConvertCollectionToCoreModel(coreModelObject.Nodes);
            }
            if (this.AssociatedBusinessRule != null)
            {
                coreModelObject.AssociatedBusinessRule = this.AssociatedBusinessRule.ConvertToCoreModel();
            }
            if (this.DecisionTableData != null)
            {
                coreModelObject.DecisionTableData = this.DecisionTableData.ConvertToCoreModel();
            }
            if (this.ProcessSummary != null)
            {
                coreModelObject.ProcessSummary = this.ProcessSummary.ConvertToCoreModel();
            }
            if (this.VariablesUsedInMap != null)
            {
                // VariablesUsedInMap gets its own core collection, separate from the one built for
                // Variables, even when both SDK collections list the same variables.
                coreModelObject.VariablesUsedInMap = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.VariablesUsedInMap.ConvertCollectionToCoreModel(coreModelObject.VariablesUsedInMap);
            }
            if (this.SourceProcessIdentity != null)
            {
                coreModelObject.SourceProcessIdentity = this.SourceProcessIdentity.ConvertToCoreModel();
            }
            // A value type copied without a null check, so an SDK object that never set it sends
            // false.
            coreModelObject.IgnoreSourceControlItemCheckOutWarning = this.IgnoreSourceControlItemCheckOutWarning;
            // Example: an SDK process with only Nodes set and the flag true returns a core process
            // whose Nodes is filled and whose flag is true. Every other member is left as the
            // constructor made it.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Process coreModelObject)
        {
            // Checked before any member is read, so a null argument is caught here rather than on
            // the first property access below.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Unlike the other direction, a null core member leaves the matching SDK property as
            // it was. On a fresh object that means null, but on an object filled by an earlier
            // call the earlier value survives. Example: if core Data is null while this.Data still
            // holds a ProcessData from a prior call, that ProcessData is kept.
            if (coreModelObject.Variables != null)
            {
                this.Variables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.Variables.ConvertFromCoreModel(coreModelObject.Variables);
            }
            if (coreModelObject.Data != null)
            {
                // Single members are built as empty SDK objects and then filled through their
                // ConvertFromCoreModel. This is because this direction mutates its target instead
                // of returning a new one.
                this.Data = new Agility.Sdk.Model.Processes.ProcessData();
                this.Data.ConvertFromCoreModel(coreModelObject.Data);
            }
            if (coreModelObject.Nodes != null)
            {
                this.Nodes = new Agility.Sdk.Model.Nodes.NodeCollection();
                this.Nodes.ConvertFromCoreModel(coreModelObject.Nodes);
            }
            if (coreModelObject.AssociatedBusinessRule != null)
            {
                this.AssociatedBusinessRule = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
                this.AssociatedBusinessRule.ConvertFromCoreModel(coreModelObject.AssociatedBusinessRule);
            }
            if (coreModelObject.DecisionTableData != null)
            {
                this.DecisionTableData = new Agility.Sdk.Model.BusinessRules.DecisionTableData();
                this.DecisionTableData.ConvertFromCoreModel(coreModelObject.DecisionTableData);
            }
            if (coreModelObject.ProcessSummary != null)
            {
                this.ProcessSummary = new Agility.Sdk.Model.Processes.ProcessSummary();
                this.ProcessSummary.ConvertFromCoreModel(coreModelObject.ProcessSummary);
            }
            if (coreModelObject.VariablesUsedInMap != null)
            {
                this.VariablesUsedInMap = new Agility.Sdk.Model.Variables.VariableCollection();
                this.VariablesUsedInMap.ConvertFromCoreModel(coreModelObject.VariablesUsedInMap);
            }
            if (coreModelObject.SourceProcessIdentity != null)
            {
                this.SourceProcessIdentity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.SourceProcessIdentity.ConvertFromCoreModel(coreModelObject.SourceProcessIdentity);
            }
            // Copied unconditionally, so this flag, unlike the reference members, always reflects
            // the latest core object passed in.
            this.IgnoreSourceControlItemCheckOutWarning = coreModelObject.IgnoreSourceControlItemCheckOutWarning;
        }
    }
}
