/*
 * Holds a simulated resource's identity, productivity value and list of schedule entries, and
 * converts that bundle to and from the core model's simulation resource. Productivity and the
 * schedule list raise PropertyChanged when reassigned. Converting out builds a new core object and
 * fills its schedule collection. Converting in updates this instance's existing identity and
 * schedule collection in place, so both must exist beforehand. SimulationResourceCollection
 * carries several resources through BaseCollection.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ModelSimResource = DalsaTix.Core.Model.Simulation.SimResource;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// This class holds simulation resource productivity and schedule.
    /// </summary>
    [DataContract(Name = "SimulationResource", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResource : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ModelSimResource>
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SimulationResource()
        {
            // Conversion from the core model writes into these existing objects, so they are
            // created up front for instances built in code.
            Identity = new ResourceIdentity();
            ResourceSchedule = new SimulationResourceScheduleCollection();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Access to Resource identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the Production Rate for the resource. 0 to 100%
        /// </summary>
        [DataMember(Name = "Productivity", Order = 2, IsRequired = true)]
        public Int16 Productivity
        {
            get { return productivity; }
            set
            {
                productivity = value;
                // Any Int16 value is stored as given, including negative values; no range is
                // applied here.
                OnPropertyChanged("Productivity");
            }
        }

        /// <summary>
        /// Gets or sets collections of SimulationResourceSchedule
        /// </summary>
        [DataMember(Name = "ResourceSchedule", Order = 3, IsRequired = true)]
        public SimulationResourceScheduleCollection ResourceSchedule
        {
            get { return resourceSchedule; }
            set
            {
                resourceSchedule = value;
                // Only replacing the whole collection notifies listeners; edits to its items do
                // not.
                OnPropertyChanged("ResourceSchedule");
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

        #region ICoreModelConvertible<SimResource> Members
        /// <summary>
        /// Converts the Model SimResource to core model SimResource.
        /// </summary>
        /// <returns>Core Model Object.</returns>
        public ModelSimResource ConvertToCoreModel()
        {
            var retResource = new ModelSimResource();
            retResource.Identity = Identity.ConvertToCoreModel();
            retResource.Productivity = this.Productivity;
            // Schedules are copied only when both this resource's list and the new core object's
            // collection exist. If either is null, the core resource is returned without any
            // schedule entries from this object.
            if (ResourceSchedule != null && retResource.SimResourceScheduleCollection != null)
            {
                ResourceSchedule.ConvertCollectionToCoreModel(retResource.SimResourceScheduleCollection);
            }
            return retResource;
        }

        /// <summary>
        /// Converts the Core Model SimResource to Model SimResource
        /// </summary>
        /// <param name="coreModelObject"> core model object</param>
        public void ConvertFromCoreModel(ModelSimResource coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Updates the existing Identity in place; the core identity is passed on without a
            // null check here.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Productivity = coreModelObject.Productivity;
            // A null core schedule collection leaves the local schedule list as it was.
            if (coreModelObject.SimResourceScheduleCollection != null)
            {
                ResourceSchedule.ConvertFromCoreModel(coreModelObject.SimResourceScheduleCollection);
            }
        }
        #endregion ICoreModelConvertible<SimResource> Members

        #region Private Methods
        /// <summary>
        /// Does nothing when no handler is subscribed.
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
        private Int16 productivity; 
        private SimulationResourceScheduleCollection resourceSchedule; 
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationResource
    /// </summary>
    [CollectionDataContract(Name = "SimulationResourceCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResourceCollection : BaseCollection<SimulationResource, ModelSimResource>
    {
    }

}
