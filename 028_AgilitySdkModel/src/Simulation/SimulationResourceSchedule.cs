using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ModelSimResourceSchedule = DalsaTix.Core.Model.Simulation.SimResourceSchedule;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// This holds the Simulation Resource schedule properties
    /// </summary>
    [DataContract(Name = "SimulationResourceSchedule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResourceSchedule : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<ModelSimResourceSchedule>
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SimulationResourceSchedule()
        {
            // Identity starts non-null, and ConvertToCoreModel dereferences it without a guard.
            Identity = new ResourceIdentity();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Access to Resource identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = true)]
        public ResourceIdentity Identity { get; set; }

      
        /// <summary>
        /// Gets or sets the UseAbsoluteTime.
        /// </summary>
        [DataMember(Name = "UseAbsoluteTime", Order = 2, IsRequired = true)]
        public bool UseAbsoluteTime { get; set; }

        /// <summary>
        /// Gets or sets the StartTime.
        /// </summary>
        [DataMember(Name = "StartTime", Order = 3, IsRequired = true)]
        public DateTime StartTime
        {
            // StartTime and the two minute offsets raise PropertyChanged. Identity and
            // UseAbsoluteTime are auto-properties and raise none.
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
        [DataMember(Name = "TimeToStartInMins", Order = 4, IsRequired = true)]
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
        /// Gets or sets the TimeToEndInMins.
        /// </summary>
        [DataMember(Name = "TimeToEndInMins", Order = 5, IsRequired = true)]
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

        #region Public Methods
        /// <summary>
        /// Clones the Simulation resource schedule.
        /// </summary>
        /// <returns>Cloned object copy of SimulationResourceSchedule</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
        public SimulationResourceSchedule GetCopy()
        {
            // Shallow copy: the clone shares ExtensionData with the source, gets its own Identity
            // and starts with no PropertyChanged subscribers.
            SimulationResourceSchedule copy = this.MemberwiseClone() as SimulationResourceSchedule;
            copy.PropertyChanged = null;
            copy.Identity = new ResourceIdentity(this.Identity);
            return copy;
        }
        #endregion Public Methods

        #region ICoreModelConvertible Members
        /// <summary>
        /// Converts the Model SimResourceSchedule to core model SimResourceSchedule.
        /// </summary>
        /// <returns>Core Model Object.</returns>
        public ModelSimResourceSchedule ConvertToCoreModel()
        {
            // The time and the minute offsets are copied as they stand, with no ordering or range
            // checks between TimeToStartInMins and TimeToEndInMins.
            return new ModelSimResourceSchedule()
            {
                Identity = this.Identity.ConvertToCoreModel(),
                UseAbsoluteTime = this.UseAbsoluteTime,
                StartTime = this.StartTime,
                TimeToStartInMins = this.TimeToStartInMins,
                TimeToEndInMins = this.TimeToEndInMins
            };
        }

        /// <summary>
        /// Converts the Core Model SimResourceSchedule to Model SimResourceSchedule
        /// </summary>
        /// <param name="coreModelObject"> core model object</param>
        public void ConvertFromCoreModel(ModelSimResourceSchedule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core Identity keeps this object's current Identity values instead of clearing
            // them, and the remaining fields are still overwritten.
            if (coreModelObject.Identity != null)
            {
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.UseAbsoluteTime = coreModelObject.UseAbsoluteTime;
            this.StartTime = coreModelObject.StartTime;
            this.TimeToStartInMins = coreModelObject.TimeToStartInMins;
            this.TimeToEndInMins = coreModelObject.TimeToEndInMins;
        }
        #endregion ICoreModelConvertible Members

        #region Private Methods
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion Private Methods

        #region Private Objects
        private DateTime startTime;
        private int timeToStartInMins;
        private int timeToEndInMins;
        #endregion
    }

    /// <summary>
    /// Represents a collection of SimulationResourceSchedule
    /// </summary>
    [CollectionDataContract(Name = "SimulationResourceScheduleCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationResourceScheduleCollection : BaseCollection<SimulationResourceSchedule, ModelSimResourceSchedule>
    {
    }

}
