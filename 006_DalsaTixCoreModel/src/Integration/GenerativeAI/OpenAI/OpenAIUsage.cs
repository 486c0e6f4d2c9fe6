namespace DalsaTix.Core.Model.Integration.GenerativeAI.OpenAI
{
    using Newtonsoft.Json;

    /// <summary>
    /// Represents the usage object returned by chat completions (non streaming) and completions (non streaming)
    /// </summary>
    public class OpenAIUsage
    {
        /// <summary>
        /// Gets the number of tokens in the response
        /// </summary>
        [JsonProperty(PropertyName = "total_tokens")]
        public int UsedTokens { get; set; }
    }
}
