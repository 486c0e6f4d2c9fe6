using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Common.ErrorHandling;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// A DataContract for retrieving the reports data
    /// </summary>
    [DataContract(Name = "JobActivitiesSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivitiesSummary : ICoreModelConvertible<DalsaTix.Core.Model.Activities.JobActivitiesSummary>
    {
        /// <summary>
        /// Gets or sets the group by value.
        /// </summary>
        /// <value>
        /// The group by value.
        /// </value>
        [DataMember(Name = "GroupByValue", Order = 1, IsRequired = false)]
        public object GroupByValue { get; set; }

        /// <summary>
        /// Gets or sets the aggregate value.
        /// </summary>
        /// <value>
        /// The aggregate value.
        /// </value>
        [DataMember(Name = "AggregateValue", Order = 2, IsRequired = false)]
        public object AggregateValue { get; set; }

        /// <summary>
        /// Gets or sets the group by hidden value.
        /// </summary>
        /// <value>
        /// The group by hidden value.
        /// </value>
        [DataMember(Name = "GroupByHiddenValue", Order = 3, IsRequired = false)]
        public object GroupByHiddenValue { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.Activities.JobActivitiesSummary ConvertToCoreModel()
        {
            // The three values are passed through as objects by reference with no copy or type
            // conversion, so both sides share the same instances.
            DalsaTix.Core.Model.Activities.JobActivitiesSummary coreModelObject =
                new DalsaTix.Core.Model.Activities.JobActivitiesSummary()
                {
                    AggregateValue = this.AggregateValue,
                    GroupByValue = this.GroupByValue,
                    GroupByHiddenValue = this.GroupByHiddenValue,
                };

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivitiesSummary coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            // No null check on the values themselves; a group with a null key or aggregate is
            // carried over as null.
            this.GroupByValue = coreModelObject.GroupByValue;
            this.AggregateValue = coreModelObject.AggregateValue;
            this.GroupByHiddenValue = coreModelObject.GroupByHiddenValue;
        }
    }
}
