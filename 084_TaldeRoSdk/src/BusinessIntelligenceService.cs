/*
 * Forwards two queries to a remote business intelligence service, each over a channel factory
 * built from the stored binding for that one call. Both methods use the same sequence as the asset
 * methods: assert unrestricted permissions, create the factory, call through a new channel,
 * dispose it, and revert in finally.
 */
using System.ServiceModel.Channels;
using System.Security;
using System.Security.Permissions;
using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
    public class BusinessIntelligenceService
    {
        /// <summary>
        /// Null unless the second constructor supplied a value, and passed unchanged to each
        /// factory creation.
        /// </summary>
        private Binding binding;

        public BusinessIntelligenceService()
        {
            WcfUtilities.SetSecurityProtocol();
        }

        public BusinessIntelligenceService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        [SecuritySafeCritical]
        public Agility.Sdk.Model.Forms.InsightIdentityCollection GetViews(string sessionId)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessIntelligenceServiceChannelFactory(binding))
                {
                    // Returns the remote collection as is. GetCharts below differs only in the
                    // remote operation it invokes.
                    return svc.CreateChannel().GetViews(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        [SecuritySafeCritical]
        public Agility.Sdk.Model.Forms.InsightIdentityCollection GetCharts(string sessionId)
        {
            var permSet = new PermissionSet(PermissionState.Unrestricted);
            permSet.Assert();
            try
            {
                using (var svc = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkBusinessIntelligenceServiceChannelFactory(binding))
                {
                    return svc.CreateChannel().GetCharts(sessionId);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
