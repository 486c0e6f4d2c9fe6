using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.BusinessRules
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// Represents the RuleLoggingConfig configured in data db for a particular tenant
    /// </summary>
    [DataContract(Name = "RuleLoggingConfig", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuleLoggingConfig : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.RuleLoggingConfig>
    {
        /// <summary>
        /// Holds members sent by a newer version of the contract that this type does not know, so
        /// they survive a deserialize and serialize round trip.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        private string id;
        private string name;
        private string description;
        private short status;

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the id of the RuleLogging.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                // Every setter raises PropertyChanged even when the value is unchanged, so bound
                // listeners get an event on each assignment, including each one made by
                // ConvertFromCoreModel.
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name of the RuleLogging.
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
        /// Gets or sets the description of the RuleLogging.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets the status of the RuleLoggingConfig.
        /// </summary>
        /// <value>The status.</value>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public short Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
                this.OnPropertyChanged("Status");
            }
        }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                // ExtensionData raises no PropertyChanged; it is not a data member and only
                // carries unknown members.
                this.extensionDataObjectvalue = value;
            }
        }

        /// <inheritdoc/>
        public DalsaTix.Core.Model.BusinessRules.RuleLoggingConfig ConvertToCoreModel()
        {
            var result = new DalsaTix.Core.Model.BusinessRules.RuleLoggingConfig();
            result.Id = Id;
            result.Name = Name;
            result.Description = Description;
            // The cast is unchecked, so a short with no matching RuleLoggingStatus member passes
            // through as that number, and the reverse cast in ConvertFromCoreModel gives it back
            // unchanged.
            result.Status = (DalsaTix.Core.Model.Enumerations.RuleLoggingStatus)Status;
            return result;
        }

        /// <inheritdoc/>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.RuleLoggingConfig coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            this.Status = (short)coreModelObject.Status;
        }

        /// <summary>
        /// Invokes the PropertyChanged event if exist
        /// </summary>
        /// <param name="propertyName">Name of the property changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first, so a handler that unsubscribes on another
            // thread between the null check and the call cannot leave a null delegate to invoke.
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
