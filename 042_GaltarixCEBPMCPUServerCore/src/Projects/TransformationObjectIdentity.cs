using System;
using System.Globalization;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.Projects
{
    /// <summary>
    /// Cache key for a downloaded project: id, version and tenant.
    /// </summary>
    public class TransformationObjectIdentity
    {
        public TransformationObjectIdentity(string id, double version, TenantInformation tenant)
        {
            Id = id;
            Version = version;
            Tenant = tenant;
        }

        public string Id { get; private set; }
        public double Version { get; private set; }
        public TenantInformation Tenant { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj==null)
                return false;

            var input = obj as TransformationObjectIdentity;
            return input != null && Equals(input);
        }

        public bool Equals(TransformationObjectIdentity typedObj)
        {
            if (typedObj==null)
                return false;
            // Versions closer than 0.001 count as equal, to absorb floating-point noise.
            // GetHashCode leaves the version out, so nearly equal versions hash the same.
            return Id == typedObj.Id && Math.Abs(Version - typedObj.Version) < 0.001
                && Tenant == typedObj.Tenant;
        }

        public override int GetHashCode()
        {
            int hash=1;
            // Tenant must not be null here, otherwise hashing throws.
            hash = hash*2 + Tenant.TenantCode.GetHashCode();
            hash = hash*7 + (Id == null ? 0 : Id.GetHashCode());
            // Version is compared with a tolerance in Equals, so it cannot take part in the hash.
            hash = hash*13;

            return hash;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},v{1} {2}", Id, Version, Tenant);
        }
    }
}
