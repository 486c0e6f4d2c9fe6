using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Aggregated cost and duration figures for a process, with an optional per-node breakdown in
    /// NodeStatistics.
    /// </summary>
    [DataContract(Name = "ProcessPerformanceStats", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessPerformanceStats : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessPerformanceStats>
    {
        /// <summary>
        /// average cost for process across all server(s)
        /// </summary> 
        [DataMember(Name = "AverageCost", Order = 1, IsRequired = false)]
        public int AverageCost
        {
            // Counts and percentages are ints copied as is. Nothing here checks that
            // NumberOfJobsWithinCost or NumberOfJobsWithinDuration stay at or below JobsInRange. A
            // percentage such as 3 of 4 jobs arrives only as the whole number sent.
            get;
            set;
        }

        /// <summary>
        /// average duration to complete the process
        /// </summary> 
        [DataMember(Name = "AverageDurationInSeconds", Order = 2, IsRequired = false)]
        public int AverageDurationInSeconds
        {
            get;
            set;
        }

        /// <summary>
        /// amount of jobs using the filter
        /// </summary>
        [DataMember(Name = "JobsInRange", Order = 3, IsRequired = false)]
        public int JobsInRange
        {
            get;
            set;
        }

        /// <summary>
        /// number of jobs that kept the cost within the cost predef. retrieved from the export
        /// </summary>
        [DataMember(Name = "NumberOfJobsWithinCost", Order = 4, IsRequired = false)]
        public int NumberOfJobsWithinCost
        {
            get;
            set;
        }

        /// <summary>
        /// number of jobs using the duration filter out of total number of jobs
        /// </summary>
        [DataMember(Name = "NumberOfJobsWithinDuration", Order = 5, IsRequired = false)]
        public int NumberOfJobsWithinDuration
        {
            get;
            set;
        }

        /// <summary>
        /// percentage of jobs within the cost predefined
        /// </summary>
        [DataMember(Name = "PercentageWithinCost", Order = 6, IsRequired = false)]
        public int PercentageWithinCost
        {
            get;
            set;
        }

        /// <summary>
        /// percentage of jobs within duration/range
        /// </summary>
        [DataMember(Name = "PercentageWithinDuration", Order = 7, IsRequired = false)]
        public int PercentageWithinDuration
        {
            get;
            set;
        }

        /// <summary>
        /// the statistics per node
        /// </summary> 
        [DataMember(Name = "NodeStatistics", Order = 8, IsRequired = false)]
        public NodePerformanceStatsCollection NodeStatistics
        {
            // Null is allowed. Both conversions skip a null collection instead of producing an
            // empty one.
            get;
            set;
        }

        #region IExtensibleDataObject Members
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessPerformanceStats ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessPerformanceStats();
            coreModelObject.AverageCost = this.AverageCost;
            coreModelObject.AverageDurationInSeconds = this.AverageDurationInSeconds;
            coreModelObject.JobsInRange = this.JobsInRange;
            coreModelObject.NumberOfJobsWithinCost = this.NumberOfJobsWithinCost;
            coreModelObject.NumberOfJobsWithinDuration = this.NumberOfJobsWithinDuration;
            coreModelObject.PercentageWithinCost = this.PercentageWithinCost;
            coreModelObject.PercentageWithinDuration = this.PercentageWithinDuration;
            if(this.NodeStatistics != null)
            {
                // The core collection is created here first, because ConvertCollectionToCoreModel
                // fills the collection it is given and does not return a new one.
                coreModelObject.NodeStatistics = new DalsaTix.Core.Model.Processes.NodePerformanceStatsCollection();
                this.NodeStatistics.ConvertCollectionToCoreModel(coreModelObject.NodeStatistics);
            }
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessPerformanceStats coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AverageCost = coreModelObject.AverageCost;
            this.AverageDurationInSeconds = coreModelObject.AverageDurationInSeconds;
            this.JobsInRange = coreModelObject.JobsInRange;
            this.NumberOfJobsWithinCost = coreModelObject.NumberOfJobsWithinCost;
            this.NumberOfJobsWithinDuration = coreModelObject.NumberOfJobsWithinDuration;
            this.PercentageWithinCost = coreModelObject.PercentageWithinCost;
            this.PercentageWithinDuration = coreModelObject.PercentageWithinDuration;
            // A null core NodeStatistics keeps any collection already on this object. A non-null
            // one replaces it with a new collection.
            if(coreModelObject.NodeStatistics != null)
            {
                this.NodeStatistics = new NodePerformanceStatsCollection();
                this.NodeStatistics.ConvertFromCoreModel(coreModelObject.NodeStatistics);
            }
        }
    }
}
