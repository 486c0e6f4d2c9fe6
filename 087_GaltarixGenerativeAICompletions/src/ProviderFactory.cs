/*
 * Hands out one shared provider per Provider value, creating it on first request and reusing it
 * afterwards. The cache is static, so every ProviderFactory instance, and any subclass calling the
 * base Create, sees the same providers.
 */
using System;
using Galtarix.GenerativeAI.Interfaces.Dtos;
using System.Net.Http;
using System.Collections.Generic;

namespace Galtarix.GenerativeAI.Completions
{
    public class ProviderFactory : IProviderFactory
    {
        private static Dictionary<Interfaces.Dtos.Provider, IProvider> _providers = new Dictionary<Interfaces.Dtos.Provider, IProvider>();

        public virtual IProvider Create(Interfaces.Dtos.Provider provider)
        {
            // An unsupported value throws from CreateProvider before anything is stored, so each
            // later call for it throws again.
            if (!_providers.ContainsKey(provider))
            {
                var p = CreateProvider(provider);
                _providers[provider] = p;
            }

            return _providers[provider];
        }

        private static IProvider CreateProvider(Interfaces.Dtos.Provider provider)
        {
            if (provider == Interfaces.Dtos.Provider.ChatGPT)
            {
                // Each provider gets its own new HttpClientHandler.
                var handler = new HttpClientHandler();
                return new ChatGptProvider(handler);
            }
            else if (provider == Interfaces.Dtos.Provider.Azure)
            {
                var handler = new HttpClientHandler();
                return new AzureProvider(handler);
            }
            else if (provider == Interfaces.Dtos.Provider.AiProxy)
            {
                var handler = new HttpClientHandler();
                return new AiProxyProvider(handler);
            }

            throw new Exception("Provider not supported.");
        }
    }
}
