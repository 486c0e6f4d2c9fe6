/*
 * Holds a simulation's settings and child collections as a serializable data contract, and copies
 * them to and from the core simulation object. The constructor creates every child object so that
 * ConvertFromCoreModel can fill them in place. ConvertToCoreModel instead builds a fresh core
 * object and has each child convert itself into it. Six properties backed by private fields raise
 * PropertyChanged when set; the auto-properties and the in-place child updates raise no event on
 * this object. Both conversions copy the scalars first, then the collections, then LockedBy and
 * the two trailing flags.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using CoreSimulation = DalsaTix.Core.Model.Simulation.Simulation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// Simulation server side object.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "This is class")]
    [DataContract(Name = "Simulation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Simulation : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreSimulation>
    {
        #region INotifyPropertyChanged

        /// <summary>
        /// Raised when a notifying property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for Simulation, initialize the properties.
        /// </summary>
        public Simulation()
        {
            // Every child is created here because ConvertFromCoreModel calls into
            // SimulationSummary, Timeframe and each collection without creating them.
            // DataContractSerializer does not run this constructor when deserializing, so a
            // deserialized object gets these values only from the payload, where IsRequired makes
            // each member mandatory.
            this.SimulationSummary = new SimulationSummary();
            this.Timeframe = new SimulationTimeframe();
            this.Processes = new SimulationProcessCollection();
            this.ResourceDelegations = new SimulationResourceDelegationCollection();
            this.Resources = new SimulationResourceCollection();
            this.ActivationProbabilities = new SimulationActivationProbabilityCollection();
            this.LockedBy = new ResourceIdentity();
            this.DynamicResources = new SimulationDynamicResourceCollection();
            this.DynamicServiceStandards = new SimulationDynamicServiceStandardCollection();
            this.InitWorkloads = new SimulationInitWorkloadCollection();
        }
        #endregion

        /// <summary>
        /// Gets or sets the SimulationSummary
        /// </summary>
        [DataMember(Name = "SimulationSummary", Order = 1, IsRequired = true)]
        public SimulationSummary SimulationSummary { get; set; }

        /// <summary>
        /// Gets or sets the UseBusinessCalendar
        /// </summary>
        [DataMember(Name = "UseBusinessCalendar", Order = 2, IsRequired = true)]
        public bool UseBusinessCalendar
        {
            get
            {
                return useBusinessCalendar;
            }

            set
            {
                useBusinessCalendar = value;
                // The setter does not compare against the old value, so assigning the same value
                // again still raises PropertyChanged. The other notifying setters behave the same
                // way.
                OnPropertyChanged("UseBusinessCalendar");
            }
        }

        /// <summary>
        /// Gets or sets the Timeframe
        /// </summary>
        [DataMember(Name = "Timeframe", Order = 3, IsRequired = true)]
        public SimulationTimeframe Timeframe
        {
            get
            {
                return timeframe;
            }

            set
            {
                timeframe = value;
                // PropertyChanged fires only when the whole Timeframe instance is replaced.
                // ConvertFromCoreModel updates the existing instance through its own conversion,
                // so that path raises no Timeframe notification here.
                OnPropertyChanged("Timeframe");
            }
        }

        /// <summary>
        /// Gets or sets the UseHistoricalWorkloads
        /// </summary>
        [DataMember(Name = "UseHistoricalWorkloads", Order = 4, IsRequired = true)]
        public bool UseHistoricalWorkloads { get; set; }

        /// <summary>
        /// Gets or sets the AllocateActivityAlgorithm
        /// </summary>
        [DataMember(Name = "AllocateActivityAlgorithm", Order = 5, IsRequired = true)]
        public Int16 AllocateActivityAlgorithm
        {
            get
            {
                return allocateActivityAlgorithm;
            }

            set
            {
                allocateActivityAlgorithm = value;
                OnPropertyChanged("AllocateActivityAlgorithm");
            }
        }

        /// <summary>
        /// Gets or sets the UseProductivity
        /// </summary>
        [DataMember(Name = "UseProductivity", Order = 6, IsRequired = true)]
        public Int16 UseProductivity
        {
            get
            {
                return useProductivity;
            }

            set
            {
                useProductivity = value;
                OnPropertyChanged("UseProductivity");
            }
        }

        /// <summary>
        /// Gets or sets the UseActivationProbability
        /// </summary>
        [DataMember(Name = "UseActivationProbability", Order = 7, IsRequired = true)]
        public bool UseActivationProbability
        {
            get
            {
                return useActivationProbability;
            }

            set
            {
                useActivationProbability = value;
                OnPropertyChanged("UseActivationProbability");
            }
        }

        /// <summary>
        /// Gets or sets the HistoricalWorkloadsStartTime
        /// </summary>
        [DataMember(Name = "HistoricalWorkloadsStartTime", Order = 8, IsRequired = true)]
        public DateTime HistoricalWorkloadsStartTime { get; set; }

        /// <summary>
        /// Gets or sets the HistoricalWorkloadsPercent
        /// </summary>
        [DataMember(Name = "HistoricalWorkloadsPercent", Order = 9, IsRequired = true)]
        public Int16 HistoricalWorkloadsPercent { get; set; }

        /// <summary>
        /// Gets or sets the ProductivityValue
        /// </summary>
        [DataMember(Name = "ProductivityValue", Order = 10, IsRequired = true)]
        public Int16 ProductivityValue
        {
            get
            {
                return productivityValue;
            }

            set
            {
                productivityValue = value;
                OnPropertyChanged("ProductivityValue");
            }
        }

        /// <summary>
        /// Gets or sets the Processes
        /// </summary>
        [DataMember(Name = "Processes", Order = 11, IsRequired = true)]
        public SimulationProcessCollection Processes { get; set; }

        /// <summary>
        /// Gets or sets the ResourceDelegations
        /// </summary>
        [DataMember(Name = "ResourceDelegations", Order = 12, IsRequired = true)]
        public SimulationResourceDelegationCollection ResourceDelegations { get; set; }

        /// <summary>
        /// Gets or sets the Resources
        /// </summary>
        [DataMember(Name = "Resources", Order = 13, IsRequired = true)]
        public SimulationResourceCollection Resources { get; set; }

        /// <summary>
        /// Gets or sets the ActivationProbabilities
        /// </summary>
        [DataMember(Name = "ActivationProbabilities", Order = 14, IsRequired = true)]
        public SimulationActivationProbabilityCollection ActivationProbabilities { get; set; }

        /// <summary>
        /// Gets or sets the InitWorkloads
        /// </summary>
        [DataMember(Name = "InitWorkloads", Order = 15, IsRequired = true)]
        public SimulationInitWorkloadCollection InitWorkloads { get; set; }

        /// <summary>
        /// Gets or sets the DynamicServiceStandards
        /// </summary>
        [DataMember(Name = "DynamicServiceStandards", Order = 16, IsRequired = true)]
        public SimulationDynamicServiceStandardCollection DynamicServiceStandards
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DynamicResources
        /// </summary>
        [DataMember(Name = "DynamicResources", Order = 17, IsRequired = true)]
        public SimulationDynamicResourceCollection DynamicResources { get; set; }

        /// <summary>
        /// Gets or sets the LockedBy
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 18, IsRequired = true)]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the IgnoreDuplicateNameCheck
        /// </summary>
        [DataMember(Name = "IgnoreDuplicateNameCheck", Order = 19, IsRequired = true)]
        public bool IgnoreDuplicateNameCheck { get; set; }

        /// <summary>
        /// Gets or sets the internal flag for processes and resources being removed.
        /// </summary>
        [DataMember(Name = "ProcessesResourcesRemoved", Order = 20, IsRequired = true)]
        public bool ProcessesResourcesRemoved { get; set; }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<CoreSimulation> members

        /// <summary>
        /// The Conversion method from the SDK Model to the Core model.
        /// </summary>
        /// <returns>Core Simulation.</returns>
        public CoreSimulation ConvertToCoreModel()
        {
            // A new core object is built on each call rather than reusing one.
            CoreSimulation coreSimulation = new CoreSimulation();
            // SimulationSummary and Timeframe are converted without a null check, so both must be
            // non-null. The collections below are different: each one is skipped when it is null.
            coreSimulation.SimSummary = this.SimulationSummary.ConvertToCoreModel();
            coreSimulation.UseBusinessCalendar = UseBusinessCalendar;
            coreSimulation.Timeframe = Timeframe.ConvertToCoreModel();
            coreSimulation.UseHistoricalWorkloads = UseHistoricalWorkloads;
            // The Int16 settings, and HistoricalWorkloadsPercent further down, are copied
            // unchanged, with no range check in either direction.
            coreSimulation.AllocateActivityAlgorithm = AllocateActivityAlgorithm;
            coreSimulation.UseProductivity = UseProductivity;
            coreSimulation.UseActivationProbability = UseActivationProbability;
            coreSimulation.HistoricalWorkloadsStartTime = HistoricalWorkloadsStartTime;
            coreSimulation.HistoricalWorkloadsPercent = HistoricalWorkloadsPercent;
            coreSimulation.ProductivityValue = ProductivityValue;

            // Processes
            if (Processes != null)
            {
                // ConvertCollectionToCoreModel receives the core object's own Processes collection
                // as its target, so items go into that instance rather than into a newly assigned
                // collection. A null SDK collection leaves the core collection untouched.
                Processes.ConvertCollectionToCoreModel(coreSimulation.Processes);
            }

            // Resource Delegations
            if (ResourceDelegations != null)
            {
                ResourceDelegations.ConvertCollectionToCoreModel(coreSimulation.ResourceDelegations);
            }

            // Resources
            if (Resources != null)
            {
                Resources.ConvertCollectionToCoreModel(coreSimulation.Resources);
            }

            // Activation Probabilities
            if (ActivationProbabilities != null)
            {
                ActivationProbabilities.ConvertCollectionToCoreModel(coreSimulation.ActivationProbabilities);
            }

            // The remaining collections follow the same pattern, and each block targets a
            // different core property. The order of these blocks decides only the order in which
            // the collections are converted.
            if (InitWorkloads != null)
            {
                // Init Workload
                InitWorkloads.ConvertCollectionToCoreModel(coreSimulation.InitWorkloads);
            }

            if (DynamicServiceStandards != null)
            {
                // Dyn Service Standard
                DynamicServiceStandards.ConvertCollectionToCoreModel(coreSimulation.DynamicServiceStandards);
            }

            if (DynamicResources != null)
            {
                // Dyn Resource
                DynamicResources.ConvertCollectionToCoreModel(coreSimulation.DynamicResources);
            }

            // LockedBy must be non-null here. ConvertFromCoreModel, by contrast, tolerates a null
            // core LockedBy.
            coreSimulation.LockedBy = LockedBy.ConvertToCoreModel();
            coreSimulation.IgnoreDuplicateNameCheck = IgnoreDuplicateNameCheck;
            coreSimulation.ProcessesResourcesRemoved = ProcessesResourcesRemoved;

            return coreSimulation;
        }

        /// <summary>
        /// Conversion from Core model to SDK model.
        /// </summary>
        /// <param name="coreModelObject">coreModelObject</param>
        public void ConvertFromCoreModel(CoreSimulation coreModelObject)
        {
            // Validation happens before any property is written. Later steps write straight into
            // this object, so an exception partway through leaves the earlier properties already
            // overwritten.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Summary and Timeframe are updated in place through the instances created by the
            // constructor, so both must be non-null. The core SimSummary and Timeframe are passed
            // on without a null check.
            SimulationSummary.ConvertFromCoreModel(coreModelObject.SimSummary);
            // During conversion, the setters below fire PropertyChanged for UseBusinessCalendar,
            // AllocateActivityAlgorithm, UseProductivity, UseActivationProbability and
            // ProductivityValue, in that order. Handlers can therefore observe a partly converted
            // object, whose collections and LockedBy still hold their previous contents.
            this.UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
            this.Timeframe.ConvertFromCoreModel(coreModelObject.Timeframe);
            this.UseHistoricalWorkloads = coreModelObject.UseHistoricalWorkloads;
            this.AllocateActivityAlgorithm = coreModelObject.AllocateActivityAlgorithm;
            this.UseProductivity = coreModelObject.UseProductivity;
            this.UseActivationProbability = coreModelObject.UseActivationProbability;
            this.HistoricalWorkloadsStartTime = coreModelObject.HistoricalWorkloadsStartTime;
            this.HistoricalWorkloadsPercent = coreModelObject.HistoricalWorkloadsPercent;
            this.ProductivityValue = coreModelObject.ProductivityValue;

            // Processes
            if (coreModelObject.Processes != null)
            {
                // Each collection is filled in place via ConvertFromCoreModel on the existing SDK
                // collection. A null core collection leaves the SDK collection holding whatever it
                // had before, rather than emptying it.
                this.Processes.ConvertFromCoreModel(coreModelObject.Processes);
            }

            // Resource Delegations
            if (coreModelObject.ResourceDelegations != null)
            {
                this.ResourceDelegations.ConvertFromCoreModel(coreModelObject.ResourceDelegations);
            }

            // Resources
            if (coreModelObject.Resources != null)
            {
                this.Resources.ConvertFromCoreModel(coreModelObject.Resources);
            }

            // Activation Probabilities
            if (coreModelObject.ActivationProbabilities != null)
            {
                this.ActivationProbabilities.ConvertFromCoreModel(coreModelObject.ActivationProbabilities);
            }

            // Init Workload
            if (coreModelObject.InitWorkloads != null)
            {
                this.InitWorkloads.ConvertFromCoreModel(coreModelObject.InitWorkloads);
            }

            // Dyn Service Standard
            if (coreModelObject.DynamicServiceStandards != null)
            {
                this.DynamicServiceStandards.ConvertFromCoreModel(coreModelObject.DynamicServiceStandards);
            }

            // Dyn Resource
            if (coreModelObject.DynamicResources != null)
            {
                this.DynamicResources.ConvertFromCoreModel(coreModelObject.DynamicResources);
            }

            // A null core LockedBy keeps the current LockedBy unchanged. For a newly constructed
            // object, that is the ResourceIdentity the constructor created.
            if (coreModelObject.LockedBy != null)
            {
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            // These two flags are plain auto-properties, so copying them raises no notification.
            this.IgnoreDuplicateNameCheck = coreModelObject.IgnoreDuplicateNameCheck;
            this.ProcessesResourcesRemoved = coreModelObject.ProcessesResourcesRemoved;
        }

        #endregion

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate into a local keeps the null check and the invocation on the
            // same instance. This holds even if the last handler unsubscribes on another thread in
            // between.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // Handlers run synchronously on the setter's thread. Because the backing field is
                // assigned before this call, a handler that throws still leaves the new value
                // stored.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// These are the backing fields for the six notifying properties. Every other property uses
        /// compiler-generated storage and raises no event.
        /// </summary>
        private short useProductivity;
        private short productivityValue;
        private bool useActivationProbability;
        private short allocateActivityAlgorithm;
        private bool useBusinessCalendar;
        private SimulationTimeframe timeframe;
    }
}
