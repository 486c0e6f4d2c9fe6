/*
 * Holds license counts and flags for data contract transfer and wraps three queries to the license
 * client. Each method opens a client connection, initialises it with the same stateless options,
 * makes one call and disposes the connection when its using block ends. Only
 * RequestSharedFeatureLicenses writes results back into this object's properties; the other two
 * methods return their answer directly.
 */
using System;
using Galtarix.SAL.Client;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Licensing
{
    /// <summary>
    /// This class holds license details and queries the license client.
    /// </summary>
    [DataContract]
    public class LicenseInfo
    {
        [DataMember]
        public int ChallengeResponse { get; set; }
        [DataMember]
        public int ReserveId { get; set; }
        [DataMember]
        public long LicenseRemaining { get; set; }
        [DataMember]
        public long ReservedLicenseRemaining { get; set; }
        [DataMember]
        public bool IsSystemSessionId { get; set; }
        [DataMember]
        public bool IsLimitedUserSystemSessionId { get; set; }
        [DataMember]
        public LicenseType LicenseType { get; set; }
        [DataMember]
        public string SerialNumber { get; set; }
        [DataMember]
        public string ServerName { get; set; }
        [DataMember]
        public long ThresholdValue { get; set; }
        [DataMember]
        public long ReservedThresholdValue { get; set; }
        [DataMember]
        public long TotalLicenses { get; set; }
        [DataMember]
        public long TotalReserveLicenses { get; set; }
        /// <summary>
        /// This method requests shared feature licenses and stores the returned counts.
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="licenseType"></param>
        /// <param name="numberOfLicenseRequested"></param>
        /// <param name="challenge"></param>
        public void RequestSharedFeatureLicenses(string connectionString, int licenseType, long numberOfLicenseRequested, int challenge)
        {
            using (SALicClientSharedConnection sharedSALicClient = new SALicClientSharedConnection(connectionString))
            {
                sharedSALicClient.Init(new SALicClientOptions() { DebugName = "TaldeRo", Stateless = true });
                long pulReservedLicenseRemaining = 0;
                int piReservedId = 0;
                // The return value becomes LicenseRemaining; challenge is passed by reference, so
                // the value the client writes back is what ChallengeResponse stores, while the
                // reserve id and reserved remaining count arrive through out parameters.
                LicenseRemaining = sharedSALicClient.RequestSharedFeatureLicenses(licenseType, numberOfLicenseRequested, ref challenge, out piReservedId, out pulReservedLicenseRemaining);
                ChallengeResponse = challenge;
                ReserveId = piReservedId;
                ReservedLicenseRemaining = pulReservedLicenseRemaining;
            }
        }
        /// <summary>
        /// Returns true only when the client reports the feature available; this connection takes
        /// no connection string, unlike the shared request above.
        /// </summary>
        public bool IsFeatureLicenseAvailable(int licenseType)
        {
            bool isLicenseAvailable = false;
            using (SALicClientConnection saLicClient = new SALicClientConnection())
            {
                saLicClient.Init(new SALicClientOptions() { DebugName = "TaldeRo", Stateless = true });
                int pnRemaining = 0;
                System.Exception exception = null;
                // The remaining count and any exception the client reports are received by
                // reference but not kept; only the boolean result decides the answer.
                if (saLicClient.IsFeatureLicenseAvailable(licenseType, ref pnRemaining, ref exception))
                {
                    isLicenseAvailable = true;
                }
            }
            return isLicenseAvailable;
        }
        public long GetCurrentUsageOfLicense(int licenseId)
        {
            using (SALicClientConnection saLicClient = new SALicClientConnection())
            {
                saLicClient.Init(new SALicClientOptions() { DebugName = "TaldeRo", Stateless = true });
                var licenseInfo = saLicClient.GetLicenseInfoFromID(licenseId);
                if (licenseInfo != null)
                {
                    return licenseInfo.FeatureCountCurrent;
                }
            }
            // Reached only when the client returned no license info for the id, so -1 marks an
            // unknown license rather than a usage count.
            return -1;
        }
    }
}
