/*
 * Converts a validator that wraps a field validator, along with its category and last-modified
 * data, between this SDK model and the core model. The constructor creates the nested objects.
 * Converting to core builds a core GlobalFieldValidator, lets the base class fill the shared
 * validator fields, then converts each non-null nested object. Converting from core works the
 * other way: it casts the input, lets the base class fill the shared fields, chooses a concrete
 * validator class from the core validator's type, and then fills the nested objects in place.
 */
namespace Agility.Sdk.Model.Capture.Validation
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Field Validator which is global in nature
    /// </summary>
    [XmlInclude(typeof(FolderValidator))]
    [KnownType(typeof(FolderValidator))]
    [XmlInclude(typeof(StandardValidator))]
    [KnownType(typeof(StandardValidator))]
    [XmlInclude(typeof(DateValidator))]
    [KnownType(typeof(DateValidator))]
    [XmlInclude(typeof(RegularExpressionValidator))]
    [KnownType(typeof(RegularExpressionValidator))]
    [XmlInclude(typeof(DocumentValidator))]
    [KnownType(typeof(DocumentValidator))]
    [XmlInclude(typeof(FieldValidator))]
    [KnownType(typeof(FieldValidator))]
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "GlobalFieldValidator")]
    public class GlobalFieldValidator : Validator, IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Validation.Validator>
    {
        /// <summary>
        /// Represents the wrapped field validator
        /// </summary>
        private FieldValidator identity;

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalFieldValidator"/> class.
        /// </summary>
        public GlobalFieldValidator()
            : base()
        {
            // Initialize must run before ConvertFromCoreModel, because that method fills Category
            // and LastModifiedUser without creating them. Data-contract deserialization does not
            // run constructors, so these defaults are missing on instances created that way.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the Validator
        /// </summary>
        [DataMember(Name = "Validator", Order = 0, IsRequired = false)]
        public FieldValidator Validator
        {
            get
            {
                return identity;
            }

            set
            {
                identity = value;
                // The event is raised under the property name Validator, even though the backing
                // field is called identity.
                this.OnPropertyChanged("Validator");
            }
        }

        /// <summary>
        /// Gets or sets the Category
        /// </summary>
        [DataMember(Name = "Category", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedDate.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember(Name = "LastModifiedDate", Order = 2, IsRequired = false)]
        public DateTime LastModifiedDate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        /// <value>The last modified user.</value>
        [DataMember(Name = "LastModifiedUser", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser
        {
            get;
            set;
        }

        /// <summary>
        /// Converts to Core Model
        /// </summary>
        /// <returns>The Core Field Validator</returns>
        public override DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel()
        {
            var coreValidator = new DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator();
            // The base class fills the shared validator fields on the new core object and returns
            // it. The cast back to the core GlobalFieldValidator is what allows the global-only
            // members to be set.
            coreValidator = (DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)base.ConvertToCoreModel(coreValidator);

            if (this.Validator != null)
            {
                // The wrapped validator's core result is cast to the core FieldValidator. If it
                // returns any other validator type, this cast throws.
                coreValidator.Validator = (DalsaTix.Core.Model.Capture.Validation.FieldValidator)this.Validator.ConvertToCoreModel();
            }

            if (this.Category != null)
            {
                coreValidator.Category = this.Category.ConvertToCoreModel();
            }

            // The date is copied unconditionally because it is a value type. If it was never set,
            // it is copied as default(DateTime), which is DateTime.MinValue.
            coreValidator.LastModifiedDate = this.LastModifiedDate;

            if (this.LastModifiedUser != null)
            {
                coreValidator.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }

            return coreValidator;
        }

        /// <summary>
        /// Converts To Core Model
        /// </summary>
        /// <param name="coreFieldValidator">Core Field Validator</param>
        /// <returns>Core Field Validator</returns>
        public DalsaTix.Core.Model.Capture.Validation.Validator ConvertToCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreFieldValidator)
        {
            ArgumentValidator.ValidateForNotNull("coreFieldValidator", coreFieldValidator);
            // The caller's object is passed to the base class and then cast. It must therefore be
            // a core GlobalFieldValidator, or the cast throws InvalidCastException. This overload
            // applies the same per-member steps to that supplied object rather than to a new one.
            DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator coreValidator = (DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)base.ConvertToCoreModel(coreFieldValidator);

            if (this.Validator != null)
            {
                coreValidator.Validator = (DalsaTix.Core.Model.Capture.Validation.FieldValidator)this.Validator.ConvertToCoreModel();
            }

            if (this.Category != null)
            {
                coreValidator.Category = this.Category.ConvertToCoreModel();
            }

            coreValidator.LastModifiedDate = this.LastModifiedDate;

            if (this.LastModifiedUser != null)
            {
                coreValidator.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }

            return coreValidator;
        }

        /// <summary>
        /// Converts From Core Model
        /// </summary>
        /// <param name="coreModelObject">The Core Field Validator</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Validation.Validator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator coreValidator =
                (DalsaTix.Core.Model.Capture.Validation.GlobalFieldValidator)coreModelObject;
            base.ConvertFromCoreModel(coreValidator);

            if (coreValidator.Validator != null)
            {
                // The concrete SDK subclass is chosen from the core type. For example,
                // FieldValidatorType.Date creates a DateValidator, which is then filled at the
                // next step. Any other type keeps the current Validator instance, which is a plain
                // FieldValidator right after construction.
                switch (coreValidator.Validator.FieldValidatorType)
                {
                    case DalsaTix.Core.Model.Enumerations.FieldValidatorType.RegularExpression:
                        this.Validator = new RegularExpressionValidator();
                        break;

                    case DalsaTix.Core.Model.Enumerations.FieldValidatorType.Date:
                        this.Validator = new DateValidator();
                        break;

                    case DalsaTix.Core.Model.Enumerations.FieldValidatorType.Standard:
                        this.Validator = new StandardValidator();
                        break;
                    default:
                        break;
                }

                // This runs after the switch, so it fills whichever instance was chosen. It calls
                // the override of that concrete class.
                this.Validator.ConvertFromCoreModel(coreValidator.Validator);
            }

            if (coreValidator.Category != null)
            {
                // Category is filled in place, so it must be non-null here. Initialize ensures
                // that unless a caller has since set it to null.
                this.Category.ConvertFromCoreModel(coreValidator.Category);
            }

            // Unlike the nested objects, the date is always overwritten, even when the core value
            // is the default.
            this.LastModifiedDate = coreValidator.LastModifiedDate;

            if (coreValidator.LastModifiedUser != null)
            {
                this.LastModifiedUser.ConvertFromCoreModel(coreValidator.LastModifiedUser);
            }
        }

        /// <summary>
        /// Initialize the validator type
        /// </summary>
        private void Initialize()
        {
            // Each of these objects is created here so that the in-place conversion from the core
            // model has a target to fill. Identity is set here as well, alongside the other
            // defaults.
            this.Validator = new FieldValidator();
            this.Identity = new ValidatorIdentity();
            this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
            this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
        }
    }
}
