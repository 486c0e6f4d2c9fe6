namespace Agility.Sdk.Model.Forms.Controls
{
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Rules;
    using System.Runtime.Serialization;

    /// <summary>
    /// Contains settings for chat control texts (messages).
    /// </summary>
    [DataContract(Name = "AIChatControlTextSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIChatControlTextSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.AIChatControlTextSettings>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AIChatControlTextSettings"/> class.
        /// </summary>
        public AIChatControlTextSettings()
        {
            // Defaults for a new instance. ConvertToCoreModel sends a null WelcomeMessage as an
            // empty rule.
            OverrideDefaultMessage = false;
            WelcomeMessage = new Rule();
            InputHelpText = string.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to override default messages or not.
        /// </summary>
        [DataMember(Name = "OverrideDefaultMessage", Order = 0, IsRequired = false)]
        public bool OverrideDefaultMessage { get; set; }

        /// <summary>
        /// Gets or sets a welcome custom message which will be displayed in chat control.
        /// </summary>
        [DataMember(Name = "WelcomeMessage", Order = 1, IsRequired = false)]
        public Rule WelcomeMessage { get; set; }

        /// <summary>
        /// Gets or sets a value of input help text which will be displayed in chat control.
        /// </summary>
        [DataMember(Name = "InputHelpText", Order = 2, IsRequired = false)]
        public string InputHelpText { get; set; }

        /// <summary>
        /// Gets or sets the extension data object for this class.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Performs a conversion creating a CoreModel object from this class type.
        /// </summary>
        /// <returns>The core object after conversion.</returns>
        public DalsaTix.Core.Model.Forms.AIChatControlTextSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Forms.AIChatControlTextSettings()
            {
                OverrideDefaultMessage = this.OverrideDefaultMessage,
                WelcomeMessage = (this.WelcomeMessage ?? new Rule()).ConvertToCoreModel(),
                InputHelpText = this.InputHelpText
            };
        }

        /// <summary>
        /// Converts the given core model object in to current SDK object.
        /// </summary>
        /// <param name="coreModelObject">The core object to be converted.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.AIChatControlTextSettings coreModelObject)
        {
            // Validate
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert
            this.OverrideDefaultMessage = coreModelObject.OverrideDefaultMessage;
            // A missing core welcome message keeps the current SDK rule, which is the empty one
            // from the constructor on a fresh instance.
            if (coreModelObject.WelcomeMessage != null)
            {
                // The existing rule is filled in place, not replaced, so a caller holding it sees
                // the new content.
                this.WelcomeMessage.ConvertFromCoreModel(coreModelObject.WelcomeMessage);
            }

            this.InputHelpText = coreModelObject.InputHelpText;
        }
    }
}
