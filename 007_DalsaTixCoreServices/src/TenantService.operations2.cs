using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Management;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Tenants;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The service profiles of this deployment, read for the tenant configuration service through
    /// the management reader.
    /// </summary>
    public partial class TenantService
    {
        public ServiceProfileSummaryCollection GetServiceProfiles(string sessionId)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                return new ManagementReader().GetServiceProfiles(new ServiceProfileFilter());
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        public MultiTenantServiceProfile GetServiceProfile(string sessionId, ServiceProfileIdentity identity, ServiceType serviceType)
        {
            try
            {
                TenantSessionValidator.ValidateDataCenterSystemSessionId(sessionId);
                MultiTenantServiceProfile profile = new MultiTenantServiceProfile { ServiceType = serviceType };
                ManagementReader reader = new ManagementReader();
                if (serviceType == ServiceType.CoreWorkerService)
                {
                    profile.CoreWorkerServiceProfile = reader.GetCoreWorkerServiceProfile(identity);
                }
                else if (serviceType == ServiceType.TransServer || serviceType == ServiceType.TransformationServer)
                {
                    profile.TransServerServiceProfile = reader.GetTransServerServiceProfile(identity);
                }

                return profile;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }
    }
}
