namespace Agility.Sdk.Model.Capture.Formatting
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents the Identity of a <see cref="Formatter"/> object. 
    /// The framework uses <see cref="Formatter"/> object to instruct field formatting.
    /// Field formatting is processed on a field of raw OCR text yield field data based on 
    /// a formatting algorithm (e.g. converting a string of 'Sep' to 'september').
    /// The system performs field formatting in the 
    /// layout-matching pipeline. The layout-matching pipeline is a process flow. 
    /// Every image that is captured executes layout-matching in its vertical/capture type.
    /// <para>
    /// When a Layout is configured to format a field with an instance of <see cref="Formatter"/> 
    /// objects, the <see cref="Id"/> of that <see cref="Formatter"/> object is referenced in the 
    /// Layout Document  Field’s property.
    /// </para>
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormatterIdentity : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity>
    {
        /// <summary>
        /// Stores the identifier value.
        /// </summary>
        private string id;
        /// <summary>
        /// Stores the name value
        /// </summary>
        private string name;
        /// <summary>
        /// Initializes a new instance of the <see cref="FormatterIdentity"/> class.
        /// </summary>
        public FormatterIdentity()
        {
            // Setting the properties here raises PropertyChanged, but no handler can be attached
            // yet. The data contract serializer does not run this constructor. A deserialized
            // instance whose message omits Id or Name therefore holds null there, not an empty
            // string.
            this.Id = string.Empty;
            this.Name = string.Empty;
        }

        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the unique identifier for this formatter. I.e. the Agility object id.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        [Identity]
        public string Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
                this.OnPropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name of the formatter as defined by the user in 
        /// Agility Designer Formatter page.
        ///<para>
        /// Agility Designer UI: Resource tree > Capture > Formatter
        /// </para>
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name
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
        /// IExtensibleDataObject member.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The core model object
        /// </returns>
        public DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity ConvertToCoreModel()
        {
            // Only Id and Name are passed to the core object. ExtensionData, which holds members
            // this contract does not know, stays on this instance.
            return new DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity
                           {
                               Id = this.Id,
                               Name = this.Name
                           };
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity coreModelObject)
        {
            // Null is rejected before any property is touched, so a rejected call leaves this
            // instance unchanged.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            var coreObject = (DalsaTix.Core.Model.Capture.Formatting.FormatterIdentity)coreModelObject;
            
            // Each assignment goes through its setter, so subscribers get two PropertyChanged
            // events, Id first and then Name.
            this.Id = coreObject.Id;
            this.Name = coreObject.Name;
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            var eventArgs = new PropertyChangedEventArgs(propertyName);
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
