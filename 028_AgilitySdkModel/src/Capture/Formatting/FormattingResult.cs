namespace Agility.Sdk.Model.Capture.Formatting
{
    #region Using Directives

    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    #endregion

    /// <summary>
    /// POCO representation of <see cref="FormattingResult" />. 
    /// </summary>
    [DataContract(Namespace = "http://services.example/agility/services/sdk", Name = "FormattingResult")]
    public class FormattingResult : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.FormattingResult>
    {
        /// <summary>
        /// Initializes a new instance of <see cref="FormattingResult" /> class.
        /// </summary>
        public FormattingResult()
        {
            // These defaults apply only when the object is built in code. DataContractSerializer
            // does not run the constructor, so a deserialized result that lacks these members has
            // null strings and IsValid false.
            this.ErrorMessage = string.Empty;
            this.FormattedText = string.Empty;
            this.IsValid = true;
        }

        /// <summary>
        /// Gets Error message.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false, EmitDefaultValue = true)]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether formatting was successfull.
        /// </summary>
        [DataMember(Name = "IsValid", Order = 2, IsRequired = false, EmitDefaultValue = true)]
        public bool IsValid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets formatted value in string format.
        /// </summary>
        [DataMember(Name = "FormattedText", Order = 3, IsRequired = false, EmitDefaultValue = true)]
        public string FormattedText
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets formatted value.
        /// </summary>
        [DataMember(Name = "FormattedValue", Order = 4, IsRequired = false, EmitDefaultValue = true)]
        public object FormattedValue
        {
            // Because the declared type is object, the runtime type must be one the serializer
            // knows, such as a primitive or a registered known type, or serialization fails.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets an IExtensibleDataObject that contains data that is not recognized as belonging to the data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #region ConvertToCoreModel

        /// <summary>
        /// Converts SDK model to core model.
        /// </summary>
        /// <returns> Returns converted core model. </returns>
        public virtual DalsaTix.Core.Model.Capture.Formatting.FormattingResult ConvertToCoreModel()
        {
            // ExtensionData is not carried into the core model, so members received on the wire
            // but not in this contract are dropped here.
            return new DalsaTix.Core.Model.Capture.Formatting.FormattingResult
            {
                IsValid = this.IsValid,
                ErrorMessage = this.ErrorMessage,
                FormattedText = this.FormattedText,
                FormattedValue = this.FormattedValue
            };
        }



        /// <inheritdoc />
        public virtual void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.FormattingResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every property is overwritten, even with null strings from the core model, so the
            // constructor defaults do not survive this call.
            this.ErrorMessage = coreModelObject.ErrorMessage;
            this.IsValid = coreModelObject.IsValid;
            this.FormattedText = coreModelObject.FormattedText;
            this.FormattedValue = coreModelObject.FormattedValue;
        }

        #endregion
    }
}
