namespace DalsaTix.Core.Model.Integration.GenerativeAI.OpenAI
{
    using System.Net.Http;

    /// <summary>
    /// Represents the http client provider class
    /// </summary>
    public class OpenAIHttpClientProvider
    {
        /// <summary>
        /// Gets or sets the http client instance
        /// </summary>
        public HttpClient HttpClient { get; set; }

        /// <summary>
        /// Gets or sets the provider name
        /// </summary>
        public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets the provider API Key
        /// </summary>
        public string ProviderApiKey { get; set; }
    }
}
