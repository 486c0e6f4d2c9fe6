/*
 * Holds one SDK service channel. The channel is created on the first read of Service by calling
 * the supplied initializer and opening a channel from the factory it returns, or is replaced by an
 * instance passed to SetService. Dispose releases only the factory, if one was created; an
 * injected service is never disposed here.
 */
using System;
using Agility.Sdk.Model.Factories;

namespace Galtarix.ApAgility.Kta
{
    internal class KtaService<ServiceInterface> : IDisposable
        where ServiceInterface : class
    {
        private readonly Func<SdkServiceChannelFactory<ServiceInterface>> factoryInitializer;

        public ServiceInterface Service => service ?? (service = CreateService());

        public void SetService(ServiceInterface externalService) { service = externalService; } 

        private SdkServiceChannelFactory<ServiceInterface> factory;
        private ServiceInterface service;

        public KtaService(Func<SdkServiceChannelFactory<ServiceInterface>> factoryInitializer)
        {
            this.factoryInitializer = factoryInitializer;
        }

        private ServiceInterface CreateService()
        {
            this.factory = factoryInitializer();
            return factory.CreateChannel();
        }

        public void Dispose()
        {
            factory?.Dispose();
        }
    }
}
