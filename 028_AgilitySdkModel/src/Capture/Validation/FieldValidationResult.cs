using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Capture.Validation;
using CoreFieldValidationResult = DalsaTix.Core.Model.Capture.Validation.FieldValidationResult;

namespace Agility.Sdk.Model.Capture.Validation
{
    /// <summary>
    /// Agility.Sdk.Model.Capture.Validation
    /// </summary>
    [DataContract(Name = "FieldValidationResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldValidationResult : ICoreModelConvertible<CoreFieldValidationResult>
    {
        #region Properties

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        /// <value>
        /// The field id.
        /// </value>
        [DataMember(IsRequired = false, Order = 0)]
        public string FieldId { get; set; }

        /// <summary>
        /// Gets or sets the TableRow of the field.
        /// </summary>
        /// <value>
        /// Holds the TableRow
        /// </value>
        [DataMember(IsRequired = false, Order = 5)]
        public int TableRow { get; set; }

        /// <summary>
        /// Gets or sets the TableColumn of the field.
        /// </summary>
        /// <value>
        ///  Holds the TableColumn
        /// </value>
        [DataMember(IsRequired = false, Order = 6)]
        public int TableColumn { get; set; }

        /// <summary>
        /// Gets or sets the name of the field.
        /// </summary>
        /// <value>
        /// The name of the field.
        /// </value>
        [DataMember(IsRequired = false, Order = 1)]
        public string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        /// <value>
        /// The field value.
        /// </value>
        [DataMember(IsRequired = false, Order = 2)]
        public string FieldValue { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
        [DataMember(IsRequired = false, Order = 3)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        [DataMember(IsRequired = false, Order = 4)]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Methods

        #region ICoreModelConvertible<Validator> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public virtual CoreFieldValidationResult ConvertToCoreModel()
        {
            // Every field is copied one to one, so the core object ends up holding the same
            // strings as this instance. A null field stays null on the core side.
            var coreObject = new CoreFieldValidationResult();
            coreObject.FieldId = this.FieldId;
            coreObject.TableColumn = this.TableColumn;
            coreObject.TableRow = this.TableRow;
            coreObject.FieldName = this.FieldName;
            coreObject.FieldValue = this.FieldValue;
            coreObject.IsValid = this.IsValid;
            coreObject.ErrorMessage = this.ErrorMessage;
            return coreObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public virtual void ConvertFromCoreModel(CoreFieldValidationResult coreModelObject)
        {
            // A null source is rejected before any property is touched, so this instance is never
            // left half-filled by a null argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // TableRow and TableColumn come across as plain ints with no range check. A default of
            // zero is passed on as it stands.
            this.FieldId = coreModelObject.FieldId;
            this.TableRow = coreModelObject.TableRow;
            this.TableColumn = coreModelObject.TableColumn;
            this.FieldName = coreModelObject.FieldName;
            this.FieldValue = coreModelObject.FieldValue;
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.IsValid = coreModelObject.IsValid;
        }

        #endregion

        #endregion
    }
}
