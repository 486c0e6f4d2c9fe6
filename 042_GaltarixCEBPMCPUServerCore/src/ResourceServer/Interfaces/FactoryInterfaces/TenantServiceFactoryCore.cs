/*
 * The factory is made only on the first read of Service. The default Lazy mode runs that once
 * across threads and caches any exception it throws, and the factory is kept so the base Dispose
 * can release it.
 */
using System;

using DalsaTix.Core.Model.Factories;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    public abstract class TenantServiceFactoryCore<T, TFactory> : TenantServiceBase<T, TFactory> where T : class
        where TFactory : CoreServiceChannelFactory<T>
    {
        protected TenantServiceFactoryCore(Func<TFactory> factoryMethod)
        {
            ServiceObject = new Lazy<T>(() =>
            {
                FactoryObject = factoryMethod();
                return FactoryObject.CreateChannel();
            });
        }
    }
}
