/*
 * Describes one workload entry for a simulated process, made of an identity plus timing, job-count
 * and occurrence settings, and converts it to and from the core model's workload record. Most
 * setters store into a backing field and raise PropertyChanged. Converting out builds a new core
 * object, while converting in overwrites this instance and reuses its existing ProcessIdentity.
 * GetCopy produces a duplicate with its own identity and no listeners.
 * SimulationProcessWorkloadCollection groups entries for serialization and bulk conversion through
 * BaseCollection, and SimulationProcess holds one as its ProcessWorkloads.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ModelProcessMapWorkload = DalsaTix.Core.Model.Simulation.SimProcessMapWorkload;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// This class holds the simulation Process Workload properties
    /// </summary>
    [DataContract(Name = "SimulationProcessWorkload", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcessWorkload : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ModelProcessMapWorkload>
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SimulationProcessWorkload()
        {
            // ConvertFromCoreModel and GetCopy both work on an existing ProcessIdentity, so one is
            // created here. DataContractSerializer skips this constructor, so a deserialized
            // instance gets its identity from the serialized data instead.
            ProcessIdentity = new ProcessIdentity();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Property to internally hold Process ID
        /// </summary>
        [DataMember(Name = "ProcessIdentity", Order = 1, IsRequired = true)]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the UseHistoricalData.
        /// </summary>
        [DataMember(Name = "UseHistoricalData", Order = 2, IsRequired = true)]
        public bool UseHistoricalData
        {
            get { return useHistoricalData; }
            set
            {
                useHistoricalData = value;
                // Notifies on every set, including when the value does not change.
                OnPropertyChanged("UseHistoricalData");
            }
        }

        /// <summary>
        /// This is an auto-property, so unlike most properties here, setting it raises no
        /// PropertyChanged. Listeners are not told of changes made here or by ConvertFromCoreModel.
        /// </summary>
        [DataMember(Name = "UseAbsoluteTime", Order = 3, IsRequired = true)]
        public bool UseAbsoluteTime { get; set; }

        /// <summary>
        /// Gets or sets the StartTime.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 4, IsRequired = true)]
        public DateTime StartTime
        {
            get { return startTime; }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        /// <summary>
        /// Gets or sets the TimeToStartInMins.
        /// </summary>
        [DataMember(Name = "TimeToStartInMins", Order = 5, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int TimeToStartInMins
        {
            get { return timeToStartInMins; }
            set
            {
                timeToStartInMins = value;
                OnPropertyChanged("TimeToStartInMins");
            }
        }

        /// <summary>
        /// Gets or sets the NumberOfJobsToCreate.
        /// </summary>
        [DataMember(Name = "NumberOfJobsToCreate", Order = 6, IsRequired = true)]
        public int NumberOfJobsToCreate
        {
            get { return numberOfJobsToCreate; }
            set
            {
                numberOfJobsToCreate = value;
                OnPropertyChanged("NumberOfJobsToCreate");
            }
        }

        /// <summary>
        /// Gets or sets the TimeToEndInMins.
        /// </summary>
        [DataMember(Name = "TimeToEndInMins", Order = 1, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int TimeToEndInMins
        {
            get { return timeToEndInMins; }
            set
            {
                timeToEndInMins = value;
                OnPropertyChanged("TimeToEndInMins");
            }
        }        
       
        /// <summary>
        /// Gets or sets the TimeSpanInMins.
        /// </summary>
        [DataMember(Name = "TimeSpanInMins", Order = 7, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int TimeSpanInMins
        {
            get { return timeSpanInMins; }
            set
            {
                timeSpanInMins = value;
                OnPropertyChanged("TimeSpanInMins");
            }
        }

        /// <summary>
        /// Gets or sets the NumberOfOccurrences.
        /// </summary>
        [DataMember(Name = "NumberOfOccurrences", Order = 8, IsRequired = true)]
        public int NumberOfOccurrences
        {
            get { return numberOfOccurrences; }
            set
            {
                numberOfOccurrences = value;
                OnPropertyChanged("NumberOfOccurrences");
            }
        }

        #endregion
        #region IExtensibleDataObject Members
        /// <summary>
        /// Gets or sets Extension Data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Property change event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Converts the Model SimProcessMapWorkload to core model SimProcessMapWorkload.
        /// </summary>
        /// <returns>Core Model Object.</returns>
        public ModelProcessMapWorkload ConvertToCoreModel()
        {
            // The core record uses different names for four of these fields: UseHistoricalData
            // maps to Historical, NumberOfJobsToCreate to NoOfJobsToCreate, TimeSpanInMins to
            // SpanInMins, and NumberOfOccurrences to NoOfOccurrences. ProcessIdentity is
            // dereferenced without a null check, so it must be set.
            return new ModelProcessMapWorkload()
            {
                ProcessIdentity = this.ProcessIdentity.ConvertToCoreModel(),
                    Historical = this.UseHistoricalData,
                    UseAbsoluteTime = this.UseAbsoluteTime,
                    StartTime = this.StartTime,
                    TimeToStartInMins = this.TimeToStartInMins,
                    NoOfJobsToCreate = this.NumberOfJobsToCreate,
                    TimeToEndInMins = this.TimeToEndInMins,
                    SpanInMins = this.TimeSpanInMins,
                    NoOfOccurrences = this.NumberOfOccurrences                 
            };
        }

        /// <summary>
        /// Converts the Core Model SimProcessMapWorkload to Model SimProcessMapWorkload
        /// </summary>
        /// <param name="coreModelObject"> core model object</param>
        public void ConvertFromCoreModel(ModelProcessMapWorkload coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // ProcessIdentity is updated in place, and the core record's identity is handed over
            // without a null check.
            this.ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            // Each of these assignments raises its own PropertyChanged in this order, except
            // UseAbsoluteTime, which has no notification.
            this.UseHistoricalData = coreModelObject.Historical;
            this.UseAbsoluteTime = coreModelObject.UseAbsoluteTime;
            this.StartTime = coreModelObject.StartTime;
            this.TimeToStartInMins = coreModelObject.TimeToStartInMins;
            this.NumberOfJobsToCreate = coreModelObject.NoOfJobsToCreate;
            this.TimeToEndInMins = coreModelObject.TimeToEndInMins;
            this.TimeSpanInMins = coreModelObject.SpanInMins;
            this.NumberOfOccurrences = coreModelObject.NoOfOccurrences;
        }

        /// <summary>
        /// Clones the Simulation processmap workloads.
        /// </summary>
        /// <returns>Cloned object of SimulationProcessWorkload</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        public SimulationProcessWorkload GetCopy()
        {
            // MemberwiseClone makes a shallow copy. The clone shares ExtensionData with the
            // source, gets its own ProcessIdentity and starts with no PropertyChanged subscribers.
            SimulationProcessWorkload copy = this.MemberwiseClone() as SimulationProcessWorkload;
            copy.PropertyChanged = null;
            copy.ProcessIdentity = new ProcessIdentity();
            // Round-tripping through the core model gives the clone an identity with the same
            // converted values but as a separate instance. Editing either identity afterwards
            // leaves the other unchanged, and the clone carries only the identity values that this
            // round trip preserves.
            copy.ProcessIdentity.ConvertFromCoreModel(this.ProcessIdentity.ConvertToCoreModel());
            return copy;
        }
        #endregion ICoreModelConvertible Members

        #region Private Methods
        /// <summary>
        /// Skips raising the event when there are no subscribers, which is always the case for a
        /// fresh GetCopy result.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Private Methods

        #region Private Objects
        /// <summary>
        /// Backing fields for the notifying properties. UseAbsoluteTime and ProcessIdentity are
        /// auto-properties, so they have no field here.
        /// </summary>
        private bool useHistoricalData; 
        private DateTime startTime; 
        private int timeToStartInMins; 
        private int timeToEndInMins; 
        private int numberOfJobsToCreate; 
        private int timeSpanInMins; 
        private int numberOfOccurrences;
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationProcessWorkload
    /// </summary>
    [CollectionDataContract(Name = "SimulationProcessWorkloadCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcessWorkloadCollection : BaseCollection<SimulationProcessWorkload, ModelProcessMapWorkload>
    {
    }
}
