// Stands in for the licence server client's static proxy (Galtarix.SAL.Client.SALicClientProxy),
// which cannot be had here. No licence server answers: every licence request fails, and server
// queries report the failure, so no licence is ever granted through it.
using System;
using System.Collections.Generic;
using Galtarix.SAL.Client.Constants;
using Galtarix.SAL.Inf;

namespace Galtarix.SAL.Client
{
    /// <summary>Format of the client info that the server returns.</summary>
    public enum SALClientLicenseInfoVersion
    {
        SALClientLicenseInfoVersion_1 = 1,
        SALClientLicenseInfoVersion_2 = 2,
        SALClientLicenseInfoVersion_3 = 3,
    }

    /// <summary>Static licence client calls; without a licence server each one fails.</summary>
    public static class SALicClientProxy
    {
        public static void SetLicenseName(int licenseId, string name)
        {
            throw NoServer();
        }

        public static void ReleaseFeatureLicense(string host, string debugName, int licenseId, long licenseServerKey)
        {
            throw NoServer();
        }

        public static void Ping(string host, string debugName, long licenseServerKey)
        {
            throw NoServer();
        }

        public static void ClientDispose(string host, string debugName, long licenseServerKey)
        {
            throw NoServer();
        }

        public static void RequestFeatureLicense(string host, string debugName, int licenseId, ref int challenge, ref long licenseServerKey)
        {
            throw NoServer();
        }

        public static long RequestSharedFeatureLicenses(string host, string debugName, int licenseId, long unitsRequested, ref int challenge, out int reserveId, out long reserveUnitsRemaining, ref long licenseServerKey)
        {
            throw NoServer();
        }

        public static long UseVolumeLicenseWithRollover(string host, string debugName, int licenseId, long units, out int rolloverId, out long rolloverUnits, ref int challenge, ref long licenseServerKey, long transactionId, ref string cachedVolumeData)
        {
            throw NoServer();
        }

        public static void GetServerInfo(out ServerData<DateTime> serverTime, out ServerData<int> volumeLicensePoolAvailable, out ServerData<bool> multiModeAcquireOk, out ServerData<int> multiUsageClientsInList, out ServerData<string> serverId, out ServerData<string> serverVersion, out ServerData<string> dataSource, out ServerData<string> sentinelHasp, out ServerData<int> serverPort, out ServerData<List<SALicClientInfo>> licenseClientList, out ServerData<Dictionary<int, string>> perpetualLicenseNameList, out Exception exception, out ServerData<string> leaseTypeString, out ServerData<int> idleTimeOut, out ServerData<List<string>> serverConfigurationMessageList, out ServerData<string> sentinelActivation, bool checkServerAvailability, SALClientLicenseInfoVersion version)
        {
            serverTime = Failed<DateTime>();
            volumeLicensePoolAvailable = Failed<int>();
            multiModeAcquireOk = Failed<bool>();
            multiUsageClientsInList = Failed<int>();
            serverId = Failed<string>();
            serverVersion = Failed<string>();
            dataSource = Failed<string>();
            sentinelHasp = Failed<string>();
            serverPort = Failed<int>();
            licenseClientList = Failed<List<SALicClientInfo>>();
            perpetualLicenseNameList = Failed<Dictionary<int, string>>();
            exception = NoServer();
            leaseTypeString = Failed<string>();
            idleTimeOut = Failed<int>();
            serverConfigurationMessageList = Failed<List<string>>();
            sentinelActivation = Failed<string>();
        }

        private static ServerData<T> Failed<T>()
        {
            return new ServerData<T> { Exception = NoServer() };
        }

        private static Exception NoServer()
        {
            return new SALicClientException((int)SALicErrorCodes.CannotConnect, "No licence server can be reached; no licence is granted.");
        }
    }
}
