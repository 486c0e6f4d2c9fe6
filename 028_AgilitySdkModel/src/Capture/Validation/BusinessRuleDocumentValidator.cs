namespace Agility.Sdk.Model.Capture.Validation
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents a  document validator
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "BusinessRuleDocumentValidator")]
    public class BusinessRuleDocumentValidator : DocumentValidator, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        /// <summary>
        /// Represents the object of BusinessRuleIdentity type
        /// </summary>
        private Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity businessRule;

        /// <summary>
        /// This object represents ErrorMessage
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Represents a collection object BusinessRuleValidatorInputCollection
        /// </summary>
        private BusinessRuleValidatorInputCollection businessRuleValidatorInputs;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRuleDocumentValidator"/> class.
        /// </summary>
        public BusinessRuleDocumentValidator()
        {
            // Both must be non-null: ConvertFromCoreModel fills both in place.
            this.BusinessRule = new Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity();
            this.BusinessRuleValidatorInputs = new BusinessRuleValidatorInputCollection();
            // Identity is inherited; it is set here as well so this subtype starts with its own
            // identity object.
            this.Identity = new ValidatorIdentity();
        }
        
        /// <summary>
        /// Gets or sets the BusinessRule
        /// </summary>
        [DataMember(Name = "BusinessRules", Order = 0, IsRequired = false)]
        public Agility.Sdk.Model.BusinessRules.BusinessRuleIdentity BusinessRule
        {
            // On the wire this member is named BusinessRules, so renaming the property does not
            // change the serialized name.
            get
            {
                return businessRule;
            }

            set
            {
                businessRule = value;
                OnPropertyChanged("BusinessRule");
            }
        }

        /// <summary>
        /// Gets or sets the ErrorMessage
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                OnPropertyChanged("ErrorMessage");
            }
        }

        /// <summary>
        /// Gets or sets the BusinessRuleValidatorInputs
        /// </summary>
        [DataMember(Name = "BusinessRuleInputs", Order = 2, IsRequired = false)]
        public BusinessRuleValidatorInputCollection BusinessRuleValidatorInputs
        {
            get
            {
                return businessRuleValidatorInputs;
            }

            set
            {
                businessRuleValidatorInputs = value;
                // The event is raised under the property name, not the data member name
                // BusinessRuleInputs.
                OnPropertyChanged("BusinessRuleValidatorInputs");
            }
        }

        /// <summary>
        /// Converts To Core Model
        /// </summary>
        /// <returns>Returns a validator</returns>
        public override DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            var coreBusinessRuleDocumentValidator = new DalsaTix.Core.Model.Capture.Validation.BusinessRuleDocumentValidator();
            // Inherited members are copied first through the overload that fills a given object;
            // the cast assumes it returns that same core instance.
            coreBusinessRuleDocumentValidator = (DalsaTix.Core.Model.Capture.Validation.BusinessRuleDocumentValidator)this.ConvertToCoreModel(coreBusinessRuleDocumentValidator);

            if (this.BusinessRule != null)
            {
                coreBusinessRuleDocumentValidator.BusinessRule = this.BusinessRule.ConvertToCoreModel();
            }

            // Like BusinessRule, the inputs are only converted when non-null; items are appended
            // to the core object's collection.
            if (this.BusinessRuleValidatorInputs != null)
            {
                foreach (var item in this.BusinessRuleValidatorInputs.ConvertToCoreModel())
                {
                    coreBusinessRuleDocumentValidator.BusinessRuleValidatorInputs.Add(item);
                }
            }

            return coreBusinessRuleDocumentValidator;
        }
        
        /// <summary>
        /// Converts To Proxy
        /// </summary>
        /// <param name="coreModelObject">A validator</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A core validator of any other type makes this cast throw InvalidCastException.
            var coreBusinessRuleDocumentValidator = (DalsaTix.Core.Model.Capture.Validation.BusinessRuleDocumentValidator)coreModelObject;

            // Inherited members are filled before the business rule and its inputs.
            base.ConvertFromCoreModel(coreBusinessRuleDocumentValidator);

            if (coreBusinessRuleDocumentValidator.BusinessRule != null)
            {
                this.BusinessRule.ConvertFromCoreModel(coreBusinessRuleDocumentValidator.BusinessRule);
            }

            // A null core input collection leaves the current collection unchanged.
            if (coreBusinessRuleDocumentValidator.BusinessRuleValidatorInputs != null)
            {
                this.BusinessRuleValidatorInputs.ConvertFromCoreModel(coreBusinessRuleDocumentValidator.BusinessRuleValidatorInputs);
            }
        }
    }
}
