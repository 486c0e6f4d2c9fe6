/*
 * Lazily creates one HttpClient on the first access to Instance and shares it with all callers.
 */
using System;
using System.Net.Http;

namespace DalsaTix.Core.Model
{
    public static class HttpClientFactory
    {
        private static readonly Lazy<HttpClient> _httpClient = new Lazy<HttpClient>(() => new HttpClient());
        public static HttpClient Instance => _httpClient.Value;
    }
}
