/*
 * Manages AI provider records and hands providers to callers that run AI-backed work, such as
 * co-pilot, extraction, classification and item generation. Every public method checks the session
 * through SessionValidator against the provider-management ACLs, then delegates to AIReader,
 * AIWriter or an SDK channel; general failures go to LogAndThrowError. API keys take three forms:
 * add and update encrypt them before writing, GetAIProvider masks them for display, and the
 * extraction path decrypts them. The built-in provider type's display name is stored with a fixed
 * id appended on update, and GetAIProvider and GetAIProviders strip it again.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Integration.GenerativeAI;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public partial class AIService : DefaultServiceBehavior, IAIService
	{
		#region AddAIProvider

		/// <summary>
		/// Adds the new AIProvider to the database
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		/// <param name="provider">The provider to add</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProviderIdentity AddAIProvider(string sessionId, AIProvider provider)
		{
			// Stays null unless the writer call completes.
			AIProviderIdentity providerIdentity = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("provider", provider);
				ArgumentValidator.ValidateForNotNull("provider summary", provider.Summary);

				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				// The caller's identity returned here is stamped as LastModifiedBy below, so the
				// saved record names who made the change.
				ResourceIdentity loggedOnPerson = SessionValidator.Validate(ref sessionId,
					acls, PermissionType.Read, false, false, true);

				provider.Summary.LastModifiedBy = loggedOnPerson;

				// An id is created before key encryption because EncryptAIProviderApiKeys takes
				// the provider id; an id supplied by the caller is kept as is.
				if (string.IsNullOrEmpty(provider.Summary.Identity.Id))
				{
					provider.Summary.Identity.Id = BinaryConverter.GenerateGuid();
				}

				// Custom provider types skip key handling; for every other type the keys are
				// encrypted, and the two values returned through the ref parameters replace the
				// keys in Settings before the writer saves the provider.
				if (!provider.Summary.AIProviderType.IsCustomProvider())
				{
					string apiKeyId = null;
					string apiKeySecretId = null;

					AIProviderKeys.EncryptAIProviderApiKeys(provider.Summary.Identity.Id,
						provider.Settings, ref apiKeyId, ref apiKeySecretId, false);

					provider.Settings.UpdateAIProviderApiKeys(apiKeyId, apiKeySecretId);
				}

				AIWriter writer = new AIWriter();
				providerIdentity = writer.AddAIProvider(provider);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error AddAIProvider: ", ex);
			}

			return providerIdentity;
		}

		#endregion

		#region UpdateAIProvider

		/// <summary>
		/// Update the new AIProvider to the database
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		/// <param name="provider">The provider to update</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public void UpdateAIProvider(string sessionId, AIProvider provider)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("provider", provider);
				ArgumentValidator.ValidateForNotNull("provider summary", provider.Summary);

				// Unlike add, this check passes only the single management ACL, not the setting
				// ACL.
				ResourceIdentity loggedOnPerson = SessionValidator.Validate(ref sessionId,
					false, AclType.AdminAIProviderManagement, PermissionType.Read);

				provider.Summary.LastModifiedBy = loggedOnPerson;

				// For the built-in provider id, the update is rejected unless the display name,
				// identity name and type still hold their built-in values and Settings is present,
				// so only its settings can change.
				if (provider.Summary.Identity.Id == "64764AFA26104A1BAB01CED3D4F4C4B7")
				{
					// Not allowed to update the built-in provider
					if (provider.Summary.DisplayName != "Tungsten" ||
						provider.Summary.Identity.Name != "Tungsten" ||
						provider.Summary.AIProviderType != AIProviderType.AgilityTungstenLLM ||
						provider.Settings == null)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ModifyBuiltInTungstenAIProvider, null);
					}
				}

				// Key handling here also leaves out the built-in type. The stored copy of the
				// provider is read and handed to Settings.GetAIProviderApiKeys before encrypting
				// again under the same id, so encryption works on whatever key values that call
				// leaves in Settings.
				if (!provider.Summary.AIProviderType.IsCustomProvider() &&
					provider.Summary.AIProviderType != AIProviderType.AgilityTungstenLLM)
				{
					AIReader reader = new AIReader();
					AIProvider oldProvider = reader.GetAIProvider(provider.Summary.Identity);
					provider.Settings.GetAIProviderApiKeys(oldProvider);

					string apiKeyId = null;
					string apiKeySecretId = null;

					AIProviderKeys.EncryptAIProviderApiKeys(provider.Summary.Identity.Id,
						provider.Settings, ref apiKeyId, ref apiKeySecretId, false);

					provider.Settings.UpdateAIProviderApiKeys(apiKeyId, apiKeySecretId);
				}

				// Appends the fixed id to the display name of any provider of the built-in type;
				// for example, a name N is stored as N followed by the 32-character id, and the
				// read methods remove it so callers see N again.
				if (provider.Summary.AIProviderType == AIProviderType.AgilityTungstenLLM)
				{
					provider.Summary.DisplayName = provider.Summary.DisplayName + "64764AFA26104A1BAB01CED3D4F4C4B7";
				}

				AIWriter writer = new AIWriter();
				writer.UpdateAIProvider(provider);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error UpdateAIProvider: ", ex);
			}
		}

		#endregion

		#region DeleteAIProvider

		/// <summary>
		/// Deletes AIProvider from the system.
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		/// <param name="providerIdentity">The provider identity</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public void DeleteAIProvider(string sessionId, AIProviderIdentity providerIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

				// The identity is passed straight to the writer; no lookup of the stored provider
				// happens first.
				SessionValidator.Validate(ref sessionId, false, AclType.AdminAIProviderManagement, PermissionType.Read);

				AIWriter writer = new AIWriter();
				writer.DeleteAIProvider(providerIdentity);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error DeleteAIProvider: ", ex);
			}
		}

		#endregion

		#region CancelGenerateItem

		/// <summary>
		/// Cancels StagingTable item generation with AI.
		/// </summary>
		/// <param name="sessionId">The logged on session id.</param>
		/// <param name="workerTaskIdentity">The worker task identity that was return by a previous call to GenerateItemAsync function.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public void CancelGenerateItem(string sessionId, WorkerTaskIdentity workerTaskIdentity)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("workerTaskIdentity", workerTaskIdentity);

				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				// Cancelling takes the same two ACLs as GenerateItemAsync, which issued the worker
				// task id.
				SessionValidator.Validate(ref sessionId,
					acls, PermissionType.Read, false, false, true);

				AIWriter writer = new AIWriter();
				writer.CancelGenerateItem(workerTaskIdentity);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error CancelGenerateItem: ", ex);
			}
		}

		#endregion

		#region GetAIProvider

		/// <summary>
		/// Get the AIProvider
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		/// <param name="providerIdentity">The provider idnetity of provider</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProvider GetAIProvider(string sessionId, AIProviderIdentity providerIdentity)
		{
			AIProvider provider = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("providerIdentity", providerIdentity);

				// Validate3 returns the session data that is needed later to read the logon
				// protocol for the license check.
				SessionData currentSession = SessionValidator.Validate3(ref sessionId, AclType.AdminAIProviderManagement, PermissionType.Read);

				AIReader reader = new AIReader();
				provider = reader.GetAIProvider(providerIdentity);

				// Custom and agent settings name their target either by Process or by
				// CustomService; in both branches the name is refreshed from the latest process
				// version, which is what version 0 selects.
				if (provider.Summary.AIProviderType == AIProviderType.Custom)
				{
					ProcessReader processReader = new ProcessReader();
					CustomLLMProviderSettings settings = provider.Settings as CustomLLMProviderSettings;

					if (settings.Process != null && !string.IsNullOrEmpty(settings.Process.Id))
					{
						settings.Process.Version = 0; // always get latest version of process
						// The name is cleared before the lookup so the identity passed in carries
						// only its id and version.
						settings.Process.Name = string.Empty;
						settings.Process.Name = processReader.GetProcessNameForIdAndVersion(settings.Process);
					}
					else
					{
						ProcessIdentity processIdentity = new ProcessIdentity();
						processIdentity.Version = 0; //always get latest version of process
						// With no process id, the custom service id is looked up as a process id
						// and the name is written to CustomService, leaving Process as it was.
						processIdentity.Id = settings.CustomService.Id;
						settings.CustomService.Name = processReader.GetProcessNameForIdAndVersion(processIdentity);
					}
				}
				else if (provider.Summary.AIProviderType == AIProviderType.Agent)
				{
					ProcessReader reader1 = new ProcessReader();
					AIAgentProviderSettings settings = provider.Settings as AIAgentProviderSettings;

					if (settings.Process != null && !string.IsNullOrEmpty(settings.Process.Id))
					{
						settings.Process.Version = 0; // always get latest version of process
						settings.Process.Name = string.Empty;
						settings.Process.Name = reader1.GetProcessNameForIdAndVersion(settings.Process);
					}
					else
					{
						ProcessIdentity processIdentity = new ProcessIdentity();
						processIdentity.Version = 0; //always get latest version of process
						processIdentity.Id = settings.CustomService.Id;
						settings.CustomService.Name = reader1.GetProcessNameForIdAndVersion(processIdentity);
					}
				}
				else if (provider.Summary.AIProviderType == AIProviderType.AgilityTungstenLLM)
				{
					// Sessions on the internal system protocol skip the license check; any other
					// protocol calls CheckForLLMLicense before the provider is returned.
					if (currentSession.LogOnProtocol != LogOnProtocol.InternalSystem)
					{
						new ProductLicenseHelper().CheckForLLMLicense();
					}

					// Remove Built-In AIProvider Name (created during AI Provider Add/Update)
					provider.Summary.Identity.Name = provider.Summary.Identity.Name.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", "");
					provider.Summary.DisplayName = provider.Summary.DisplayName.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", "");
				}
				else
				{
					// All other types get their keys masked, so the returned object carries masked
					// values rather than the stored keys.
					string apiKeyId = null;
					string apiKeySecretId = null;

					AIProviderKeys.MaskAIProviderApiKeys(provider.Summary.Identity.Id,
						provider.Settings, ref apiKeyId, ref apiKeySecretId);

					provider.Settings.UpdateAIProviderApiKeys(apiKeyId, apiKeySecretId);
				}
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GetAIProvider: ", ex);
			}
			return provider;
		}

		#endregion

		#region GetAIProviders

		/// <summary>
		/// Get the AIProviders
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		/// <param name="filter">Filter for get method.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProviderSummaryCollection GetAIProviders(string sessionId, AIProviderFilter filter)
		{
			AIProviderSummaryCollection providers = null;
			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.AdminAIProviderManagement, PermissionType.Read);

				AIReader reader = new AIReader();
				// The filter is passed to the reader unchecked.
				providers = reader.GetAIProviders(filter);

				// Remove Built-In AIProvider Name (created during AI Provider Add/Update)
				var index = providers.FindIndex(x => x.AIProviderType == AIProviderType.AgilityTungstenLLM);
				// FindIndex returns -1 when no summary has the built-in type; only the first
				// matching summary has the id stripped from its display name.
				if (index > -1)
				{
					providers[index].DisplayName = providers[index].DisplayName.Replace("64764AFA26104A1BAB01CED3D4F4C4B7", "");
				}
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GetAIProviders: ", ex);
			}
			return providers;
		}

		#endregion

		#region GetAIProviderForCoPilot

		/// <summary>
		/// Gets the AI provider, used in conversation assistance through co-pilot
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProvider GetAIProviderForCoPilot(string sessionId)
		{
			AIProvider provider = null;
			try
			{
				AclTypeCollection acls = new AclTypeCollection
                {
                    AclType.AdminAIProviderManagement,
                    AclType.AdminAIProviderSetting
                };

				// Validate6 returns the session so its logon protocol can decide whether the
				// license check runs.
				Session currentSession = SessionValidator.Validate6(ref sessionId, acls, false, PermissionType.Read);
				
				AIReader reader = new AIReader();
				provider = reader.GetAIProviderForCoPilot();

				// The reader may return null, and then no license check runs and null is returned.
				if (provider != null && provider.Summary.AIProviderType == AIProviderType.AgilityTungstenLLM)
				{
					if (currentSession.LogOnProtocol != LogOnProtocol.InternalSystem)
					{
						new ProductLicenseHelper().CheckForLLMLicense();
					}
				}
			}
			catch (UserException ex)
			{
				// User exceptions are logged and rethrown with a bare throw, so the original
				// exception and stack trace reach the caller; the general handler below sees only
				// other exception types.
				ExceptionHandler.LogException(ex);
				throw;
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GetAIProviderForCoPilot: ", ex);
			}
			return provider;
		}

		#endregion

		#region GetAIProviderForExtraction

		/// <summary>
		/// Gets the AI provider, used in extraction activity
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProvider GetAIProviderForExtraction(string sessionId)
		{
			AIProvider provider = null;
			try
			{
				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				Session currentSession = SessionValidator.Validate6(ref sessionId, acls, false, PermissionType.Read);

				// Besides the ACLs, extraction is limited to system sessions or sessions logged on
				// through the AI automation protocol; anything else gets NoPermissionForAIExtract.
				if (!SessionValidator.IsSystemSession(sessionId) &&
					currentSession.LogOnProtocol != LogOnProtocol.AIAutomation)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoPermissionForAIExtract, null);
				}

				AIReader reader = new AIReader();
				provider = reader.GetAIProviderForExtraction();

				if (provider != null && provider.Summary.AIProviderType == AIProviderType.AgilityTungstenLLM)
				{
					// For the built-in type, the async-call flag is copied from the AI proxy
					// server settings section, and the license check runs whatever the session's
					// protocol, unlike the co-pilot and single-provider reads.
					provider.AIProxyServiceUseAsyncCalls = new ServerReader().GetServerSettings3((short)ServerSettingsSection.AIProxyServiceRegion).ServerSettings.ServerEntity.AIProxyServiceUseAsyncCalls;
					new ProductLicenseHelper().CheckForLLMLicense();
				}

				// For non-custom, non-built-in types the keys are decrypted and written back into
				// Settings, so this caller receives the plain keys, unlike the masked copy from
				// GetAIProvider.
				if (provider != null && !provider.Summary.AIProviderType.IsCustomProvider() &&
					provider.Summary.AIProviderType != AIProviderType.AgilityTungstenLLM)
				{
					string apiKey = null;
					string apiKeySecret = null;

					AIProviderKeys.DecryptAIProviderApiKeys(provider.Summary.Identity.Id,
						provider.Settings, ref apiKey, ref apiKeySecret);

					provider.Settings.UpdateAIProviderApiKeys(apiKey, apiKeySecret);

					// When the provider has an OAuth server, an access token is fetched from it
					// and stored on the provider.
					if (provider.GetOAuthServer(false) != null)
					{
						provider.StandardModelAccessToken = AICommunicatorUtility.GetOAuthServerAccessToken(provider.GetOAuthServer(false));
					}

				}
			}
			catch (UserException ex)
			{
				// A missing provider is rethrown without logging, so it leaves no error log entry;
				// other user errors are logged first.
				if (ex.ErrorCode != ErrorCode.AIProviderNotPresent)
				{
					ExceptionHandler.LogException(ex);
				}
				throw;
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GetAIProviderForExtraction: ", ex);
			}
			return provider;
		}

		#endregion

		#region GetAIProviderForClassification

		/// <summary>
		/// Gets the AI provider, used in segmentation activity
		/// </summary>
		/// <param name="sessionId">The logged on session id</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public AIProvider GetAIProviderForClassification(string sessionId)
		{
			AIProvider provider = null;
			try
			{
				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				// Access rules match GetAIProviderForExtraction: the same ACLs, then the same
				// system or AI automation session requirement.
				Session currentSession = SessionValidator.Validate6(ref sessionId, acls, false, PermissionType.Read);

				if (!SessionValidator.IsSystemSession(sessionId) &&
					currentSession.LogOnProtocol != LogOnProtocol.AIAutomation)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.NoPermissionForAIExtract, null);
				}

				AIReader reader = new AIReader();
				provider = reader.GetAIProviderForClassification();

				// The license check and access-token work are handed to
				// CheckLLMLicenseAndUpdateStandardAccessTokens, which receives the provider even
				// when the reader returned null; no keys are decrypted in this method.
				CheckLLMLicenseAndUpdateStandardAccessTokens(provider);
			}
			catch (UserException ex)
			{
				if (ex.ErrorCode != ErrorCode.AIProviderNotPresent)
				{
					ExceptionHandler.LogException(ex);
				}
				throw;
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GetAIProviderForClassification: ", ex);
			}
			return provider;
		}

		#endregion

		#region GenerateItemAsync

		/// <summary>
		/// Generates StagingTable item using AI. If all the required input is avaialble 
		/// calls itemwrite service to save the item in database.
		/// </summary>
		/// <param name="sessionId">The logged on session id.</param>
		/// <param name="existingItemJson">The existing item json.</param>
		/// <param name="inputPrompts">The list of input prompts.</param>
		/// <param name="aiGroupingType">Type of the AI grouping.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "For logging")]
        public WorkerTaskIdentity GenerateItemAsync(string sessionId, string existingItemJson, StringCollection inputPrompts,
			AIGrouping aiGroupingType)
		{
			WorkerTaskIdentity workerTaskIdentity = null;
			try
            {
                Logger.LogMessage("Begin GenerateItemAsync");

				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				SessionValidator.Validate(ref sessionId,
					acls, PermissionType.Read, false, false, true);

				// In single-tenant deployments generation needs the core worker to be running, and
				// this is checked before any item is queued; multitenant deployments skip the
				// check.
				if (!ApplicationSettings.IsMultitenantDeployment)
				{
					ServerReader reader = new ServerReader();
					bool isSessionSynchronizer = reader.IsCoreWorkerRunning();

					if (!isSessionSynchronizer)
					{
						throw new UserException(Strings.GetString(StringName.MessageCannotExecuteCoreServerNotRunning));
					}
				}
				
				// The item starts as NotGenerated with the prompts and grouping type.
				ItemToGenerate itemToGenerate = new ItemToGenerate
				{
					InputPrompts = inputPrompts,
					Status = GeneratedItemStatus.NotGenerated,
					AIGroupingType = aiGroupingType
				};

				// Existing JSON is set only when non-empty, so null and an empty string leave
				// ItemJson at its default.
				if (!string.IsNullOrEmpty(existingItemJson))
				{
					itemToGenerate.ItemJson = existingItemJson;
				}

				AIWriter writer = new AIWriter();
				// The writer returns the queued task's id string, wrapped here as the
				// WorkerTaskIdentity that CancelGenerateItem later accepts.
				workerTaskIdentity = new WorkerTaskIdentity
				{
					Id = writer.GenerateItemAsync(itemToGenerate)
				};

				Logger.LogMessage("Finished GenerateItemAsync");
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GenerateItemAsync: ", ex);
			}
			return workerTaskIdentity;
		}

		#endregion
		
		#region SaveAsQuickWorkflow

		/// <summary>
		/// Saves the process as a quick app in the working category of the logged on user.
		/// </summary>
		/// <param name="sessionId">The logged on session id.</param>
		/// <param name="process">The process.</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors are caught")]
		public QuickAppSummary SaveAsQuickWorkflow(string sessionId, DalsaTix.Core.Model.Processes.Process process)
		{
			QuickAppSummary qApp = null;
			try
			{
				ArgumentValidator.ValidateForNotNull("process", process);

				AclTypeCollection acls = new AclTypeCollection
				{
					AclType.AdminAIProviderManagement,
					AclType.AdminAIProviderSetting
				};

				ResourceIdentity loggedOnPerson = SessionValidator.Validate(ref sessionId, acls, 
					PermissionType.Read, false, false, true);

				QuickApp qa = new QuickApp();
				qa.AppType = QuickAppType.SideDeck;
				ResourceReader ReaderInstance = new ResourceReader();
				// The quick app goes into the caller's working category unless that is one
				// particular fixed category id, which is swapped for another fixed id.
				CategoryIdentity workingCategory = ReaderInstance.GetWorkingCategory(loggedOnPerson);

				if(workingCategory.Id == "DF6F07856D1D47BBB68F35901162EAD1")
				{
					qa.CategoryIdentity = new CategoryIdentity(){Id = "201F370CA5164F76ADDD8EEEFF666AF7"};
				}
				else
				{
					qa.CategoryIdentity = workingCategory; //Current category of logged on user
				}

				// The quick app and its package each get a newly generated id, so every save
				// creates a new quick app rather than updating an existing one.
				qa.Id = Agility.Sdk.Model.GuidGenerator.GenerateGuid();
				qa.Name = process.ProcessSummary.Identity.Name;
				qa.Version = process.ProcessSummary.Identity.Version;
				
				qa.DesignSettings = new QuickAppDesignSettings();
				qa.DesignSettings.AlwaysGenerateCNJForm = true;
				qa.DesignSettings.Description = process.ProcessSummary.Description;

				// Default access settings for the logged-on person decide who can modify and who
				// can use the quick app, and the caller's permission type on it.
				QuickAppAccessSettings qaSettings = new ServerReader().GetQuickAppAccessSettings(loggedOnPerson);

				qa.DesignSettings.ResourceAccessTokens = qaSettings.QuickAppAccessDefaultSettings.WhoCanModifyQuickApp;
				qa.DesignSettings.FunctionalAccessResources = qaSettings.QuickAppAccessDefaultSettings.WhoCanUseQuickApp;
				qa.DesignSettings.Image = new AssetIdentity() {Name = "Quick Apps.png", Id = "61C4135A4E30438D8D3FFACC318A3D61", AssetType = AssetType.Image};
				qa.ResourcePermissionType = qaSettings.LoggedOnUserPermissionType;
				// The quick app takes a localized description, while the process description is
				// kept in DesignSettings.
				qa.Description = Strings.GetStringWithCurrentCulture(StringName.DesignerScreenSettingsDescription);

				//reset the description as desc goes with quick app.
				process.Data.Description = string.Empty;

				qa.AssociatedProcess = process;
				qa.LandingPageId = "B395CED847684E8AB8821849DECF6F49";
				qa.PackageId = Agility.Sdk.Model.GuidGenerator.GenerateGuid();
				qa.LastModifiedBy = loggedOnPerson;
		
				// The core quick app is converted to the SDK model, saved through an SDK service
				// channel under the same session id, and the saved result is converted back; the
				// factory is disposed when the block ends.
				using (var factory = Agility.Sdk.Model.SdkServicesCommunicator.CreateSdkQuickAppServiceChannelFactory())
				{
					var channel = factory.CreateChannel();
                    var sdkQuickApp = new Agility.Sdk.Model.QuickApps.QuickApp();
					sdkQuickApp.ConvertFromCoreModel(qa);
					var savedQuickApp = channel.SaveQuickApp(sessionId, sdkQuickApp);
					qApp = savedQuickApp.ConvertToCoreModel();
				}

                // The audit entry is written only after the save call returns.
                AuditExecutor.AddGenerateItemUsingAIAuditLog(loggedOnPerson, Strings.GetString(StringName.GenerateItemNameInQuickApp));
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error GenerateProcessAsync: ", ex);
			}

			return qApp;
		}

		#endregion		
	}
}
