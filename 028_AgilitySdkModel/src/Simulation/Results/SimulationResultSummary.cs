/*
 * Holds the run-wide figures of a simulation as a data contract: names, start and end times, job
 * and exception counts, costs, average durations and utilization. It copies these from the
 * core-model summary. Only the three count properties keep backing fields and raise
 * PropertyChanged when set, so a bound view learns of new counts but not of changes to the other
 * values. ConvertFromCoreModel assigns through those setters, so one conversion raises three
 * change notifications, one per count.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Xml.Serialization;
using Agility.Sdk.Model.Simulation.Results;
using Agility.Common.Validation;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Simulation.Results
{
    [DataContract(Name = "SimulationResultSummary", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SimulationResultSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Simulation.Results.SimulationResultSummary>
    {
        #region Constructors

        #endregion

        #region Public Event

        /// <summary>
        /// Raised only by the setters of NumberOfJobsCreated, NumberOfJobsCompleted and
        /// NumberOfExceptions, each passing its own property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// All members share Order 1, so DataContractSerializer writes them alphabetically by name,
        /// from AverageCostPerProcess to StartTime. A new member lands wherever its name sorts,
        /// which changes the element sequence.
        /// </summary>
        [DataMember(Name = "CategoryName", Order = 1, IsRequired = true)]
        public string CategoryName { get; set; }

        [DataMember(Name = "SimulationName", Order = 1, IsRequired = true)]
        public string SimulationName { get; set; }

        [DataMember(Name = "StartTime", Order = 1, IsRequired = true)]
        public DateTime StartTime { get; set; }

        [DataMember(Name = "EndTime", Order = 1, IsRequired = true)]
        public DateTime EndTime { get; set; }

        [DataMember(Name = "NumberOfJobsCreated", Order = 1, IsRequired = true)]
        public int NumberOfJobsCreated
        {
            get { return numberOfJobsCreated; }
            // The setter stores and notifies even when the value is unchanged, so assigning the
            // same count again still raises PropertyChanged.
            set
            {
                numberOfJobsCreated = value;
                OnPropertyChanged("NumberOfJobsCreated");
            }
        }

        [DataMember(Name = "NumberOfJobsCompleted", Order = 1, IsRequired = true)]
        public int NumberOfJobsCompleted
        {
            get { return numberOfJobsCompleted; }
            set
            {
                numberOfJobsCompleted = value;
                OnPropertyChanged("NumberOfJobsCompleted");
            }
        }

        [DataMember(Name = "NumberOfExceptions", Order = 1, IsRequired = true)]
        public int NumberOfExceptions
        {
            get { return numberOfExceptions; }
            set
            {
                numberOfExceptions = value;
                OnPropertyChanged("NumberOfExceptions");
            }
        }        

        /// <summary>
        /// Costs are doubles copied as is from the core model; nothing here derives or rounds them.
        /// </summary>
        [DataMember(Name = "OverallExpectedCost", Order = 1, IsRequired = true)]
        public double OverallExpectedCost { get; set; }

        [DataMember(Name = "OverallCost", Order = 1, IsRequired = true)]
        public double OverallCost { get; set; }

        [DataMember(Name = "AverageExpectedCostPerProcess", Order = 1, IsRequired = true)]
        public double AverageExpectedCostPerProcess { get; set; }        

        [DataMember(Name = "AverageCostPerProcess", Order = 1, IsRequired = true)]
        public double AverageCostPerProcess { get; set; }        

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "AverageExpProcessDurationMinutes", Order = 1, IsRequired = true)]
        public int AverageExpProcessDurationMinutes { get; set; }       

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "It is required")]
        [DataMember(Name = "AverageProcessDurationMinutes", Order = 1, IsRequired = true)]
        public int AverageProcessDurationMinutes { get; set; }        

        /// <summary>
        /// The utilization averages are shorts taken unchanged from the core model, with no range
        /// applied in this type.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "TO DO")]
        [DataMember(Name = "AveragePercentageResourceUtilizationVSAvail", Order = 1, IsRequired = true)]
        public short AveragePercentageResourceUtilizationVSAvail { get; set; }


        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Definitiontag", Justification = "TO DO")]
        [DataMember(Name = "AveragePercentageResourceUtilizationVSTime", Order = 1, IsRequired = true)]
        public short AveragePercentageResourceUtilizationVSTime { get; set; }

        /// <summary>
        /// Keeps elements unknown to this contract, so they survive a deserialize and serialize
        /// round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible Members

        public DalsaTix.Core.Model.Simulation.Results.SimulationResultSummary ConvertToCoreModel()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Core members ending in Mins map to properties ending in Minutes, e.g.
        /// AverageProcessDurationMins feeds AverageProcessDurationMinutes.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Simulation.Results.SimulationResultSummary coreModelObject)
        {
            // The argument is checked before any member is read. Every member is then overwritten,
            // including zero counts and default dates, so nothing from an earlier conversion
            // remains.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            #region Convert Properties

            //CategoryName
            this.CategoryName = coreModelObject.CategoryName;

            //SimulationName
            this.SimulationName = coreModelObject.SimulationName;

            //StartTime
            this.StartTime = coreModelObject.StartTime;

            //EndTime
            this.EndTime = coreModelObject.EndTime;

            // NumberOfJobsCreated
            this.NumberOfJobsCreated = coreModelObject.NumberOfJobsCreated;

            // NumberOfJobsCompleted
            this.NumberOfJobsCompleted = coreModelObject.NumberOfJobsCompleted;

            // NumberOfExceptions
            this.NumberOfExceptions = coreModelObject.NumberOfExceptions;

            // OverallExpectedCost
            this.OverallExpectedCost = coreModelObject.OverallExpectedCost;

            // OverallCost
            this.OverallCost = coreModelObject.OverallCost;

            // AverageExpectedCostPerProcess
            this.AverageExpectedCostPerProcess = coreModelObject.AverageExpectedCostPerProcess;

            // AverageCostPerProcess
            this.AverageCostPerProcess = coreModelObject.AverageCostPerProcess;

            // AverageExpProcessDurationMinutes
            this.AverageExpProcessDurationMinutes = coreModelObject.AverageExpProcessDurationMins;

            // AverageProcessDurationMinutes
            this.AverageProcessDurationMinutes = coreModelObject.AverageProcessDurationMins;

            // AveragePercentageResourceUtilizationVSAvail
            this.AveragePercentageResourceUtilizationVSAvail = coreModelObject.AveragePercentageResourceUtilizationVSAvail;

            // AveragePercentageResourceUtilizationVSTime
            this.AveragePercentageResourceUtilizationVSTime = coreModelObject.AveragePercentageResourceUtilizationVSTime;

            #endregion
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Backing fields exist only for the notifying properties; the remaining members are
        /// auto-properties without notification.
        /// </summary>
        private int numberOfJobsCreated;
        private int numberOfJobsCompleted;
        private int numberOfExceptions;


        #endregion

        #region Private Methods

        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed on another thread
            // between the null check and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (null != handler)
            {
                // Handlers run synchronously on the setter's thread, so an exception thrown by one
                // surfaces from the property assignment and from ConvertFromCoreModel.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
