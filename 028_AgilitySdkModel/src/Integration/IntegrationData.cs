namespace Agility.Sdk.Model.Integration
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using System.Security.Cryptography.X509Certificates;
    using System.Linq;
    using Agility.Common.Validation;


    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using CoreModel = DalsaTix.Core.Model;
    
    /// <summary>
    /// This class provides the data contract for the integrationdata model object
    /// </summary>
    [DataContract(Name = "IntegrationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class IntegrationData : INotifyPropertyChanged, IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.IntegrationData>
    {
        /// <summary>
        /// The name
        /// </summary>
        private string name;
        /// <summary>
        /// The description
        /// </summary>
        private string description;
        /// <summary>
        /// The runtime name
        /// </summary>
        private string runtimeName;
        /// <summary>
        /// The data value
        /// </summary>
        private object dataValue;
        /// <summary>
        /// The type
        /// </summary>
        private string type;
        /// <summary>
        /// The extension data object value
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationData"/> class.
        /// </summary>
        public IntegrationData()
        {
            // These setters raise PropertyChanged, but no handler can be attached yet. Value
            // starts as an empty string, not null. Hidden is left at its default, false.
            this.Name = string.Empty;
            this.Description = string.Empty;
            this.RuntimeName = string.Empty;
            this.Value = string.Empty;
            this.Type = string.Empty;
            this.Required = false;
            this.ReadOnly = false;
            this.Queryable = false;
            this.IsCustom = false;
            // Both conversions dereference InputFieldData without a null check, so it must be
            // non-null before either is called.
            this.InputFieldData = new Sdk.Model.Integration.FieldDataCollection();
        }

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the name of the runtime.
        /// </summary>
        /// <value>The name of the runtime.</value>
        [DataMember(Name = "RuntimeName", Order = 2, IsRequired = false)]
        public string RuntimeName
        {
            get
            {
                return runtimeName;
            }
            set
            {
                runtimeName = value;
                OnPropertyChanged("RuntimeName");
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "This is valid")]
        [DataMember(Name = "Type", Order = 3, IsRequired = false)]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                OnPropertyChanged("Type");
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public object Value
        {
            get
            {
                return dataValue;
            }
            // Declared as object, so whatever is stored here must be a type the serializer knows,
            // or serialization fails.
            set
            {
                dataValue = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        [DataMember(Name = "Description", Order = 5, IsRequired = false)]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [required].
        /// </summary>
        /// <value><c>true</c> if [required]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Required", Order = 6, IsRequired = false)]
        public bool Required { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [read only].
        /// </summary>
        /// <value><c>true</c> if [read only]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "ReadOnly", Order = 7, IsRequired = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IntegrationData"/> is hidden.
        /// </summary>
        /// <value><c>true</c> if hidden; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Hidden", Order = 8, IsRequired = false)]
        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IntegrationData"/> is queryable.
        /// </summary>
        /// <value><c>true</c> if queryable; otherwise, <c>false</c>.</value>
        [DataMember(Name = "Queryable", Order = 9, IsRequired = false)]
        public bool Queryable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is custom.
        /// </summary>
        /// <value><c>true</c> if custom; otherwise, <c>false</c>.</value>
        [DataMember(Name = "IsCustom", Order = 10, IsRequired = false)]
        public bool IsCustom { get; set; }

        /// <summary>
        /// Gets or sets the input field data.
        /// </summary>
        /// <value>
        /// The input field data.
        /// </value>
        [DataMember(Name = "InputFieldData", Order = 11, IsRequired = false)]
        public FieldDataCollection InputFieldData { get; set; }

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
        /// Converts the Sdk Model IntegrationData to the DataObject
        /// </summary>
        /// <returns>
        /// An instance of the Model
        /// </returns>
        public DalsaTix.Core.Model.Integration.IntegrationData ConvertToCoreModel()
        {
            CoreModel.Integration.IntegrationData integrationData = new CoreModel.Integration.IntegrationData();
            integrationData.Name = this.Name;
            integrationData.RuntimeName = this.RuntimeName;
            integrationData.Required = this.Required;
            integrationData.ReadOnly = this.ReadOnly;
            integrationData.Queryable = this.Queryable;
            integrationData.Description = this.Description;
            integrationData.Hidden = this.Hidden;
            integrationData.Type = this.Type;
            // An SDK FieldData is converted to the core FieldData. Any other value, such as the
            // string "42" or null, is passed on unchanged.
            if (this.Value is FieldData)
            {
                integrationData.Value = ((FieldData)this.Value).ConvertToCoreModel();
            }
            else
            {
                integrationData.Value = this.Value;
            }
            integrationData.IsCustom = this.IsCustom;

            // Converted items are appended one by one to the core object's collection.
            foreach (CoreModel.Integration.FieldData fieldData in this.InputFieldData.ConvertToCoreModel())
            {
                integrationData.InputFieldData.Add(fieldData);
            }
            return integrationData;
        }

        /// <summary>
        /// Converts the Data object CoreModelObject to the Sdk Model in the Sdk Layer
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(CoreModel.Integration.IntegrationData coreModelObject)
        {
            // The null check runs before any property is overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Type = coreModelObject.Type;
            // Mirror of ConvertToCoreModel: a core FieldData becomes a new SDK FieldData, and
            // anything else is kept as is.
            if (coreModelObject.Value is CoreModel.Integration.FieldData)
            {
                FieldData fieldData = new FieldData();
                fieldData.ConvertFromCoreModel((CoreModel.Integration.FieldData)coreModelObject.Value);
                this.Value = fieldData;
            }
            else
            {
                this.Value = coreModelObject.Value;
            }
            this.RuntimeName = coreModelObject.RuntimeName;
            this.Required = coreModelObject.Required;
            this.ReadOnly = coreModelObject.ReadOnly;
            this.Queryable = coreModelObject.Queryable;
            this.Hidden = coreModelObject.Hidden;
            this.Description = coreModelObject.Description;
            this.IsCustom = coreModelObject.IsCustom;
            // Fills the existing InputFieldData collection instead of assigning a new one.
            this.InputFieldData.ConvertFromCoreModel(coreModelObject.InputFieldData);
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is attached; invoking it then would throw.
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs sortDetailsChange = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, sortDetailsChange);
            }
        }
    }
}
