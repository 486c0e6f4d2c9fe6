namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Variables;
    using CoreModel = DalsaTix.Core.Model;

    /// <summary>
    /// This class provides contract for the CrmField
    /// </summary>
    [DataContract(Name = "CrmField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CrmField : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Integration.CrmField>
    {
        private string attributeName;
        private object attributeValue;
        private string type;
        private string variableId;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        /// <value>
        /// The name of the attribute.
        /// </value>
        [DataMember(Name = "AttributeName", Order = 1, IsRequired = false)]
        public string AttributeName
        {
            get
            {
                return attributeName;
            }
            set
            {
                // Assigns and raises PropertyChanged on every set, even when the new value equals
                // the old one; the other setters here do the same.
                attributeName = value;
                OnPropertyChanged("AttributeName");
            }
        }

        /// <summary>
        /// Gets or sets the value of the attribute.
        /// </summary>
        /// <value>
        /// The value of the attribute.
        /// </value>
        [DataMember(Name = "AttributeValue", Order = 2, IsRequired = false)]
        public object AttributeValue
        {
            get
            {
                return attributeValue;
            }
            set
            {
                attributeValue = value;
                OnPropertyChanged("AttributeValue");
            }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [DataMember(Name = "Type", Order = 3, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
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
        /// Gets or sets the variable id.
        /// </summary>
        /// <value>
        /// The variable id.
        /// </value>
        [DataMember(Name = "VariableId", Order = 4, IsRequired = false)]
        public string VariableId
        {
            get
            {
                return variableId;
            }
            set
            {
                variableId = value;
                OnPropertyChanged("VariableId");
            }
        }


        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>
        /// The extension data object.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Convert from CrmField SimplifiedModel to CrmField DataObject.
        /// </summary>
        /// <returns>CrmField DataObject</returns>
        public CoreModel.Integration.CrmField ConvertToCoreModel()
        {
            // Type and VariableId map to differently named core members, FieldType and
            // VariableName. AttributeValue is handed over as the same reference, not a copy.
            // ExtensionData is not carried into the core model.
            CoreModel.Integration.CrmField CrmField = new CoreModel.Integration.CrmField
            {
                AttributeName = this.AttributeName,
                AttributeValue = this.AttributeValue,
                FieldType = this.Type,
                VariableName = this.VariableId
            };
            return CrmField;
        }

        /// <summary>
        /// Convert from CrmField DataObject to CrmField SimplifiedModel.
        /// </summary>
        /// <param name="coreModelObject">CrmField DataObject</param>
        public void ConvertFromCoreModel(CoreModel.Integration.CrmField coreModelObject)
        {
            // The null check comes before any assignment, so no property is read from a null
            // source.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each assignment goes through a setter, so one conversion raises four PropertyChanged
            // notifications when a handler is attached.
            this.AttributeName = coreModelObject.AttributeName;
            this.AttributeValue = coreModelObject.AttributeValue;
            this.Type = coreModelObject.FieldType;
            this.VariableId = coreModelObject.VariableName;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The event is null while no handler is attached; invoking it then would throw.
            if (this.PropertyChanged != null)
            {
                PropertyChangedEventArgs jobStatusChanged = new PropertyChangedEventArgs(propertyName);
                this.PropertyChanged(this, jobStatusChanged);
            }
        }
    }
}
