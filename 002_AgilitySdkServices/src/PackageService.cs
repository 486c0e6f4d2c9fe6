/*
 * Exposes package operations to SDK callers by forwarding each request to a core package service
 * over a channel and translating the data models both ways. Every public or internal method
 * follows the same path: check required arguments, open a fresh channel factory in a using block,
 * create a channel, convert SDK inputs with ConvertToCoreModel, call the matching core operation,
 * and convert any result back with ConvertFromCoreModel. No state is kept between calls, and each
 * call builds and disposes its own factory, so calls need no particular order. Any exception,
 * including a failed argument check, is passed to ExceptionHandler.ProcessExceptionAsFault and the
 * exception it returns is thrown instead.
 */
using System;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Activation;
using Agility.Sdk.Model;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;


namespace Agility.Sdk.Services
{
    /// <summary>
    /// The WCF attribute with Allowed lets the service run whether or not the host enables ASP.NET
    /// compatibility mode. The class holds no fields, so concurrent requests share no data here;
    /// each method gets its own channel factory and disposes it before returning.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class PackageService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IPackageService
    {
        /// <summary>
        /// Saves a package through the core service and returns the identity the core reports. The
        /// returned SDK identity is constructed before the call and filled from the core identity,
        /// so the caller gets a new object rather than the one inside packageInfo.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageIdentity SavePackage(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackage packageInfo)
        {
            try
            {
                // The null check runs before any channel factory is created, so a null package
                // never reaches the core service; the validation exception goes through the same
                // catch as every other failure below.
                ArgumentValidator.ValidateForNotNull("packageInfo", packageInfo);
                Agility.Sdk.Model.SpaPackages.SpaPackageIdentity savePackageResult = new Agility.Sdk.Model.SpaPackages.SpaPackageIdentity();
                // A new channel factory per call, disposed at the end of the using block even if
                // the core call throws, so no connection outlives one request.
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackage spaPackage = packageInfo.ConvertToCoreModel();
                    // The third argument is fixed to false here; SDK callers cannot change it
                    // through this method.
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = PackageServiceChannel.SavePackage(sessionId, spaPackage, false);
                    savePackageResult.ConvertFromCoreModel(spaPackageIdentity);
                }
                return savePackageResult;
            }
            catch (Exception fex)
            {
                // Any exception, whether from validation, model conversion, the channel or the
                // core operation, is handed to the exception handler and the exception it returns
                // is thrown. The original exception is not rethrown directly.
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

        }

        /// <summary>
        /// Deletes the package named by the identity. There is no return value, so success is
        /// signalled only by the absence of an exception.
        /// </summary>
        public void DeletePackage(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    PackageServiceChannel.DeletePackage(sessionId, spaPackageIdentity);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Fetches one package by identity. The result object is built before the try block, so
        /// when the core service returns null the caller receives that unfilled SDK package instead
        /// of null, and cannot tell "not found" apart by a null check.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackage GetPackage(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackage findPackageResult = new Agility.Sdk.Model.SpaPackages.SpaPackage();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackage corePackage = PackageServiceChannel.GetPackage(sessionId, spaPackageIdentity, false);
                    // Conversion is skipped on a null core package, leaving the pre-built result
                    // in its constructed state.
                    if (corePackage != null)
                        findPackageResult.ConvertFromCoreModel(corePackage);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return findPackageResult;
        }

        /// <summary>
        /// Asks the core service to copy a package and returns the new identity it reports. As in
        /// GetPackage, a null core identity yields the pre-built, unfilled SDK identity, not null.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackageIdentity CopyPackage
            (string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageIdentity findPackageResult = new Agility.Sdk.Model.SpaPackages.SpaPackageIdentity();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity corePackage = PackageServiceChannel.CopyPackage(sessionId, spaPackageIdentity);
                    if (corePackage != null)
                        findPackageResult.ConvertFromCoreModel(corePackage);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return findPackageResult;
        }
        /// <summary>
        /// Returns the summary of one package. A null core summary leaves the pre-built summary
        /// unconverted, so the method never returns null on success.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageSummary GetPackageSummary(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageSummary getSummaryResult = new Agility.Sdk.Model.SpaPackages.SpaPackageSummary();

            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageSummary coreSummary = PackageServiceChannel.GetPackageSummary(sessionId, spaPackageIdentity);
                    if (coreSummary != null)
                        getSummaryResult.ConvertFromCoreModel(coreSummary);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return getSummaryResult;
        }

        /// <summary>
        /// Lists package summaries matching a filter. Both the filter and its CategoryIdentity are
        /// required; the whole filter is then converted to the core model and passed on.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageSummaryCollection GetPackages(string sessionId, Sdk.Model.SpaPackages.PackageFilter filter)
        {
            Sdk.Model.SpaPackages.SpaPackageSummaryCollection getPackagesResult = new Model.SpaPackages.SpaPackageSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("packagefilter", filter);
                // This check must follow the filter check: with the order reversed, a null filter
                // would raise a NullReferenceException on the property access instead of a named
                // validation error.
                ArgumentValidator.ValidateForNotNull("categoryIdentity", filter.CategoryIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.PackageFilter coreFilter = filter.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageSummaryCollection corePackagesCollection = PackageServiceChannel.GetPackages(sessionId, coreFilter);
                    if (corePackagesCollection != null)
                        getPackagesResult.ConvertFromCoreModel(corePackagesCollection);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return getPackagesResult;
        }

        /// <summary>
        /// Returns the exported package as bytes straight from the core service. The deployment
        /// identity argument is always null here, so the export is never tied to a deployment.
        /// </summary>
        public byte[] ExportPackage(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    // Returning inside the using block still disposes the factory after the byte
                    // array has been obtained.
                    return PackageServiceChannel.ExportPackage(sessionId, spaPackageIdentity, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Makes exactly the same core call as ExportPackage, with a null deployment identity, so
        /// both methods return the same bytes for the same input.
        /// </summary>
        public byte[] ExportPackageToBytes(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    return PackageServiceChannel.ExportPackage(sessionId, spaPackageIdentity, null);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Exports a package optionally tied to a deployment. Only packageIdentity is required;
        /// deploymentIdentity may be null.
        /// </summary>
        public byte[] ExportPackageToBytes2(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity, Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentity deploymentIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity depIdentity = null;
                    // Converting only when non-null lets a null deployment identity reach the core
                    // call unchanged, which makes ExportPackageToBytes2(id, null) equal to
                    // ExportPackageToBytes(id).
                    if (deploymentIdentity != null)
                    {
                        depIdentity = deploymentIdentity.ConvertToCoreModel();
                    }                    
                    return PackageServiceChannel.ExportPackage(sessionId, spaPackageIdentity, depIdentity);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Has the core service write the export to a file instead of returning bytes.
        /// fileLocationToSave is passed through without any check here, and the deployment identity
        /// is fixed to null.
        /// </summary>
        public void ExportPackageToFile(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity, string fileLocationToSave)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    PackageServiceChannel.ExportPackageToFile(sessionId, spaPackageIdentity, null, fileLocationToSave);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// File variant that accepts an optional deployment identity; a null deployment identity is
        /// passed on as null, so with null it makes the same core call as ExportPackageToFile.
        /// </summary>
        public void ExportPackageToFile2(string sessionId, Agility.Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity, Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentity deploymentIdentity, string fileLocationToSave)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentity depIdentity = null;
                    if (deploymentIdentity != null)
                    {
                        depIdentity = deploymentIdentity.ConvertToCoreModel();
                    }
                    PackageServiceChannel.ExportPackageToFile(sessionId, spaPackageIdentity, depIdentity, fileLocationToSave);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Compares two packages given as raw bytes. Neither byte array is checked here; both are
        /// passed to the core service as given. A null core comparison yields the pre-built,
        /// unfilled summary.
        /// </summary>
        public Model.SpaPackages.SpaPackageComparisonSummary ComparePackages(string sessionId, byte[] leftPackage, byte[] rightPackage)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary comparePackageResult = new Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary();

            try
            {
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary corePackageComparison = PackageServiceChannel.ComparePackages(sessionId, leftPackage, rightPackage);
                    if (corePackageComparison != null)
                        comparePackageResult.ConvertFromCoreModel(corePackageComparison);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return comparePackageResult;
        }

        /// <summary>
        /// Imports package bytes using the first options model. Only the options are required;
        /// packageData is passed on unchecked. A null core result leaves the pre-built import
        /// result unconverted, so callers always get an object back on success.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackageImportResult ImportPackage(string sessionId, byte[] packageData, Sdk.Model.SpaPackages.SpaPackageImportOptions spaPackageImportOptions)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = new Model.SpaPackages.SpaPackageImportResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageImportOptions", spaPackageImportOptions);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions coreImportOptions = spaPackageImportOptions.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportResult result = PackageServiceChannel.ImportPackage(sessionId, packageData, coreImportOptions);
                    if (result != null)
                        spaPackageImportResult.ConvertFromCoreModel(result);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageImportResult;
        }

        /// <summary>
        /// Same flow as ImportPackage but with the second options model and the core ImportPackage2
        /// operation; only the options are validated.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackageImportResult ImportPackage2(string sessionId, byte[] packageData, Sdk.Model.SpaPackages.SpaPackageImportOptions2 importOptions)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = new Model.SpaPackages.SpaPackageImportResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions2 coreImportOptions = importOptions.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportResult result = PackageServiceChannel.ImportPackage2(sessionId, packageData, coreImportOptions);
                    if (result != null)
                        spaPackageImportResult.ConvertFromCoreModel(result);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageImportResult;
        }

        /// <summary>
        /// Import from bytes using the third options model. The same SDK result type as the other
        /// byte imports is returned, pre-built and filled only when the core result is not null.
        /// </summary>
        public Model.SpaPackages.SpaPackageImportResult ImportPackageFromBytes(string sessionId, byte[] packageData, Model.SpaPackages.SpaPackageImportOptions3 importOptions)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageImportResult spaPackageImportResult = new Model.SpaPackages.SpaPackageImportResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3 coreImportOptions = importOptions.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportResult result = PackageServiceChannel.ImportPackageFromBytes(sessionId, packageData, coreImportOptions);
                    if (result != null)
                        spaPackageImportResult.ConvertFromCoreModel(result);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageImportResult;
        }

        /// <summary>
        /// Import from a path instead of bytes. The path is passed on unchecked, and the result
        /// type differs from the byte imports: a PackageImportResult, filled only when the core
        /// returns one.
        /// </summary>
        public Model.SpaPackages.PackageImportResult ImportPackageFromFile(string sessionId, string packageDataPath, Model.SpaPackages.SpaPackageImportOptions3 importOptions)
        {
            Agility.Sdk.Model.SpaPackages.PackageImportResult packageImportResult = new Model.SpaPackages.PackageImportResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions3 coreImportOptions = importOptions.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.PackageImportResult result = PackageServiceChannel.ImportPackageFromFile(sessionId, packageDataPath, coreImportOptions);
                    if (result != null)
                        packageImportResult.ConvertFromCoreModel(result);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return packageImportResult;
        }

        /// <summary>
        /// Deploys a package as described by the deployment object. Unlike most methods here, the
        /// result can be null: it is created only when the core service returns a result.
        /// </summary>
        public Sdk.Model.SpaPackages.PackageDeploymentResult DeployPackage(string sessionId, Sdk.Model.SpaPackages.Deployment deployment)
        {
            // Starting at null, not with a new object, is what lets a null core result surface to
            // the caller as null.
            Agility.Sdk.Model.SpaPackages.PackageDeploymentResult packageDeploymentResult = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("deployment", deployment);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.SpaPackages.Deployment coreDeployment = new DalsaTix.Core.Model.SpaPackages.Deployment();
                    coreDeployment = deployment.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.PackageDeploymentResult coreResult = PackageServiceChannel.DeployPackage(sessionId, coreDeployment);

                    // A new SDK result is built and converted only in this branch; otherwise null
                    // is returned.
                    if (coreResult != null)
                    {
                        packageDeploymentResult = new Sdk.Model.SpaPackages.PackageDeploymentResult();
                        packageDeploymentResult.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return packageDeploymentResult;
        }

        /// <summary>
        /// Sends a rollback log to the core service. The log is required and converted whole;
        /// nothing is returned.
        /// </summary>
        public void RollbackPackage(string sessionId, Sdk.Model.Package.RollbackLog rollbackLog)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("rollbackLog", rollbackLog);

                using (CoreServiceChannelFactory<IPackageService> channelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Package.RollbackLog coreRollbackLog = rollbackLog.ConvertToCoreModel();
                    channel.RollbackPackage(sessionId, coreRollbackLog);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Compares two packages described by manifest strings rather than bytes. Neither string is
        /// checked here. A null core comparison gives back the pre-built, unfilled summary.
        /// </summary>
        public Model.SpaPackages.SpaPackageComparisonSummary ComparePackagesUsingManifest(string sessionId, string leftPackageManifest, string rightPackageManifest)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary comparePackageResult = new Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary();

            try
            {
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary corePackageComparison = PackageServiceChannel.ComparePackagesUsingManifest(sessionId, leftPackageManifest, rightPackageManifest);
                    if (corePackageComparison != null)
                        comparePackageResult.ConvertFromCoreModel(corePackageComparison);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }

            return comparePackageResult;
        }

        /// <summary>
        /// Returns the comparison summary the core service produces for a single package's bytes.
        /// The bytes are not validated; a null core result gives back the pre-built summary
        /// unfilled.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackageComparisonSummary GetPackageData(string sessionId, byte[] packageData)
        {
            Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary packageData1 = new Agility.Sdk.Model.SpaPackages.SpaPackageComparisonSummary();
            try
            {
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary corePackageComparison = PackageServiceChannel.GetPackageData(sessionId, packageData);
                    if (corePackageComparison != null)
                        packageData1.ConvertFromCoreModel(corePackageComparison);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            finally
            {
                packageData = null;
            }
            return packageData1;
        }
        /// <summary>
        /// Fetches package data for the associations of the given items using default association
        /// options. Items are converted one by one into a new core collection in their original
        /// order.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageData GetPackageDataForAssociations(string sessionId, Sdk.Model.SpaPackages.SpaPackageItemCollection spaPackageItems)
        {
            Sdk.Model.SpaPackages.SpaPackageData spaPackageData = new Agility.Sdk.Model.SpaPackages.SpaPackageData();
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageItems", spaPackageItems);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection coreSpaPackageItems = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection();
                    // Each item goes through its own ConvertToCoreModel; for example three SDK
                    // items produce a core collection of three converted items in the same order,
                    // and an empty collection is still sent as an empty core collection.
                    foreach (Sdk.Model.SpaPackages.SpaPackageItem item in spaPackageItems)
                    {
                        coreSpaPackageItems.Add(item.ConvertToCoreModel());
                    }
                    // A default-constructed SDK options object is converted, so the core call gets
                    // whatever defaults that type has; this makes the call equivalent to
                    // GetPackageDataForAssociations2 with null options.
                    ItemAssociationsOptions itemAssociationsOptions = new Agility.Sdk.Model.SpaPackages.ItemAssociationsOptions().ConvertToCoreModel();
                    
                    // The last two arguments are fixed to false and null in both association
                    // methods, so SDK callers cannot set them.
                    DalsaTix.Core.Model.SpaPackages.SpaPackageData packageData = PackageServiceChannel.GetPackageDataForAssociations(sessionId, coreSpaPackageItems, itemAssociationsOptions, false, null);
                    if (packageData != null)
                        spaPackageData.ConvertFromCoreModel(packageData);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageData;
        }

        /// <summary>
        /// Like GetPackageDataForAssociations but lets the caller supply association options. Only
        /// the items are required.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageData GetPackageDataForAssociations2(string sessionId, Sdk.Model.SpaPackages.SpaPackageItemCollection spaPackageItems, Sdk.Model.SpaPackages.ItemAssociationsOptions itemAssociations)
        {
            Sdk.Model.SpaPackages.SpaPackageData spaPackageData = new Agility.Sdk.Model.SpaPackages.SpaPackageData();
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageItems", spaPackageItems);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection coreSpaPackageItems = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection();
                    foreach (Sdk.Model.SpaPackages.SpaPackageItem item in spaPackageItems)
                    {
                        coreSpaPackageItems.Add(item.ConvertToCoreModel());
                    }
                    // A null options argument is replaced by a default-constructed one before
                    // conversion, so ConvertToCoreModel is never called on null.
                    if(itemAssociations == null)
                    {
                        itemAssociations = new Sdk.Model.SpaPackages.ItemAssociationsOptions();
                    }
                    ItemAssociationsOptions itemAssociationsOptions = itemAssociations.ConvertToCoreModel();

                    DalsaTix.Core.Model.SpaPackages.SpaPackageData packageData = PackageServiceChannel.GetPackageDataForAssociations(sessionId, coreSpaPackageItems, itemAssociationsOptions, false, null);
                    if (packageData != null)
                        spaPackageData.ConvertFromCoreModel(packageData);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageData;
        }

        /// <summary>
        /// Searches package artifacts with the given filter. The filter is required; a null core
        /// result leaves the pre-built data object unconverted.
        /// </summary>
        public Agility.Sdk.Model.SpaPackages.SpaPackageData SearchPackageArtifacts(string sessionId, Agility.Sdk.Model.SpaPackages.PackageArtifactFilter packageArtifactFilter)
        {
            Sdk.Model.SpaPackages.SpaPackageData spaPackageData = new Agility.Sdk.Model.SpaPackages.SpaPackageData();
            try
            {
                ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter packageFilter = new DalsaTix.Core.Model.SpaPackages.PackageArtifactFilter();
                    packageFilter = packageArtifactFilter.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageData packageData = PackageServiceChannel.SearchPackageArtifacts(sessionId, packageFilter);
                    if (packageData != null)
                        spaPackageData.ConvertFromCoreModel(packageData);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return spaPackageData;
        }

        /// <summary>
        /// Saves import options through the core service and returns the string it produces. The
        /// result starts at null and is returned as the core gave it.
        /// </summary>
        public string SavePackageImportOptions(string sessionId, Sdk.Model.SpaPackages.SpaPackageImportOptions spaPackageImportOptions)
        {
            string result = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageImportOptions", spaPackageImportOptions);

                // URLs are checked before the channel factory is created, so an options object
                // with a bad URL fails without contacting the core service, and the user exception
                // passes through the catch below.
                ValidateWebserviceReferences(spaPackageImportOptions);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions coreImportOptions = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions();
                    coreImportOptions = spaPackageImportOptions.ConvertToCoreModel();
                    result = PackageServiceChannel.SavePackageImportOptions(sessionId, coreImportOptions);
                }
            }
            catch (Exception fex)
            {
                throw DalsaTix.Common.ErrorHandling.ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return result;
        }

        /// <summary>
        /// Checks every web service reference's WSDL URL and endpoint URL with
        /// ArgumentValidator.ValidateUrl. A reference is checked only where a URL is present and
        /// its string form is not empty; missing URLs pass.
        /// </summary>
        private void ValidateWebserviceReferences(Sdk.Model.SpaPackages.SpaPackageImportOptions spaPackageImportOptions)
        {
            // A null or empty reference list skips all checks.
            if (spaPackageImportOptions.WebServiceReferences != null && spaPackageImportOptions.WebServiceReferences.Count > 0)
            {
                foreach (var webserviceReference in spaPackageImportOptions.WebServiceReferences)
                {
                    // For example, a reference with a null Url but an endpoint URL set gets only
                    // the endpoint check below; a reference with neither set is not checked at
                    // all.
                    if (webserviceReference.Identity.Url != null && !String.IsNullOrEmpty(webserviceReference.Identity.Url.ToString()))
                    {
                        try
                        {
                            ArgumentValidator.ValidateUrl(webserviceReference.Identity.Url.ToString());
                        }
                        catch (Exception)
                        {
                            // Any validation exception is replaced by a user exception that
                            // carries the reference name, so the caller learns which reference
                            // failed rather than the underlying validator message. The loop stops
                            // at the first bad URL.
                            throw ExceptionHandler.CreateUserException(ErrorCode.CannotUseInvalidWSDLURL, null, webserviceReference.Identity.WebServiceReferenceIdentity.Name); ;
                        }
                    }
                    // The endpoint check reports the same error code as the WSDL check, so the
                    // error alone does not show which of the two URLs failed; only the reference
                    // name is given.
                    if (webserviceReference.Identity.WebServiceSettings != null && webserviceReference.Identity.WebServiceSettings.EndPointUrl != null && !String.IsNullOrEmpty(webserviceReference.Identity.WebServiceSettings.EndPointUrl.ToString()))
                    {
                        try
                        {
                            ArgumentValidator.ValidateUrl(webserviceReference.Identity.WebServiceSettings.EndPointUrl.ToString());
                        }
                        catch (Exception)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.CannotUseInvalidWSDLURL, null, webserviceReference.Identity.WebServiceReferenceIdentity.Name); ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists the deployments recorded for a package. A null core collection leaves the
        /// pre-built SDK collection unconverted, so the caller gets a collection object, never
        /// null.
        /// </summary>
        public Sdk.Model.SpaPackages.PackageDeploymentIdentityCollection GetPackageDeployments(string sessionId, Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            Sdk.Model.SpaPackages.PackageDeploymentIdentityCollection packageDeploymentIdentityCollection = new Agility.Sdk.Model.SpaPackages.PackageDeploymentIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity packageId = packageIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.SpaPackages.PackageDeploymentIdentityCollection collection = PackageServiceChannel.GetPackageDeployments(sessionId, packageId);
                    if (collection != null)
                        packageDeploymentIdentityCollection.ConvertFromCoreModel(collection);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return packageDeploymentIdentityCollection;
        }

        /// <summary>
        /// Returns role member resources for the given package items. The core item collection is
        /// built before the try, then filled by the SDK collection's own conversion method rather
        /// than by an item loop.
        /// </summary>
        public Sdk.Model.Resources.ResourceIdentityCollection GetRoleMembers(string sessionId, Sdk.Model.SpaPackages.SpaPackageItemCollection spaPackageItemCollection)
        {
            Sdk.Model.Resources.ResourceIdentityCollection resourceIdentityCollection = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
            DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection corespaPackageItemCollection = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageItemCollection", spaPackageItemCollection);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    // ConvertCollectionToCoreModel fills the collection passed in; it must run
                    // before GetRoleMembers, or the core service would receive an empty
                    // collection.
                    spaPackageItemCollection.ConvertCollectionToCoreModel(corespaPackageItemCollection);
                    DalsaTix.Core.Model.Resources.ResourceIdentityCollection collection = PackageServiceChannel.GetRoleMembers(sessionId, corespaPackageItemCollection);
                    resourceIdentityCollection.ConvertFromCoreModel(collection);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return resourceIdentityCollection;
        }

        /// <summary>
        /// Returns the stored versions of a package. A null core collection leaves the pre-built
        /// SDK collection unconverted.
        /// </summary>
        public Sdk.Model.SpaPackages.SpaPackageVersionCollection GetSpaPackageVersions(string sessionId, Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            Sdk.Model.SpaPackages.SpaPackageVersionCollection spaPackageVersionCollection = new Agility.Sdk.Model.SpaPackages.SpaPackageVersionCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity coreSpaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    SpaPackageVersionCollection corespaPackageVersionCollection = PackageServiceChannel.GetSpaPackageVersions(sessionId, coreSpaPackageIdentity);

                    if (corespaPackageVersionCollection != null)
                        spaPackageVersionCollection.ConvertFromCoreModel(corespaPackageVersionCollection);
                    // The return sits inside the using block; the factory is disposed after the
                    // value is chosen and before the caller receives it.
                    return spaPackageVersionCollection;
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Returns the deployment items for the given package items. Items are converted one by one
        /// as in the association methods, and includeDeviceSettings is passed through unchanged.
        /// </summary>
        public Sdk.Model.SpaPackages.PackageDeploymentItems GetDeploymentItemsForPackage(string sessionId, Sdk.Model.SpaPackages.SpaPackageItemCollection spaPackageItems, bool includeDeviceSettings)
        {
            Agility.Sdk.Model.SpaPackages.PackageDeploymentItems deploymentItems = new Model.SpaPackages.PackageDeploymentItems();
            try
            {
                ArgumentValidator.ValidateForNotNull("spaPackageItems", spaPackageItems);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection coreSpaPackageItems = new DalsaTix.Core.Model.SpaPackages.SpaPackageItemCollection();
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    foreach (var item in spaPackageItems)
                    {
                        coreSpaPackageItems.Add(item.ConvertToCoreModel());
                    }
                    PackageDeploymentItems coreDepItems = PackageServiceChannel.GetDeploymentItemsForPackage(sessionId, coreSpaPackageItems, includeDeviceSettings);

                    if (coreDepItems != null)
                        deploymentItems.ConvertFromCoreModel(coreDepItems);
                    
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return deploymentItems;
        }

        /// <summary>
        /// Locks a package. Both the identity and its Id are required.
        /// </summary>
        public void LockPackage(string sessionId, Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                // Here an empty Id is rejected as well as a null one, while UnLockPackage only
                // rejects a null Id.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("packageId", packageIdentity.Id);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    PackageServiceChannel.LockPackage(sessionId, spaPackageIdentity);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Unlocks a package, with force choosing between the forced and the normal core operation.
        /// </summary>
        public void UnLockPackage(string sessionId, Sdk.Model.SpaPackages.SpaPackageIdentity packageIdentity, bool force)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
                ArgumentValidator.ValidateForNotNull("packageIdentity Id", packageIdentity.Id);
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageIdentity spaPackageIdentity = packageIdentity.ConvertToCoreModel();
                    // force true calls UnlockPackageByForce; false calls UnlockPackage. Both
                    // receive the same converted identity.
                    if (force)
                        PackageServiceChannel.UnlockPackageByForce(sessionId, spaPackageIdentity);
                    else
                        PackageServiceChannel.UnlockPackage(sessionId, spaPackageIdentity);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Registers a deployment server and returns its identity. The result is null when the core
        /// service returns no identity, unlike the package methods that return a pre-built object.
        /// </summary>
        public Sdk.Model.SpaPackages.DeploymentServerIdentity AddDeploymentServer(string sessionId, Sdk.Model.SpaPackages.DeploymentServer deploymentServer)
        {
            Agility.Sdk.Model.SpaPackages.DeploymentServerIdentity depServerIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DeploymentServer coreDeploymentServer = deploymentServer.ConvertToCoreModel();

                    DeploymentServerIdentity coreDeploymentServerId = PackageServiceChannel.AddDeploymentServer(sessionId, coreDeploymentServer);
                    if (coreDeploymentServerId != null)
                    {
                        depServerIdentity = new Sdk.Model.SpaPackages.DeploymentServerIdentity();
                        depServerIdentity.ConvertFromCoreModel(coreDeploymentServerId);
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return depServerIdentity;
        }

        public void UpdateDeploymentServer(string sessionId, Sdk.Model.SpaPackages.DeploymentServer deploymentServer)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentServer", deploymentServer);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DeploymentServer coreDeploymentServer = deploymentServer.ConvertToCoreModel();
                    PackageServiceChannel.UpdateDeploymentServer(sessionId, coreDeploymentServer);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
        }

        /// <summary>
        /// Fetches one deployment server by identity; returns null when the core service finds
        /// none. The validation message names the argument "serverIdentity".
        /// </summary>
        public Sdk.Model.SpaPackages.DeploymentServer GetDeploymentServer(string sessionId, Sdk.Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity)
        {
            Agility.Sdk.Model.SpaPackages.DeploymentServer deploymentServer = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("serverIdentity", deploymentServerIdentity);

                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity coreServer = new DalsaTix.Core.Model.SpaPackages.DeploymentServerIdentity();
                    coreServer = deploymentServerIdentity.ConvertToCoreModel();
                    // The last argument is fixed to true for every SDK call.
                    DalsaTix.Core.Model.SpaPackages.DeploymentServer coreDeploymentServer = PackageServiceChannel.GetDeploymentServer(sessionId, coreServer, true);
                    if(coreDeploymentServer != null)
                    {
                        deploymentServer = new Model.SpaPackages.DeploymentServer();
                        deploymentServer.ConvertFromCoreModel(coreDeploymentServer);
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return deploymentServer;
        }

        /// <summary>
        /// Lists deployment server identities. Takes no input beyond the session, so there is
        /// nothing to validate. A null core collection is returned to the caller as null, not as an
        /// empty collection.
        /// </summary>
        public Sdk.Model.SpaPackages.DeploymentServerIdentityCollection GetDeploymentServers(string sessionId)
        {
            Agility.Sdk.Model.SpaPackages.DeploymentServerIdentityCollection depServerIdentities = null;
            try
            {
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();

                    DeploymentServerIdentityCollection coreDeploymentServerIdentityCollection = PackageServiceChannel.GetDeploymentServers(sessionId);
                    if (coreDeploymentServerIdentityCollection != null)
                    {
                        depServerIdentities = new Sdk.Model.SpaPackages.DeploymentServerIdentityCollection();
                        depServerIdentities.ConvertFromCoreModel(coreDeploymentServerIdentityCollection);
                    }
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return depServerIdentities;
        }

        /// <summary>
        /// Deletes a deployment server; the identity is required and converted inline as the core
        /// call's argument.
        /// </summary>
        public void DeleteDeploymentServer(string sessionId, Sdk.Model.SpaPackages.DeploymentServerIdentity deploymentServerIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("deploymentServerIdentity", deploymentServerIdentity);
                using (CoreServiceChannelFactory<IPackageService> depServerServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService depServerServiceChannelChannel = depServerServiceChannelFactory.CreateChannel();
                    depServerServiceChannelChannel.DeleteDeploymentServer(sessionId, deploymentServerIdentity.ConvertToCoreModel());
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// Internal helper that loads saved import options by id and locale. Only id is checked;
        /// locale may be null and is passed through. A null core result leaves the pre-built
        /// options unconverted.
        /// </summary>
        internal Agility.Sdk.Model.SpaPackages.SpaPackageImportOptions GetPackageImportOptions(string sessionId, string id, string locale)
        {
            Sdk.Model.SpaPackages.SpaPackageImportOptions packageImportOptions = new Sdk.Model.SpaPackages.SpaPackageImportOptions();
            try
            {
                ArgumentValidator.ValidateForNotNull("id", id);
                using (CoreServiceChannelFactory<IPackageService> packageServiceChannelFactory = CoreServicesCommunicator.CreateCorePackageServiceChannelFactory())
                {
                    IPackageService PackageServiceChannel = packageServiceChannelFactory.CreateChannel();
                    DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions coreSpaPackageImportOptions = new DalsaTix.Core.Model.SpaPackages.SpaPackageImportOptions();
                    coreSpaPackageImportOptions = PackageServiceChannel.GetPackageImportOptions(sessionId, id, locale);
                    if (coreSpaPackageImportOptions != null)
                        packageImportOptions.ConvertFromCoreModel(coreSpaPackageImportOptions);
                }
            }
            catch (Exception fex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fex);
            }
            return packageImportOptions;
        }
    }
}
