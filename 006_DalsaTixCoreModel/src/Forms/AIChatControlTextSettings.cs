using System.Runtime.Serialization;
using DalsaTix.Core.Model.Rules;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Model for a single focused AI Extraction Chat Control configuration.
    /// </summary>
    [DataContract]
    public class AIChatControlTextSettings
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AIChatControlTextSettings()
        {
            // Defaults apply only when this constructor runs; DataContractSerializer does not call
            // it on deserialization.
            Initialize();
        }

        /// <summary>
        /// Overriding default welcome message in chat control.
        /// </summary>
        [DataMember]
        public bool OverrideDefaultMessage { get; set; }

        /// <summary>
        /// Welcome message in chat control.
        /// </summary>
        [DataMember]
        public Core.Model.Rules.Rule WelcomeMessage { get; set; }

        /// <summary>
        /// Input help text message in chat control.
        /// </summary>
        [DataMember]
        public string InputHelpText { get; set; }

        /// <summary>
        /// Initializes values.
        /// </summary>
        private void Initialize()
        {
            // False keeps the default welcome message.
            this.OverrideDefaultMessage = false;
            // A new instance starts with an empty Rule rather than null.
            this.WelcomeMessage = new Rule();
            // An empty string rather than null.
            this.InputHelpText = string.Empty;
        }
    }
}
