namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core_Model_SpaPackages = DalsaTix.Core.Model.SpaPackages;

    /// <summary>
    /// The SDK DTO object for SpaPackageItemError.
    /// </summary>
    [DataContract(Name = "SpaPackageItemError", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class SpaPackageItemError : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<Core_Model_SpaPackages.SpaPackageItemError>
    {
        #region Fields

        private System.String id;
        private System.String name;
        /// <summary>
        /// This field backs ItemType, and its name differs from both the property and the data
        /// member name.
        /// </summary>
        private System.Int16 type;
        private System.String errorMessage;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaPackageItemError" /> class.
        /// </summary>
        public SpaPackageItemError()
        {
            // Strings start empty rather than null, and ItemType starts at 0. No handler can be
            // attached yet, so the events raised here go nowhere.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.ItemType = 0;
            this.ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="SpaPackageItemError" /> class.
        /// </summary>
        /// <param name="spaPackageItemError">
        /// The SpaPackageItemError.
        /// </param>
        public SpaPackageItemError(SpaPackageItemError spaPackageItemError)
        {
            // This constructor does not chain to the parameterless one, so a null source leaves
            // the strings null instead of empty and ItemType at 0.
            if (spaPackageItemError != null)
            {
                this.Id = spaPackageItemError.Id;
                this.Name = spaPackageItemError.Name;
                this.ItemType = spaPackageItemError.ItemType;
                this.ErrorMessage = spaPackageItemError.ErrorMessage;
            }
        }

        #endregion

        /// <summary>
        /// The PropertyChanged event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #region Properties

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public System.String Id
        {
            get
            {
                return this.id;
            }

            set
            {
                // Each setter raises PropertyChanged on every assignment, including one that
                // leaves the value unchanged.
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public System.String Name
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
        /// ItemType
        /// </summary>
        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public System.Int16 ItemType
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
                this.OnPropertyChanged("ItemType");
            }
        }

        /// <summary>
        /// ErrorMessage
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 3, IsRequired = false)]
        public System.String ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            set
            {
                this.errorMessage = value;
                this.OnPropertyChanged("ErrorMessage");
            }
        }
        #endregion

        #region IExtensibleDataObject Member

        /// <summary>
        /// Gets or sets extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Conversion Methods

        /// <summary>
        /// Converts the current instance to the core model.
        /// </summary>
        /// <returns>A new instance of <see cref="Core_Model_SpaPackages.SpaPackageItemError" />.</returns>
        public Core_Model_SpaPackages.SpaPackageItemError ConvertToCoreModel()
        {
            // All four members are copied directly; none is nested, so no conversion or null check
            // is needed.
            var coreModelObject = new Core_Model_SpaPackages.SpaPackageItemError()
            {
                Id = this.Id,
                Name = this.Name,
                ItemType = this.ItemType,
                ErrorMessage = this.ErrorMessage
            };

            return coreModelObject;
        }

        /// <summary>
        /// Updates the current instance with values from the core model.
        /// </summary>
        /// <param name="coreModelObject">
        /// The instance of <see cref="Core_Model_SpaPackages.SpaPackageItemError" /> model from which to update the SDK instance.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// The core model object is null.
        /// </exception>
        public void ConvertFromCoreModel(Core_Model_SpaPackages.SpaPackageItemError coreModelObject)
        {
            // This throws ArgumentNullException before any assignment, leaving this instance
            // unchanged on a null argument.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Each assignment goes through its setter, so one conversion raises four
            // PropertyChanged events in this order.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.ItemType = coreModelObject.ItemType;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }
        #endregion

        /// <summary>
        /// Raises the PropertyChanged event for the given property.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed after the null check cannot cause
            // a NullReferenceException at the call.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

    }
}
