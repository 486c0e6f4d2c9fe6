using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    /// <summary>
    /// represents the generative AI Result inputs.
    /// </summary>
    [DataContract]
    public class GenerativeAIResultInputs
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GenerativeAIResultInputs"/> class.
        /// </summary>
        public GenerativeAIResultInputs()
        {
            // inialize variables
            Initialize();
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Initialize variables
        /// </summary>
        private void Initialize()
        {
            // Runs from both the constructor and OnDeserializing, so ResultId and WebsiteUrl start
            // as empty strings rather than null. PromptText is not set here and stays null unless
            // supplied; AuditConversation stays false.
            ResultId = string.Empty;
            UseDashboardInsights = false;
            WebsiteUrl = string.Empty;
        }

        #endregion        

        #region Public Properties

        /// <summary>
        /// get / set the result id
        /// </summary>
        [DataMember]
        public string ResultId { get; set; }

        /// <summary>
        /// get or set the use dashboard insights
        /// </summary>
        [DataMember]
        public bool UseDashboardInsights { get; set; }

        /// <summary>
        /// Gets / sets the website url.
        /// </summary> 
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string WebsiteUrl { get; set; }

        /// <summary>
        /// Gets / sets the body of the prompt for generating AI message
        /// </summary>
        [DataMember]
        public string PromptText { get; set; }

        /// <summary>
        /// Gets / sets whether the conversation is audited
        /// </summary>
        [DataMember]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer creates the object without calling the constructor, so this
            // restores the defaults before members are read. Any member missing from the payload
            // keeps them.
            Initialize();
        }
        #endregion
    }
}
