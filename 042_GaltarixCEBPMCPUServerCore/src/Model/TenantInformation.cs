/*
 * Identifies a tenant by a lowercased code and deployment name, and compares tenants by those two
 * values alone, ignoring case. The three-argument constructor takes the server session id from its
 * caller. The two-argument constructor points the tenant worker settings at the new tenant, reads
 * the session id and the reject-on-exceptions flag from global settings, then puts the previous
 * worker settings back. An empty code stands for single-tenant operation and prints as an empty
 * string.
 */
using System;
using DalsaTix.Common;
using DalsaTix.Core.Model.Server;

namespace Galtarix.CEBPM.CPUServer.Core.Model
{
    public class TenantInformation : IEquatable<TenantInformation>
    {
        /// <summary>
        /// Builds a new instance on each access, with an empty code and deployment, and runs the
        /// settings-reading constructor each time.
        /// </summary>
        public static TenantInformation SingleTenant
        {
            get { return new TenantInformation("",""); }
        }
        
        public TenantInformation(string name, string deployment)
        {
            if (name == null)
                throw new ArgumentNullException("name");
            if (deployment == null)
                throw new ArgumentNullException("deployment");

            TenantCode = name.ToLowerInvariant();
            // An empty code forces an empty deployment, so instances built here with an empty code
            // compare equal whatever deployment was passed.
            if (string.IsNullOrEmpty(TenantCode))
            {
                Deployment = string.Empty;
            }
            else
            {
                Deployment = deployment.ToLowerInvariant();
            }

            // The current worker settings are saved so they can be put back once this tenant's
            // values have been read.
            string curTenantCode = TenantWorkerSettings.TenantCode;
            string curDeploymentType = TenantWorkerSettings.EnvironmentName;

            TenantWorkerSettings.TenantCode = TenantCode;
            TenantWorkerSettings.EnvironmentName = Deployment;
            ServerSessionId = DalsaTix.Core.Model.GlobalSettings.SystemSessionId;
            ServerSettings serverSetting = DalsaTix.Core.Model.GlobalSettings.ServerSettings;

            // Without server settings or a server entity, RejectDocumentsOnExceptions keeps its
            // default of false.
            if (serverSetting != null && serverSetting.ServerEntity != null)
            {
                RejectDocumentsOnExceptions = serverSetting.ServerEntity.RejectDocumentsOnExceptions;
            }
            TenantWorkerSettings.TenantCode = curTenantCode;
            TenantWorkerSettings.EnvironmentName = curDeploymentType;

        }

        /// <summary>
        /// Takes the session id as given, which may be null, and keeps the deployment even when the
        /// code is empty.
        /// </summary>
        public TenantInformation(string code, string systemSessionId, string deployment)
        {
            if (code == null)
                throw new ArgumentNullException("code");
            if (deployment == null)
                throw new ArgumentNullException("deployment");

            TenantCode = code.ToLowerInvariant();
            ServerSessionId= systemSessionId;
            Deployment = deployment.ToLowerInvariant();
        }

        public string TenantCode { get; private set; }
        public string ServerSessionId { get; private set; }
        public string Deployment { get; private set; }
        public bool RejectDocumentsOnExceptions { get; private set; }
        
        public bool Equals(TenantInformation other)
        {
            if (other == null)
                return false;

            return string.Equals(TenantCode, other.TenantCode, StringComparison.InvariantCultureIgnoreCase)
                && string.Equals(Deployment, other.Deployment, StringComparison.InvariantCultureIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var otherTenant = obj as TenantInformation;

            return otherTenant != null && Equals(otherTenant);
        }

        /// <summary>
        /// Hashes only the code, so tenants that differ only in deployment share a hash and Equals
        /// tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return TenantCode.GetHashCode();
        }

        public static bool operator ==(TenantInformation tenant1, TenantInformation tenant2)
        {
            // When either side is null, Object.Equals returns true only if both are null.
            if (ReferenceEquals(tenant1, null) || ReferenceEquals(tenant2, null))
                return Object.Equals(tenant1, tenant2);

            return tenant1.Equals(tenant2);
        }

        public static bool operator !=(TenantInformation tenant1, TenantInformation tenant2)
        {
            if (ReferenceEquals(tenant1, null) || ReferenceEquals(tenant2, null))
                return !Object.Equals(tenant1, tenant2);

            return !tenant1.Equals(tenant2);
        }

        public override string ToString()
        {
            // For example, code t1 and deployment prod give t1_prod.
            if (string.IsNullOrEmpty(TenantCode))
                return string.Empty;
            return TenantCode + "_" + Deployment;
        }
    }
}
