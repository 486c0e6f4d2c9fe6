using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents an FieldSystemPropertyIdentity in the SDK model.
    /// </summary>
    [DataContract(Name = "FieldSystemPropertyIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldSystemPropertyIdentity : System.ComponentModel.INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity>
    {
        #region Construction

        /// <summary>
        /// Creates a new instance of the FieldSystemPropertyIdentity class.
        /// </summary>
        public FieldSystemPropertyIdentity()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Property changed event handler.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets document type field ID.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets document type field name.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Get or set the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Operations

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity ConvertToCoreModel()
        {
            // Id and Name pass through unchanged, nulls included, and the parameterless
            // constructor leaves both null. Id uses Order 0, so it is written before Name.
            return new DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity()
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <summary>
        /// Converts carrier field from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FieldSystemPropertyIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        public void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied before the null check. A handler removed on another thread
            // between the check and the call therefore cannot cause a NullReferenceException.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // The properties are auto-implemented and raise nothing themselves. Listeners hear
                // of a change only when a caller invokes this method.
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
