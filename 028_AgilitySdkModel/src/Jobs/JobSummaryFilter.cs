/*
 * Describes a job summary query: which standard or metadata field to group by, an optional second
 * standard field, which field to aggregate and how, and a JobFilter3 that narrows the jobs.
 * ConvertToCoreModel and ConvertFromCoreModel copy the seven scalar settings one to one and
 * delegate the filter to JobFilter3's own conversion. Field and aggregate choices travel as raw
 * Int16 codes or field names, and no step here checks them.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobSummaryFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Jobs.JobSummaryFilter>
    {
        public JobSummaryFilter()
        {
            // The filter is created up front because ConvertFromCoreModel converts into it without
            // a null check.
            JobFilter = new JobFilter3();
        }

        [DataMember(Order = 1, IsRequired = false)]
        public System.Int16 GroupByStandardField
        {
            get;
            set;
        }

        [DataMember(Order = 2, IsRequired = false)]
        public System.Boolean UseAdditionalGroupByStandardField
        {
            get;
            set;
        }

        /// <summary>
        /// This value is copied in both directions whatever UseAdditionalGroupByStandardField
        /// holds; no conversion step here looks at the flag.
        /// </summary>
        [DataMember(Order = 3, IsRequired = false)]
        public System.Int16 AdditionalGroupByStandardField
        {
            get;
            set;
        }

        [DataMember(Order = 4, IsRequired = false)]
        public string GroupByMetadataField
        {
            get;
            set;
        }

        [DataMember(Order = 5, IsRequired = false)]
        public System.Int16 AggregateStandardField
        {
            get;
            set;
        }

        [DataMember(Order = 6, IsRequired = false)]
        public string AggregateMetadataField
        {
            get;
            set;
        }

        [DataMember(Order = 7, IsRequired = false)]
        public System.Int16 AggregateType
        {
            get;
            set;
        }

        [DataMember(Order = 8, IsRequired = false)]
        public JobFilter3 JobFilter
        {
            get;
            set;
        }

        /// <summary>
        /// DataContractSerializer stores message members this type does not declare here, so they
        /// can be written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public DalsaTix.Core.Model.Jobs.JobSummaryFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobSummaryFilter core = new DalsaTix.Core.Model.Jobs.JobSummaryFilter();
            core.GroupByStandardField = this.GroupByStandardField;
            core.UseAdditionalGroupByStandardField = this.UseAdditionalGroupByStandardField;
            core.AdditionalGroupByStandardField = this.AdditionalGroupByStandardField;
            core.GroupByMetadataField = this.GroupByMetadataField;
            core.AggregateStandardField = this.AggregateStandardField;
            core.AggregateMetadataField = this.AggregateMetadataField;
            core.AggregateType = this.AggregateType;
            // With a null JobFilter, the core filter keeps whatever its own constructor gives it.
            if (this.JobFilter != null)
                core.JobFilter = this.JobFilter.ConvertToCoreModel();

            return core;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobSummaryFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.GroupByStandardField = coreModelObject.GroupByStandardField;
            this.UseAdditionalGroupByStandardField = coreModelObject.UseAdditionalGroupByStandardField;
            this.AdditionalGroupByStandardField = coreModelObject.AdditionalGroupByStandardField;
            this.GroupByMetadataField = coreModelObject.GroupByMetadataField;
            this.AggregateStandardField = coreModelObject.AggregateStandardField;
            this.AggregateMetadataField = coreModelObject.AggregateMetadataField;
            this.AggregateType = coreModelObject.AggregateType;
            // A null core filter leaves the current JobFilter untouched, so a reused instance
            // keeps its old filter.
            if (coreModelObject.JobFilter != null)
                this.JobFilter.ConvertFromCoreModel(coreModelObject.JobFilter);
        }
    }
}
