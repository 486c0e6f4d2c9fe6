namespace DalsaTix.Core.Model.Integration.AI
{
    using DalsaTix.Core.Model.Integration.GenerativeAI;

    /// <summary>
    /// Represents the inputs to the execute prompts method
    /// </summary>
    public class ExecutePromptInputs
    {
        /// <summary>
        /// Gets or sets the AI Prodvider
        /// </summary>
        public AIProvider AIProvider { get; set; }

        /// <summary>
        /// Gets or sets whether to suspend the job on error
        /// </summary>
        public bool SuspendJobOnError { get; set; }

        /// <summary>
        /// Gets or sets the HTTP Body from the reponse
        /// </summary>
        public GetBodyInputs GetBodyInputs { get; set; }

        /// <summary>
        /// Gets or sets the session id
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// Gets or sets whether to retry if the response is empty
        /// </summary>
        public bool RetryIfResponseIsEmpty { get; set; } = false;

        /// <summary>
        /// Gets or sets whether the call is from the chat control
        /// </summary>
        public bool IsChatControlCall { get; set; } = false;
    }
}
