namespace Agility.Sdk.Model.Capture.Validation
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.BusinessRules;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents a field validator
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "BusinessRuleFieldValidator")]
    public class BusinessRuleFieldValidator : FieldValidator, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        /// <summary>
        /// Represents the object of BusinessRuleIdentity type
        /// </summary>
        private BusinessRuleIdentity businessRule;

        /// <summary>
        /// This object represents ErrorMessage
        /// </summary>
        private string errorMessage;

        /// <summary>
        /// Represents a collection object BusinessRuleValidatorInputCollection
        /// </summary>
        private BusinessRuleValidatorInputCollection businessRuleValidatorInputs;

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessRuleFieldValidator"/> class.
        /// </summary>
        public BusinessRuleFieldValidator()
        {
            // Both must be non-null: ConvertFromCoreModel fills both in place.
            this.BusinessRule = new BusinessRuleIdentity();
            this.BusinessRuleValidatorInputs = new BusinessRuleValidatorInputCollection();
            // Identity comes from the base class and is given a fresh instance here too.
            this.Identity = new ValidatorIdentity();
        }

        /// <summary>
        /// Gets or sets the BusinessRule
        /// </summary>
        [DataMember(Name = "BusinessRules", Order = 0, IsRequired = false)]
        public BusinessRuleIdentity BusinessRule
        {
            // Serialized as BusinessRules, the data member name, not as the property name.
            get
            {
                return businessRule;
            }

            set
            {
                businessRule = value;
                this.OnPropertyChanged("BusinessRule");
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
                this.OnPropertyChanged("ErrorMessage");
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
                // Raised with the property name, not the data member name, so bindings match it.
                OnPropertyChanged("BusinessRuleValidatorInputs");
            }
        }

        /// <summary>
        /// Converts To Core Model
        /// </summary>
        /// <returns>Returns a validator</returns>
        public override DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            var coreBusinessRuleFieldValidator = new DalsaTix.Core.Model.Capture.Validation.BusinessRuleFieldValidator();
            // Inherited members are copied first by the overload that fills the given object; the
            // cast assumes that overload returns the object it received.
            coreBusinessRuleFieldValidator = (DalsaTix.Core.Model.Capture.Validation.BusinessRuleFieldValidator)this.ConvertToCoreModel(coreBusinessRuleFieldValidator);

            if (this.BusinessRule != null)
            {
                coreBusinessRuleFieldValidator.BusinessRule = this.BusinessRule.ConvertToCoreModel();
            }

            // Like BusinessRule, the inputs are only converted when non-null; converted items are
            // added to the core object's own collection.
            if (this.BusinessRuleValidatorInputs != null)
            {
                foreach (var item in this.BusinessRuleValidatorInputs.ConvertToCoreModel())
                {
                    coreBusinessRuleFieldValidator.BusinessRuleValidatorInputs.Add(item);
                }
            }

            return coreBusinessRuleFieldValidator;
        }

        /// <summary>
        /// Converts To Proxy
        /// </summary>
        /// <param name="coreModelObject">A validator</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Throws InvalidCastException if the core validator is not a
            // BusinessRuleFieldValidator.
            var coreBusinessRuleFieldValidator = (DalsaTix.Core.Model.Capture.Validation.BusinessRuleFieldValidator)coreModelObject;

            // Base members are filled before the members specific to this class.
            base.ConvertFromCoreModel(coreBusinessRuleFieldValidator);

            if (coreBusinessRuleFieldValidator.BusinessRule != null)
            {
                this.BusinessRule.ConvertFromCoreModel(coreBusinessRuleFieldValidator.BusinessRule);
            }

            // When the core inputs are null the existing collection is kept as it is.
            if (coreBusinessRuleFieldValidator.BusinessRuleValidatorInputs != null)
            {
                this.BusinessRuleValidatorInputs.ConvertFromCoreModel(coreBusinessRuleFieldValidator.BusinessRuleValidatorInputs);
            }
        }
    }
}
