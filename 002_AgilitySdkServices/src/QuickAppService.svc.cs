/*
 * Exposes quick app, quick classification, business rule and email server settings operations as a
 * WCF service by passing each request on to a Core IQuickAppService. Most methods follow the same
 * path. They check their arguments, open a Core channel factory in a using block and create a
 * channel. They convert SDK model arguments to their Core counterparts with ConvertToCoreModel,
 * call the matching Core operation, and copy the Core result into a new SDK object with
 * ConvertFromCoreModel. No state is kept between calls: each method builds and disposes its own
 * factory, and sessionId is never checked here but goes to Core as received. Any exception thrown
 * in a try block is passed to ExceptionHandler.ProcessExceptionAsFault and whatever that returns
 * is thrown, so callers see one failure path.
 */
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Interfaces.Services;
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// The attribute lets the WCF host run this service whether or not ASP.NET compatibility mode
    /// is turned on; it neither requires nor forbids that mode.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class QuickAppService : DefaultSdkServiceBehavior, IQuickAppService
    {
        #region IQuickAppService Members

        /// <summary>
        /// Returns one quick app by identity. The identity and its Id must be present before any
        /// channel is opened, and the Core call is made with a fixed false as its third argument.
        /// </summary>
        public Sdk.Model.QuickApps.QuickApp GetQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity identity)
        {
            // Created before the try so it can be returned after the using block closes; on any
            // failure the method throws instead, so a caller never receives this unfilled
            // instance.
            Sdk.Model.QuickApps.QuickApp sdkQuickApp = new Sdk.Model.QuickApps.QuickApp();
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreQaIdentity = null;

            try
            {
                // Null is checked first so that the Id on the next line is only read from a real
                // object; both checks run before the channel factory is created, so bad input
                // never opens a connection.
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);

                // A new factory is made for this call and disposed when the block ends, also when
                // the Core call throws, so nothing is shared between requests.
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    // The channel is used for this one Core call only.
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // Conversion runs inside the try, so an exception from ConvertToCoreModel is
                    // handled in the same way as a failure of the Core call.
                    coreQaIdentity = identity.ConvertToCoreModel();

                    //Call the Core service to get the Quick App data
                    DalsaTix.Core.Model.QuickApps.QuickApp coreQuickApp = proxy.GetQuickApp(sessionId, coreQaIdentity, false);

                    //Populate SDK response object
                    sdkQuickApp.ConvertFromCoreModel(coreQuickApp);
                }
            }
            catch (Exception e)
            {
                // Every exception, whether from validation, channel creation, conversion or the
                // Core call, goes through ProcessExceptionAsFault, and the value it returns is
                // what leaves the method.
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            // Reached only when no exception occurred, so the returned object has been passed
            // through ConvertFromCoreModel.
            return sdkQuickApp;
        }

        /// <summary>
        /// Lists quick app summaries that match a filter; the Core collection is copied into the
        /// SDK collection created before the try.
        /// </summary>
        public Sdk.Model.QuickApps.QuickAppSummaryCollection GetQuickApps(string sessionId, Sdk.Model.QuickApps.QuickAppFilter quickAppFilter)
        {
            Sdk.Model.QuickApps.QuickAppSummaryCollection sdkQuickAppSummaryColl = new Sdk.Model.QuickApps.QuickAppSummaryCollection();
            DalsaTix.Core.Model.QuickApps.QuickAppFilter coreQuickAppFilter = null;

            try
            {
                // Only a null reference is rejected; a filter object with no values set passes and
                // is left for Core to interpret.
                ArgumentValidator.ValidateForNotNull("quickAppFilter", quickAppFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // The filter is converted after the channel exists, so a failing conversion
                    // still disposes the factory on the way out.
                    coreQuickAppFilter = quickAppFilter.ConvertToCoreModel();

                    //Call the Core service to get the Quick App summaries based on filter
                    DalsaTix.Core.Model.QuickApps.QuickAppSummaryCollection coreQuickAppSummaryColl = proxy.GetQuickApps(sessionId, coreQuickAppFilter);

                    //Populate SDK collection object
                    sdkQuickAppSummaryColl.ConvertFromCoreModel(coreQuickAppSummaryColl);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkQuickAppSummaryColl;
        }

        /// <summary>
        /// Saves a quick app and returns the summary that Core produces for it, with a fixed false
        /// as the third argument of the Core call.
        /// </summary>
        public Sdk.Model.QuickApps.QuickAppSummary SaveQuickApp(string sessionId, Sdk.Model.QuickApps.QuickApp quickApp)
        {
            DalsaTix.Core.Model.QuickApps.QuickApp coreQuickApp = null;
            Sdk.Model.QuickApps.QuickAppSummary sdkQuickAppSummary = new Sdk.Model.QuickApps.QuickAppSummary();

            try
            {
                ArgumentValidator.ValidateForNotNull("quickApp", quickApp);
                // Name must be neither null nor an empty string; it is the only field of the app
                // checked here, and every other field goes to Core as given.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickApp Name", quickApp.Name);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // The whole app is converted at once, so a failure inside its parts also
                    // surfaces through the common catch.
                    coreQuickApp = quickApp.ConvertToCoreModel();

                    //Call the Core service to save QuickApp
                    DalsaTix.Core.Model.QuickApps.QuickAppSummary coreQuickAppSummary = proxy.SaveQuickApp(sessionId, coreQuickApp, false);

                    //Populate SDK response object
                    sdkQuickAppSummary.ConvertFromCoreModel(coreQuickAppSummary);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkQuickAppSummary;
        }

        /// <summary>
        /// Publishes a quick app. Unlike most methods it validates nothing. Either argument may be
        /// null, and a null one reaches Core as null, so Core alone decides which mix of identity
        /// and app it accepts.
        /// </summary>
        public Sdk.Model.QuickApps.QuickAppSummary PublishQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity quickAppIdentity, Sdk.Model.QuickApps.QuickApp quickApp)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreQuickAppIdentity = null;
            DalsaTix.Core.Model.QuickApps.QuickApp coreQuickApp = null;
            Sdk.Model.QuickApps.QuickAppSummary sdkQuickAppSummary = new Sdk.Model.QuickApps.QuickAppSummary();

            try
            {
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();

                    // Conversion only runs for a supplied identity; otherwise coreQuickAppIdentity
                    // keeps the null it was declared with.
                    if (quickAppIdentity != null)
                    {
                        coreQuickAppIdentity = quickAppIdentity.ConvertToCoreModel();
                    }

                    // Same rule for the app: if quickApp is null, coreQuickApp stays null and is
                    // sent that way.
                    if (quickApp != null)
                    {
                        coreQuickApp = quickApp.ConvertToCoreModel();
                    }

                    //Call the Core service to publish QuickApp
                    DalsaTix.Core.Model.QuickApps.QuickAppSummary coreQuickAppSummary = proxy.PublishQuickApp(sessionId, coreQuickAppIdentity, coreQuickApp);

                    //Populate SDK response object
                    sdkQuickAppSummary.ConvertFromCoreModel(coreQuickAppSummary);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkQuickAppSummary;
        }

        /// <summary>
        /// Deletes a quick app. deleteAllVersions is forwarded unchanged and the fourth Core
        /// argument is always true. Nothing is returned, so success is shown only by the absence of
        /// an exception.
        /// </summary>
        public void DeleteQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity quickAppIdentity, bool deleteAllVersions)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
                // Delete requires a non-empty Id, which is stricter than the lock and unlock
                // methods below; those only check the identity reference.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickAppIdentity Id", quickAppIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    coreIdentity = quickAppIdentity.ConvertToCoreModel();

                    //Call the Core service to delete Quick App by identity
                    proxy.DeleteQuickApp(sessionId, coreIdentity, deleteAllVersions, true);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Locks a quick app. Only the identity reference is checked, not its Id, so an identity
        /// with a null or empty Id is still converted and sent to Core.
        /// </summary>
        public void LockQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity quickAppIdentity)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);
                
                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // The conversion result is used only for the single Core call below; the
                    // method keeps no record of what it locked.
                    coreIdentity = quickAppIdentity.ConvertToCoreModel();

                    //Call the Core service to lock Quick App by identity
                    proxy.LockQuickApp(sessionId, coreIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Unlocks with the same input rule as LockQuickApp: a non-null identity, Id unchecked.
        /// Lock and unlock are separate Core calls, each on its own channel, so this service holds
        /// no lock state of its own.
        /// </summary>
        public void UnlockQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity quickAppIdentity)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    coreIdentity = quickAppIdentity.ConvertToCoreModel();

                    //Call the Core service to unlock Quick App by identity
                    proxy.UnlockQuickApp(sessionId, coreIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Force unlocks with the same input rule as UnlockQuickApp; the only difference here is
        /// which Core operation is called.
        /// </summary>
        public void ForceUnlockQuickApp(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity quickAppIdentity)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    coreIdentity = quickAppIdentity.ConvertToCoreModel();

                    //Call the Core service to forcefully unlock Quick App by identity
                    proxy.ForceUnlockQuickApp(sessionId, coreIdentity);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns Core's verdict on the name. The name must be non-null but may be empty, because
        /// ValidateForNotNull is used here rather than the string check. quickAppId is not checked
        /// at all, so a null Id is passed straight through.
        /// </summary>
        public bool ValidateQuickAppName(string sessionId, string quickAppName, string quickAppId)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("quickAppName", quickAppName);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    var proxy = serviceChannel.CreateChannel();

                    // Returning from inside the using block still disposes the factory before the
                    // value leaves the method.
                    return proxy.ValidateQuickAppName(sessionId, quickAppName, quickAppId);
                }                
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns what Core reports as associated with a quick app, with the same identity and Id
        /// checks as GetQuickApp.
        /// </summary>
        public Sdk.Model.QuickApps.QuickAppAssociations GetQuickAppAssociations(string sessionId, Sdk.Model.QuickApps.QuickAppIdentity identity)
        {
            Sdk.Model.QuickApps.QuickAppAssociations sdkQuickAppAssociations = new Sdk.Model.QuickApps.QuickAppAssociations();
            DalsaTix.Core.Model.QuickApps.QuickAppIdentity coreQaIdentity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("identity Id", identity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // Conversion happens after the Id check, so the Core identity always comes
                    // from an SDK identity with a non-empty Id.
                    coreQaIdentity = identity.ConvertToCoreModel();

                    //Call the Core service to get the Quick App associations
                    DalsaTix.Core.Model.QuickApps.QuickAppAssociations coreQuickAppAssociations = proxy.GetQuickAppAssociations(sessionId, coreQaIdentity);

                    //Populate SDK response object
                    sdkQuickAppAssociations.ConvertFromCoreModel(coreQuickAppAssociations);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }

            return sdkQuickAppAssociations;
        }

        /// <summary>
        /// Fetches quick classification info for a classification group; the group identity and its
        /// Id are required.
        /// </summary>
        public Sdk.Model.QuickClassification.QuickClassificationInfo GetQuickClassificationInfo(string sessionId, Sdk.Model.Capture.ClassificationGroupIdentity classificationGroupIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupIdentity Id", classificationGroupIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    DalsaTix.Core.Model.Capture.ClassificationGroupIdentity coreClassificationGroupIdentity = classificationGroupIdentity.ConvertToCoreModel();

                    //Call the Core service to get the quick classification info
                    DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo coreQuickClassificationInfo = proxy.GetQuickClassificationInfo(sessionId, coreClassificationGroupIdentity);

                    //Populate SDK response object
                    Sdk.Model.QuickClassification.QuickClassificationInfo sdkReturn = new Sdk.Model.QuickClassification.QuickClassificationInfo();
                    // The SDK result is created only after Core has answered, so no unfilled
                    // object exists if the Core call fails.
                    sdkReturn.ConvertFromCoreModel(coreQuickClassificationInfo);
                    // The return sits inside the using block; the factory is disposed as the
                    // method exits.
                    return sdkReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Saves a quick classification group and returns the saved state as Core reports it. The
        /// info, its ClassificationGroupIdentity and that identity's Id are checked in that order,
        /// so each is read only after its parent is known to be non-null. status is passed to Core
        /// without any range check.
        /// </summary>
        public Sdk.Model.QuickClassification.QuickClassificationInfo SaveQuickClassificationGroup(string sessionId, Sdk.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo, short status)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo.ClassificationGroupIdentity", quickClassificationInfo.ClassificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickClassificationInfo.ClassificationGroupIdentity.Id", quickClassificationInfo.ClassificationGroupIdentity.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo coreQuickClassificationInfo = quickClassificationInfo.ConvertToCoreModel();

                    //Call the Core service to save the quick classification group
                    coreQuickClassificationInfo = proxy.SaveQuickClassificationGroup(sessionId, coreQuickClassificationInfo, status);

                    //Populate SDK response object
                    Sdk.Model.QuickClassification.QuickClassificationInfo sdkReturn = new Sdk.Model.QuickClassification.QuickClassificationInfo();
                    // The variable now holds the value Core returned, which replaced the converted
                    // input, so the caller sees Core's version of the group rather than an echo of
                    // what was sent.
                    sdkReturn.ConvertFromCoreModel(coreQuickClassificationInfo);
                    return sdkReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Asks Core to analyze quick classification training and returns the results as an SDK
        /// collection.
        /// </summary>
        public Sdk.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection AnalyzeQuickClassificationTraining(string sessionId, Sdk.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo.ClassificationGroupIdentity", quickClassificationInfo.ClassificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickClassificationInfo.ClassificationGroupIdentity.Id", quickClassificationInfo.ClassificationGroupIdentity.Id);
                // Beyond the group checks shared with SaveQuickClassificationGroup,
                // BaseDocumentType and its Id are also required, so an info object accepted for
                // saving can still be rejected here. The group is checked first, so a missing
                // group is reported before a missing document type.
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo.BaseDocumentType", quickClassificationInfo.BaseDocumentType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickClassificationInfo.BaseDocumentType.Id", quickClassificationInfo.BaseDocumentType.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo coreQuickClassificationInfo = quickClassificationInfo.ConvertToCoreModel();

                    //Call the Core service to analyze the quick classification training
                    DalsaTix.Core.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection coreReturn = proxy.AnalyzeQuickClassificationTraining(sessionId, coreQuickClassificationInfo);

                    //Populate SDK response object
                    Sdk.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection sdkReturn = new Sdk.Model.CaptureSolutions.Classification.ClassificationTrainingResultCollection();
                    sdkReturn.ConvertFromCoreModel(coreReturn);
                    return sdkReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Runs a benchmark with the same five input checks as AnalyzeQuickClassificationTraining
        /// and returns Core's double unchanged, with no SDK conversion step.
        /// </summary>
        public double RunQuickClassificationBenchmark(string sessionId, Sdk.Model.QuickClassification.QuickClassificationInfo quickClassificationInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo", quickClassificationInfo);
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo.ClassificationGroupIdentity", quickClassificationInfo.ClassificationGroupIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickClassificationInfo.ClassificationGroupIdentity.Id", quickClassificationInfo.ClassificationGroupIdentity.Id);
                ArgumentValidator.ValidateForNotNull("quickClassificationInfo.BaseDocumentType", quickClassificationInfo.BaseDocumentType);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("quickClassificationInfo.BaseDocumentType.Id", quickClassificationInfo.BaseDocumentType.Id);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    // The whole info object, not only the checked identities, is converted and
                    // sent, so unchecked fields still reach Core.
                    DalsaTix.Core.Model.QuickClassification.QuickClassificationInfo coreQuickClassificationInfo = quickClassificationInfo.ConvertToCoreModel();

                    //Call the Core service to run the quick classification benchmark
                    return proxy.RunQuickClassificationBenchmark(sessionId, coreQuickClassificationInfo);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns the processes exposed according to the filter. Only a null filter is rejected,
        /// and the converted filter and the Core collection pass through without further checks.
        /// </summary>
        public Sdk.Model.Processes.AllowedProcessCollection GetExposedProcesses(string sessionId, Sdk.Model.QuickApps.ExposedProcessesFilter exposedProcessesFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("exposedProcessesFilter", exposedProcessesFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    DalsaTix.Core.Model.QuickApps.ExposedProcessesFilter coreExposedProcessesFilter = exposedProcessesFilter.ConvertToCoreModel();

                    //Call the Core service to get exposed processes
                    DalsaTix.Core.Model.Processes.AllowedProcessCollection coreReturn = proxy.GetExposedProcesses(sessionId, coreExposedProcessesFilter);

                    //Populate SDK response object
                    Sdk.Model.Processes.AllowedProcessCollection sdkReturn = new Sdk.Model.Processes.AllowedProcessCollection();
                    // Conversion into a new SDK collection keeps Core model types out of the
                    // service's return values.
                    sdkReturn.ConvertFromCoreModel(coreReturn);
                    return sdkReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Searches items. No argument is validated: a null filter is allowed and reaches Core as
        /// null.
        /// </summary>
        public Sdk.Model.QuickApps.QuickAppSearchItemResultCollection SearchItems(string sessionId, Model.QuickApps.QuickAppSearchItemsFilter searchItemFilter)
        {
            DalsaTix.Core.Model.QuickApps.QuickAppSearchItemsFilter coreFilter = null;

            try
            {

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();

                    // Only a non-null filter is converted; otherwise coreFilter stays null from
                    // its declaration.
                    if (searchItemFilter != null)
                    {
                        coreFilter = searchItemFilter.ConvertToCoreModel();
                    }
                    DalsaTix.Core.Model.QuickApps.QuickAppSearchItemResultCollection coreReturn = proxy.SearchItems(sessionId, coreFilter);

                    //Populate SDK response object
                    Sdk.Model.QuickApps.QuickAppSearchItemResultCollection sdkReturn = new Sdk.Model.QuickApps.QuickAppSearchItemResultCollection();
                    sdkReturn.ConvertFromCoreModel(coreReturn);
                    // Returning from inside the using block disposes the factory after the result
                    // has been built.
                    return sdkReturn;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
        }

        /// <summary>
        /// Returns a business rule by identity. The identity must be non-null, but none of its
        /// fields are checked here.
        /// </summary>
        public Sdk.Model.BusinessRules.BusinessRule GetBusinessRule(string sessionId, Sdk.Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity)
        {
            // Allocated before the try and returned only if filling it from Core's rule finished
            // without an exception.
            Sdk.Model.BusinessRules.BusinessRule returnVal = new Sdk.Model.BusinessRules.BusinessRule();
            try
            {
                ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();
                    DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity coreBusinessRuleIdentity = businessRuleIdentity.ConvertToCoreModel();

                    //Call the Core service to get the business rule
                    DalsaTix.Core.Model.BusinessRules.BusinessRule coreBusinessRuleReturn = proxy.GetBusinessRule(sessionId, coreBusinessRuleIdentity);

                    //Populate SDK response object
                    returnVal.ConvertFromCoreModel(coreBusinessRuleReturn);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            return returnVal;
        }

        /// <summary>
        /// Returns the email server settings. It takes no input besides the session id, so there is
        /// nothing to convert before the Core call.
        /// </summary>
        public Sdk.Model.Email.EmailServerSettings GetEmailServerSettings(string sessionId)
        {
            Sdk.Model.Email.EmailServerSettings sdkEmailServerSettings = new Sdk.Model.Email.EmailServerSettings();
            try
            {
                ArgumentValidator.ValidateForNotNull("emailServerSettings", sdkEmailServerSettings);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.IQuickAppService> serviceChannel = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreQuickAppServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.IQuickAppService proxy = serviceChannel.CreateChannel();

                    //Call the Core service to get the email server settings
                    DalsaTix.Core.Model.Email.EmailServerSettings coreEmailServerSettings = proxy.GetEmailServerSettings(sessionId);

                    //Populate SDK response object
                    sdkEmailServerSettings.ConvertFromCoreModel(coreEmailServerSettings);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e);
            }
            // Like the other methods that allocate their result up front, this is reached only
            // after ConvertFromCoreModel has run on Core's settings.
            return sdkEmailServerSettings;
        }


        #endregion
    }
}
