namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Result of VBScript text validation
    /// </summary>
    [DataContract(Name = "VBScriptValidationResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VBScriptValidationResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.VBScriptValidationResult>
    {
        /// <summary>
        /// Gets or sets error message
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether validation succeeded
        /// </summary>
        [DataMember(Name = "Succeeded", Order = 2, IsRequired = false)]
        public bool Succeeded { get; set; }

        /// <summary>
        /// Gets or sets zero based vertical position of erring character
        /// </summary>
        [DataMember(Name = "LineNumber", Order = 3, IsRequired = false)]
        public int LineNumber { get; set; }

        /// <summary>
        /// Gets or sets zero based horizontal position of erring character
        /// </summary>
        [DataMember(Name = "CharPosition", Order = 4, IsRequired = false)]
        public int CharPosition { get; set; }

        /// <inheritdoc />
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Server.VBScriptValidationResult ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Server.VBScriptValidationResult
            {
                CharPosition = this.CharPosition,
                ErrorMessage = this.ErrorMessage,
                LineNumber = this.LineNumber,
                Succeeded = this.Succeeded
            };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.VBScriptValidationResult coreModelObject)
        {
            // Unlike the other types here, a null core object is ignored rather than checked. The
            // call then returns and leaves every member at its current value.
            if (coreModelObject != null)
            {
                this.CharPosition = coreModelObject.CharPosition;
                this.ErrorMessage = coreModelObject.ErrorMessage;
                this.LineNumber = coreModelObject.LineNumber;
                this.Succeeded = coreModelObject.Succeeded;
            }
        }
    }
}
