namespace Agility.Sdk.Model.Variables
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using ServerModel = DalsaTix.Core.Model.Variables;
    using Agility.Common.Validation;

    /// <summary>
    /// Represents information about result of validation of a variable condition.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "ConditionValidationResult")]
    public class ConditionValidationResult : IExtensibleDataObject, ICoreModelConvertible<ServerModel.ConditionValidationResult>
    {
        /// <summary>
        /// <para>Gets or sets whether the condition being validated is valid or not.</para>
        /// </summary>
        [DataMember(Name = "IsValid", Order = 0, IsRequired = false)]
        public bool IsValid { get; set; }

        /// <summary>
        /// <para>Gets or sets the message to inform user of in the case of the condition being invalid.</para>
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #region ICoreModelConvertible<ConditionValidationResult> Implementation

        /// <summary>
        /// Converts a SDK model object to its corresponding core model object.
        /// </summary>
        /// <returns>Corresponding core model object to this SDK model object.</returns>
        public ServerModel.ConditionValidationResult ConvertToCoreModel()
        {
            // Both members are copied as they are. Nothing here ties ErrorMessage to IsValid, so a
            // message may be present or null for either result.
            return new ServerModel.ConditionValidationResult { IsValid = this.IsValid, ErrorMessage = this.ErrorMessage };
        }

        /// <summary>
        /// Initialises the SDK model object with the contents of the core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object that the SDK model object should be initialised with.</param>
        public void ConvertFromCoreModel(ServerModel.ConditionValidationResult coreModelObject)
        {
            // Throws before either member is set, so a null argument leaves the previous result
            // intact.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both members are always overwritten, including ErrorMessage with null.
            this.IsValid = coreModelObject.IsValid;
            this.ErrorMessage = coreModelObject.ErrorMessage;
        }

        #endregion ICoreModelConvertible<ConditionValidationResult> Implementation
    }
}
