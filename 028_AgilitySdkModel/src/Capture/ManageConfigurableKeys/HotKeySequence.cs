namespace Agility.Sdk.Model.Capture.ManageConfigurableKeys
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Object to hold hotkey sequence configured
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "HotKeySequence")]
    public class HotKeySequence : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeySequence>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HotKeySequence"/> class.
        /// </summary>
        public HotKeySequence()
        {
        }

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the HotKeysCollection
        /// </summary>
        [DataMember(Name = "HotKeyCollection", Order = 1, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "HotKey", Justification = "ok")]
        public HotKeyCollection HotKeyCollection { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            // Holds elements from a newer version of the contract that this class does not
            // declare, so a DataContractSerializer round trip keeps them instead of dropping them.
            get;
            set;
        }

        /// <summary>
        /// Converts to Core Model
        /// </summary>
        /// <returns>HotKeySequence Object</returns>
        public DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeySequence ConvertToCoreModel()
        {
            // A new core sequence is built each time; keys are appended to the collection it
            // exposes rather than replacing that collection.
            var hotKeySequence = new DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeySequence();

            // A null HotKeyCollection gives a core sequence with no keys added, not a null result.
            if (this.HotKeyCollection != null)
            {
                foreach (var item in this.HotKeyCollection.ConvertToCoreModel())
                {
                    hotKeySequence.HotKeyCollection.Add(item);
                }
            }

            return hotKeySequence;
        }

        /// <summary>
        /// Converts From Core Model
        /// </summary>
        /// <param name="coreModelObject">HotKeySequence Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ManageConfigurableKeys.HotKeySequence coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core collection is null, HotKeyCollection keeps its current value, which is
            // null on a new instance.
            if (coreModelObject.HotKeyCollection != null)
            {
                this.HotKeyCollection = new HotKeyCollection();
                this.HotKeyCollection.ConvertFromCoreModel(coreModelObject.HotKeyCollection);
            }
        }

        /// <summary>
        /// When implemented, this method is called when one of the properties of current instance is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
