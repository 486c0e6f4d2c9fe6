using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents the filter object for requesting overview information for job activities based on assignment work queues. This includes
    /// information about the activities in queues and the workload of those activities along with SLA information. In cases in which you
    /// want all of the work queues in the system to be included, also includes a Personal Work Queue available to each user as well as
    /// a category work queue for each category defined in the system.
    /// </summary>
    [DataContract(Name = "WorkQueueOverviewFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "it is a proper for us.")]
    public class WorkQueueOverviewFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkQueueOverviewFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueOverviewFilter"/> class.
        /// </summary>
        public WorkQueueOverviewFilter()
        {
            // Category is created here so a new filter starts with an empty category identity;
            // ConvertToCoreModel treats a null Category the same way.
            Category = new CategoryIdentity();
        }

        /// <summary>
        /// Gets or sets a value indicating whether [get work queue definition workloads].
        /// </summary>
        /// <value>
        /// <c>true</c> if [get work queue definition workloads]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "GetWorkQueueDefinitionWorkloads", Order = 1, IsRequired = false)]
        public bool GetWorkQueueDefinitionWorkloads { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [get individual workload].
        /// </summary>
        /// <value>
        /// <c>true</c> if [get individual workload]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "GetIndividualWorkload", Order = 2, IsRequired = false)]
        public bool GetIndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [get combined workload].
        /// </summary>
        /// <value>
        /// <c>true</c> if [get combined workload]; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "GetCombinedWorkload", Order = 3, IsRequired = false)]
        public bool GetCombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        [DataMember(Name = "StartDate", Order = 4, IsRequired = false)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        /// <value>The end date.</value>
        [DataMember(Name = "EndDate", Order = 5, IsRequired = false)]
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model work queue overview filter.</returns>
        public DalsaTix.Core.Model.Activities.WorkQueueOverviewFilter ConvertToCoreModel()
        {
            // Start and end dates are passed through as nullable values, with no check that the
            // start falls before the end.
            return new DalsaTix.Core.Model.Activities.WorkQueueOverviewFilter()
            {
                EndDate = EndDate,
                GetCombinedWorkload = GetCombinedWorkload,
                GetIndividualWorkload = GetIndividualWorkload,
                GetWorkQueueDefinitionWorkloads = GetWorkQueueDefinitionWorkloads,
                StartDate = StartDate,
                CategoryIdentity = (Category ?? new CategoryIdentity()).ConvertToCoreModel()
            };

        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.WorkQueueOverviewFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The category is converted first, into the existing instance, so the filter's
            // Category object keeps its identity across the conversion.
            Category.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            EndDate = coreModelObject.EndDate;
            GetCombinedWorkload = coreModelObject.GetCombinedWorkload;
            GetIndividualWorkload = coreModelObject.GetIndividualWorkload;
            GetWorkQueueDefinitionWorkloads = coreModelObject.GetWorkQueueDefinitionWorkloads;
            StartDate = coreModelObject.StartDate;
        }
    }
}
