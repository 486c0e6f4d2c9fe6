namespace DalsaTix.Common.License
{
    using System;
    using System.Security;

    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;

    using Galtarix.SAL.Client;

    /// <summary>
    /// License Helper is used to obtain License Services
    /// </summary>
    [SecurityCritical]
    public static class LicenseHelper
    {
        /// <summary>
        /// SA License client connection
        /// </summary>
        private static SALicClientConnection licClient;

        /// <summary>
        /// Lock object used while creating the license client connection
        /// </summary>
        private static object padLock = new object();

        /// <summary>
        /// Gets server boot identifier.
        /// </summary>
        public static string GetServerBootId
        {
            get
            {
                if (licClient == null)
                {
                    Initialize();
                }

                return licClient.ServerBootGuid;
            }
        }

        /// <summary>
        /// Initializes Server lic client connection
        /// </summary>
        /// // Thread safe singleton
        internal static void Initialize()
        {
            try
            {
                lock (padLock)
                {
                    if (licClient == null)
                    {
                        licClient = new SALicClientConnection();

                        SALicClientOptions salcoOptions = new SALicClientOptions();

                        // Ignored for TA Server
                        salcoOptions.DebugName = "TaldeRo License Server";
                        salcoOptions.Stateless = true;

                        licClient.Init(salcoOptions);

                        // Get server date to estalish connection v
                        licClient.GetServerDate();
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.LicenseConnectionError, exception);
            }
        }

        /// <summary>
        /// Uns the initialize.
        /// </summary>
        internal static void UnInitialize()
        {
            if (licClient != null)
            {
                licClient.ClientDispose();
            }
        }
    }
}
