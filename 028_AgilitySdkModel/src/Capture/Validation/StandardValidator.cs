using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;
using CoreStandardValidator = DalsaTix.Core.Model.Capture.Validation.StandardValidator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides a definition for the Standard Validator.
    /// </summary>
    [DataContract(Name = "StandardValidator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StandardValidator : FieldValidator, ICoreModelConvertible<CoreValidator>
    {
        #region Fields

        /// <summary>
        /// Does field need to be at least of minimum length
        /// </summary>
        private bool checkForMinimumLength;

        /// <summary>
        /// Minimum length of field, to be validated
        /// </summary>
        private int minimumLength;

        /// <summary>
        /// Does field need to be of maximum length
        /// </summary>
        private bool checkForMaximumLength;

        /// <summary>
        /// Maximum length of field, to be validated
        /// </summary>
        private int maximumLength;

        /// <summary>
        /// Do we need to restrict allowed character set of field
        /// </summary>
        private bool restrictAllowedCharacterSet;

        /// <summary>
        /// Set of allowed characters
        /// </summary>
        private string allowedCharcterSet;

        /// <summary>
        /// Do we need to restrict character set of field
        /// </summary>
        private bool defineRestrictedCharacterSet;

        /// <summary>
        /// Set of restricted characters
        /// </summary>
        private string restrictedCharacterSet;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// The defaults are a length range of 1 to 10. Both checks stay off until their flags are
        /// set.
        /// </summary>
        public StandardValidator() : base()
        {
            this.minimumLength = 1;
            this.maximumLength = 10;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the whether the field needs to be of maximum length.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check for maximum length required length; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 1)]
        public bool CheckForMaximumLength
        {
            get
            {
                return this.checkForMaximumLength;
            }

            set
            {
                this.checkForMaximumLength = value;

                this.OnPropertyChanged("CheckForMaximumLength");
            }
        }

        /// <summary>
        /// Gets or sets the maximum length.
        /// </summary>
        /// <value>The maximum length.</value>
        [DataMember(IsRequired = false, Order = 2)]
        public int MaximumLength
        {
            get
            {
                return this.maximumLength;
            }

            set
            {
                this.maximumLength = value;

                this.OnPropertyChanged("MaximumLength");
            }
        }

        /// <summary>
        /// Gets or sets whether the field needs to be at least of minimum length.
        /// </summary>
        /// <value>
        ///   <c>true</c> if check for minimum length; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 3)]
        public bool CheckForMinimumLength
        {
            get
            {
                return this.checkForMinimumLength;
            }

            set
            {
                this.checkForMinimumLength = value;

                this.OnPropertyChanged("CheckForMinimumLength");
            }
        }

        /// <summary>
        /// Gets or sets the minimum length.
        /// </summary>
        /// <value>The minimum length.</value>
        [DataMember(IsRequired = false, Order = 4)]
        public int MinimumLength
        {
            get
            {
                return this.minimumLength;
            }

            set
            {
                this.minimumLength = value;

                this.OnPropertyChanged("MinimumLength");
            }
        }

        /// <summary>
        /// Gets or sets whether to restrict allowed character set of field
        /// </summary>
        /// <value>
        ///   <c>true</c> if restrict allowed character set; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 5)]
        public bool RestrictAllowedCharacterSet
        {
            get
            {
                return this.restrictAllowedCharacterSet;
            }

            set
            {
                this.restrictAllowedCharacterSet = value;

                this.OnPropertyChanged("RestrictAllowedCharacterSet");

                // Allowed and restricted character sets are mutually exclusive. Turning one on
                // switches the other off. The recursion stops there because setting the other to
                // false does not come back here.
                if (this.RestrictAllowedCharacterSet)
                {
                    this.DefineRestrictedCharacterSet = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the allowed character set.
        /// </summary>
        /// <value>The allowed character set.</value>
        [DataMember(IsRequired = false, Order = 6)]
        public string AllowedCharacterSet
        {
            get
            {
                return this.allowedCharcterSet;
            }

            set
            {
                this.allowedCharcterSet = value;

                this.OnPropertyChanged("AllowedCharacterSet");
            }
        }

        /// <summary>
        /// Gets or sets whether to define restricted character set of field
        /// </summary>
        /// <value>
        ///   <c>true</c> if define restricted character set; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 7)]
        public bool DefineRestrictedCharacterSet
        {
            get
            {
                return this.defineRestrictedCharacterSet;
            }

            set
            {
                this.defineRestrictedCharacterSet = value;

                this.OnPropertyChanged("DefineRestrictedCharacterSet");

                // This mirrors RestrictAllowedCharacterSet. Setting both to true leaves only the
                // last one set as true.
                if (this.DefineRestrictedCharacterSet)
                {
                    this.RestrictAllowedCharacterSet = false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the restricted character set.
        /// </summary>
        /// <value>The restricted character set.</value>
        [DataMember(IsRequired = false, Order = 8)]
        public string RestrictedCharacterSet
        {
            get
            {
                return this.restrictedCharacterSet;
            }

            set
            {
                this.restrictedCharacterSet = value;

                this.OnPropertyChanged("RestrictedCharacterSet");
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
            var coreObject = new CoreStandardValidator();
            // The FieldValidator overload fills the base and field settings. The cast holds
            // because a CoreStandardValidator is passed in.
            coreObject = (CoreStandardValidator)this.ConvertToCoreModel(coreObject);

            coreObject.CheckForMaximumLength = this.CheckForMaximumLength;
            coreObject.MaximumLength = this.MaximumLength;
            coreObject.CheckForMinimumLength = this.CheckForMinimumLength;
            coreObject.MinimumLength = this.MinimumLength;
            coreObject.RestrictAllowedCharacterSet = this.RestrictAllowedCharacterSet;
            coreObject.AllowedCharacterSet = this.AllowedCharacterSet;
            coreObject.DefineRestrictedCharacterSet = this.DefineRestrictedCharacterSet;
            coreObject.RestrictedCharacterSet = this.RestrictedCharacterSet;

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
            // CoreStandardValidator.
            var coreObject = (CoreStandardValidator)coreModelObject;
            base.ConvertFromCoreModel(coreObject);
            this.CheckForMaximumLength = coreObject.CheckForMaximumLength;
            this.MaximumLength = coreObject.MaximumLength;
            this.CheckForMinimumLength = coreObject.CheckForMinimumLength;
            this.MinimumLength = coreObject.MinimumLength;
            // The order matters here because of the exclusive setters. If the core object has both
            // flags true, this instance ends up with only DefineRestrictedCharacterSet true.
            this.RestrictAllowedCharacterSet = coreObject.RestrictAllowedCharacterSet;
            this.AllowedCharacterSet = coreObject.AllowedCharacterSet;
            this.DefineRestrictedCharacterSet = coreObject.DefineRestrictedCharacterSet;
            this.RestrictedCharacterSet = coreObject.RestrictedCharacterSet;
        }

        #endregion
    }
}
