/*
 * Switches the shared TenantWorkerSettings to one tenant for the lifetime of an instance. The
 * constructor saves the current tenant code and environment name and installs the tenant's
 * lowercased values, and Dispose puts the saved ones back. Use it in a using block; nested scopes
 * restore correctly only if they are disposed in reverse order of creation.
 */
using System;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core
{
    public class TenantSpecificScope : IDisposable
    {
        public const string NotSpecified = "";

        private readonly TenantInformation _currentTenantInfo;
        private readonly string _previousTenant = string.Empty;
        private readonly string _previousDeployment = string.Empty;
        private bool _isDisposed;

        public TenantSpecificScope(TenantInformation tenantInfo)
        {
            if (tenantInfo == null)
            {
                throw new ArgumentNullException("tenantInfo");
            }

            _currentTenantInfo = tenantInfo;

            _previousTenant = TenantWorkerSettings.TenantCode;
            _previousDeployment = TenantWorkerSettings.EnvironmentName;

            // Values are stored lowercased, so a tenant code of ABC becomes abc.
            TenantWorkerSettings.TenantCode = _currentTenantInfo.TenantCode.ToLowerInvariant();
            TenantWorkerSettings.EnvironmentName = _currentTenantInfo.Deployment.ToLowerInvariant();
            // The execution context component is set here, but Dispose does not restore it.
            TenantWorkerSettings.ValidationExecutionContextComponent = (short?)ExecutionContextComponent.CPUServer;
        }

        public TenantInformation CurrentTenantInformation
        {
            get { return _currentTenantInfo; }
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">true or false</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose a no-op, so the previous values are written back
            // only once.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // A null saved value is restored as null; any other saved value is lowercased
                    // again.
                    TenantWorkerSettings.TenantCode = (_previousTenant != null)
                        ? _previousTenant.ToLowerInvariant()
                        : _previousTenant;

                    TenantWorkerSettings.EnvironmentName = (_previousDeployment != null)
                        ? _previousDeployment.ToLowerInvariant()
                        : _previousDeployment;
                }

                _isDisposed = true;
            }
        }
    }
}
