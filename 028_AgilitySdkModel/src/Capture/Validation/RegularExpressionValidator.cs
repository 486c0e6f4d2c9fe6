using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreRegularExpressionValidator = DalsaTix.Core.Model.Capture.Validation.RegularExpressionValidator;
using CoreFieldRegularExpressionCollection = DalsaTix.Core.Model.Capture.FieldRegularExpressionCollection;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides the definition for a type of field validator that uses regular expressions to validate fields.
    /// This class inherits from <see cref="FieldValidator"/>.
    /// </summary>
    [DataContract(Name = "RegularExpressionValidator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RegularExpressionValidator : FieldValidator, ICoreModelConvertible<CoreValidator>
    {
        #region Fields

        /// <summary>
        /// Stores the collection of target regular expressions associated with the field.
        /// </summary>
        private FieldRegularExpressionCollection expressions;

        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Expressions starts out as an empty collection, so conversion and callers can add to it
        /// without checking for null first.
        /// </summary>
        public RegularExpressionValidator() : base()
        {
            this.Expressions = new FieldRegularExpressionCollection();
            this.Identity = new ValidatorIdentity();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the collection of target regular expressions associated with the field
        /// the field must match to be considered valid (depends on <see cref="FieldValidator.FieldValidatorType"/>).
        /// </summary>
        /// <value>The regular expression that described the field's valid value(s).</value>
        [DataMember(IsRequired = false, Order = 0)]
        public FieldRegularExpressionCollection Expressions
        {
            get
            {
                return this.expressions;
            }

            set
            {
                this.expressions = value;

                this.OnPropertyChanged("Expressions");
            }
        }
        #endregion
        #region Methods

        #region ICoreModelConvertible<Validator> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override CoreValidator ConvertToCoreModel()
        {
            var coreObject = new CoreRegularExpressionValidator();
            // This goes through the FieldValidator overload, which fills the base and field-level
            // settings on the new core object.
            coreObject = (CoreRegularExpressionValidator)this.ConvertToCoreModel(coreObject);

            // Nothing is assigned for a null or empty collection, so the core Expressions keeps
            // whatever the core constructor set.
            if (this.Expressions != null && this.Expressions.Count > 0)
            {
                var coreExpressions = this.Expressions.ConvertToCoreModel();

                // A new core collection is created, and the converted items are copied into it one
                // by one.
                coreObject.Expressions = new CoreFieldRegularExpressionCollection();

                foreach (var item in coreExpressions)
                {
                    coreObject.Expressions.Add(item);
                }
            }

            return coreObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(CoreValidator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            var coreObject = (CoreRegularExpressionValidator)coreModelObject;
            base.ConvertFromCoreModel(coreObject);

            // A null core collection leaves the current Expressions as they are, with no clearing.
            if (coreObject.Expressions != null)
            {
                // Expressions can be set to null from outside, so it is recreated before filling.
                if (Expressions == null)
                {
                    Expressions = new FieldRegularExpressionCollection();
                }

                Expressions.ConvertFromCoreModel(coreObject.Expressions);
            }
        }

        #endregion

        #endregion
    }
}
