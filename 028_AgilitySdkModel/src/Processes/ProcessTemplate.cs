/*
 * Carries a process template across the service boundary as a data contract and maps it to and
 * from the core process template. ConvertToCoreModel builds a fresh core object, copying the
 * scalar fields and converting each nested part that is present. ConvertFromCoreModel does the
 * reverse into this instance, reusing nested objects it already holds. Each nested part is handled
 * by its own ConvertToCoreModel and ConvertFromCoreModel methods, so this type maps only its own
 * fields. ExtensionData lets the data contract serializer keep members this contract does not
 * declare, so they survive a round trip.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Targets;
using Agility.Sdk.Model.Triggers;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Process template.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ProcessTemplate")]
    public class ProcessTemplate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessTemplate>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessTemplate"/> class.
        /// </summary>
        public ProcessTemplate()
        {
            // Id and Name start as empty strings rather than null, so a freshly built template
            // converts with non-null text fields unless a caller assigns null.
            Id = string.Empty;
            Name = string.Empty;
            // The optional parts start null, and ConvertToCoreModel then leaves the matching core
            // members unset.
            ExpectedCost = null;
            Duration = null;
            Triggers = null;
            Rag = null;
            Budget = null;
            ProcessOwner = null;
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the process summary.
        /// </summary>
        [DataMember(Name = "ProcessSummary", Order = 3, IsRequired = false)]
        public ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets the expected cost.
        /// </summary>
        [DataMember(Name = "ExpectedCost", Order = 4, IsRequired = false)]
        public double? ExpectedCost { get; set; }

        /// <summary>
        /// Gets or sets the duration.
        /// </summary>
        [DataMember(Name = "Duration", Order = 5, IsRequired = false)]
        public Duration Duration { get; set; }

        /// <summary>
        /// Gets or sets the triggers.
        /// </summary>
        [DataMember(Name = "Triggers", Order = 6, IsRequired = false)]
        public TriggerCollection Triggers { get; set; }

        /// <summary>
        /// Gets or sets the RAG status.
        /// </summary>
        [DataMember(Name = "Rag", Order = 7, IsRequired = false)]
        public RagStatus Rag { get; set; }

        /// <summary>
        /// Gets or sets the budget.
        /// </summary>
        [DataMember(Name = "Budget", Order = 8, IsRequired = false)]
        public Budget Budget { get; set; }

        /// <summary>
        /// Gets or sets the process owner.
        /// </summary>
        [DataMember(Name = "ProcessOwner", Order = 9, IsRequired = false)]
        public ResourceIdentity ProcessOwner { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this instance to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessTemplate ConvertToCoreModel()
        {
            // A new core object is built on every call rather than updating an existing one.
            var coreTemplate = new DalsaTix.Core.Model.Processes.ProcessTemplate();
            coreTemplate.Id = Id;
            coreTemplate.Name = Name;
            // Scalar values are copied directly, so a null ExpectedCost stays null in the core
            // model.
            coreTemplate.ExpectedCost = ExpectedCost;

            // Each nested part is converted only when present, and a null part leaves the core
            // member as the core constructor set it.
            if (ProcessSummary != null)
            {
                coreTemplate.ProcessSummary = ProcessSummary.ConvertToCoreModel();
            }

            if (Budget != null)
            {
                coreTemplate.Budget = Budget.ConvertToCoreModel();
            }

            if (Duration != null)
            {
                coreTemplate.Duration = Duration.ConvertToCoreModel();
            }

            if (ProcessOwner != null)
            {
                coreTemplate.ProcessOwner = ProcessOwner.ConvertToCoreModel();
            }

            if (Rag != null)
            {
                coreTemplate.Rag = Rag.ConvertToCoreModel();
            }

            if (Triggers != null)
            {
                // Converted triggers are appended one by one to the core template's own Triggers
                // collection instead of replacing it, so that collection has to exist on a newly
                // constructed core template.
                foreach (DalsaTix.Core.Model.Triggers.Trigger trigger in Triggers.ConvertToCoreModel())
                {
                    coreTemplate.Triggers.Add(trigger);
                }
            }

            return coreTemplate;
        }

        /// <summary>
        /// Populates this instance from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessTemplate coreModelObject)
        {
            // The source is checked first, so any rejection happens before this instance is
            // changed.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Id, Name and ExpectedCost are always overwritten, even with null, unlike the nested
            // parts below.
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
            ExpectedCost = coreModelObject.ExpectedCost;

            // Nested parts follow one pattern. When the core part is present, the existing object
            // here is reused or a new one is created, and then it is populated. When the core part
            // is null, the current value is kept, not cleared. For example, a template that
            // already has a Budget keeps that old Budget after converting from a core object whose
            // Budget is null.
            if (coreModelObject.ProcessSummary != null)
            {
                if (ProcessSummary == null)
                {
                    ProcessSummary = new ProcessSummary();
                }

                ProcessSummary.ConvertFromCoreModel(coreModelObject.ProcessSummary);
            }

            if (coreModelObject.Budget != null)
            {
                if (Budget == null)
                {
                    Budget = new Budget();
                }

                Budget.ConvertFromCoreModel(coreModelObject.Budget);
            }

            if (coreModelObject.Duration != null)
            {
                if (Duration == null)
                {
                    Duration = new Duration();
                }

                Duration.ConvertFromCoreModel(coreModelObject.Duration);
            }

            if (coreModelObject.ProcessOwner != null)
            {
                if (ProcessOwner == null)
                {
                    ProcessOwner = new ResourceIdentity();
                }

                ProcessOwner.ConvertFromCoreModel(coreModelObject.ProcessOwner);
            }

            if (coreModelObject.Rag != null)
            {
                if (Rag == null)
                {
                    Rag = new RagStatus();
                }

                Rag.ConvertFromCoreModel(coreModelObject.Rag);
            }

            if (coreModelObject.Triggers != null)
            {
                if (Triggers == null)
                {
                    Triggers = new TriggerCollection();
                }

                // Triggers follows the same reuse-or-create rule, and
                // TriggerCollection.ConvertFromCoreModel decides what happens to entries already
                // in a reused collection.
                Triggers.ConvertFromCoreModel(coreModelObject.Triggers);
            }
        }
    }
}
