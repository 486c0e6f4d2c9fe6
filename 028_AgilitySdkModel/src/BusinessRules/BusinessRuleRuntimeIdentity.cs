using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents business rule id and name.
    /// </summary>
    [DataContract(Name = "BusinessRuleRuntimeIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleRuntimeIdentity : INotifyPropertyChanged
    {
        /// <summary>
        /// This class has no ExtensionData and no core model conversion, so members sent by a newer
        /// contract are dropped on deserialization.
        /// </summary>
        private string id;
        private string name;

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the id of the BusinessRuleRuntimeIdentity.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name of the BusinessRuleRuntimeIdentity.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Invokes the PropertyChanged event if exist
        /// </summary>
        /// <param name="propertyName">Name of the property changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy stops the last handler from unsubscribing between the null check and
            // the call and leaving a null delegate to invoke.
            PropertyChangedEventHandler changed = this.PropertyChanged;
            if (changed != null)
            {
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);

                // Passes the current instance and an instance of PropertyChangedEventArgs to the delegate.
                changed(this, eventArgs);
            }
        }
    }
}
