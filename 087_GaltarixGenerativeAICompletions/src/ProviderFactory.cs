using System;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using System.Net.Http;
using System.Collections.Generic;

namespace Galtarix.GenerativeAI.Completions
{
    public class ProviderFactory : IProviderFactory
    {
        private static Dictionary<Provider, IProvider> _providers = new Dictionary<Provider, IProvider>();

        public virtual IProvider Create(Provider provider)
        {
            if (!_providers.ContainsKey(provider))
            {
                var p = CreateProvider(provider);
                _providers[provider] = p;
            }

            return _providers[provider];
        }

        private static IProvider CreateProvider(Provider provider)
        {
            if (provider == Provider.ChatGPT)
            {
                var handler = new HttpClientHandler();
                return new ChatGptProvider(handler);
            }
            else if (provider == Provider.Azure)
            {
                var handler = new HttpClientHandler();
                return new AzureProvider(handler);
            }
            else if (provider == Provider.AiProxy)
            {
                var handler = new HttpClientHandler();
                return new AiProxyProvider(handler);
            }

            throw new Exception("Provider not supported.");
        }
    }
}
