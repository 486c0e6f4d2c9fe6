namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using System.ComponentModel;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents the Mapping between Event Parameter and Action Input/Output.
    /// </summary>
    [DataContract(Name = "MappedIntegrationData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MappedIntegrationData : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Integration.MappedIntegrationData>
    {

        /// <summary>
        /// Data to be mapped.
        /// </summary>
        private IntegrationData data;

        /// <summary>
        /// ExtensionDataObject
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappedIntegrationData"/> class.
        /// To set default values.
        /// </summary>
        public MappedIntegrationData()
        {
            // Objects built in code start with empty strings rather than null. Deserialized
            // objects skip this constructor, so members absent from the message stay null.
            // LiteralValue is typed object, so its default is an empty string object.
            this.MappingDataId = string.Empty;
            this.LiteralValue = string.Empty;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the Integration Data.
        /// </summary>
        /// <value>Represents the integration data value.</value>
        [DataMember(Name = "Data", Order = 2, IsRequired = false)]
        public IntegrationData Data
        {
            get
            {
                return this.data;
            }

            set
            {
                this.data = value;
                // Data is the only property here that raises PropertyChanged. MappingDataId is
                // serialized first (Order 1), ahead of Data (Order 2).
                OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// Gets or sets the Identifier for the Action Input/Output.
        /// </summary>
        /// <value>Represents the mapping data identity value.</value>
        [DataMember(Name = "MappingDataId", Order = 1, IsRequired = false)]
        public string MappingDataId { get; set; }

        /// <summary>
        /// Gets or sets the Type of the Action.
        /// </summary>
        /// <value>Represents the mapping type value.</value>
        [DataMember(Name = "MappingType", Order = 3, IsRequired = false)]
        public short MappingType { get; set; }

        /// <summary>
        /// Gets or sets the Literal data value to be mapped.
        /// </summary>
        /// <value>Represents the literal value of the integration.</value>
        [DataMember(Name = "LiteralValue", Order = 4, IsRequired = false)]
        public object LiteralValue { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or Sets the ExtensionData.
        /// </summary>
        /// <value>Represents the extension data object value.</value>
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

        #endregion

        #region Convert To Core Model

        /// <summary>
        /// This method is used to convert data contract model to core model (server side object).
        /// </summary>
        /// <returns>
        /// Mapped Integration Data
        /// </returns>
        public DalsaTix.Core.Model.Integration.MappedIntegrationData ConvertToCoreModel()
        {
            // The cast from short to DataMappingType does not check that the number is a defined
            // enum member, so an unknown value passes through unchanged.
            var mappedIntegrationData = new DalsaTix.Core.Model.Integration.MappedIntegrationData()
            {
                LiteralValue = this.LiteralValue,
                MappingDataId = this.MappingDataId,
                MappingType = this.MappingType,
            };

            // A null Data leaves the core Data at whatever the core constructor gives it.
            if (this.Data != null)
            {
                mappedIntegrationData.Data = new DalsaTix.Core.Model.Integration.IntegrationData();
                mappedIntegrationData.Data = this.Data.ConvertToCoreModel();
            }

            return mappedIntegrationData;
        }


        /// <summary>
        /// This method is used to convert server object (Core Model) to SDK model (Client side object).
        /// </summary>
        /// <param name="coreModelObject">the core model object is not null</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MappedIntegrationData coreModelObject)
        {
            // Rejects a null source before any field is copied.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // LiteralValue is shared by reference with the core object.
            this.LiteralValue = coreModelObject.LiteralValue;
            this.MappingDataId = coreModelObject.MappingDataId;
            // The enum value must fit in a short to match the wire type.
            this.MappingType = (short)coreModelObject.MappingType;

            // A null core Data keeps any existing Data instead of clearing it.
            if (coreModelObject.Data != null)
            {
                // The setter raises PropertyChanged here, while the new object is still empty. It
                // is filled by the next line.
                this.Data = new IntegrationData();
                this.Data.ConvertFromCoreModel(coreModelObject.Data);
                
            }
        }
        #endregion

        /// <summary>
        /// This method is used to update the property value.
        /// </summary>        
        /// <param name="propertyName">Name of the Property.</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
