/*
 * Maps a process summary between the SDK data contract and two core shapes. One is the core
 * ProcessSummary2, copied member by member. The other is the core ProcessSummary, whose members
 * have other names and types. The ProcessSummary2 pair is the base path: nested identities are
 * converted by their own ConvertToCoreModel or ConvertFromCoreModel only when present. The
 * ProcessSummary pair goes through a temporary core ProcessSummary2, renaming members and turning
 * short flags into booleans and back, so the nested conversions live in one place. ProcessSummary3
 * and ProcessSummary4 derive from this class and inherit these conversions unchanged.
 */
namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.ProcessSummary2"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ProcessSummary2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessSummary2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessSummary2>, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessSummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the resource.
        /// </summary>
        [DataMember(Name = "Resource", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Resource { get; set; }

        /// <summary>
        /// Gets or sets the help text.
        /// </summary>
        [DataMember(Name = "HelpText", Order = 3, IsRequired = false)]
        public string HelpText { get; set; }

        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the algorithm.
        /// </summary>
        [DataMember(Name = "Algorithm", Order = 5, IsRequired = false)]
        public short Algorithm { get; set; }

        /// <summary>
        /// Gets or sets the arrow type.
        /// </summary>
        [DataMember(Name = "ArrowType", Order = 6, IsRequired = false)]
        public short ArrowType { get; set; }

        /// <summary>
        /// Gets or sets the arrow weighting.
        /// </summary>
        [DataMember(Name = "ArrowWeighting", Order = 7, IsRequired = false)]
        public short ArrowWeighting { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 8, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the target in seconds.
        /// </summary>
        [DataMember(Name = "TargetInSeconds", Order = 9, IsRequired = false)]
        public int TargetInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        [DataMember(Name = "Priority", Order = 10, IsRequired = false)]
        public short Priority { get; set; }

        /// <summary>
        /// Gets or sets the transactional.
        /// </summary>
        [DataMember(Name = "Transactional", Order = 11, IsRequired = false)]
        public short Transactional { get; set; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        [DataMember(Name = "Background", Order = 12, IsRequired = false)]
        public int Background { get; set; }

        /// <summary>
        /// Gets or sets the cost.
        /// </summary>
        [DataMember(Name = "Cost", Order = 13, IsRequired = false)]
        public double Cost { get; set; }

        /// <summary>
        /// Gets or sets the creation date.
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 14, IsRequired = false)]
        public System.DateTime CreationDate { get; set; }

        /// <summary>
        /// Gets or sets the change date.
        /// </summary>
        [DataMember(Name = "ChangeDate", Order = 15, IsRequired = false)]
        public System.DateTime ChangeDate { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 16, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the status in DB.
        /// </summary>
        [DataMember(Name = "StatusInDB", Order = 17, IsRequired = false)]
        public short StatusInDB { get; set; }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        [DataMember(Name = "Author", Order = 18, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity Author { get; set; }

        /// <summary>
        /// Gets or sets the straight through.
        /// </summary>
        [DataMember(Name = "StraightThrough", Order = 19, IsRequired = false)]
        public bool StraightThrough { get; set; }

        /// <summary>
        /// Gets or sets the budget.
        /// </summary>
        [DataMember(Name = "Budget", Order = 20, IsRequired = false)]
        public double Budget { get; set; }

        /// <summary>
        /// Gets or sets the dynamic budget.
        /// </summary>
        [DataMember(Name = "DynamicBudget", Order = 21, IsRequired = false)]
        public string DynamicBudget { get; set; }

        /// <summary>
        /// Gets or sets the work queue definition.
        /// </summary>
        [DataMember(Name = "WorkQueueDefinition", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        /// <summary>
        /// Gets or sets the process type.
        /// </summary>
        [DataMember(Name = "ProcessType", Order = 23, IsRequired = false)]
        public Int16 ProcessType { get; set; }

        /// <summary>
        /// Gets or sets the associated case.
        /// </summary>
        [DataMember(Name = "AssociatedCase", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.CaseProcesses.CaseIdentity AssociatedCase { get; set; }

        /// <summary>
        /// Gets or sets the variable prefix.
        /// </summary>
        [DataMember(Name = "VariablePrefix", Order = 25, IsRequired = false)]
        public short VariablePrefix { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessSummary2 ConvertToCoreModel()
        {
            // The core object is created first, and any member skipped below keeps whatever the
            // core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessSummary2();
            // Each nested identity is converted by its own ConvertToCoreModel, and the null check
            // keeps a missing one from throwing a NullReferenceException here. The same guard
            // repeats for Resource, LastModifiedBy, Category, Author, WorkQueueDefinition and
            // AssociatedCase.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Resource != null)
            {
                coreModelObject.Resource = this.Resource.ConvertToCoreModel();
            }
            coreModelObject.HelpText = this.HelpText;
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // Algorithm, ArrowType and ArrowWeighting go across as the same short values, with no
            // range check here.
            coreModelObject.Algorithm = this.Algorithm;
            coreModelObject.ArrowType = this.ArrowType;
            coreModelObject.ArrowWeighting = this.ArrowWeighting;
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.TargetInSeconds = this.TargetInSeconds;
            coreModelObject.Priority = this.Priority;
            coreModelObject.Transactional = this.Transactional;
            coreModelObject.Background = this.Background;
            coreModelObject.Cost = this.Cost;
            // A date absent from the incoming message stays default(DateTime), which is
            // DateTime.MinValue, and is copied across as that.
            coreModelObject.CreationDate = this.CreationDate;
            coreModelObject.ChangeDate = this.ChangeDate;
            coreModelObject.Description = this.Description;
            coreModelObject.StatusInDB = this.StatusInDB;
            if (this.Author != null)
            {
                coreModelObject.Author = this.Author.ConvertToCoreModel();
            }
            coreModelObject.StraightThrough = this.StraightThrough;
            coreModelObject.Budget = this.Budget;
            coreModelObject.DynamicBudget = this.DynamicBudget;
            if (this.WorkQueueDefinition != null)
            {
                coreModelObject.WorkQueueDefinition = this.WorkQueueDefinition.ConvertToCoreModel();
            }
            // The cast to the core enum does not check that the number is a defined member, so an
            // undefined value such as 99 passes through as a raw enum value.
            coreModelObject.ProcessType = (DalsaTix.Core.Model.Enumerations.ProcessType)this.ProcessType;
            if (this.AssociatedCase != null)
            {
                coreModelObject.AssociatedCase = this.AssociatedCase.ConvertToCoreModel();
            }
            coreModelObject.VariablePrefix = this.VariablePrefix;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessSummary2 coreModelObject)
        {
            // The argument check runs before any member of this object is read or written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null nested member on the core side leaves the matching member of this object
            // untouched rather than setting it to null, so a reused object keeps its earlier
            // reference. A non-null one always gets a fresh SDK instance filled by that instance's
            // own ConvertFromCoreModel.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Processes.ProcessIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Resource != null)
            {
                this.Resource = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Resource.ConvertFromCoreModel(coreModelObject.Resource);
            }
            this.HelpText = coreModelObject.HelpText;
            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            this.Algorithm = coreModelObject.Algorithm;
            this.ArrowType = coreModelObject.ArrowType;
            this.ArrowWeighting = coreModelObject.ArrowWeighting;
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.TargetInSeconds = coreModelObject.TargetInSeconds;
            this.Priority = coreModelObject.Priority;
            this.Transactional = coreModelObject.Transactional;
            this.Background = coreModelObject.Background;
            this.Cost = coreModelObject.Cost;
            this.CreationDate = coreModelObject.CreationDate;
            this.ChangeDate = coreModelObject.ChangeDate;
            this.Description = coreModelObject.Description;
            this.StatusInDB = coreModelObject.StatusInDB;
            if (coreModelObject.Author != null)
            {
                this.Author = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.Author.ConvertFromCoreModel(coreModelObject.Author);
            }
            this.StraightThrough = coreModelObject.StraightThrough;
            this.Budget = coreModelObject.Budget;
            this.DynamicBudget = coreModelObject.DynamicBudget;
            if (coreModelObject.WorkQueueDefinition != null)
            {
                this.WorkQueueDefinition = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                this.WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
            // Casting the enum back to Int16 yields its numeric value, which ConvertToCoreModel
            // casts back to the same member.
            this.ProcessType = (Int16)coreModelObject.ProcessType;
            if (coreModelObject.AssociatedCase != null)
            {
                this.AssociatedCase = new Agility.Sdk.Model.CaseProcesses.CaseIdentity();
                this.AssociatedCase.ConvertFromCoreModel(coreModelObject.AssociatedCase);
            }
            this.VariablePrefix = coreModelObject.VariablePrefix;
        }

        /// <summary>
        /// Converts this object to the process summary the core services return (GetProcesses,
        /// GetProcessSummary); only the members both hold are set.
        /// </summary>
        DalsaTix.Core.Model.Processes.ProcessSummary ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessSummary>.ConvertToCoreModel()
        {
            // Runs the full ProcessSummary2 conversion first so each nested identity is converted
            // once. It then copies values into the older core shape. The intermediate object is
            // not kept, so the nested core objects it built end up referenced only by the returned
            // summary.
            var summary2 = this.ConvertToCoreModel();
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessSummary();
            coreModelObject.Identity = summary2.Identity;
            coreModelObject.HelpText = summary2.HelpText;
            // Several members change name here: LastModifiedBy becomes LastModified, Algorithm
            // becomes AllocationAlgorithm and ArrowWeighting becomes ArrowWeight. Their values are
            // passed unchanged.
            coreModelObject.LastModified = summary2.LastModifiedBy;
            coreModelObject.AllocationAlgorithm = summary2.Algorithm;
            coreModelObject.ArrowType = summary2.ArrowType;
            coreModelObject.ArrowWeight = summary2.ArrowWeighting;
            coreModelObject.Category = summary2.Category;
            coreModelObject.Priority = summary2.Priority;
            // Any non-zero short counts as true: 0 gives false, while 1 and 2 both give true.
            // After a round trip through ConvertFromCoreModel, a stored 2 therefore comes back as
            // 1.
            coreModelObject.Transactional = summary2.Transactional != 0;
            // Cost becomes ExpectedCost and, below, ChangeDate becomes LastModifiedDate.
            coreModelObject.ExpectedCost = summary2.Cost;
            coreModelObject.CreationDate = summary2.CreationDate;
            coreModelObject.LastModifiedDate = summary2.ChangeDate;
            coreModelObject.Description = summary2.Description;
            coreModelObject.Author = summary2.Author;
            // A new Budget wrapper is always created, even when the SDK budget is 0, so the core
            // summary built here never has a null Budget.
            coreModelObject.Budget = new DalsaTix.Core.Model.Processes.Budget { Value = summary2.Budget };
            coreModelObject.WorkQueueDefinition = summary2.WorkQueueDefinition;
            coreModelObject.ProcessType = summary2.ProcessType;
            coreModelObject.AssociatedCase = summary2.AssociatedCase;
            // UseVariablePrefix follows the same non-zero rule as Transactional: a prefix value of
            // 3 becomes true and returns as 1.
            coreModelObject.UseVariablePrefix = summary2.VariablePrefix != 0;
            // Resource, TargetInSeconds, Background, StatusInDB, StraightThrough and DynamicBudget
            // are not assigned in this method, so they do not reach the returned ProcessSummary.
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the process summary the core services return (GetProcesses,
        /// GetProcessSummary); members it does not hold keep their defaults.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessSummary coreModelObject)
        {
            // The argument is checked here as well as in the inner overload, because this method
            // reads its members before delegating.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A temporary core ProcessSummary2 collects the renamed values, so the nested identity
            // conversions and null checks of the ProcessSummary2 overload are reused rather than
            // repeated.
            var summary2 = new DalsaTix.Core.Model.Processes.ProcessSummary2();
            summary2.Identity = coreModelObject.Identity;
            summary2.HelpText = coreModelObject.HelpText;
            summary2.LastModifiedBy = coreModelObject.LastModified;
            summary2.Algorithm = coreModelObject.AllocationAlgorithm;
            // The explicit casts narrow the core values to short. If the source is a wider
            // integer, the default unchecked cast keeps only its low 16 bits, so 70000 would
            // become 4464.
            summary2.ArrowType = (short)coreModelObject.ArrowType;
            summary2.ArrowWeighting = (short)coreModelObject.ArrowWeight;
            summary2.Category = coreModelObject.Category;
            summary2.Priority = coreModelObject.Priority;
            // The boolean becomes 1 or 0, the encoding that the != 0 test in the explicit
            // ConvertToCoreModel reads back.
            summary2.Transactional = (short)(coreModelObject.Transactional ? 1 : 0);
            summary2.Cost = coreModelObject.ExpectedCost;
            summary2.CreationDate = coreModelObject.CreationDate;
            summary2.ChangeDate = coreModelObject.LastModifiedDate;
            summary2.Description = coreModelObject.Description;
            summary2.Author = coreModelObject.Author;
            // A missing Budget object yields 0, so a null budget and a zero budget look the same
            // afterward.
            summary2.Budget = coreModelObject.Budget != null ? coreModelObject.Budget.Value : 0;
            summary2.WorkQueueDefinition = coreModelObject.WorkQueueDefinition;
            summary2.ProcessType = coreModelObject.ProcessType;
            summary2.AssociatedCase = coreModelObject.AssociatedCase;
            summary2.VariablePrefix = (short)(coreModelObject.UseVariablePrefix ? 1 : 0);
            // Delegating overwrites every value-type member of this object. TargetInSeconds,
            // Background, StatusInDB and StraightThrough, which ProcessSummary does not supply,
            // are therefore set to whatever the temporary object holds, and DynamicBudget, a plain
            // copy, is overwritten the same way. Resource is guarded by a null check, so it keeps
            // this object's earlier value when the temporary object leaves it null.
            this.ConvertFromCoreModel(summary2);
        }
    }
}
