using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents the data passed as input to a calculation, condition, or loop element.
    /// </summary>
    [XmlInclude(typeof(object[]))]
    [KnownType(typeof(object[]))]
    [XmlInclude(typeof(object[][]))]
    [KnownType(typeof(object[][]))]
    [DataContract(Name = "BusinessRuleInput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleInput : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleInput>
    {
        private ExtensionDataObject extensionDataObjectvalue;
        private object inputValue;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the name of the variable in the business process that provides the data for the business rule input.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of input variable required for business rule. 
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember(Name = "Type", Order = 2, IsRequired = true)]
        public short Type { get; set; }

        /// <summary>
        /// Gets or sets the value of an input data for a business rule.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = true)]
        public object Value
        {
            // Value is typed object, so arrays cross the wire only because object[] and object[][]
            // are registered as known types on the class. All three members are IsRequired, so
            // DataContractSerializer rejects a message that lacks any of them.
            get => inputValue;
            set
            {
                // PropertyChanged is raised on every set, even when the value is the same. Name
                // and Type raise nothing.
                inputValue = value;
                OnPropertyChanged("Value");
            }
        }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return extensionDataObjectvalue;
            }

            set
            {
                extensionDataObjectvalue = value;
            }
        }
        #endregion IExtensibleDataObject Members

        #region ICoreModelConvertible Contracts

        /// <summary>
        /// Converts the current SDK model to a core model.
        /// </summary>
        /// <returns>The converted core model.</returns>
        public DalsaTix.Core.Model.BusinessRules.BusinessRuleInput ConvertToCoreModel()
        {
            // The short is cast to SimpleVariableType with no range check, so a number with no
            // matching enum member passes through unchanged.
            return new DalsaTix.Core.Model.BusinessRules.BusinessRuleInput
            {
                Name = this.Name,
                Type = (SimpleVariableType)this.Type,
                Value = this.Value
            };
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleInput coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Name = coreModelObject.Name;
            Type = (short)coreModelObject.Type;
            // This goes through the property, so subscribers are notified of the converted value.
            Value = coreModelObject.Value;
        }

        #endregion ICoreModelConvertible Contracts

        private void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied first so that a handler removed between the check and the
            // call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
