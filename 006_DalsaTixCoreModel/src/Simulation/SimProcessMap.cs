using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Simulation
{
    /// <summary>
    /// This class is used to group process map simulation info.
    /// </summary>
    [DataContract]       
    public class SimProcessMap
    {
        #region Private Memebers

        private ProcessIdentity identity;
        private bool useHistoricalWorkloads;
        private DateTime historicalWorkloadsStartTime;                 
        private short historicalWorkloadsPercent;

        private int jobCreationTimeInMins;
        private int expectedNoOfJobsToComplete;
        private double expectedCost;
        private long expectedDuration;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SimProcessMap"/> class.
        /// </summary>
        public SimProcessMap()
        {
            // Initialize gives Identity, SimulationNodes, the work profile and its workload
            // collection non-null values. AssocMaps and CreationACLResources are left null.
            Initialize();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SimProcessMap"/> class
        /// sets the specified properties.
        /// </summary>
        /// <param name="processId">The process identifier.</param>
        /// <param name="version">The version.</param>
        /// <param name="useHistoricalWorkloads">if set to <c>true</c> [use historical workloads].</param>
        /// <param name="historicalWorkloadsStartTime">The historical workloads start time.</param>
        /// <param name="historicalWorkloadsPercent">The historical workloads percent.</param>
        /// <param name="jobCreationTimeInMins">The job creation time in mins.</param>
        /// <param name="expectedNoOfJobsToComplete">The expected no of jobs to complete.</param>
        public SimProcessMap(
            string processId, double version, bool useHistoricalWorkloads, 
            DateTime historicalWorkloadsStartTime, short historicalWorkloadsPercent, 
            int jobCreationTimeInMins, int expectedNoOfJobsToComplete)
            : this()
        {
            // Id and Version go into the Identity made by Initialize, and Name stays unset.
            Identity.Id = processId;
            Identity.Version = version;
            UseHistoricalWorkloads = useHistoricalWorkloads;
            HistoricalWorkloadsStartTime = historicalWorkloadsStartTime;
            HistoricalWorkloadsPercent = historicalWorkloadsPercent;
            JobCreationTimeInMins = jobCreationTimeInMins;
            ExpectedNoOfJobsToComplete = expectedNoOfJobsToComplete;
            // Expected results start at zero. They are outputs of the simulation, not inputs to
            // this constructor.
            ExpectedCost = 0;
            ExpectedDuration = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimProcessMap" /> class.
        /// </summary>
        /// <param name="simProcessMap">The sim process map.</param>
        public SimProcessMap(SimProcessMap simProcessMap)
            : this()
        {
            ArgumentValidator.ValidateForNotNull(@"simProcessMap", simProcessMap);
            
            // Id, Name and Version are copied into this instance's own Identity. AssocMaps and
            // SimProcessMapWorkProfile are shared with the source, so changing workloads on one
            // map changes them on the other. CreationACLResources, NumberOfJobsToCreate and
            // SimulationNodes are not copied and keep the values from Initialize.
            ActualVersion = simProcessMap.ActualVersion;
            AssocMaps = simProcessMap.AssocMaps;
            ExpectedCost = simProcessMap.ExpectedCost;
            ExpectedDuration = simProcessMap.ExpectedDuration;
            ExpectedNoOfJobsToComplete = simProcessMap.ExpectedNoOfJobsToComplete;
            HistoricalWorkloadsPercent = simProcessMap.HistoricalWorkloadsPercent;
            HistoricalWorkloadsStartTime = simProcessMap.HistoricalWorkloadsStartTime;
            JobCreationTimeInMins = simProcessMap.JobCreationTimeInMins;
            Identity.Id = simProcessMap.Identity.Id;
            Identity.Name = simProcessMap.Identity.Name;
            SimProcessMapWorkProfile = simProcessMap.SimProcessMapWorkProfile;
            Status = simProcessMap.Status;
            UseHistoricalWorkloads = simProcessMap.UseHistoricalWorkloads;
            Identity.Version = simProcessMap.Identity.Version;
        }
                
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the <see cref="ProcessIdentity"/> of this instance.
        /// </summary>
        /// <value>The process <see cref="ProcessIdentity"/>.</value>
        [DataMember]
        public ProcessIdentity Identity
        {
            get
            { return identity; }

            set
            { identity = value; }
        }  

        /// <summary>
        /// Gets or sets the use historical flag of this instance.
        /// </summary>
        /// <value>The use historical flag.</value>
        [DataMember]
        public bool UseHistoricalWorkloads
        {
            get
            { return useHistoricalWorkloads; }

            set
            { useHistoricalWorkloads = value; }
        }

        /// <summary>
        /// Gets or sets the historical workloads start time of this instance.
        /// </summary>
        /// <value>The historical workloads start time.</value>
        [DataMember]
        public DateTime HistoricalWorkloadsStartTime
        {
            get
            { return historicalWorkloadsStartTime; }

            set
            { historicalWorkloadsStartTime = value; }
        }

        /// <summary>
        /// Gets or sets the historical workloads percentage of this instance.
        /// </summary>
        /// <value>The historical workloads percentage.</value>
        [DataMember]
        public short HistoricalWorkloadsPercent
        {
            get
            { return historicalWorkloadsPercent; }

            set
            { historicalWorkloadsPercent = value; }
        }

        /// <summary>
        /// Gets or sets the job creation time in mins of this instance.
        /// </summary>
        /// <value>The job creation time in mins.</value>
        [DataMember]
        public int JobCreationTimeInMins
        {
            get
            { return jobCreationTimeInMins; }

            set
            { jobCreationTimeInMins = value; }
        }

        /// <summary>
        /// Gets or sets the expected no of jobs to complete of this instance.
        /// </summary>
        /// <value>The expected no of jobs to complete.</value>
        [DataMember]
        public int ExpectedNoOfJobsToComplete
        {
            get
            { return expectedNoOfJobsToComplete; }

            set
            { expectedNoOfJobsToComplete = value; }
        }

        /// <summary>
        /// Gets or sets the expected cost of this instance.
        /// </summary>
        /// <value>The expected cost.</value>
        [DataMember]
        public double ExpectedCost
        {
            get
            { return expectedCost; }

            set
            { expectedCost = value; }
        }

        /// <summary>
        /// Gets or sets the expected duration of this instance.
        /// </summary>
        /// <value>The expected duration.</value>
        [DataMember]
        public long ExpectedDuration
        {
            get
            { return expectedDuration; }

            set
            { expectedDuration = value; }
        }

        private ResourceIdentityCollection creationACLResources;
        /// <summary>
        /// Gets or sets the creation ACL resources of this instance.
        /// </summary>
        /// <value>The creation ACL resources.</value>
        [DataMember]
        public ResourceIdentityCollection CreationACLResources
        {
            get
            { return creationACLResources; }

            set
            { creationACLResources = value; }
        }

        private double actualVersion;
        /// <summary>
        /// Gets or sets the actual version of this instance.
        /// </summary>
        /// <value>The actual version.</value>
        [DataMember]
        public double ActualVersion
        {
            get
            { return actualVersion; }

            set
            { actualVersion = value; }
        }

        private short status;
        /// <summary>
        /// Gets or sets the status of this instance.
        /// </summary>
        /// <value>The status.</value>
        [DataMember]
        public short Status
        {
            get
            { return status; }

            set
            { status = value; }
        } 

        private SimProcessMapWorkProfile simProcessMapWorkProfile;
        /// <summary>
        /// Gets or sets the <see cref="SimProcessMapWorkProfile"/> of this instance.
        /// </summary>
        /// <value>The Sim Process Map Work Profile.</value>
        [DataMember]
        public SimProcessMapWorkProfile SimProcessMapWorkProfile
        {
            get
            { return simProcessMapWorkProfile; }

            set
            { simProcessMapWorkProfile = value; }
        }

        private SimStringCollection assocMaps;
        /// <summary>
        /// Gets or sets the assoc maps.
        /// </summary>
        /// <value>The assoc maps.</value>
        [DataMember]
        public SimStringCollection AssocMaps
        {
            get
            { return assocMaps; }

            set
            { assocMaps = value; }
        }     
               
        private int numberOfJobsToCreate;
        /// <summary>
        /// Gets or sets the number of jobs to create of this instance.
        /// </summary>
        /// <value>The number of jobs to create.</value>
        [DataMember]
        public int NumberOfJobsToCreate
        {
            get
            { return numberOfJobsToCreate; }

            set
            { numberOfJobsToCreate = value; }
        }

        /// <summary>
        /// Gets or sets the sim process map workloads of this instance.
        /// </summary>
        /// <value>The process workloads.</value>
        [DataMember]
        public SimProcessMapWorkloadCollection ProcessWorkloads
        {
            get
            {
                // This property has no field of its own; it reads the collection inside
                // SimProcessMapWorkProfile. The profile must not be null, and replacing the
                // profile changes what this returns.
                return this.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection;
            }
            set
            {
                // Both this property and SimProcessMapWorkProfile are data members, so the
                // workloads are serialized twice. Members without an Order are read
                // alphabetically. On deserialization this setter therefore writes into the profile
                // made by Initialize before SimProcessMapWorkProfile itself is replaced.
                this.SimProcessMapWorkProfile.SimProcessMapWorkloadCollection = value;
            }
        }

        private SimulationNodeCollection simulationNodes;
        /// <summary>
        /// Gets or sets the <see cref="SimulationNodeCollection"/> of this instance.
        /// </summary>
        /// <value>The <see cref="SimulationNodeCollection"/>.</value>
        [DataMember]
        public SimulationNodeCollection SimulationNodes
        {
            get
            { return simulationNodes; }

            set
            { simulationNodes = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns the specified <see cref="SimProcessMap"/> to this instance.
        /// </summary>
        /// <param name="simProcessMap">The <see cref="SimProcessMap"/> to assign.</param>
        /// <returns>This instance after assigning the specified <see cref="SimProcessMap"/>.</returns>
        public SimProcessMap Assign(SimProcessMap simProcessMap)
        {
            ArgumentValidator.ValidateForNotNull(@"simProcessMap", simProcessMap);

            // Unlike the copy constructor, this leaves ExpectedCost and ExpectedDuration as they
            // are, along with CreationACLResources, NumberOfJobsToCreate and SimulationNodes.
            // AssocMaps and the work profile are shared with the source, not copied.
            ActualVersion = simProcessMap.ActualVersion; 
            AssocMaps = simProcessMap.AssocMaps; 
            ExpectedNoOfJobsToComplete = simProcessMap.ExpectedNoOfJobsToComplete; 
            HistoricalWorkloadsPercent = simProcessMap.HistoricalWorkloadsPercent; 
            HistoricalWorkloadsStartTime = simProcessMap.HistoricalWorkloadsStartTime;
            JobCreationTimeInMins = simProcessMap.JobCreationTimeInMins;
            Identity.Id = simProcessMap.Identity.Id;
            Identity.Name = simProcessMap.Identity.Name;
            SimProcessMapWorkProfile = simProcessMap.SimProcessMapWorkProfile;
            Status = simProcessMap.Status;
            UseHistoricalWorkloads = simProcessMap.UseHistoricalWorkloads;
            Identity.Version = simProcessMap.Identity.Version;

            return this;
        }

        /// <summary>
        /// Determines whether the specified <see cref="SimProcessMap"/> is equal
        /// to this instance based on all properties.
        /// </summary>
        /// <param name="simProcessMap">The <see cref="SimProcessMap"/> to compare.</param>
        /// <returns>True if equal, otherwise false.</returns>
        public bool Equal(SimProcessMap simProcessMap)
        {
            ArgumentValidator.ValidateForNotNull(@"simProcessMap", simProcessMap);
            
            var retval = false;
            // Compares identity and workload settings only; Name, Status, the expected results and
            // the work profile are ignored. Version uses exact double equality.
            if (Identity.Id == simProcessMap.Identity.Id &&
                Identity.Version == simProcessMap.Identity.Version &&
                UseHistoricalWorkloads == simProcessMap.UseHistoricalWorkloads &&
                HistoricalWorkloadsStartTime == simProcessMap.HistoricalWorkloadsStartTime &&
                HistoricalWorkloadsPercent == simProcessMap.HistoricalWorkloadsPercent &&
                JobCreationTimeInMins == simProcessMap.JobCreationTimeInMins &&                
                ExpectedNoOfJobsToComplete == simProcessMap.ExpectedNoOfJobsToComplete)
            {
                retval = true;
            }

            return retval;
        }
        
        /// <summary>
        /// Gets the creation ACL for process map.
        /// </summary>
        /// <returns>Resource Identity collection with /// creation specification.If not found Resource Identity collection will be null.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public ResourceIdentityCollection GetCreationACLForProcessMap()
        {
            // A new repository is created on each call. The result is returned without being
            // stored in CreationACLResources.
            IProcessRepository repository = RepositoryFactory.CreateProcessRepository();

            var accessType = AccessType.CreationAccess;

            ResourceIdentityCollection resourceIdentityCollection = repository.GetAclForProcessMapUsingAccessType(
                Identity, accessType);      

            return resourceIdentityCollection;        
        }               

        #endregion

        #region Private Methods

        private void Initialize()
        {
            Identity = new ProcessIdentity();
            SimulationNodes = new SimulationNodeCollection();
            // The profile must exist before the next line, because the ProcessWorkloads setter
            // writes into it.
            SimProcessMapWorkProfile = new SimProcessMapWorkProfile();
            // Replaces the workload collection of the profile just created.
            ProcessWorkloads = new SimProcessMapWorkloadCollection();            

            Identity.Version = 0;
            // HistoricalWorkloadsStartTime is not set here and keeps the default DateTime value.
            UseHistoricalWorkloads = false;
            HistoricalWorkloadsPercent = 0;
            JobCreationTimeInMins = 0;
            ExpectedNoOfJobsToComplete = 0;
            ExpectedCost = 0;
            ExpectedDuration = 0;
        }

        /// <summary>
        /// The data contract serializer skips constructors, so Initialize runs before members are
        /// read. Any member absent from the data keeps these defaults.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

       
        #endregion
    }
}
