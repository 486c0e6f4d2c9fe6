namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides the data contract for the IntegrationEventCategory
    /// </summary>
    [DataContract(Name = "IntegrationEventCategory", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationEventCategory : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationEventCategory>
    {
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;
        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationEventCategory"/> class.
        /// </summary>
        public IntegrationEventCategory()
        {
            // Id and Name start as empty strings. Setting Name here raises PropertyChanged before
            // any handler can be attached.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                // Only Name notifies; Id, Type and IsParentCategory are auto-properties and change
                // silently.
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is valid")]
        [DataMember(Name = "Type", Order = 3, IsRequired = false)]
        public Int16 Type { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a parent category.
        /// </summary>
        /// <value><c>true</c> if parent category; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsParentCategory", Order = 4, IsRequired = false)]
        public bool IsParentCategory { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Converts the Sdk Model IntegrationEventCategory to the DataObject
        /// </summary>
        /// <returns>
        /// An instance of the Model
        /// </returns>
        public DalsaTix.Core.Model.Integration.IntegrationEventCategory ConvertToCoreModel()
        {
            
            // Copies all four members. Type is passed as the raw Int16 with no range check.
            CoreModel.Integration.IntegrationEventCategory integrationDataCategory = new CoreModel.Integration.IntegrationEventCategory
            {
                Id = this.Id,
                Name = this.Name,
                IsParentCategory = this.IsParentCategory,
                Type = this.Type,
            };
            return integrationDataCategory;
        }

        /// <summary>
        /// Converts the Data object CoreModelObject to the Sdk Model in the Sdk Layer
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationEventCategory coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            // Of these four assignments, only this one raises PropertyChanged.
            this.Name = coreModelObject.Name;
            this.Type = coreModelObject.Type;
            this.IsParentCategory = coreModelObject.IsParentCategory;
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is attached; invoking it then would throw.
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs datacategoryChange = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, datacategoryChange);
            }
        }
    }
}
