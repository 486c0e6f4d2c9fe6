using System;

using Agility.Sdk.Model.Factories;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    /// <summary>
    /// The SDK counterpart of TenantServiceFactoryCore: the SDK channel factory is built inside the
    /// Lazy, so no connection is made until the service is actually needed.
    /// </summary>
    public abstract class TenantServiceFactory<T, TFactory> : TenantServiceBase<T, TFactory> where T : class
        where TFactory : SdkServiceChannelFactory<T>
    {
        protected TenantServiceFactory(Func<TFactory> factoryMethod)
        {
            ServiceObject = new Lazy<T>(() =>
            {
                FactoryObject = factoryMethod();
                return FactoryObject.CreateChannel();
            });
        }
    }
}
