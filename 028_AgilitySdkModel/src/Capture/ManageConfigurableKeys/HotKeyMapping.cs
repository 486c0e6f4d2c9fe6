namespace Agility.Sdk.Model.Capture.ManageConfigurableKeys
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Object to hold hotkeys configured
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "HotKeyMapping")]
    public class HotKeyMapping : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HotKeyMapping"/> class.
        /// </summary>
        public HotKeyMapping()
        {
        }

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the HotKeysSequence
        /// </summary>
        [DataMember(Name = "HotKeySequence", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKey", Justification = "ok")]
        public HotKeySequence HotKeySequence { get; set; }

        /// <summary>
        /// Gets or sets the command.
        /// </summary>
        [DataMember(Name = "Command", Order = 2, IsRequired = false)]
        public string Command { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // Keeps unknown members sent by a newer contract version so they survive serialization
            // and deserialization.
            get;
            set;
        }

        /// <summary>
        /// Converts to Core Model
        /// </summary>
        /// <returns>Core HotKeyMapping Object</returns>
        public DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping ConvertToCoreModel()
        {
            // A null HotKeySequence becomes a null core sequence, not an empty one; Command is
            // copied even when null.
            return new DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping()
            {
                Command = this.Command,
                HotKeySequence = this.HotKeySequence != null ? this.HotKeySequence.ConvertToCoreModel() : null
            };
        }

        /// <summary>
        /// Converts From Core Model
        /// </summary>
        /// <param name="coreModelObject">HotKeyMapping Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeyMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core sequence leaves the existing HotKeySequence in place, so reusing an
            // instance keeps whatever sequence it already held.
            if (coreModelObject.HotKeySequence != null)
            {
                // A fresh SDK sequence is created and filled, so the old instance, if any, is not
                // modified.
                this.HotKeySequence = new HotKeySequence();
                this.HotKeySequence.ConvertFromCoreModel(coreModelObject.HotKeySequence);
            }

            // Command is copied unconditionally, null included.
            this.Command = coreModelObject.Command;
        }

        /// <summary>
        /// When implemented, this method is called when one of the properties of current instance is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy of the delegate avoids a null invocation if a handler is removed on
            // another thread after the check.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
