using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Timing and SLA figures for one node of a process. The server supplies the values and this
    /// class only copies them. Nothing here computes, rounds or range-checks them.
    /// </summary>
    [DataContract(Name = "NodePerformanceStats", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NodePerformanceStats : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.NodePerformanceStats>
    {
        /// <summary>
        ///  the percentage of the number of occurrences in jobs. this is for when there are more vertex statistics.
        /// </summary> 
        [DataMember(Name = "PercentageOfOccurrencesInJobs", Order = 1, IsRequired = false)]
        public int PercentageOfOccurrencesInJobs
        {
            // Percentages are whole numbers in an int, and nothing limits them to 0-100. A share
            // such as 2 of 3 (66.67%) cannot be held exactly and arrives as whatever whole number
            // was sent.
            get;
            set;
        }

        /// <summary>
        /// percentage of the vertex occurrences that fall within the correct duration
        /// </summary> 
        [DataMember(Name = "PercentageWithinDuration", Order = 2, IsRequired = false)]
        public int PercentageWithinDuration
        {
            get;
            set;
        }

        /// <summary>
        /// amount of time(in seconds) that the node actually shows up on the log from its arrival to its completion
        /// </summary> 
        [DataMember(Name = "AverageDurationInSeconds", Order = 3, IsRequired = false)]
        public int AverageDurationInSeconds
        {
            // Durations are whole seconds in an int, so fractions of a second cannot be carried.
            get;
            set;
        }

        /// <summary>
        /// amount of time(in seconds) that the node spends waiting or being done by asynchronous processes like S2S
        /// </summary> 
        [DataMember(Name = "AveragePendingTimeInSeconds", Order = 4, IsRequired = false)]
        public int AveragePendingTimeInSeconds
        {
            get;
            set;
        }

        /// <summary>
        /// number of times a node shows up in the logs in it's entirety
        /// </summary> 
        [DataMember(Name = "NumberOfOccurrences", Order = 5, IsRequired = false)]
        public int NumberOfOccurrences
        {
            get;
            set;
        }

        /// <summary>
        /// node id
        /// </summary> 
        [DataMember(Name = "NodeId", Order = 6, IsRequired = false)]
        public short NodeId
        {
            // NodeId is a short, unlike the int counters. Changing its type changes the data
            // contract.
            get;
            set;
        }

        /// <summary>
        /// SLA of the node. number of times a node is complete that is above or within the duration set
        /// </summary> 
        [DataMember(Name = "NumberWithinDuration", Order = 7, IsRequired = false)]
        public int NumberWithinDuration
        {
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
        public DalsaTix.Core.Model.Processes.NodePerformanceStats ConvertToCoreModel()
        {
            // Straight copy of members. Both conversions must list the same seven members, or one
            // is lost in that direction.
            var coreModelObject = new DalsaTix.Core.Model.Processes.NodePerformanceStats();
            coreModelObject.PercentageOfOccurrencesInJobs = this.PercentageOfOccurrencesInJobs;
            coreModelObject.PercentageWithinDuration = this.PercentageWithinDuration;
            coreModelObject.AverageDurationInSeconds = this.AverageDurationInSeconds;
            coreModelObject.AveragePendingTimeInSeconds = this.AveragePendingTimeInSeconds;
            coreModelObject.NumberOfOccurrences = this.NumberOfOccurrences;
            coreModelObject.NodeId = this.NodeId;
            coreModelObject.NumberWithinDuration = this.NumberWithinDuration;
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.NodePerformanceStats coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.PercentageOfOccurrencesInJobs = coreModelObject.PercentageOfOccurrencesInJobs;
            this.PercentageWithinDuration = coreModelObject.PercentageWithinDuration;
            this.AverageDurationInSeconds = coreModelObject.AverageDurationInSeconds;
            this.AveragePendingTimeInSeconds = coreModelObject.AveragePendingTimeInSeconds;
            this.NumberOfOccurrences = coreModelObject.NumberOfOccurrences;
            this.NodeId = coreModelObject.NodeId;
            this.NumberWithinDuration = coreModelObject.NumberWithinDuration;
        }
    }
}
