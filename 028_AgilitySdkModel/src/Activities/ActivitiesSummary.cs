using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreModel = DalsaTix.Core.Model.Activities;
using SdkModelJobs = Agility.Sdk.Model.Jobs;
using DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Provides summary information about active activities.
    /// </summary>
    [DataContract(Name = "ActivitiesSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitiesSummary : IExtensibleDataObject,
                                       ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitiesSummary>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActivitiesSummary class.
        /// </summary>
        public ActivitiesSummary()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the total expected duration of all of the summary activities.
        /// </summary>
        [DataMember(Name = "TotalExpectedDuration", IsRequired = false, Order = 1)]
        public TimePeriod TotalExpectedDuration { get; set; }

        /// <summary>
        /// Gets or sets the maximum skill level of all of the activities.
        /// </summary>
        [DataMember(Name = "MaxSkillLevel", IsRequired = false, Order = 2)]
        public short MaxSkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the maximum security level of all of the activities.
        /// </summary>
        [DataMember(Name = "MaxSecurityLevel", IsRequired = false, Order = 3)]
        public short MaxSecurityLevel { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitiesSummary> Members

        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.ActivitiesSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.ActivitiesSummary coreModelActivitySummary = new DalsaTix.Core.Model.Activities.ActivitiesSummary();
            // The duration is optional. When it is null, the core object's duration is left as its
            // constructor set it.
            if (TotalExpectedDuration != null)
            {
                coreModelActivitySummary.TotalExpectedDuration = new DalsaTix.Core.Model.TimePeriod();
                // The core period comes from the SDK period's own conversion, so the rules for its
                // units are kept in one place.
                coreModelActivitySummary.TotalExpectedDuration = TotalExpectedDuration.ConvertToCoreModel();
            }

            // Skill and security levels are value types, so they are always copied, as 0 when
            // never set.
            coreModelActivitySummary.MaxSkillLevel = MaxSkillLevel;
            coreModelActivitySummary.MaxSecurityLevel = MaxSecurityLevel;

            return coreModelActivitySummary;
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitiesSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Levels are copied before the duration is checked, so they are set even when no
            // duration comes back.
            MaxSecurityLevel = coreModelObject.MaxSecurityLevel;
            MaxSkillLevel = coreModelObject.MaxSkillLevel;

            // A null duration on the core side leaves this property as it was. Converting into a
            // reused instance therefore keeps any earlier duration.
            if (coreModelObject.TotalExpectedDuration != null)
            {
                // A new SDK period is created each time, so the result never shares state with an
                // earlier value.
                TotalExpectedDuration = new TimePeriod();
                TotalExpectedDuration.ConvertFromCoreModel(coreModelObject.TotalExpectedDuration);
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of summary information about live activities.
    /// </summary>
    [DataContract(Name = "JobsSummaryResults", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivitiesSummaryResults : IExtensibleDataObject,
                                   ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitiesSummaryResults>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ActivitiesSummaryResults class.
        /// </summary>
        public ActivitiesSummaryResults()
        {
            // Starts as null rather than empty, and a null QueryResults also leaves the core
            // results unset in ConvertToCoreModel.
            this.QueryResults = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the list of query results.
        /// </summary>
        [DataMember(Name = "QueryResults", IsRequired = false, Order = 1)]
        public JobActivitiesSummaryCollection QueryResults { get; set; }

        /// <summary>
        /// Gets or sets the total number of items contained in the query result.
        /// </summary>
        [DataMember(Name = "TotalCount", IsRequired = false, Order = 2)]
        public int TotalCount { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Activities.ActivitiesSummaryResults> Members


        /// <summary>
        /// Converts the type to a core model object.
        /// </summary>
        /// <returns>A core model object.</returns>
        public DalsaTix.Core.Model.Activities.ActivitiesSummaryResults ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.ActivitiesSummaryResults coreModelJobsSummaryResults = new  DalsaTix.Core.Model.Activities.ActivitiesSummaryResults();

            // Results are optional. With none, only TotalCount is carried over.
            if (QueryResults != null)
            {
                coreModelJobsSummaryResults.QueryResults = new DalsaTix.Core.Model.Activities.JobActivitiesSummaryCollection();
                // Each row is copied field by field into a new core row. Order is preserved and
                // duplicate rows are kept.
                foreach (var queryResult in QueryResults)
                {
                    DalsaTix.Core.Model.Activities.JobActivitiesSummary coreModelResult = new DalsaTix.Core.Model.Activities.JobActivitiesSummary();
                    coreModelResult.AggregateValue = queryResult.AggregateValue;
                    coreModelResult.GroupByHiddenValue = queryResult.GroupByHiddenValue;
                    coreModelResult.GroupByValue = queryResult.GroupByValue;

                    coreModelJobsSummaryResults.QueryResults.Add(coreModelResult);
                }
            }

            // Not recomputed from the rows, so it can differ from the number of entries in
            // QueryResults. For example, 10 rows can carry a TotalCount of 250.
            coreModelJobsSummaryResults.TotalCount = this.TotalCount;
            return coreModelJobsSummaryResults;
        }

        /// <summary>
        /// Converts from a core model object to this type.
        /// </summary>
        /// <param name="coreModelObject">A core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitiesSummaryResults coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When the core results are null, QueryResults keeps its current value.
            if (coreModelObject.QueryResults != null)
            {
                // A new collection replaces any existing rows instead of appending to them.
                this.QueryResults = new JobActivitiesSummaryCollection();
                foreach (var queryResult in coreModelObject.QueryResults)
                {
                    JobActivitiesSummary newQueryResult = new JobActivitiesSummary();
                    newQueryResult.AggregateValue = queryResult.AggregateValue;
                    newQueryResult.GroupByHiddenValue = queryResult.GroupByHiddenValue;
                    newQueryResult.GroupByValue = queryResult.GroupByValue;
                    this.QueryResults.Add(newQueryResult);
                }
            }
            // Copied whether or not any rows were present.
            this.TotalCount = coreModelObject.TotalCount;
        }

        #endregion
    }
}
