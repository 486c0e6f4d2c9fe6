using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreSimulationIdentity = DalsaTix.Core.Model.Simulation.SimulationIdentity;

namespace Agility.Sdk.Model.Simulation
{
    /// <summary>
    /// Defines the Data Contract for Simulation.
    /// </summary>
    [DataContract(Name = "SimulationIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimulationIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<CoreSimulationIdentity>
    {
        /// <summary>
        /// Only Name notifies. Id is an auto-property and raises no PropertyChanged.
        /// </summary>
        private string name;

        /// <summary>
        /// Raised when a notifying property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the id
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = true)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = true)]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Extension data is the proposed way to handle serialization compatibility between versions
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible

        /// <summary>
        /// Converts SDK Model to Core Model
        /// </summary>
        /// <returns>CoreSimulationIdentity</returns>
        public CoreSimulationIdentity ConvertToCoreModel()
        {
            // Id and Name are copied as they are, and null values pass through.
            CoreSimulationIdentity coreIdentity = new CoreSimulationIdentity
            {
                Id = this.Id,
                Name = this.Name
            };

            return coreIdentity;
        }

        /// <summary>
        /// Converts from Core Model to SDK Model
        /// </summary>
        /// <param name="coreModelObject">Core Simulation</param>
        public void ConvertFromCoreModel(CoreSimulationIdentity coreModelObject)
        {
            // Name is assigned through its setter, so PropertyChanged fires on every conversion
            // even when the name is unchanged. Id changes silently.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local means a concurrent unsubscribe cannot leave a null
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
