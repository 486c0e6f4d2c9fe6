namespace Agility.Sdk.Model.States
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Holds the Name and DisplayName of a state and raises PropertyChanged on every set. The data
    /// contract serializer skips constructors, so the empty-string defaults apply only to instances
    /// made with new.
    /// </summary>
    [DataContract(Name = "StateIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.States.StateIdentity>
    {
        private string name;
        private string displayName;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StateIdentity"/> class.
        /// </summary>
        public StateIdentity()
        {
            // These defaults are assigned through the properties and so raise PropertyChanged,
            // though no handler can be attached yet.
            this.Name = string.Empty;
            this.DisplayName = string.Empty;
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Gets or sets the DisplayName.
        /// </summary>
        /// <value>The display name.</value>
        [DataMember(Name = "DisplayName", Order = 2, IsRequired = false)]
        public string DisplayName
        {
            get { return this.displayName; }
            set { this.displayName = value; this.OnPropertyChanged("DisplayName"); }
        }

        #endregion

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<StateIdentity> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model</returns>
        public DalsaTix.Core.Model.States.StateIdentity ConvertToCoreModel()
        {
            // Both strings are copied by reference, and null passes through unchanged.
            return new DalsaTix.Core.Model.States.StateIdentity
            {
                Name = this.Name,
                DisplayName = this.DisplayName
            };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model source</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.States.StateIdentity coreModelObject)
        {
            // Throws on a null source before either property changes.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each assignment raises PropertyChanged, even when the value is unchanged.
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
        }

        #endregion

        #region Event Functions

        /// <summary>
        /// Raises the PropertyChanged event for the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Local copy so a handler removed concurrently cannot turn the call into a null
            // dereference.
            PropertyChangedEventHandler propertyChangedDelegate = this.PropertyChanged;
            if (propertyChangedDelegate != null)
            {
                PropertyChangedEventArgs epcargs = new PropertyChangedEventArgs(propertyName);
                propertyChangedDelegate(this, epcargs);
            }
        }

        #endregion
    }

    /// <summary>
    /// Serialized under its own collection contract name. The generic arguments pair each
    /// StateIdentity with its core counterpart.
    /// </summary>
    [CollectionDataContract(Name = "StateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StateIdentityCollection : BaseCollection<StateIdentity, DalsaTix.Core.Model.States.StateIdentity>
    {
    }
}
