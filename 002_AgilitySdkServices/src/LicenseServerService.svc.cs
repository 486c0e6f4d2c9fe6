/*
 * Forwards each SDK license-server operation to the core license-server service of the same name,
 * then turns the core results and failures into SDK forms. Every method opens its own channel
 * factory from CoreServicesCommunicator, passes its arguments through unchanged, and disposes the
 * factory before it returns. Methods that return data wrap a non-null core result in a new SDK
 * object through ConvertFromCoreModel, and a null core result comes back as null. The class keeps
 * no state between calls, so it puts no order on them, and any exception is replaced by the one
 * ExceptionHandler.ProcessExceptionAsFault returns.
 */
using System;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Interfaces.Services;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.License;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Common.CustomAttributes;
using System.ServiceModel.Activation;
using CoreLicenseServerService = DalsaTix.Core.Model.Interfaces.Services.ILicenseServerService;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Allowed means WCF can host the service whether or not ASP.NET compatibility mode is on in
    /// the host; the CoreLicenseServerService alias keeps the core contract apart from the SDK
    /// ILicenseServerService that the class implements.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class LicenseServerService : DefaultSdkServiceBehavior, ILicenseServerService
    {
        public void SetLicenseName(string sessionId, int licenseId, string name)
        {
            try
            {
                // A new factory is built for each call and shared with no other call; the using
                // block disposes it even when the core call throws, before the catch below runs.
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    factory.CreateChannel().SetLicenseName(sessionId, licenseId, name);
                }
            }
            catch (Exception ex)
            {
                // The try covers building the factory, creating the channel and the remote call,
                // so a failure in any of them is passed to ProcessExceptionAsFault and the object
                // it returns is thrown in place of ex.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sends the license id and server key to the core service as given; this method does no
        /// validation or lookup of its own.
        /// </summary>
        public void ReleaseFeatureLicense(string sessionId, string host, string debugName, int licenseId, long licenseServerKey)
        {
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    factory.CreateChannel().ReleaseFeatureLicense(sessionId, host, debugName, licenseId, licenseServerKey);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Like ClientDispose below, it returns nothing and only forwards the host, debug name and
        /// server key, so a caller learns of a problem only through the thrown fault.
        /// </summary>
        public void Ping(string sessionId, string host, string debugName, long licenseServerKey)
        {
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    factory.CreateChannel().Ping(sessionId, host, debugName, licenseServerKey);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public void ClientDispose(string sessionId, string host, string debugName, long licenseServerKey)
        {
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    factory.CreateChannel().ClientDispose(sessionId, host, debugName, licenseServerKey);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public LicenseServerDetails RequestFeatureLicense(string sessionId, string host, string debugName, int licenseId, int challenge, long licenseServerKey)
        {
            // Starts as null, so a null core reply, or one the null check skips, reaches the
            // caller as null and not as an empty object.
            LicenseServerDetails returnValue = null;
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    // The core call returns its own LicenseServerDetails type, written with its
                    // full namespace because the SDK type has the same short name.
                    DalsaTix.Core.Model.Licensing.LicenseServerDetails data = factory.CreateChannel().RequestFeatureLicense(sessionId, host, debugName, licenseId, challenge, licenseServerKey);
                    if (data != null)
                    {
                        returnValue = new LicenseServerDetails();
                        // The core object is handed to the new SDK object's ConvertFromCoreModel,
                        // and this method adds no fields of its own.
                        returnValue.ConvertFromCoreModel(data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // The return comes after the using block, so the factory is already disposed when the
            // caller gets the value.
            return returnValue;
        }

        /// <summary>
        /// unitsRequested and challenge go to the core service unchanged; any limit on them is left
        /// to the core side.
        /// </summary>
        public SharedLicenseDetails RequestSharedFeatureLicenses(string sessionId, string host, string debugName, int licenseId, long unitsRequested, int challenge, long licenseServerKey)
        {
            SharedLicenseDetails returnValue = null;
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Licensing.SharedLicenseDetails data = factory.CreateChannel().RequestSharedFeatureLicenses(sessionId, host, debugName, licenseId, unitsRequested, challenge, licenseServerKey);
                    if (data != null)
                    {
                        returnValue = new SharedLicenseDetails();
                        returnValue.ConvertFromCoreModel(data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// transactionId and cachedVolumeData are forwarded as given, so any repeat or rollover
        /// handling tied to them happens in the core service.
        /// </summary>
        public VolumeLicenseRolloverDetails UseVolumeLicenseWithRollover(string sessionId, string host, string debugName, int licenseId, long units, int challenge, long licenseServerKey, long transactionId, string cachedVolumeData)
        {
            VolumeLicenseRolloverDetails returnValue = null;
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Licensing.VolumeLicenseRolloverDetails data = factory.CreateChannel().UseVolumeLicenseWithRollover(sessionId, host, debugName, licenseId, units, challenge, licenseServerKey, transactionId, cachedVolumeData);
                    if (data != null)
                    {
                        returnValue = new VolumeLicenseRolloverDetails();
                        returnValue.ConvertFromCoreModel(data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// checkServerAvailability is forwarded unchanged; the same wrapping pattern turns the core
        /// LicenseServerInfo into the SDK one.
        /// </summary>
        public LicenseServerInfo GetServerInfo(string sessionId, bool checkServerAvailability)
        {
            LicenseServerInfo returnValue = null;
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Licensing.LicenseServerInfo data = factory.CreateChannel().GetServerInfo(sessionId, checkServerAvailability);
                    if (data != null)
                    {
                        returnValue = new LicenseServerInfo();
                        returnValue.ConvertFromCoreModel(data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }

        /// <summary>
        /// The default false for getExpiredLicenses takes effect only for C# callers that call this
        /// class directly; the value is then sent on to the core GetServerInfo2 like the other
        /// arguments.
        /// </summary>
        public LicenseServerInfo GetServerInfo2(string sessionId, bool checkServerAvailability, bool getExpiredLicenses = false)
        {
            LicenseServerInfo returnValue = null;
            try
            {
                using (CoreServiceChannelFactory<CoreLicenseServerService> factory = CoreServicesCommunicator.CreateCoreLicenseServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Licensing.LicenseServerInfo data = factory.CreateChannel().GetServerInfo2(sessionId, checkServerAvailability, getExpiredLicenses);
                    if (data != null)
                    {
                        returnValue = new LicenseServerInfo();
                        returnValue.ConvertFromCoreModel(data);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return returnValue;
        }
    }
}
