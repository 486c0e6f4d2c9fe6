/*
 * Holds one job category as a short that the service contract can carry and that listeners can
 * watch: its setter raises PropertyChanged, and the conversions cast the short to and from the
 * core PIJobCategory enumeration.
 */
namespace Agility.Sdk.Model.Server
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Polymorphic instance server settings
    /// </summary>
    [DataContract(Name = "PISettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PISettings : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Server.PISettings>
    {
        /// <summary>
        /// Backing field for PiJobCategory, so the setter can notify after storing.
        /// </summary>
        private short jobCategory;

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets job category
        /// </summary>
        [DataMember(Name = "PiJobCategory", Order = 1, IsRequired = false)]
        public short PiJobCategory
        {
            get
            {
                return this.jobCategory;
            }

            set
            {
                // The value is stored before the event fires, so handlers that read PiJobCategory
                // see the new value; assigning an unchanged value still raises the event.
                this.jobCategory = value;
                this.OnPropertyChanged("PiJobCategory");
            }
        }

        /// <inheritdoc/>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.PISettings ConvertToCoreModel()
        {
            // The cast is not range checked: a value of 7 becomes (PIJobCategory)7 even if the
            // enumeration defines no such member.
            return new DalsaTix.Core.Model.Server.PISettings
            {
                PiJobCategory = (DalsaTix.Core.Model.Enumerations.PIJobCategory)this.PiJobCategory
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.PISettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.PiJobCategory = (short)coreModelObject.PiJobCategory;
        }

        /// <summary>
        /// Called when property has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on one delegate, even if a handler
            // unsubscribes in between.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                handler(this, eventArgs);
            }
        }
    }
}
