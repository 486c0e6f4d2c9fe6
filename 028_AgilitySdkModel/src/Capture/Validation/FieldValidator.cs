using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreFieldValidator = DalsaTix.Core.Model.Capture.Validation.FieldValidator;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;
using FieldValidatorType = DalsaTix.Core.Model.Enumerations.FieldValidatorType;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides the base definition for a field validator.
    /// </summary>
    [DataContract(Name = "FieldValidator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlInclude(typeof(BusinessRuleFieldValidator))]
    [KnownType(typeof(BusinessRuleFieldValidator))]
    [XmlInclude(typeof(RegularExpressionValidator))]
    [KnownType(typeof(RegularExpressionValidator))]
    [XmlInclude(typeof(DateValidator))]
    [KnownType(typeof(DateValidator))]
    [XmlInclude(typeof(StandardValidator))]
    [KnownType(typeof(StandardValidator))]
    public class FieldValidator : Validator, ICoreModelConvertible<CoreValidator>
    {
        #region Fields

        /// <summary>
        /// Stores whether the field is allowed to have no value.
        /// </summary>
        private bool allowEmptyField;

        /// <summary>
        /// Stores the field validator type.
        /// </summary>
        private short fieldValidatorType;

        /// <summary>
        /// Stores whether the validation rule can make uncertain extraction valid.
        /// </summary>
        private bool canRuleMakeUncertainExtractionValid;

        #endregion
        #region Constructors & Destructor

        /// <summary>
        /// The base constructor runs first, and an empty identity is then assigned. That keeps
        /// Identity non-null for the conversions and for derived types.
        /// </summary>
        public FieldValidator() : base()
        {
            this.Identity = new ValidatorIdentity();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets whether the field is allowed to have no value.
        /// </summary>
        /// <value>
        ///   <c>true</c> if allow empty field; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 0)]
        public bool AllowEmptyField
        {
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
        /// Gets or sets the field validator type.
        /// </summary>
        /// <value>
        /// The field validator type.
        /// </value>
        [DataMember(IsRequired = false, Order = 1)]
        public short FieldValidatorType
        {
            get
            {
                return this.fieldValidatorType;
            }

            set
            {
                this.fieldValidatorType = value;

                this.OnPropertyChanged("FieldValidatorType");
            }
        }

        /// <summary>
        /// Gets or sets whether the validation rule can make uncertain extraction valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if validation rule can make uncertain extraction valid; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 2)]
        public bool CanValidationRuleMakeUncertainExtractionResultsValid
        {
            get
            {
                return this.canRuleMakeUncertainExtractionValid;
            }

            set
            {
                this.canRuleMakeUncertainExtractionValid = value;

                this.OnPropertyChanged("CanValidationRuleMakeUncertainExtractionResultsValid");
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override CoreValidator ConvertToCoreModel()
        {
            var coreObject = new CoreFieldValidator();

            // The base fills the shared validator members into this core object. The cast holds
            // because the instance passed in is a CoreFieldValidator.
            coreObject = (CoreFieldValidator)base.ConvertToCoreModel(coreObject);

            coreObject.AllowEmptyField = this.AllowEmptyField;

            // The short is cast straight to the core enum with no range check. A value outside the
            // enum is kept as an undefined enum value.
            coreObject.FieldValidatorType = (FieldValidatorType)this.FieldValidatorType;

            coreObject.CanValidationRuleMakeUncertainExtractionResultsValid = this
                .CanValidationRuleMakeUncertainExtractionResultsValid;

            return coreObject;
        }

        /// <summary>
        /// Derived validators call this with their own core subtype, so the shared field settings
        /// land on that object. The argument must be a CoreFieldValidator or a subtype, or the cast
        /// throws InvalidCastException.
        /// </summary>
        public CoreValidator ConvertToCoreModel(CoreValidator coreFieldValidator)
        {
            ArgumentValidator.ValidateForNotNull("coreFieldValidator", coreFieldValidator);

            var coreObject = (CoreFieldValidator)base.ConvertToCoreModel(coreFieldValidator);

            coreObject.AllowEmptyField = this.AllowEmptyField;

            coreObject.FieldValidatorType = (FieldValidatorType)this.FieldValidatorType;

            coreObject.CanValidationRuleMakeUncertainExtractionResultsValid = this
                .CanValidationRuleMakeUncertainExtractionResultsValid;

            return coreObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(CoreValidator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The cast throws InvalidCastException when the core object is not a
            // CoreFieldValidator.
            var coreObject = (CoreFieldValidator)coreModelObject;

            base.ConvertFromCoreModel(coreObject);

            this.AllowEmptyField = coreObject.AllowEmptyField;

            // Going back, the enum becomes a short, so the round trip keeps the numeric value
            // whatever it is.
            this.FieldValidatorType = (short)coreObject.FieldValidatorType;

            this.CanValidationRuleMakeUncertainExtractionResultsValid = coreObject
                .CanValidationRuleMakeUncertainExtractionResultsValid;
        }

        #endregion
    }
}
