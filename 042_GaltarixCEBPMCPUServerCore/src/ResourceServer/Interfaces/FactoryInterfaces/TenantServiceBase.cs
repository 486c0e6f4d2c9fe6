/*
 * Holds a lazily created service object and the factory that produced it, and disposes the factory
 * along with its owner. Derived classes must set ServiceObject before Service is read, because
 * Service reads the Lazy directly.
 */
using System;
using DalsaTix.Core.Model.Factories;

namespace Galtarix.CEBPM.CPUServer.Core.ResourceServer.Interfaces.FactoryInterfaces
{
    public abstract class TenantServiceBase<T, TFactory> : IDisposable where T : class
        where TFactory : class, IDisposable
    {
        private Lazy<T> _serviceObj;
        private TFactory _factoryObj;

        protected TenantServiceBase()
        {
        }

        protected Lazy<T> ServiceObject
        {
            get
            {
                return _serviceObj;
            }
            set
            {
                _serviceObj = value;
            }
        }

        protected TFactory FactoryObject
        {
            get
            {
                return _factoryObj;
            }
            set
            {
                _factoryObj = value;
            }
        }

        protected T Service
        {
            get
            {
                return _serviceObj.Value;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nulling the factory after disposing it makes further Dispose calls do nothing, and a
        /// factory never created is skipped.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _factoryObj != null)
            {
                _factoryObj.Dispose();
                _factoryObj = null;
            }
        }
    }
}
