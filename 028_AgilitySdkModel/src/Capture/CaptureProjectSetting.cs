/*
 * Holds one setting of a capture project as four strings and a short index, serialized as a data
 * contract and converted field by field to and from the core model type. Every setter stores its
 * value and then raises PropertyChanged by calling OnPropertyChanged, which is public so callers
 * can raise the event for any name. ConvertToCoreModel copies all five values into a new core
 * object. ConvertFromCoreModel validates its argument and then assigns all five back through the
 * setters, so each conversion from core raises five notifications.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using CoreModel = DalsaTix.Core.Model;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Represents a single configurable item associated with a Galtarix Capture project
    /// </summary>
    [DataContract(Name = "CaptureProjectSetting", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureProjectSetting : INotifyPropertyChanged, IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<CoreModel.Capture.CaptureProjectSetting>
    {
        #region Fields

        /// <summary>
        /// Backing fields for the five serialized properties; the string fields start null and
        /// index starts at zero until set.
        /// </summary>
        private string itemType;        
        private string configurableItem;
        private string property;
        private string value;
        private short index;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// The data contract serializer does not run constructors when deserializing, so nothing
        /// placed here would apply to received instances.
        /// </summary>
        public CaptureProjectSetting()
        {
           
        }

        #endregion Constructor

        #region Events

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Identifies the type of the configurable item
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        [DataMember(Name = "ItemType", Order = 1, IsRequired = false)]
        public string ItemType
        {
            get { return itemType; }
            set
            {
                itemType = value;
                OnPropertyChanged("ItemType");
            }
        }

        /// <summary>
        /// Identifies the item in Galtarix Capture
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        [DataMember(Name = "ConfigurableItem", Order = 2, IsRequired = false)]
        public string ConfigurableItem
        {
            get { return configurableItem; }
            set
            {
                configurableItem = value;
                OnPropertyChanged("ConfigurableItem");
            }
        }

        /// <summary>
        /// The item property container element
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        [DataMember(Name = "Property", Order = 3, IsRequired = false)]
        public string Property
        {
            get { return property; }
            set
            {
                property = value;
                OnPropertyChanged("Property");
            }
        }

        /// <summary>
        /// The setting value
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        [DataMember(Name = "Value", Order = 4, IsRequired = false)]
        public string Value
        {
            get { return value; }
            set
            {
                // The this qualifier is needed because the field shares its name with the setter's
                // implicit value parameter; without it the parameter would be assigned to itself.
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// The setting Index
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        [DataMember(Name = "Index", Order = 5, IsRequired = false)]
        public short Index
        {
            // Index is a short, so it has no null case, and a missing serialized element leaves it
            // at zero.
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }



        /// <summary>
        /// See http://msdn.microsoft.com/en-us/library/aa347875.aspx
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "value", Justification = "ok")]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Properties

        #region ConvertToCoreModel()

        /// <summary>
        /// Convert the Model to the core type.
        /// </summary>
        /// <returns>Core model type.</returns>
        public CoreModel.Capture.CaptureProjectSetting ConvertToCoreModel()
        {
            // Values are copied as they are, with no trimming or checks, and null strings pass
            // through as null. For example ItemType null, Value "5" and Index 2 give a core
            // setting holding the same three values.
            var coreModelData = new CoreModel.Capture.CaptureProjectSetting()
            {
                ItemType = this.ItemType,
                ConfigurableItem=this.ConfigurableItem,
                Property=this.Property,
                Value=this.Value,
                Index=this.Index
                
            };


            return coreModelData;
        }

        /// <summary>
        /// Convert from the core model type ot the model
        /// </summary>
        /// <param name="coreModelObject">Core model object</param>
        public void ConvertFromCoreModel(CoreModel.Capture.CaptureProjectSetting coreModelObject)
        {
            // The argument is validated before any of its members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Assignment goes through the property setters rather than the fields, so each of the
            // five values raises PropertyChanged, even when a core value is null or unchanged.
            this.ItemType = coreModelObject.ItemType;
            this.ConfigurableItem = coreModelObject.ConfigurableItem;
            this.Property = coreModelObject.Property;
            this.Value = coreModelObject.Value;
            this.Index = coreModelObject.Index;
            
           
        }

        #endregion ConvertToCoreModel()

        /// <summary>
        /// Public, so any caller may raise PropertyChanged with any name, including one that is not
        /// a property of this class.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is read once into a local so an unsubscribe between the check and the
            // call cannot leave a null delegate to invoke.
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                System.ComponentModel.PropertyChangedEventArgs e = new System.ComponentModel.PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
