/*
 * Carries one process's simulation settings as a data contract and converts them both ways to and
 * from the core model's process map. SimulationProcess keeps its scalar settings in backing fields
 * whose setters raise PropertyChanged, and it also holds a process identity and two child
 * collections, workloads and simulation nodes, which are converted item by item through their
 * collection types. ConvertToCoreModel builds a fresh core map, while ConvertFromCoreModel updates
 * this object in place, so Identity and the collections must already exist before it runs.
 * SimulationProcessCollection lets a set of processes be serialized and converted through the
 * shared BaseCollection base.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ModelProcessMapWorkload = DalsaTix.Core.Model.Simulation.SimProcessMapWorkload;
using ModelProcessMap = DalsaTix.Core.Model.Simulation.SimProcessMap;
using ModelSimulationNode = DalsaTix.Core.Model.Nodes.SimulationNode;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// This class holds the simulation ProcessID and NodeID in where simuliation is supposed to be done.
    /// </summary>
    [DataContract(Name = "SimulationProcess", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcess : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ModelProcessMap>
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SimulationProcess()
        {
            // Creating the identity and both collections here lets ConvertFromCoreModel fill them
            // in place. DataContractSerializer does not run this constructor when it deserializes,
            // so these defaults apply only to instances built in code.
            Identity = new ProcessIdentity();
            SimulationNodes = new SimulationNodeCollection();
            ProcessWorkloads = new SimulationProcessWorkloadCollection();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Access to Process identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public ProcessIdentity Identity { get; set; }

        /// <summary>
        /// Will the simulation use historical workolads.
        /// </summary>
        [DataMember(Name = "UseHistoricalWorkloads", Order = 2, IsRequired = true)]
        public bool UseHistoricalWorkloads
        {
            get { return useHistoricalWorkloads; }
            set
            {
                useHistoricalWorkloads = value;
                // Raised on every assignment, even when the new value equals the old one.
                OnPropertyChanged("UseHistoricalWorkloads");
            }
        }

        /// <summary>
        /// Gets or sets the JobCreationTime
        /// </summary>
        [DataMember(Name = "JobCreationTimeInMins", Order = 3, IsRequired = true)]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        public int JobCreationTimeInMins
        {
            get { return jobCreationTimeInMins; }
            set
            {
                jobCreationTimeInMins = value;
                OnPropertyChanged("JobCreationTimeInMins");
            }
        }

        /// <summary>
        /// Gets or sets the Number of Jobs Requried to be created per Min.
        /// </summary>
        [DataMember(Name = "NumberOfJobsToCreate", Order = 4, IsRequired = true)]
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
        /// Gets or sets the HistoricalWorkloadStartTime.
        /// </summary>
        [DataMember(Name = "HistoricalWorkloadStartTime", Order = 5, IsRequired = true)]
        public DateTime HistoricalWorkloadStartTime
        {
            get { return historicalWorkloadStartTime; }
            set
            {
                historicalWorkloadStartTime = value;
                OnPropertyChanged("HistoricalWorkloadStartTime");
            }
        }

        /// <summary>
        /// Gets or sets the HistoricalWorkloadPercent.
        /// </summary>
        [DataMember(Name = "HistoricalWorkloadPercent", Order = 6, IsRequired = true)]
        public short HistoricalWorkloadPercent
        {
            get { return historicalWorkloadPercent; }
            set
            {
                historicalWorkloadPercent = value;
                // The value is stored as given; no percent range is applied here.
                OnPropertyChanged("HistoricalWorkloadPercent");
            }
        }

        /// <summary>
        /// Gets or sets the ProcessWorkloads/ this is required iff, the UseHistoricalWorkloads is set to false.
        /// </summary>
        [DataMember(Name = "ProcessWorkloads", Order = 7, IsRequired = true)]
        public SimulationProcessWorkloadCollection ProcessWorkloads
        {
            get { return processWorkloads; }
            set
            {
                processWorkloads = value;
                // Listeners are notified only when the whole collection is replaced; adding or
                // removing items raises nothing from this class.
                OnPropertyChanged("ProcessWorkloads");
            }
        }

        /// <summary>
        /// Gets or sets the SimulationNodes. 
        /// </summary>
        [DataMember(Name = "SimulationNodes", Order = 8, IsRequired = true)]
        public SimulationNodeCollection SimulationNodes { get; set; }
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

        #region ICoreModelConvertible<SimProcessMap> Members
        /// <summary>
        /// Converts the Model SimProcessMap to core model SimProcessMap.
        /// </summary>
        /// <returns>Core Model Object.</returns>
        public ModelProcessMap ConvertToCoreModel()
        {
            // Each call builds a new core map, and this object's collections are never assigned
            // into it, so the result does not hold this object's collection instances.
            var retProcessMap = new ModelProcessMap();
            // Identity is dereferenced without a null check, so it must be set before conversion;
            // the constructor sets it for instances built in code.
            retProcessMap.Identity = Identity.ConvertToCoreModel();
            retProcessMap.UseHistoricalWorkloads = this.UseHistoricalWorkloads;
            retProcessMap.JobCreationTimeInMins = this.JobCreationTimeInMins;
            retProcessMap.NumberOfJobsToCreate = this.NumberOfJobsToCreate;
            // On the core side these two fields have plural names (HistoricalWorkloadsStartTime,
            // HistoricalWorkloadsPercent), so a rename on either side must also be matched in
            // ConvertFromCoreModel.
            retProcessMap.HistoricalWorkloadsStartTime = this.HistoricalWorkloadStartTime;
            retProcessMap.HistoricalWorkloadsPercent = this.HistoricalWorkloadPercent;            

            // Null collections are skipped, and the core map's matching collection is then left as
            // the new map created it.
            if (ProcessWorkloads != null)
            {
                // The core map's own collection is passed as the target for the converted items
                // instead of being replaced by a new one.
                ProcessWorkloads.ConvertCollectionToCoreModel(retProcessMap.ProcessWorkloads);
            }

            if (SimulationNodes != null)
            {
                SimulationNodes.ConvertCollectionToCoreModel(retProcessMap.SimulationNodes);
            }

            return retProcessMap;

        }

        /// <summary>
        /// Converts the Core Model SimProcessMap to Model SimProcessMap
        /// </summary>
        /// <param name="coreModelObject"> core model object</param>
        public void ConvertFromCoreModel(ModelProcessMap coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Identity is updated in place rather than replaced, so any code holding a reference
            // to this Identity object sees the new values.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);

            // Each assignment goes through a property setter, so subscribers get one
            // PropertyChanged per field in this order: UseHistoricalWorkloads,
            // JobCreationTimeInMins, NumberOfJobsToCreate, HistoricalWorkloadStartTime,
            // HistoricalWorkloadPercent.
            this.UseHistoricalWorkloads = coreModelObject.UseHistoricalWorkloads;
            this.JobCreationTimeInMins = coreModelObject.JobCreationTimeInMins;
            this.NumberOfJobsToCreate = coreModelObject.NumberOfJobsToCreate;
            this.HistoricalWorkloadStartTime = coreModelObject.HistoricalWorkloadsStartTime;
            this.HistoricalWorkloadPercent = coreModelObject.HistoricalWorkloadsPercent;

            // When the core map has no workload collection, the local collection keeps whatever it
            // held before.
            if (coreModelObject.ProcessWorkloads != null)
            {
                // Converts into the existing local collection, so ProcessWorkloads must not be
                // null here. The property is not reassigned, so no ProcessWorkloads notification
                // is raised.
                ProcessWorkloads.ConvertFromCoreModel(coreModelObject.ProcessWorkloads);
            }

            if (coreModelObject.SimulationNodes != null)
            {
                SimulationNodes.ConvertFromCoreModel(coreModelObject.SimulationNodes);
            }
        }
        #endregion ICoreModelConvertible<SimProcessMap> Members

        #region Private Methods
        /// <summary>
        /// Does nothing when no handler is attached, and it always passes this instance as the
        /// sender.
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
        /// Backing fields for the notifying properties. Identity and SimulationNodes are
        /// auto-properties, so they have no field here and raise no notification.
        /// </summary>
        private SimulationProcessWorkloadCollection processWorkloads; 
        private short historicalWorkloadPercent; 
        private DateTime historicalWorkloadStartTime; 
        private int numberOfJobsToCreate; 
        private int jobCreationTimeInMins; 
        private bool useHistoricalWorkloads;

        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationProcess
    /// </summary>
    [CollectionDataContract(Name = "SimulationProcessCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationProcessCollection : BaseCollection<SimulationProcess, ModelProcessMap>
    {
    }
}
