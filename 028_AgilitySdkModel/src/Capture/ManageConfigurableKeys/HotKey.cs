namespace Agility.Sdk.Model.Capture.ManageConfigurableKeys
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Object to hold a configured hotkey
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "HotKey")]
    public class HotKey : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKey>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HotKey"/> class.
        /// </summary>
        public HotKey()
        {
        }

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Gets or sets the Ctrl key.
        /// </summary>
        [DataMember(Name = "Ctrl", Order = 1, IsRequired = false)]
        public bool Ctrl { get; set; }

        /// <summary>
        /// Gets or sets the Shift key.
        /// </summary>
        [DataMember(Name = "Shift", Order = 2, IsRequired = false)]
        public bool Shift { get; set; }

        /// <summary>
        /// Gets or sets the Alt key.
        /// </summary>
        [DataMember(Name = "Alt", Order = 3, IsRequired = false)]
        public bool Alt { get; set; }
        
        /// <summary>
        /// Gets or sets the key name.
        /// </summary>
        [DataMember(Name = "Key", Order = 4, IsRequired = false)]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the Key code.
        /// </summary>
        [DataMember(Name = "KeyCode", Order = 5, IsRequired = false)]
        public int KeyCode { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // Keeps members sent by a newer contract version that this class does not declare, so
            // a serializer round trip does not lose them.
            get;
            set;
        }

        /// <summary>
        /// Converts to Core Model
        /// </summary>
        /// <returns>Converts to core HotKey Object</returns>
        public DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKey ConvertToCoreModel()
        {
            // All five values are copied as they are; Key may be null, and Key and KeyCode are not
            // checked against each other.
            return new DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKey()
            {
                Ctrl = this.Ctrl,
                Shift = this.Shift,
                Alt = this.Alt,
                Key = this.Key,
                KeyCode = this.KeyCode
            };
        }

        /// <summary>
        /// Converts From Core Model
        /// </summary>
        /// <param name="coreModelObject">HotKey Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKey coreModelObject)
        {
            // Throws for a null argument before any property is touched, so a failed call leaves
            // this instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // These are auto-properties, so copying them raises no PropertyChanged even though the
            // class exposes that event.
            this.Ctrl = coreModelObject.Ctrl;
            this.Shift = coreModelObject.Shift;
            this.Alt = coreModelObject.Alt;
            this.Key = coreModelObject.Key;
            this.KeyCode = coreModelObject.KeyCode;
        }

        /// <summary>
        /// When implemented, this method is called when one of the properties of current instance is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Taking a local copy of the delegate guards against the last handler being removed
            // between the null check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
