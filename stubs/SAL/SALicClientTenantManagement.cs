// Stands in for the licence server client's tenant management, simple client, server data and
// error numbers (Galtarix.SAL.Client, Galtarix.SAL.Inf), which cannot be had here. No licence
// server answers: every call that needs one fails, so no tenant is ever activated or allocated.
using System;
using System.Collections.Generic;
using Galtarix.Licensing.Activation;
using Galtarix.Licensing.SharedData;
using Galtarix.SAL.Client.Constants;

namespace Galtarix.SAL.Client.Constants
{
    /// <summary>Error numbers of the licence client.</summary>
    public enum SALicErrorCodes
    {
        CannotConnect = 8001,
    }
}

namespace Galtarix.SAL.Inf
{

    /// <summary>One value read from the licence server: its data, or the failure to read it.</summary>
    public class ServerData<T>
    {
        public T Data { get; set; }

        public Exception Exception { get; set; }
    }

    /// <summary>A licence whose units run out within the days asked for.</summary>
    public class ExpiryInfo
    {
        public long Id { get; set; }

        public string Name { get; set; }

        public DateTime Expires { get; set; }

        public long UnitsExpiring { get; set; }

        public long TotalUnits { get; set; }
    }
}

namespace Galtarix.SAL.Client
{
    public class SALicClientSimple : IDisposable
    {
        private SALicClientOptions options;

        public void Init(SALicClientOptions clientOptions)
        {
            this.options = clientOptions;
        }

        public void SetLicenseName(int licenseId, string name)
        {
            throw new SALicClientException((int)SALicErrorCodes.CannotConnect, "No licence server can be reached to name licence " + licenseId + (this.options != null ? " (" + this.options.DebugName + ")." : "."));
        }

        public void Dispose()
        {
            this.options = null;
        }
    }

    /// <summary>Activates tenants and shares licences out among them on the licence server; none is reached.</summary>
    public class SALicClientTenantManagement : IDisposable
    {
        public string ProductCode
        {
            get { throw NoServer(); }
        }

        public string SerialNumber
        {
            get { throw NoServer(); }
        }

        public string MachineId
        {
            get { throw NoServer(); }
        }

        public static IEnumerable<TenantLicenseAllocation> GetAllTenantAllocations(string connectionString, string deploymentType)
        {
            throw NoServer();
        }

        public static byte[] DeleteLicenseActivation(string tenantCode, string environmentName)
        {
            throw NoServer();
        }

        public static void MoveLicenseActivation(byte[] licenseData)
        {
            throw NoServer();
        }

        public void ActivateTenant(IEnumerable<LicenseTypes.LicenseType> allocations, string tenantCode, string deploymentType)
        {
            throw NoServer();
        }

        public void ActivateLicenseServer(string activationCode, string deploymentType)
        {
            throw NoServer();
        }

        public IEnumerable<LicenseTypes.LicenseType> GetAllocateableLicenses()
        {
            throw NoServer();
        }

        public void Dispose()
        {
        }

        private static Exception NoServer()
        {
            return new SALicClientException((int)SALicErrorCodes.CannotConnect, "No licence server can be reached for tenant licensing.");
        }
    }
}

namespace Galtarix.Licensing.SharedData
{
    /// <summary>The licences a tenant of a deployment was given.</summary>
    public class TenantLicenseAllocation
    {
        private readonly string tenantCode;

        private readonly string deploymentType;

        public TenantLicenseAllocation(string tenantCode, string deploymentType, IEnumerable<LicenseTypes.LicenseType> allocatedLicenses)
        {
            this.tenantCode = tenantCode;
            this.deploymentType = deploymentType;
            this.AllocatedLicenses = allocatedLicenses;
        }

        public IEnumerable<LicenseTypes.LicenseType> AllocatedLicenses { get; private set; }

        public string GetTenantCode()
        {
            return this.tenantCode;
        }

        public string GetDeploymentType()
        {
            return this.deploymentType;
        }
    }
}

namespace Galtarix.Licensing.Activation
{
    /// <summary>Asks the maker's activation service for a code; it can't be reached, so no code is ever given.</summary>
    public class SALicAutoActivator
    {
        public int Retries { get; set; }

        public int TimeBetweenRetries { get; set; }

        public string RequestActivationCode2(string serialNumber, string productCode, string machineId, bool evaluation, Version serverVersion)
        {
            throw new InvalidOperationException("The activation service can't be reached; no activation code for serial number " + serialNumber + ".");
        }

        public void ValidateWithTemp(string serialNumber, string productCode, string machineId)
        {
            throw new InvalidOperationException("The activation service can't be reached; no temporary licence for serial number " + serialNumber + ".");
        }
    }

    /// <summary>The kinds of licence a tenant can be given.</summary>
    public static class LicenseTypes
    {
        public abstract class LicenseType
        {
            protected LicenseType(int id)
            {
                this.Id = id;
            }

            public int Id { get; private set; }
        }

        public class StationLicense : LicenseType
        {
            public StationLicense(int id, int count)
                : base(id)
            {
                this.Count = count;
            }

            public int Count { get; private set; }
        }

        public class VolumeLicense : LicenseType
        {
            public VolumeLicense(int id, PeriodEnum period, int maximum, int current)
                : base(id)
            {
                this.Period = period;
                this.Maximum = maximum;
                this.Current = current;
            }

            public enum PeriodEnum : short
            {
            }

            public PeriodEnum Period { get; private set; }

            public int Maximum { get; private set; }

            public int Current { get; private set; }
        }
    }
}
