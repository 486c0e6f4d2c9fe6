using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Setting Name or Value does not raise PropertyChanged; a caller that needs notification calls
    /// OnPropertyChanged itself. Orders start at 0 here and at 1 in the other capture contracts;
    /// only their relative order affects the serialized element sequence.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldValue : INotifyPropertyChanged, IExtensibleDataObject,
        ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldValue>
    {
        public RuntimeFieldValue()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Field Name
        /// </summary>
        [DataMember(Name = "Name", IsRequired = false, Order = 0)]
        public string Name { get; set; }

        /// <summary>
        /// Field Value
        /// </summary>
        [DataMember(Name = "Value", IsRequired = false, Order = 1)]
        public string Value { get; set; }

        /// <summary>
        /// Additional data that is stored on the data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// ExtensionData is not carried over, so unknown members are dropped on conversion.
        /// </summary>
        public DalsaTix.Core.Model.Capture.RuntimeFieldValue ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.RuntimeFieldValue
            {
                Name = Name,
                Value = Value
            };
        }

        /// <summary>
        /// A null argument throws before either property changes. No PropertyChanged event is
        /// raised for the copied values.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            Value = coreModelObject.Value;
            Name = coreModelObject.Name;
        }

        /// <summary>
        /// Classes use this method to notify the INotifyPropertyChanged instance they fired the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">Name of the property that changed</param>
        public void OnPropertyChanged(String propertyName)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

    /// <summary>
    /// Collection of field values.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFieldValueCollection : BaseCollection<RuntimeFieldValue, DalsaTix.Core.Model.Capture.RuntimeFieldValue>
    {
    }
}
