namespace Agility.Sdk.Model.Capture.Validation
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Summary Validator Object
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "ValidatorSummary")]
    public class ValidatorSummary : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.ValidatorSummary>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidatorSummary"/> class.
        /// </summary>
        public ValidatorSummary()
        {
            // Both must be non-null, because the conversions in both directions dereference
            // Identity and Category without a check.
            this.Identity = new ValidatorIdentity();
            this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
        }
        
        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
                
        /// <summary>
        /// Gets or sets the Identity
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ValidatorIdentity Identity { get; set; }
        
        /// <summary>
        /// Gets or sets the Category
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the  ValidatorType.
        /// </summary>
        /// <value>The validator type.</value>
        [DataMember(Name = "ValidatorType", Order = 2, IsRequired = false)]
        public short ValidatorType { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Converts the proxy to a core model.
        /// </summary>
        /// <returns>The validator summary object, represented as a core model object.</returns>
        public virtual DalsaTix.Core.Model.Capture.Validation.ValidatorSummary ConvertToCoreModel()
        {
            return null;
        }

        /// <summary>
        /// Converts the proxy to a core model.
        /// </summary>
        /// <param name="coreValidatorObject">The core validator object</param>
        /// <returns>Validator Summary object</returns>
        public DalsaTix.Core.Model.Capture.Validation.ValidatorSummary ConvertToCoreModel(DalsaTix.Core.Model.Capture.Validation.ValidatorSummary coreValidatorObject)
        {
            ArgumentValidator.ValidateForNotNull("coreValidatorObject", coreValidatorObject);
            // Fills the caller's object in place and returns that same reference.
            coreValidatorObject.Identity = this.Identity.ConvertToCoreModel();
            coreValidatorObject.Category = this.Category.ConvertToCoreModel();
            // The short is cast to FieldValidatorType without a range check, so any value passes
            // through; 99 becomes an enum value with no named member if none is defined for it.
            coreValidatorObject.ValidatorType = (DalsaTix.Core.Model.Enumerations.FieldValidatorType)this.ValidatorType;
            return coreValidatorObject;
        }

        /// <summary>
        /// Converts the core model to the proxy.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.ValidatorSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Identity and Category are filled in place, so the instances from the constructor
            // must still be present.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Category.ConvertFromCoreModel(coreModelObject.Category);
            // In the default unchecked context this narrowing keeps only the low 16 bits; an
            // underlying value of 70000 would arrive as 4464.
            this.ValidatorType = (short)coreModelObject.ValidatorType;
        }

        /// <summary>
        /// When implemented, this method is called when one of the properties of current instance is changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The local copy of the delegate avoids a null invocation if the last handler is
            // removed on another thread after the check.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }
}
