using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreFolderValidator = DalsaTix.Core.Model.Capture.Validation.FolderValidator;
using CoreValidator = DalsaTix.Core.Model.Capture.Validation.Validator;
using FolderValidatorType = DalsaTix.Core.Model.Enumerations.FolderValidatorType;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Provides the definition for folder validator DTO.
    /// </summary>
    [DataContract(Name = "FolderValidator", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [XmlInclude(typeof(BusinessRuleFolderValidator))]
    [KnownType(typeof(BusinessRuleFolderValidator))]
    [XmlInclude(typeof(FolderStandardValidator))]
    [KnownType(typeof(FolderStandardValidator))]
    public class FolderValidator : Validator, ICoreModelConvertible<CoreValidator>
    {
        #region Fields

        /// <summary>
        /// Stores the validator type.
        /// </summary>
        private short folderValidatorType;

        #endregion
        #region Constructors & Destructor

        /// <summary>
        /// An empty identity is assigned so that subclasses and conversions can rely on Identity
        /// not being null.
        /// </summary>
        public FolderValidator() : base()
        {
            this.Identity = new ValidatorIdentity();
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the type of the folder validator.
        /// </summary>
        /// <value>The type of the folder validator.</value>
        [DataMember(IsRequired = false, Order = 0)]
        public short FolderValidatorType
        {
            get
            {
                return this.folderValidatorType;
            }

            set
            {
                this.folderValidatorType = value;

                this.OnPropertyChanged("FolderValidatorType");
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Converts the object to a core model object excluding base core model conversion.
        /// </summary>
        /// <returns>
        /// </returns>
        public override CoreValidator ConvertToCoreModel()
        {
            var coreObject = new CoreFolderValidator();
            // The base conversion fills the shared members. The cast holds because a
            // CoreFolderValidator is passed in.
            coreObject = (CoreFolderValidator)base.ConvertToCoreModel(coreObject);
            // The short becomes the core enum with no range check.
            coreObject.FolderValidatorType = (FolderValidatorType)this.FolderValidatorType;
            return coreObject;
        }

        /// <summary>
        /// Converts the object to a core model object excluding base core model conversion.
        /// </summary>
        /// <param name="coreFolderValidator"></param>
        /// <returns>
        /// </returns>
        public CoreValidator ConvertToCoreModel(CoreValidator coreFolderValidator)
        {
            ArgumentValidator.ValidateForNotNull("coreFieldValidator", coreFolderValidator);
            // The argument must be a CoreFolderValidator or a subtype, or the cast throws
            // InvalidCastException.
            var coreObject = (CoreFolderValidator)base.ConvertToCoreModel(coreFolderValidator);
            coreObject.FolderValidatorType = (FolderValidatorType)this.FolderValidatorType;
            // The argument is returned and not the cast variable, but both refer to the same
            // object. Subclasses cast the result back to their own core type.
            return coreFolderValidator;
        }

        /// <summary>
        /// Converts from core model object excluding base core model conversion.
        /// </summary>
        /// <param name="coreModelObject"></param>
        public override void ConvertFromCoreModel(CoreValidator coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The cast throws InvalidCastException when the core object is not a
            // CoreFolderValidator.
            var coreObject = (CoreFolderValidator)coreModelObject;
            base.ConvertFromCoreModel(coreObject);
            this.FolderValidatorType = (short)coreObject.FolderValidatorType;
        }

        #endregion
    }
}
