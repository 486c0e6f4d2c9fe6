using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using SdkServices = Agility.Sdk.Model.Interfaces.Services;
using CoreServerModel = DalsaTix.Core.Model.Server;
using CoreModel = DalsaTix.Core.Model.JobSchedulers;
using SdkModel = Agility.Sdk.Model.JobSchedulers;
using CoreSearchModel = DalsaTix.Core.Model.Search;
using SdkSearchModel = Agility.Sdk.Model.Search;
using CoreSecurityModel = DalsaTix.Core.Model.Security;
using SdkSecurityModel = Agility.Sdk.Model.Security;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Represents a server service that implements the IServerService interface.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling",
        Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerService : DefaultSdkServiceBehavior, SdkServices.IServerService
    {
        /// <summary>
        /// Gets the available scripting languages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="scriptingEngineName">Name of the scripting engine.</param>
        /// <returns>ScriptingLanguageCollection.</returns>
        public Agility.Sdk.Model.Scripting.ScriptingLanguageCollection GetScriptingLanguages(string sessionId, string scriptingEngineName)
        {
            // The result is created before the call, so a null reply from the core service reaches
            // the client as an empty collection rather than null.
            var returnCollection = new Agility.Sdk.Model.Scripting.ScriptingLanguageCollection();
            try
            {
                // Validation sits inside the try, so a missing engine name reaches the client as a
                // processed fault, the same way a core service failure does.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("scriptingEngineName", scriptingEngineName);

                // A new factory is created for every request and disposed when the using block
                // ends, so no channel outlives the call.
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();

                    // The core method takes a script language object rather than a bare name, so
                    // only the engine name is filled in here.
                    var scriptingLanguage = new CoreServerModel.ScriptLanguage();
                    scriptingLanguage.ScriptEngineName = scriptingEngineName;

                    DalsaTix.Core.Model.Scripting.ScriptingLanguageCollection collection = transaction.GetNormalScriptLanguages(sessionId, scriptingLanguage);
                    if (collection != null)
                    {
                        returnCollection.ConvertFromCoreModel(collection);
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception, whether from validation, conversion or the core call, leaves
                // through this handler, so callers only ever see its fault and never the raw
                // exception.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnCollection;
        }

        /// <summary>
        /// Gets the server's scripting settings.
        /// </summary>
        /// <param name="sessionId">The Session id.</param>
        /// <returns>Agility.Sdk.Model.Server.ScriptingSettings.</returns>
        public Agility.Sdk.Model.Server.ScriptingSettings GetScriptingSettings(string sessionId)
        {
            // If the core service returns no settings, the client gets this default-constructed
            // instance, not null.
            var returnEntity = new Agility.Sdk.Model.Server.ScriptingSettings();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    CoreServerModel.ScriptingEngine result = factory.CreateChannel().GetScriptSettingDefaults(sessionId);
                    if (result != null)
                    {
                        returnEntity.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnEntity;
        }

        /// <summary>
        /// Locks the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The jobschedule identity.</param>
        public void LockJobSchedule(string sessionId, SdkModel.JobScheduleIdentity jobScheduleIdentity)
        {
            try
            {
                // The identity must be checked before its ScheduleId is read; the other order
                // would throw a NullReferenceException.
                ArgumentValidator.ValidateForNotNull("JobSchedulerIdentity", jobScheduleIdentity);
                ArgumentValidator.ValidateForNotNull("JobScheduleIdentity.ScheduleId", jobScheduleIdentity.ScheduleId);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();
                    // Only the ScheduleId of the converted identity is sent on; any other members
                    // of the identity play no part in the lock.
                    CoreModel.JobScheduleIdentity coreSchedule = jobScheduleIdentity.ConvertToCoreModel();

                    // The second argument is always an empty string from this layer, whatever the
                    // caller supplies.
                    transaction.LockSchedule(sessionId, String.Empty, coreSchedule.ScheduleId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Unlocks the job schedule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleIdentity">The jobschedule identity.</param>
        /// <param name="force">Indicates whether or not to forcefully unlock the sechdule regardless of who owns the lock.</param>
        public void UnlockJobSchedule(string sessionId, SdkModel.JobScheduleIdentity jobScheduleIdentity, bool force)
        {
            try
            {
                // Same checks as LockJobSchedule, and in the same order, so a null identity is
                // reported by name and not as a NullReferenceException.
                ArgumentValidator.ValidateForNotNull("JobSchedulerIdentity", jobScheduleIdentity);
                ArgumentValidator.ValidateForNotNull("JobScheduleIdentity.ScheduleId", jobScheduleIdentity.ScheduleId);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();
                    CoreModel.JobScheduleIdentity coreSchedule = jobScheduleIdentity.ConvertToCoreModel();

                    // The force flag is passed through unchanged, and the second argument is
                    // always empty here, as in LockJobSchedule.
                    transaction.UnlockSchedule(sessionId, string.Empty, coreSchedule.ScheduleId, force);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the installation type of this server.
        /// </summary>
        /// <param name="sessionId">Session id of the logged in user.</param>
        public short GetInstallationType(string sessionId)
        {
            // There is no fallback value: if the core call fails, no number is returned and the
            // caller receives a fault.
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    return factory.CreateChannel().GetInstallationType(sessionId);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets a collection of protected items. Protected items are things such as processes, resources that are currently being
        /// edited by someone in the process modeler.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="protectedItemFilter">Filter used to restrict the retrieved protected items.</param>
        /// <returns>A collection of protected items.</returns>
        public SdkSecurityModel.ProtectedItemSummaryCollection GetProtectedItems(
            string sessionId, SdkSecurityModel.ProtectedItemFilter protectedItemFilter)
        {
            // An empty collection is returned when the core service replies with null.
            SdkSecurityModel.ProtectedItemSummaryCollection sdkCollection =
                new SdkSecurityModel.ProtectedItemSummaryCollection();

            // The filter stays null when the caller sends none, and null is passed to the core
            // service as is, so this layer never substitutes an empty filter.
            CoreSecurityModel.ProtectedItemFilter filter = null;

            try
            {
                // Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    // Conversion is only safe on a non-null SDK filter, which is why it is
                    // guarded.
                    if (protectedItemFilter != null)
                    {
                        filter = protectedItemFilter.ConvertToCoreModel();
                    }

                    CoreSecurityModel.ProtectedItemSummaryCollection coreCollection =
                        transaction.GetProtectedItems(sessionId, filter);
                    if (coreCollection != null)
                    {
                        sdkCollection.ConvertFromCoreModel(coreCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return sdkCollection;
        }

        /// <summary>
        /// Deletes the protected item, releasing an oob lock on a process and whatever it was being edited.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="itemToDelete">Defines the protected item to be deleted.</param>
        public void DeleteProtectedItem(string sessionId, SdkSecurityModel.ProtectedItemSummary itemToDelete)
        {
            try
            {
                // Only the item reference is checked; its contents are converted and sent without
                // further checks.
                ArgumentValidator.ValidateForNotNull("itemToDelete", itemToDelete);

                using (CoreServiceChannelFactory<IServerService> factory =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();
                    CoreSecurityModel.ProtectedItemSummary coreItem = itemToDelete.ConvertToCoreModel();

                    transaction.DeleteProtectedItem(sessionId, coreItem);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

		/// <summary>
		/// Searches all items in the system for a given search term.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="filter">The search filter used to limit the items searched.</param>		
		/// <returns>A collection of search items that match the specified search criteria.</returns>
		public SdkSearchModel.SearchItemResultCollection SearchItems(string sessionId, SdkSearchModel.SearchItemsFilter filter)
		{
			// Callers get an empty result collection when the core service returns null.
			SdkSearchModel.SearchItemResultCollection returnCollection = new SdkSearchModel.SearchItemResultCollection();

            // Like GetProtectedItems, a missing filter is forwarded to the core service as null
            // rather than replaced with a default.
            CoreSearchModel.SearchItem coreFilter = null;

			try
			{
				using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
				{
					IServerService transaction = factory.CreateChannel();

					if (filter != null)
					{
                        coreFilter = filter.ConvertToCoreModel();
					}

                    CoreSearchModel.SearchItemResultCollection coreResults = transaction.SearchItems(sessionId, coreFilter);
					if (coreResults != null)
					{
						returnCollection.ConvertFromCoreModel(coreResults);
					}
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}

			return returnCollection;
		}

        /// <summary>
        /// Adds the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        public void AddWorkAllocationRule(string sessionId, Model.WorkAllocation.WorkAllocationRule workAllocationRule)
        {
            try
            {
                // A null rule is rejected before a channel is opened, so no core call is made for
                // it.
                ArgumentValidator.ValidateForNotNull("workAllocationRule", workAllocationRule);

                // Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    // The flag below can only be overridden after conversion, because the
                    // converted identity carries the value taken from the SDK object.
                    var coreEntity = workAllocationRule.ConvertToCoreModel();

                    //The SDK object always sets automaitcally populate to true, we need to ensure it is false on the services object
                    coreEntity.Identity.AutomaticallyPopulate = false;

                    //Forward the update request
                    transaction.AddWorkAllocationRule(sessionId, coreEntity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Gets the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        /// <returns>Model.WorkAllocation.WorkAllocationRule.</returns>
        public Model.WorkAllocation.WorkAllocationRule GetWorkAllocationRule(string sessionId, Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // A rule the core service cannot find comes back as this empty rule, not null.
            var returnEntity = new Model.WorkAllocation.WorkAllocationRule();
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);

                // Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    // Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    var identity = workAllocationRuleIdentity.ConvertToCoreModel();

                    // The converted core identity is what the core service uses for the lookup.
                    DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleEntity coreEntity = transaction.GetWorkAllocationRule(sessionId, identity);

                    if (coreEntity != null)
                    {
                        returnEntity.ConvertFromCoreModel(coreEntity);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnEntity;
        }

        /// <summary>
        /// Updates the work allocation rule.
        /// </summary>
        /// <param name="workAllocationRule">The work allocation rule.</param>
        /// <param name="overwrite">Flag to indicate if the work allocaiton rule should be overwritten even if the currently
        /// stored work allocaiton rule has changed since this work allocation rule was retrieved from the server (and hence
        /// this would be a concurrency issue).</param>
        public void UpdateWorkAllocationRule(string sessionId, Model.WorkAllocation.WorkAllocationRule workAllocationRule, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRule", workAllocationRule);

                // Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    // Unlike AddWorkAllocationRule, AutomaticallyPopulate is not reset here, so
                    // the converted value reaches the core service unchanged.
                    var coreEntity = workAllocationRule.ConvertToCoreModel();
                    // The overwrite flag is forwarded as given; this layer does no concurrency
                    // check of its own.
                    transaction.UpdateWorkAllocationRule(sessionId, coreEntity, overwrite);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the work allocation rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="workAllocationRuleIdentity">The work allocation rule identity.</param>
        public void DeleteWorkAllocationRule(string sessionId, Model.WorkAllocation.WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);

                // Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    // Only the identity is converted and sent, not a full rule.
                    var coreEntity = workAllocationRuleIdentity.ConvertToCoreModel();
                    transaction.DeleteWorkAllocationRule(sessionId, coreEntity);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Deletes the .NET reference.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="reference">The reference.</param>
        public void DeleteDotNetReference(string sessionId, Agility.Sdk.Model.References.DotNet.DotNetReferenceIdentity reference)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("reference", reference);
                // ReferenceId must be neither null nor empty, and it is read only after the
                // reference itself has passed the null check.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("reference Id", reference.ReferenceId);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();
                    // Conversion happens only after both checks pass, so it never sees a null
                    // reference or a blank id.
                    var coreReference = reference.ConvertToCoreModel();

                    transaction.DeleteDotNetReference(sessionId, coreReference);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Validates the VB script.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="script">The script.</param>
        /// <returns>Agility.Sdk.Model.Server.VBScriptValidationResult.</returns>
        public Agility.Sdk.Model.Server.VBScriptValidationResult ValidateVBScript(string sessionId, string script)
        {
            // When the core service returns no result, the caller receives a default-constructed
            // validation result.
            Agility.Sdk.Model.Server.VBScriptValidationResult returnResult = new Sdk.Model.Server.VBScriptValidationResult();
            try
            {
                // Only null is rejected; an empty script is still forwarded to the core service
                // for validation.
                ArgumentValidator.ValidateForNotNull("script", script);

                // Script validation goes to the .NET integration service, not the server service
                // used by most methods in this class.
                using (var factory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    var coreResult = factory.CreateChannel().ValidateVBScript(sessionId, script);
                    if (coreResult != null)
                    {
                        returnResult.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnResult;
        }

        /// <summary>
        /// Validates the .NET script.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="script">The script.</param>
        /// <returns>Agility.Sdk.Model.DotNetController.DotNetScriptValidationResult.</returns>
        public Agility.Sdk.Model.DotNetController.DotNetScriptValidationResult ValidateDotNetScript(string sessionId, Agility.Sdk.Model.DotNetController.DotNetScript script)
        {
            Agility.Sdk.Model.DotNetController.DotNetScriptValidationResult returnResult = new Sdk.Model.DotNetController.DotNetScriptValidationResult();
            try
            {
                // The null check must come before conversion, because ConvertToCoreModel is called
                // on the script itself.
                ArgumentValidator.ValidateForNotNull("script", script);

                // Like ValidateVBScript, this uses the .NET integration service channel.
                using (var factory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService transaction = factory.CreateChannel();
                    var coreScript = script.ConvertToCoreModel();
                    var coreResult = transaction.ValidateDotNetScript(sessionId, coreScript);
                    if (coreResult != null)
                    {
                        returnResult.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnResult;
        }

        /// <summary>
        /// Gets the dot net method information.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="assemblyType">Type of the assembly.</param>
        /// <param name="method">The method.</param>
        /// <returns>Agility.Sdk.Model.DotNet.MethodInfo.</returns>
        public Agility.Sdk.Model.DotNet.MethodInfo GetDotNetMethodInfo(string sessionId, Agility.Sdk.Model.Server.AddIn assemblyType, Agility.Sdk.Model.DotNet.MethodIdentity method)
        {
            // A missing method on the core side yields an empty MethodInfo, not null.
            Agility.Sdk.Model.DotNet.MethodInfo methodInfo = new Agility.Sdk.Model.DotNet.MethodInfo();
            try
            {
                // Both arguments are required: the add-in is converted and the method identity is
                // read for its members.
                ArgumentValidator.ValidateForNotNull("assemblyType", assemblyType);
                ArgumentValidator.ValidateForNotNull("method", method);

                using (var factory = CoreServicesCommunicator.CreateCoreDotNetIntegrationServiceChannelFactory())
                {
                    IDotNetIntegrationService transaction = factory.CreateChannel();
                    DalsaTix.Core.Model.Server.AddIn addIn = assemblyType.ConvertToCoreModel();
                    // The method identity is split into its name and its DuplicateMethodNo, and
                    // both are passed as separate arguments.
                    var coreMethodInfo = transaction.GetDotNetMethodInfo(sessionId, addIn, method.MethodName, method.DuplicateMethodNo);
                    if (coreMethodInfo != null)
                    {
                        methodInfo.ConvertFromCoreModel(coreMethodInfo);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return methodInfo;
        }

				/// <summary>
        /// Gets the server languages.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Agility.Sdk.Model.Server.LanguageCollection.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public Agility.Sdk.Model.Server.LanguageCollection GetServerLanguages(string sessionId)
        {
            // Returns an empty language collection when the core service returns null.
            var models = new Agility.Sdk.Model.Server.LanguageCollection();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    DalsaTix.Core.Model.Server.LanguageCollection result = factory.CreateChannel().GetServerLanguages(sessionId);
                    if (result != null)
                    {
                        models.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return models;
        }

        /// <summary>
        /// Obtains the settings of a specified product license key.
        /// </summary>
        /// <param name="sessionId">Session id of the user logged in.</param>
        /// <param name="licenseKey">The product license key for which settings are to be retrieved.</param>
        /// <param name="options">Options indicating whether settings are validated and/or retrieved from the license server.</param>
        /// <returns>A ProductLicenseSettings object containing the settings of the license.</returns>
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicenseSettings(string sessionId, string licenseKey, Agility.Sdk.Model.License.LicenseValidationOptions options)
        {
            // A null reply from the core service leaves the caller with a default-constructed
            // settings object.
            Agility.Sdk.Model.License.ProductLicenseSettings returnEntity = new Sdk.Model.License.ProductLicenseSettings();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();

                    // A null options argument is replaced with a default instance, so
                    // ConvertToCoreModel always has an object to run on.
                    if (options == null)
                    {
                        options = new Agility.Sdk.Model.License.LicenseValidationOptions();
                    }

                    var coreOptions = options.ConvertToCoreModel();

                    // The license key is not validated here; null or empty keys are passed
                    // straight to the core service.
                    DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreResult = transaction.GetProductLicenseSettings(sessionId, licenseKey, coreOptions);
                    if (coreResult != null)
                    {
                        returnEntity.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnEntity;
        }

        /// <summary>
        /// Obtains the product license on the server.
        /// </summary>
        /// <param name="sessionId">Session id of the user logged in.</param>
        /// <returns>A ProductLicenseSettings object containing the details of the product license.</returns>
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicense(string sessionId)
        {
            // The empty settings object is what the caller sees when no license comes back.
            Agility.Sdk.Model.License.ProductLicenseSettings returnEntity = new Agility.Sdk.Model.License.ProductLicenseSettings();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreResult = factory.CreateChannel().GetProductLicense(sessionId);
                    if (coreResult != null)
                    {
                        returnEntity.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnEntity;
        }

        /// <summary>
        /// Obtains the product license on the server.
        /// </summary>
        /// <returns>A ProductLicenseSettings object containing the details of the product license.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        public Agility.Sdk.Model.License.ProductLicenseSettings GetProductLicense2()
        {
            // As in GetProductLicense, a null reply gives an empty settings object.
            Agility.Sdk.Model.License.ProductLicenseSettings returnEntity = new Agility.Sdk.Model.License.ProductLicenseSettings();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    DalsaTix.Core.Model.Licensing.ProductLicenseSettings coreResult = factory.CreateChannel().GetProductLicense2();
                    if (coreResult != null)
                    {
                        returnEntity.ConvertFromCoreModel(coreResult);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnEntity;
        }

        /// <summary>
        /// Obtains all the product licenses on the server.
        /// </summary>
        /// <param name="sessionId">Session id of the user logged in.</param>
		/// <param name="licenseServer">The license server.</param>
        /// <param name="getExpiredLicenses">Returns the expired licenses if set to <c>true</c>.</param>
        /// <returns>A collection of product licenses.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public Agility.Sdk.Model.License.ProductLicenses GetProductLicenses(string sessionId, Agility.Sdk.Model.License.LicenseServer licenseServer, bool getExpiredLicenses = false)
        {
            // An empty collection is returned when the core service returns null.
            var returnCollection = new Agility.Sdk.Model.License.ProductLicenses();
            try
            {
                // A license server is required; it is converted and sent to the core service for
                // the query.
                ArgumentValidator.ValidateForNotNull("licenseServer", licenseServer);

                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();
					var server = licenseServer.ConvertToCoreModel();
                    // The getExpiredLicenses value is forwarded as given. Its default of false is
                    // a C# optional parameter and applies only to callers compiled against this
                    // method; it is not something the service contract carries.
                    var coreCollection = transaction.GetProductLicenses(sessionId, server, getExpiredLicenses);
                    if (coreCollection != null)
                    {
                        returnCollection.ConvertFromCoreModel(coreCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return returnCollection;
        }

        /// <summary>
        /// Updates the product license servers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="licenseServers">The License Servers.</param>
        public void UpdateProductLicenseServers(string sessionId, Agility.Sdk.Model.License.LicenseServers licenseServers)
        {
            try
            {
                // A null collection is rejected, but an empty one is converted and forwarded like
                // any other.
                ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);

                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();
                    // The whole servers collection is converted and sent in a single call.
                    var coreLicenseServers = licenseServers.ConvertToCoreModel();
                    transaction.UpdateProductLicenseServers(sessionId, coreLicenseServers);
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

		/// <summary>
		/// Updates the product license servers.
		/// </summary>
		/// <param name="licenseServers">The license servers.</param>
		public void UpdateProductLicenseServers2(Agility.Sdk.Model.License.LicenseServers licenseServers)
		{
			try
			{
				// The same null check as UpdateProductLicenseServers applies, though this overload
				// takes no session id.
				ArgumentValidator.ValidateForNotNull("licenseServers", licenseServers);

				//Create a channel to the core services backed to handle this request
				using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
				{
					//Call the core services method
					IServerService transaction = factory.CreateChannel();
					var coreLicenseServers = licenseServers.ConvertToCoreModel();
					// No session id is sent on this path; only the converted servers go to the
					// core service.
					transaction.UpdateProductLicenseServers2(coreLicenseServers);
				}
			}
			catch (Exception exception)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
			}
		}

        /// <summary>
        /// Gets the product license servers.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <returns>Agility.Sdk.Model.License.LicenseServers.</returns>
        public Agility.Sdk.Model.License.LicenseServers GetProductLicenseServers(string sessionId)
        {
            // Callers get an empty servers collection when the core service returns nothing.
            Agility.Sdk.Model.License.LicenseServers licenseServers = new Sdk.Model.License.LicenseServers();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    IServerService transaction = factory.CreateChannel();

                    // The core reply may be null; the check below then leaves the empty collection
                    // created above.
                    DalsaTix.Core.Model.Licensing.LicenseServers coreLicenseServers = transaction.GetProductLicenseServers(sessionId);

                    if (coreLicenseServers != null)
                    {
                        licenseServers.ConvertFromCoreModel(coreLicenseServers);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return licenseServers;
        }

        /// <summary>
        /// Gets the product license servers.
        /// </summary>
        /// <returns>Agility.Sdk.Model.License.LicenseServers.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "need a method, not a property")]
        public Agility.Sdk.Model.License.LicenseServers GetProductLicenseServers2()
        {
            // As in GetProductLicenseServers, a null reply results in an empty collection.
            Agility.Sdk.Model.License.LicenseServers licenseServers = new Sdk.Model.License.LicenseServers();
            try
            {
                //Create a channel to the core services backed to handle this request
                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    //Call the core services method
                    DalsaTix.Core.Model.Licensing.LicenseServers coreLicenseServers = factory.CreateChannel().GetProductLicenseServers2();
                    if (coreLicenseServers != null)
                    {
                        licenseServers.ConvertFromCoreModel(coreLicenseServers);
                    }
                }
            }
            catch (Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }

            return licenseServers;
        }

        /// <summary>
        /// Determines whether [is web service in use] [the specified session identifier].
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="webServiceReferenceIdentity">The web service reference identity.</param>
        /// <returns><c>true</c> if [is web service in use] [the specified session identifier]; otherwise, <c>false</c>.</returns>
        public bool IsWebServiceReferenceInUse(string sessionId, Agility.Sdk.Model.References.WebServices.WebServiceReferenceIdentity webServiceReferenceIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("webServiceReferenceIdentity", webServiceReferenceIdentity);
                // Id is checked separately from the identity, and after it, so a null Id is
                // reported by name instead of failing during conversion.
                ArgumentValidator.ValidateForNotNull("webServiceReferenceIdentity.Id", webServiceReferenceIdentity.Id);

                using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService transaction = factory.CreateChannel();
                    var webServiceIdentity = webServiceReferenceIdentity.ConvertToCoreModel();

                    // The value is returned from inside the using block, so the factory is
                    // disposed only after the core call has finished.
                    return transaction.IsWebServiceInUse(sessionId, webServiceIdentity);
                }
            }
            catch(Exception exception)
            {
                // A failure yields a fault and never a default false, so callers cannot take an
                // error to mean "not in use".
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
