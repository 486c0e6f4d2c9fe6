namespace DalsaTix.Core.Model.Simulation
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using Agility.Common;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DataJson = System.Runtime.Serialization.Json.DataContractJsonSerializer;
    using Diagram = System.Drawing.Image;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Settings of one simulation run. Initialize fills every collection, identity and settings
    /// object. Update, Copy and UpdateSim each touch only part of the members.
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="This is class")]
    public class Simulation
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Simulation summary.
        /// </summary>
        [DataMember]
        public SimSummary SimSummary { get; set; }

        /// <summary>
        /// Gets or sets whether business calendar is used for the Simulation run.
        /// </summary>
        [DataMember]
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        /// Gets or sets Timeframe
        /// </summary>
        [DataMember]
        public SimTimeframe Timeframe { get; set; }

        /// <summary>
        /// Gets or sets whether historical workload patterns are used.
        /// </summary>
        [DataMember]
        public bool UseHistoricalWorkloads { get; set; }

        /// <summary>
        /// Gets or sets the type of algorithm to be used for activity allocation.
        /// </summary>
        [DataMember]
        public Int16 AllocateActivityAlgorithm { get; set; }

        /// <summary>
        /// Gets or sets whether proficiency value was used for the simulation run or not
        /// </summary>
        [DataMember]
        public Int16 UseProductivity { get; set; }

        /// <summary>
        /// To determine whether the simulation to be run considers actual activation probabilities. This will be especially applicable in case of already running processes.
        /// </summary>
        [DataMember]
        public bool UseActivationProbability { get; set; }

        /// <summary>
        /// Gets or sets the StartTime
        /// </summary>
        [DataMember]
        public DateTime HistoricalWorkloadsStartTime { get; set; }

        /// <summary>
        /// Gets or sets the minimum probability percent
        /// </summary>
        [DataMember]
        public Int16 HistoricalWorkloadsPercent { get; set; }

        /// <summary>
        /// Gets or sets whether productivity value was used for the simulation run or not
        /// </summary>
        [DataMember]
        public Int16 ProductivityValue { get; set; }

        /// <summary>
        /// Gets or sets ProcessNodeMaps 
        /// </summary>
        [DataMember]
        public SimProcessMapCollection Processes { get; set; }

        /// <summary>
        /// Gets or sets the ResourceDelegationMaps
        /// </summary>
        [DataMember]
        public SimDelegationCollection ResourceDelegations { get; set; }

        /// <summary>
        /// Gets or sets ResourceAllocations
        /// </summary>
        [DataMember]
        public SimResourceCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets PflActProbalilities
        /// </summary>
        [DataMember]
        public SimActProbCollection ActivationProbabilities { get; set; }

        /// <summary>
        /// Gets or sets InitNodeWorkloads
        /// </summary>
        [DataMember]
        public SimInitNodeWorkloadCollection InitWorkloads { get; set; }

        /// <summary>
        /// Gets or sets DynServiceStandards
        /// </summary>
        [DataMember]
        public SimDynServStandardCollection DynamicServiceStandards { get; set; }

        /// <summary>
        /// Gets or sets DynResources
        /// </summary>
        [DataMember]
        public SimDynResourceCollection DynamicResources { get; set; }

        /// <summary>
        /// Gets or sets to Identify who has currently locked the simulation.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets whether user wants to hide the Duplicate simulation Name Warning.
        /// </summary>
        [DataMember]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets the SimWorkAllocation
        /// </summary>
        [DataMember]
        public SimWorkAllocation SimWorkAllocation { get; set; }

        /// <summary>
        /// To determine whether the resources participating in the simulation have been removed or not
        /// </summary>
        [DataMember]
        public bool ProcessesResourcesRemoved { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// Initializes a new instance of the <see cref="Simulation"/> class.
        /// </summary>
        public Simulation()
        {
            // Initialize runs first. The three assignments after it restate the field defaults of
            // false and 0, and HistoricalWorkloadsStartTime keeps DateTime.MinValue.
            this.Initialize();
            //By Default set to false;
            UseHistoricalWorkloads = false;
            HistoricalWorkloadsPercent = 0;
            UseActivationProbability = false;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="useHistoricalWorkloads">useHistoricalWorkloads</param>
        /// <param name="historicalWorkloadsStartTime">historicalWorkloadsStartTime</param>
        /// <param name="historicalWorkloadsPercent">historicalWorkloadsPercent</param>
        /// <param name="useActualActivationProbabilities">useActualActivationProbabilities</param>
        public void Update(Boolean useHistoricalWorkloads, DateTime historicalWorkloadsStartTime, Int16 historicalWorkloadsPercent, Boolean useActualActivationProbabilities)
        {
            // Only the historical workload and activation probability settings change. The percent
            // is stored exactly as given.
            UseHistoricalWorkloads = useHistoricalWorkloads;
            HistoricalWorkloadsStartTime = historicalWorkloadsStartTime;
            HistoricalWorkloadsPercent = historicalWorkloadsPercent;
            UseActivationProbability = useActualActivationProbabilities;
        }

        /// <summary>
        /// Copy Simulation
        /// </summary>
        /// <param name="simulation">simulation</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void Copy(ref Simulation simulation)
        {
            // The argument is validated before any member of the target is written. The ref
            // modifier only requires an assignable variable at the call site, because the method
            // writes into the referenced object and never replaces it.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            // Collections, Timeframe, SimSummary and SimWorkAllocation are assigned, not cloned.
            // Where these are reference types, both simulations then share the same instances, and
            // a change through one shows in the other. LockedBy, InitWorkloads,
            // UseBusinessCalendar, AllocateActivityAlgorithm, UseProductivity, ProductivityValue,
            // IgnoreDuplicateNameCheck and ProcessesResourcesRemoved keep the target's values.
            simulation.UseActivationProbability = this.UseActivationProbability;
            simulation.UseHistoricalWorkloads = this.UseHistoricalWorkloads;
            simulation.HistoricalWorkloadsStartTime = this.HistoricalWorkloadsStartTime;
            simulation.HistoricalWorkloadsPercent = this.HistoricalWorkloadsPercent;
            simulation.ActivationProbabilities = this.ActivationProbabilities;
            simulation.ResourceDelegations = this.ResourceDelegations;
            simulation.DynamicResources = this.DynamicResources;
            simulation.DynamicServiceStandards = this.DynamicServiceStandards;
            simulation.Processes = this.Processes;
            simulation.Resources = this.Resources;
            simulation.Timeframe = this.Timeframe;
            simulation.SimSummary = this.SimSummary;
            simulation.SimWorkAllocation = this.SimWorkAllocation;
        }

        /// <summary>
        /// Update Simulation
        /// </summary>
        /// <param name="simulation">simulation</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        public void UpdateSim(ref Simulation simulation)
        {
            // The argument is validated before this simulation is modified, and ref works as in
            // Copy.
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            // Pulls the same thirteen members as Copy in the opposite direction. The same sharing
            // applies, and the same members are left untouched.
            this.UseActivationProbability = simulation.UseActivationProbability;
            this.UseHistoricalWorkloads = simulation.UseHistoricalWorkloads;
            this.HistoricalWorkloadsStartTime = simulation.HistoricalWorkloadsStartTime;
            this.HistoricalWorkloadsPercent = simulation.HistoricalWorkloadsPercent;
            this.ActivationProbabilities = simulation.ActivationProbabilities;
            this.ResourceDelegations = simulation.ResourceDelegations;
            this.DynamicResources = simulation.DynamicResources;
            this.DynamicServiceStandards = simulation.DynamicServiceStandards;
            this.Processes = simulation.Processes;
            this.Resources = simulation.Resources;
            this.Timeframe = simulation.Timeframe;
            this.SimSummary = simulation.SimSummary;
            this.SimWorkAllocation = simulation.SimWorkAllocation;
        }

        /// <summary>
        /// Checks if two Simulations have the same process maps.
        /// Suitable for running comparing simulations.
        /// </summary>
        /// <param name="simulation">simulation</param>
        /// <returns>Boolean: True- If the same estimation process "Set" is used in both the simulations.
        ///                            False- If they are not the same.
        /// </returns>
        public bool HasSameBaseProcessMaps(Simulation simulation)
        {
            ArgumentValidator.ValidateForNotNull("simulation", simulation);

            // Differing counts end the check before any search.
            if (this.Processes.Count != simulation.Processes.Count)
                return false;

            // Order does not matter, because each map here only needs a matching Id somewhere in
            // the other collection. With duplicate Ids the result can be true when the sets
            // differ. For example, {A, A, B} against {A, B, C} has equal counts of 3 and every Id
            // here is found, so the method returns true.
            foreach (SimProcessMap simProcessMap in this.Processes)
            {
                // Only Identity.Id is compared, and a null result from Find counts as absent.
                if (simulation.Processes.Find(item => item.Identity.Id == simProcessMap.Identity.Id) == null)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Initialize Simulation
        /// </summary>
        private void Initialize()
        {
            // Fills every member that Copy and UpdateSim read, so a newly created or deserialized
            // simulation starts with no null collections.
            this.SimSummary = new SimSummary();            
            this.Timeframe = new SimTimeframe();
            this.Processes = new SimProcessMapCollection();
            this.ResourceDelegations = new SimDelegationCollection();
            this.Resources = new SimResourceCollection();
            this.ActivationProbabilities = new SimActProbCollection();
            // LockedBy keeps the AutomaticallyPopulate value a new ResourceIdentity has, unlike
            // the result classes, which turn it off.
            this.LockedBy = new ResourceIdentity();
            this.DynamicResources = new SimDynResourceCollection();
            this.DynamicServiceStandards = new SimDynServStandardCollection();
            this.InitWorkloads = new SimInitNodeWorkloadCollection();
            this.SimWorkAllocation = new SimWorkAllocation();
        }

        /// <summary>
        /// The serializer skips the constructor, so only Initialize runs here. The constructor's
        /// explicit false and 0 assignments are not repeated, but the uninitialized object's fields
        /// already hold those values, so both paths agree.
        /// </summary>
        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
