// Stands in for the licence server client (Galtarix.SAL.Client), which cannot be had here. No
// licence server answers: connecting always fails, so every licence check through it refuses.
using System;
using System.Collections.Generic;
using Galtarix.SAL.Client.Constants;
using Galtarix.SAL.Inf;

namespace Galtarix.SAL.Client
{
    public class SALicClientOptions
    {
        public string DebugName { get; set; }

        public bool Stateless { get; set; }
    }

    /// <summary>The licence server a connection talks to.</summary>
    public class SALicServerInfo
    {
        public SALicServerInfo()
        {
        }

        public SALicServerInfo(string name, int portNumber, bool enterprise, bool enableHttps)
        {
            this.Name = name;
            this.PortNumber = portNumber;
            this.Enterprise = enterprise;
            this.EnableHttps = enableHttps;
        }

        public bool EnableHttps { get; set; }

        public string Name { get; set; }

        public int PortNumber { get; set; }

        public bool Enterprise { get; set; }
    }

    /// <summary>The primary and backup licence servers with the timing of the calls to them.</summary>
    public class SALicServerInfoArray
    {
        private SALicServerInfo primary;

        private SALicServerInfo backup;

        public SALicServerInfoArray(int delaySeconds, int totalTimeoutSeconds, bool useDefaultWebProxy)
        {
            this.DelaySeconds = delaySeconds;
            this.TotalTimeoutSeconds = totalTimeoutSeconds;
            this.UseDefaultWebProxy = useDefaultWebProxy;
        }

        public int DelaySeconds { get; private set; }

        public int TotalTimeoutSeconds { get; private set; }

        public bool UseDefaultWebProxy { get; private set; }

        public SALicServerInfo GetPrimaryServer()
        {
            return this.primary;
        }

        public void SetPrimaryServer(SALicServerInfo server)
        {
            this.primary = server;
        }

        public SALicServerInfo GetBackupServer()
        {
            return this.backup;
        }

        public void SetBackupServer(SALicServerInfo server)
        {
            this.backup = server;
        }
    }

    /// <summary>A failure of the licence client, with its error number.</summary>
    [Serializable]
    public class SALicClientException : Exception
    {
        public SALicClientException(int error, string message)
            : base(message)
        {
            this.Error = error;
        }

        public int Error { get; private set; }
    }

    /// <summary>Machine data the licensing reads without a server.</summary>
    public static class LicStaticInfo
    {
        public static string GaltarixMachineId
        {
            get { return Environment.MachineName; }
        }
    }

    public class SALicClientConnection : IDisposable
    {
        private SALicClientOptions options;

        private string explicitServerName;

        public bool Retry { get; set; }

        /// <summary>The server this connection was told to use.</summary>
        public string ServerName { get { return this.explicitServerName; } }

        /// <summary>The server last answered; none ever does.</summary>
        public string LastServerName { get { return null; } }

        public void SetExplicitServerName(string serverName)
        {
            this.explicitServerName = serverName;
        }

        /// <summary>The saved list of licence servers is kept by the licence server; none is reached.</summary>
        public SALicServerInfoArray LoadServerInfoList()
        {
            throw NoServer();
        }

        public void SaveServerInfoList(SALicServerInfoArray serverInfoArray)
        {
            throw NoServer();
        }

        /// <summary>Activation needs the licence server; always refused.</summary>
        public void Activate(string activationCode)
        {
            throw NoServer();
        }

        public void Ping()
        {
            throw NoServer();
        }

        public void CheckServerAvailability()
        {
            throw NoServer();
        }

        public string GetActivationCodeVersion()
        {
            throw NoServer();
        }

        public string GetMachineID()
        {
            throw NoServer();
        }

        public string[] GetMachineIDs()
        {
            throw NoServer();
        }

        public string GetProductCode()
        {
            throw NoServer();
        }

        public string GetDisplayProductSerialNumber()
        {
            throw NoServer();
        }

        public bool HasLicense(int licenseType)
        {
            throw NoServer();
        }

        public int GetLicenseCount()
        {
            throw NoServer();
        }

        public SALicClientInfo GetLicenseInfoFromIndex(int index)
        {
            throw NoServer();
        }

        public ExpiryInfo[] GetExpiryLicenses(int daysUntilExpiration)
        {
            throw NoServer();
        }

        /// <summary>Reads all the server's data at once; each value carries the failure to reach the server.</summary>
        public void GetServerInfo(out ServerData<DateTime> serverDate, out ServerData<int> version, out ServerData<bool> isEvaluationMode, out ServerData<int> serialNumber, out ServerData<string> displaySerialNumber, out ServerData<string> realDisplaySerialNumber, out ServerData<string> machineId, out ServerData<string> productCode, out ServerData<int> activationChecksum, out ServerData<List<SALicClientInfo>> licensesInfos, out ServerData<Dictionary<int, string>> licenseNames, out Exception backgroundException, out ServerData<string> expireSoonWarning, out ServerData<int> lastUnlockCode, out ServerData<List<string>> hosts)
        {
            serverDate = this.Failed<DateTime>();
            version = this.Failed<int>();
            isEvaluationMode = this.Failed<bool>();
            serialNumber = this.Failed<int>();
            displaySerialNumber = this.Failed<string>();
            realDisplaySerialNumber = this.Failed<string>();
            machineId = this.Failed<string>();
            productCode = this.Failed<string>();
            activationChecksum = this.Failed<int>();
            licensesInfos = this.Failed<List<SALicClientInfo>>();
            licenseNames = this.Failed<Dictionary<int, string>>();
            backgroundException = NoServer();
            expireSoonWarning = this.Failed<string>();
            lastUnlockCode = this.Failed<int>();
            hosts = this.Failed<List<string>>();
        }

        private ServerData<T> Failed<T>()
        {
            return new ServerData<T> { Exception = NoServer() };
        }

        /// <summary>No licence server is ever reached.</summary>
        public bool IsConnected
        {
            get { return false; }
        }

        public SALicServerInfo Server
        {
            get { throw NoServer(); }
        }

        public string GetExpireSoonWarning()
        {
            throw NoServer();
        }

        /// <summary>Uses volume units of a licence, the reserve licence taking over when it runs out; always refused.</summary>
        public long UseVolumeLicenseWithRollover2(int licenseType, long units, out int reserveLicenseId, out long remainingReserveUnits, ref int reserveUnitsUsed)
        {
            throw NoServer();
        }

        public string ServerBootGuid
        {
            get { throw NoServer(); }
        }

        public void Init(SALicClientOptions clientOptions)
        {
            this.options = clientOptions;
        }

        public DateTime GetServerDate()
        {
            throw NoServer();
        }

        public void ClientDispose()
        {
            this.options = null;
        }

        public void Dispose()
        {
            this.ClientDispose();
        }

        public bool IsFeatureLicenseAvailable(int licenseType, ref int remaining, ref Exception exception)
        {
            remaining = 0;
            exception = NoServer();
            return false;
        }

        public SALicClientInfo GetLicenseInfoFromID(int licenseId)
        {
            return null;
        }

        private Exception NoServer()
        {
            return new SALicClientException((int)SALicErrorCodes.CannotConnect, "No licence server can be reached" + (!string.IsNullOrEmpty(this.explicitServerName) ? " at " + this.explicitServerName : string.Empty) + (this.options != null && !string.IsNullOrEmpty(this.options.DebugName) ? " (" + this.options.DebugName + ")." : "."));
        }
    }
}
