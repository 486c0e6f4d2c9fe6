namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Capture;

    /// <summary>
    /// Folder custom field value contract.  This contract represents
    /// a custom field value for a folder instance.  The custom field
    /// value is for a previously defined custom field whose definition
    /// is provided by a <see cref="FolderFieldDefinition"/> contract.
    /// </summary>
    [DataContract(Name = "FolderFieldValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FolderFieldValue : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.FolderFieldValue>
    {
        #region Public Constructor

        /// <summary>
        /// Constructor to create an instance of the <see cref="FolderFieldValue"/> contract.
        /// </summary>
        public FolderFieldValue()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Event raised when a property of this contract is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Public Properties

        #region Value

        /// <summary>
        /// Gets or sets the value of this custom field value.
        /// </summary>
        [DataMember(Name = "Value", Order = 1, IsRequired = false)]
        public object Value { get; set; }

        #endregion

        #region Exension Data

        /// <summary>
        /// Holds members received from a newer version of this data contract that this class does
        /// not declare, so they survive a deserialize-and-reserialize round trip instead of being
        /// dropped.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get; set;
        }

        #endregion

        #endregion

        #region Public Methods

        #region Convert To Core Model Object

        /// <summary>
        /// Method to convert from this SDK contract to an equivalent object from the
        /// core Agility processing model.
        /// </summary>
        /// <returns>
        /// A reference to a <see cref="DalsaTix.Core.Model.Capture.FolderFieldValue"/>
        /// converted from this SDK contract.
        /// </returns>
        public DalsaTix.Core.Model.Capture.FolderFieldValue ConvertToCoreModel()
        {
            // Only Value is carried over; ExtensionData stays with this contract.
            return new DalsaTix.Core.Model.Capture.FolderFieldValue()
            {
                Value = Value
            };
        }

        #endregion

        #region Convert From Core Model Object

        /// <summary>
        /// Method to convert from an equivalent object from the core Agility processing
        /// model to this SDK contract.
        /// </summary>
        /// <param name="coreModelObject">
        /// A reference to a <see cref="DalsaTix.Core.Model.Capture.FolderFieldValue"/> that
        /// is to be converted to this SDK contract.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.FolderFieldValue coreModelObject)
        {
            // A null source is rejected here, before Value is overwritten, so a failed call leaves
            // this contract unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Value = coreModelObject.Value;
        }

        #endregion

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// The Value setter does not call this, so listeners are notified only when a caller raises
        /// it explicitly after a change.
        /// </summary>
        public void OnPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first so that a listener unsubscribing between the
            // null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        #endregion
    }
}
