namespace Agility.Sdk.Model.Capture.Formatting
{
    using System.ComponentModel;
    using Agility.Common.Validation;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using DalsaTix.Core.Model.Capture.Formatting;
    using Interfaces.CoreModelConversion;

    /// <summary>
    /// Base Formatter object.
    /// </summary>
    [XmlInclude(typeof(AmountFormatter))]
    [KnownType(typeof(AmountFormatter))]
    [XmlInclude(typeof(BusinessRuleFormatter))]
    [KnownType(typeof(BusinessRuleFormatter))]
    [XmlInclude(typeof(DateFormatter))]
    [KnownType(typeof(DateFormatter))]
    [XmlInclude(typeof(PercentageFormatter))]
    [KnownType(typeof(PercentageFormatter))]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Formatter : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.Formatter>
    {
        /// <summary>
        /// This is a local copy of the public property. Create this copy so we do not call the public property inside the class.
        /// We can sub-class public properties and they could have new functionality. Therefore we use the private copy which 
        /// is not visible to the sub-classes.
        /// </summary>
        private bool allowEmptyField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Formatter"/> class.
        /// </summary>
        public Formatter()
        {
        }

        /// <summary>
        /// PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets a value indicating whether [allow empty field].
        /// </summary>
        /// <value><c>true</c> if [allow empty field]; otherwise, <c>false</c>.</value>
        [DataMember(Name = "AllowEmptyField", Order = 0, IsRequired = false)]
        public bool AllowEmptyField
        {
            // AllowEmptyField is serialized ahead of the members of every subclass.
            get 
            {
                return this.allowEmptyField;
            }
            
            set 
            {
                this.allowEmptyField = value;
                this.OnPropertyChanged("AllowEmptyField");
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
        /// <returns>The core model object</returns>
        public virtual DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel()
        {
            // Only the subclasses produce a core object, so a plain Formatter converts to null. A
            // new subclass must also be listed in the KnownType and XmlInclude attributes on this
            // class. Without that, serializers reject it when it is sent through a member typed as
            // Formatter.
            return null;
        }

        /// <summary>
        /// Converts to core model with properties common to all formatters.
        /// </summary>
        /// <param name="coreFormatterObject">The core formatter object.</param>
        /// <returns>The core formatter object with all SDK properties converted</returns>
        public DalsaTix.Core.Model.Capture.Formatting.Formatter ConvertToCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreFormatterObject)
        {
            // Subclasses pass a freshly created core object of their own subtype and cast the
            // result back. That cast holds because the same instance is returned.
            ArgumentValidator.ValidateForNotNull("coreFormatterObject", coreFormatterObject);
            coreFormatterObject.AllowEmptyField = this.AllowEmptyField;

            return coreFormatterObject;
        }

        /// <summary>
        /// Convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.Formatter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Subclass overrides call this after their own cast, so AllowEmptyField is copied for
            // every subtype.
            this.AllowEmptyField = coreModelObject.AllowEmptyField;
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of the property that has changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            var eventArgs = new PropertyChangedEventArgs(propertyName);
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null delegate to invoke. The method is protected so that
            // subclasses raise the same event.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
