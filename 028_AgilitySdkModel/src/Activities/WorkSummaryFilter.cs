/*
 * Carries the filter for a work summary request, made up of a work queue definition, a date and an
 * individual-summary flag, and converts it to and from the core filter. ExtensionData lets the
 * data contract serializer keep unknown members across a round trip.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.WorkQueueDefinitions;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities
{
    [DataContract(Name = "WorkSummaryFilter",
                       Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkSummaryFilter : IExtensibleDataObject,
                                     ICoreModelConvertible<CoreModel.Activities.WorkSummaryFilter>
    {
        [DataMember(Name = "WorkQueueDefinition", Order = 1, IsRequired = false)]
        public WorkQueueDefinitionIdentity WorkQueueDefinition { get; set; }

        [DataMember(Name = "Date", Order = 2, IsRequired = false)]
        public DateTime Date { get; set; }

        [DataMember(Name = "GetIndividualSummary", Order = 3, IsRequired = false)]
        public bool GetIndividualSummary { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<WorkSummaryFilter>

        public CoreModel.Activities.WorkSummaryFilter ConvertToCoreModel()
        {
            var workSummaryFilter = new CoreModel.Activities.WorkSummaryFilter();
            // A null queue definition is not converted, so the core filter keeps its own default
            // for that member.
            if (WorkQueueDefinition != null)
            {
                workSummaryFilter.WorkQueueDefinition = new CoreModel.WorkQueueDefinitions.WorkQueueDefinitionIdentity();
                workSummaryFilter.WorkQueueDefinition = WorkQueueDefinition.ConvertToCoreModel();
            }
            // Date is a non-nullable DateTime, so a message without it yields default(DateTime),
            // which is passed on unchanged.
            workSummaryFilter.Date = Date;
            workSummaryFilter.GetIndividualSummary = GetIndividualSummary;
            return workSummaryFilter;
        }

        public void ConvertFromCoreModel(CoreModel.Activities.WorkSummaryFilter coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When the core filter has no queue definition, the current SDK value is left in place
            // rather than set to null.
            if (coreModelObject.WorkQueueDefinition != null)
            {
                WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                WorkQueueDefinition.ConvertFromCoreModel(coreModelObject.WorkQueueDefinition);
            }
            Date = coreModelObject.Date;
            GetIndividualSummary = coreModelObject.GetIndividualSummary;
        }

        #endregion
    }
}
