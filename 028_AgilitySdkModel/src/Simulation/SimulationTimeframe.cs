using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Simulation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    ///   Represents simulation timeframe.
    /// </summary>
    [DataContract(Name = "SimulationTimeframe", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationTimeframe : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<SimTimeframe>
    {
        /// <summary>
        /// StartTime and EndTime are IsRequired, which only demands that the element be present.
        /// Null is still sent, as nil, and means the time is not set.
        /// </summary>
        private DateTime? startTime;
        private DateTime? endTime;
        private int durationInMins;

        /// <summary>
        /// Occurs when a property on an object has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <value>
        /// Time to start simulation.  If not present, start time is "now".
        /// </value>
        [DataMember(Name = "StartTime", Order = 1, IsRequired = true)]
        public DateTime? StartTime
        {
            get
            {
                return startTime;
            }
            set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
            }
        }

        /// <value>
        /// Time to end simulation. If not present, end time is "X mins/hrs after start"
        /// </value>
        [DataMember(Name = "EndTime", Order = 2, IsRequired = true)]
        public DateTime? EndTime
        {
            get
            {
                return endTime;
            }
            set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        /// <value>
        ///   Duration in mins.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "Params is valid for us.")]
        [DataMember(Name = "DurationInMins", Order = 3, IsRequired = true)]
        public int DurationInMins
        {
            get
            {
                return durationInMins;
            }

            set
            {
                durationInMins = value;
                OnPropertyChanged("DurationInMins");
            }
        }

        /// <summary>
        ///   Gets or sets the structure that enables classes to
        ///   maintain data that is not recognized.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to the core data object.
        /// </summary>
        public SimTimeframe ConvertToCoreModel()
        {
            var simTimeframe = new SimTimeframe();
            // The core model marks an unset time with a Use flag rather than null. For example, a
            // null StartTime gives UseStartTime false and leaves StartTime at its default.
            simTimeframe.UseStartTime = StartTime.HasValue;

            if (simTimeframe.UseStartTime)
            {
                simTimeframe.StartTime = StartTime.Value;
            }

            simTimeframe.UseEndTime = EndTime.HasValue;

            if (simTimeframe.UseEndTime)
            {
                simTimeframe.EndTime = EndTime.Value;
            }

            // Copied unchecked in both directions; zero or negative values are passed on as they
            // are.
            simTimeframe.DurationInMins = DurationInMins;
            return simTimeframe;
        }

        /// <summary>
        /// Converts the core data object to a service model object.
        /// </summary>
        public void ConvertFromCoreModel(SimTimeframe coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A core time whose Use flag is false is discarded and becomes null here, even if it
            // holds a value, so the flag alone decides what survives a round trip.
            if (coreModelObject.UseStartTime)
            {
                StartTime = coreModelObject.StartTime;
            }
            else
            {
                StartTime = null;
            }

            if (coreModelObject.UseEndTime)
            {
                EndTime = coreModelObject.EndTime;
            }
            else
            {
                EndTime = null;
            }

            DurationInMins = coreModelObject.DurationInMins;
        }

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Local copy so an unsubscribe on another thread between the check and the call cannot
            // leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            // Ensure event is not null
            if (handler != null)
                // Raise event.
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
