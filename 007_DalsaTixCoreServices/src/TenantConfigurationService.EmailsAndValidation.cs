/*
 * Private helpers for the tenant configuration service. They send HTML license-expiration emails,
 * fill email templates with access URLs, and find image files. They validate passwords, datacenter
 * hosts and the current user's password, and they move tenant environment statuses after creation
 * or upgrade. They also read deployment summaries and license details from remote tenant services.
 * The production deployment is handled through the tenant's live status. Any other deployment is
 * matched case-insensitively against each additional environment's AssociatedDeploymentName.
 * Readers and writers are created fresh in each method, and every remote call opens its own
 * channel factory inside a using block, so the factory is disposed after the call.
 */
using System;
using System.Linq;
using System.Net.Mail;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Text;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Security;
using DalsaTix.Core.Tenants;
using Galtarix.TaldeRo.Install.Common;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Server;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	using ITenantService = Agility.Sdk.Model.Interfaces.Services.ITenantService;
	public partial class TenantConfigurationService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.ITenantConfigurationService
	{
		#region PrivateMethods

		/// <summary>
		/// Builds one table row per expiring license and sends the result as an HTML email to
		/// emailAddress. Each row has five columns in this order: datacenter name, tenant code,
		/// environment name, license name and expiration date. An empty collection inserts an empty
		/// string into the template.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "needed")]
		private void SendLicenseExpirationEmail(TenantLicenseExpiringCollection tenantLicensesExpiringCollection, string emailAddress)
		{
			StringBuilder tenantLicenseInfo = new StringBuilder();
			foreach (TenantLicenseExpiring tenantLicenseExpiring in tenantLicensesExpiringCollection)
			{
				tenantLicenseInfo.Append(GeneralConstants.StartRowTag);
				tenantLicenseInfo.Append(GeneralConstants.StartColumnTag);
				tenantLicenseInfo.Append(tenantLicenseExpiring.DataCenterIdentity.Name);
				tenantLicenseInfo.Append(GeneralConstants.EndColumnTag);
				tenantLicenseInfo.Append(GeneralConstants.StartColumnTag);
				tenantLicenseInfo.Append(tenantLicenseExpiring.TenantIdentity.Code);
				tenantLicenseInfo.Append(GeneralConstants.EndColumnTag);
				tenantLicenseInfo.Append(GeneralConstants.StartColumnTag);
				tenantLicenseInfo.Append(tenantLicenseExpiring.EnvironmentIdentity.Name);
				tenantLicenseInfo.Append(GeneralConstants.EndColumnTag);
				tenantLicenseInfo.Append(GeneralConstants.StartColumnTag);
				tenantLicenseInfo.Append(tenantLicenseExpiring.LicenseName);
				tenantLicenseInfo.Append(GeneralConstants.EndColumnTag);
				tenantLicenseInfo.Append(GeneralConstants.StartColumnTag);
				// The date part is printed in the current culture's short date form, while the
				// template below is formatted with the invariant culture.
				tenantLicenseInfo.Append(tenantLicenseExpiring.ExpirationDate.Date.ToShortDateString());
				tenantLicenseInfo.Append(GeneralConstants.EndColumnTag);
			}

			// The localized content template receives the accumulated rows as its {0} argument, so
			// string.Format throws a FormatException if the template holds other unescaped braces.
			// The view is created with no content encoding and the text/html media type.
			var data = AlternateView.CreateAlternateViewFromString(
				string.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.GetString("LicenseNotificationEmailContent"), tenantLicenseInfo.ToString()), null,
				"text/html");

			// The subject comes from the localized string table.
			TenantHelper.SendEmail(emailAddress, Strings.GetString("LicenseNotificationEmailSubject"), data);
		}

		/// <summary>
		/// Returns a file path for an image in the TenantManagement Images folder. Under IIS it
		/// prefers a folder named after the current culture and falls back to the shared folder.
		/// When hosted outside IIS it only builds the shared-folder path. Only the culture-specific
		/// path is checked for existence, so the fallback path may not point to an existing file.
		/// </summary>
		private string GetImagePath(string image)
		{
			string imagePath;
			if (System.Web.HttpContext.Current != null)
			{
				// In IIS
				string language = string.Concat(System.Web.HttpContext.Current.Server.MapPath(".") + @"\..\..\TenantManagement\Images\", System.Globalization.CultureInfo.CurrentCulture.Name);
				// The culture name is joined directly to image, so a culture folder is only
				// reached when image starts with a separator. For example, culture "en-US" and
				// image "\logo.png" give "...\Images\en-US\logo.png".
				string fullPath = language + image;
				if (System.IO.File.Exists(fullPath))
				{
					return fullPath;
				}

				// MapPath(".") resolves against the current request's folder, and the path then
				// climbs two levels to reach TenantManagement.
				imagePath = System.Web.HttpContext.Current.Server.MapPath(".") + @"\..\..\TenantManagement\Images\" + image;
			}
			else
			{
				// Hosted from an EXE, not IIS
				imagePath = DalsaTix.Common.Utilities.FileAccessor.GetWebFolder + @"\TenantManagement\Images\" + image;
			}

			return imagePath;
		}

		/// <summary>
		/// Fills an email template. The order of steps matters. First, the literal two-character
		/// sequence backslash-n becomes a line break, and escaped angle brackets are decoded, so
		/// that markup and removal markers stored encoded become real HTML. Next, the access
		/// captions are substituted, and then the URL lists. Finally, the marked section is cut
		/// out. A placeholder that is not present is left untouched elsewhere.
		/// </summary>
		private string ReplaceEmailbodyWithUrls(string body, string designerUrls, string quickCaptureUrls, string workspaceUrls, string integrationServerUrls, string idpDesignerUrls, string idpWorkspaceUrls)
		{
			var advancedStudioEnvironmentAccess = Strings.GetString(StringName.AdvancedStudioEnvironmentAccess);
			var advancedStudioEnvironmentAccessLinkMessage = Strings.GetString(StringName.AdvancedStudioEnvironmentAccessLinkMessage);
			var taldeRoStudioEnvironmentAccess = Strings.GetString(StringName.TaldeRoStudioEnvironmentAccess);
			var taldeRoStudioEnvironmentAccessLinkMessage = Strings.GetString(StringName.TaldeRoStudioEnvironmentAccessLinkMessage);
			var idpDesignerEnvironmentAccess = Strings.GetString(StringName.IdpDesignerEnvironmentAccess);
			var idpDesignerEnvironmentAccessLinkMessage = Strings.GetString(StringName.IdpDesignerEnvironmentAccessLinkMessage);
			var idpWorkspaceEnvironmentAccess = Strings.GetString(StringName.IdpWorkspaceEnvironmentAccess);
			var idpWorkspaceEnvironmentAccessLinkMessage = Strings.GetString(StringName.IdpWorkspaceEnvironmentAccessLinkMessage);
			// Only designerUrls decides this case. When it is blank, all eight caption texts are
			// cleared, including the Doc AI workspace ones, even if workspace URLs were supplied.
			if (string.IsNullOrWhiteSpace(designerUrls))
			{
				advancedStudioEnvironmentAccess = string.Empty;
				advancedStudioEnvironmentAccessLinkMessage = string.Empty;
				taldeRoStudioEnvironmentAccess = string.Empty;
				taldeRoStudioEnvironmentAccessLinkMessage = string.Empty;
				idpDesignerEnvironmentAccess = string.Empty;
				idpDesignerEnvironmentAccessLinkMessage = string.Empty;
				idpWorkspaceEnvironmentAccess = string.Empty;
				idpWorkspaceEnvironmentAccessLinkMessage = string.Empty;
			}

			body = body.Replace("\\n", "<br/>");
			body = body.Replace("&lt;", "<");
			body = body.Replace("&gt;", ">");
			body = body.Replace("{AdvancedStudioEnvironmentAccess}", advancedStudioEnvironmentAccess);
			body = body.Replace("{AdvancedStudioEnvironmentAccessLinkMessage}", advancedStudioEnvironmentAccessLinkMessage);
			body = body.Replace("{TaldeRoStudioEnvironmentAccess}", taldeRoStudioEnvironmentAccess);
			body = body.Replace("{TaldeRoStudioEnvironmentAccessLinkMessage}", taldeRoStudioEnvironmentAccessLinkMessage);
			body = body.Replace("{DocAIStudioEnvironmentAccess}", idpDesignerEnvironmentAccess);
			body = body.Replace("{DocAIStudioEnvironmentAccessLinkMessage}", idpDesignerEnvironmentAccessLinkMessage);
			body = body.Replace("{DocAIWorkspaceEnvironmentAccess}", idpWorkspaceEnvironmentAccess);
			body = body.Replace("{DocAIWorkspaceEnvironmentAccessLinkMessage}", idpWorkspaceEnvironmentAccessLinkMessage);
			// string.Replace with a null replacement removes the placeholder, so a null URL list
			// simply disappears from the body.
			body = body.Replace("{AdvancedStudioURLs}", designerUrls);
			body = body.Replace("{WorkspaceURLs}", workspaceUrls);
			body = body.Replace("{IntegrationServerURLs}", integrationServerUrls);
			body = body.Replace("{TaldeRoStudioURLs}", quickCaptureUrls);
			body = body.Replace("{DocAIStudioURLs}", idpDesignerUrls);
			body = body.Replace("{DocAIWorkspaceURLs}", idpWorkspaceUrls);

			// The cut runs from the first start marker to the last end marker, ignoring case. It
			// removes the start marker and everything up to the end marker, but keeps the end
			// marker. For example, "A<!--RemoveSectionStart-->B<!--RemoveSectionEnd-->C" becomes
			// "A<!--RemoveSectionEnd-->C".
			int issueSectionStartOffset = body.IndexOf("<!--RemoveSectionStart-->", StringComparison.OrdinalIgnoreCase);
			int issueSectionEndOffset = body.LastIndexOf("<!--RemoveSectionEnd-->", StringComparison.OrdinalIgnoreCase);

			// If either marker is missing, the body is returned without any cut.
			if ((issueSectionStartOffset != -1) && (issueSectionEndOffset != -1))
			{
				body = string.Concat(
					body.Substring(0, issueSectionStartOffset),
					body.Substring(issueSectionEndOffset, body.Length - issueSectionEndOffset));
			}

			return body;
		}

		/// <summary>
		/// After a deployment reports in, any environment of the tenant that is still in a
		/// requested state moves to its matching not-ready state. NewCoolTenantRequested becomes
		/// CoolTenantNotReady, and NewTenantRequested becomes TenantNotReady. Environments in any
		/// other status are left unchanged. Both the summary and its Identity must be non-null.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "OK")]
		private void ValidateAndUpdateTenantStatus(TenantSummary tenantSummary, string deploymentName, ResourceIdentity lastModifiedResource)
		{
			ArgumentValidator.ValidateForNotNull("tenantSummary", tenantSummary);
			ArgumentValidator.ValidateForNotNull("tenantSummary.Identity", tenantSummary.Identity);

			Logger.LogMessage("Before tenantConfigurationReader.GetTenant");
			// Get environment name from existing tenant configuration and compare to the calling deployment if there is a match update environment status to NotReady
			Tenant tenant = new TenantConfigurationReader().GetTenant(tenantSummary.Identity);

			// This comparison is exact and case-sensitive. Any other spelling falls through to the
			// additional-environment branch.
			if (deploymentName == "Production")
			{
				// Only process the update when the tenant has been requested
				if (tenantSummary.TenantStatuses.LiveStatus == TenantStatus.NewCoolTenantRequested || tenantSummary.TenantStatuses.LiveStatus == TenantStatus.NewTenantRequested)
				{
					// For the live environment, the status is taken from the passed summary, not
					// from the stored tenant that was just read.
					TenantStatus tenantStatusNotReady = tenantSummary.TenantStatuses.LiveStatus == TenantStatus.NewCoolTenantRequested ? TenantStatus.CoolTenantNotReady : TenantStatus.TenantNotReady;
					InternalUpdateTenantEnvironmentStatus(tenant, "live", (short)tenantStatusNotReady, true, lastModifiedResource);
				}
			}
			else if (tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
			{
				// Every additional environment whose deployment name matches is updated, so one
				// call can change more than one environment. Here the status is taken from the
				// stored tenant configuration.
				foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
				{
					if (string.Compare(deploymentName, tenantEnvironment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
					{
						if (tenantEnvironment.Status == TenantStatus.NewCoolTenantRequested || tenantEnvironment.Status == TenantStatus.NewTenantRequested)
						{
							TenantStatus tenantStatusNotReady = tenantEnvironment.Status == TenantStatus.NewCoolTenantRequested ? TenantStatus.CoolTenantNotReady : TenantStatus.TenantNotReady;
							InternalUpdateTenantEnvironmentStatus(tenant, tenantEnvironment.EnvironmentIdentity.Name, (short)tenantStatusNotReady, true, lastModifiedResource);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the product version of the executing assembly's file, cut to at most 20
		/// characters. A 25-character version string keeps only its first 20.
		/// </summary>
		private string GetAssemblyVersion()
		{
			string exeLocation = System.Reflection.Assembly.GetExecutingAssembly().Location;
			System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(exeLocation);
			if (myFileVersionInfo.ProductVersion.Length > 20)
			{
				return myFileVersionInfo.ProductVersion.Substring(0, 20);
			}

			return myFileVersionInfo.ProductVersion;
		}

		/// <summary>
		/// The lookaheads require at least one lowercase letter, one uppercase letter, one digit
		/// and one of the symbols !@#$%^&amp;*, plus a total length of 10 or more characters of any
		/// kind. For example, "Abcdefgh1!" passes and "Abcdefg1!" fails on length. Every failed
		/// rule throws the same error code. The blacklist is checked only after the strength test
		/// passes. A null password makes IsMatch throw.
		/// </summary>
		private void ValidatePassword(string password)
		{
			System.Text.RegularExpressions.Regex passwordStrengthChecker = new System.Text.RegularExpressions.Regex(@"^(?=.*[a-z])(?=.*[A-Z])(?=.*[0-9])(?=.*[!@#\$%\^&\*])(?=.{10,})");

			if (!passwordStrengthChecker.IsMatch(password))
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.TenantsNewPasswordMustBe10Char, null);
			}

			ValidationHelper.ValidatePasswordBlacklist(password);
		}

		/// <summary>
		/// The checks run in priority order. When both live and dev are flagged as upgraded with
		/// warnings, no upgrade is offered. Otherwise a flagged live status wins over dev. Only the
		/// first additional environment's status counts as dev.
		/// </summary>
		private TenantUpgradeOption GetTenantUpgradeOption(TenantStatuses tenantStatuses)
		{
			// This default is returned only when no check matches.
			TenantUpgradeOption tenantUpgradeOption = TenantUpgradeOption.UpgradeNotPossible;

			if (tenantStatuses.IsLiveAndDevDeploymentsUpgradedWithWarnings())
			{
				return TenantUpgradeOption.UpgradeNotPossible;
			}

			if (tenantStatuses.LiveStatus.IsTenantStatusUpgradeWithWarnings())
			{
				return TenantUpgradeOption.LiveCanBeUpgradedWithWarnings;
			}

			if (tenantStatuses.AdditionalEnvironmentStatuses != null && tenantStatuses.AdditionalEnvironmentStatuses.Count > 0 && tenantStatuses.AdditionalEnvironmentStatuses[0].Status.IsTenantStatusUpgradeWithWarnings())
			{
				return TenantUpgradeOption.DevCanBeUpgradedWithWarnings;
			}

			return tenantUpgradeOption;
		}

		/// <summary>
		/// Writes back statuses after an upgrade run. Queued environments are rewritten as queued.
		/// Environments still pending an upgrade whose result reports "not needed" or the skip text
		/// are marked Succeeded, or SucceededForStarter if they were queued under the starter
		/// license. Any other status is not written.
		/// </summary>
		private void UpdateTenantStatusInMasterDatabase(TenantUpgradeResultCollection tenantUpgradeResults, ResourceIdentity lastModifiedResource, string deploymentName)
		{
			// The skip marker is the localized CheckForPatches text, so a result only matches if
			// it holds that same localized wording.
			var upgradeSkippedKey = Strings.GetString(StringName.CheckForPatches);
			var tenantConfigurationWriter = new TenantConfigurationWriter();
			var tenantConfigurationReader = new TenantConfigurationReader();
			foreach (TenantUpgradeResult tenantUpgradeResult in tenantUpgradeResults)
			{
				// The tenant is read for every result, though only the non-production branch uses
				// it.
				var tenant = tenantConfigurationReader.GetTenant(tenantUpgradeResult.TenantIdentity);
				if (deploymentName == GeneralConstants.ProductionDeploymentName)
				{
					if (tenantUpgradeResult.TenantStatuses.LiveStatus == TenantStatus.UpgradeQueued)
					{
						tenantConfigurationWriter.UpdateTenantEnvironmentStatus(tenantUpgradeResult.TenantIdentity, (short)TenantStatus.UpgradeQueued, GeneralConstants.LiveEnvironmentName, lastModifiedResource);
					}
					else if (tenantUpgradeResult.TenantStatuses.LiveStatus.IsTenantStatusPendingUpgrade() && (tenantUpgradeResult.LiveDeploymentResult.Contains(AgilityConstants.UpgradeNotNeeded) || tenantUpgradeResult.LiveDeploymentResult.Contains(upgradeSkippedKey)))
					{
						// Tenants not upgraded because Tenant version is same as Server version
						// or if the user chooses to skip the upgrade
						var tenantStatusHasStarterLicense = tenantUpgradeResult.TenantStatuses.LiveStatus == TenantStatus.UpgradeForStarterQueued ?
						TenantStatus.SucceededForStarter : TenantStatus.Succeeded;
						tenantConfigurationWriter.UpdateTenantEnvironmentStatus(tenantUpgradeResult.TenantIdentity, (short)tenantStatusHasStarterLicense, GeneralConstants.LiveEnvironmentName, lastModifiedResource);
					}
				}
				else
				{
					if (tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses != null && tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.Count > 0
						&& tenant.TenantData.AdditionalEnvironments != null && tenant.TenantData.AdditionalEnvironments.Count > 0)
					{
						foreach (TenantEnvironment tenantEnvironment in tenant.TenantData.AdditionalEnvironments)
						{
							if (string.Compare(deploymentName, tenantEnvironment.AssociatedDeploymentName, StringComparison.OrdinalIgnoreCase) == 0)
							{
								// The matching status is found by exact environment name. The
								// not-needed or skip test below reads LiveDeploymentResult in this
								// branch as well.
								var tenantAdditionalEnvironmentStatus = tenantUpgradeResult.TenantStatuses.AdditionalEnvironmentStatuses.Find(item => item.EnvironmentIdentity.Name == tenantEnvironment.EnvironmentIdentity.Name);
								if (tenantAdditionalEnvironmentStatus.Status == TenantStatus.UpgradeQueued)
								{
									tenantConfigurationWriter.UpdateTenantEnvironmentStatus(tenantUpgradeResult.TenantIdentity, (short)TenantStatus.UpgradeQueued, tenantEnvironment.EnvironmentIdentity.Name, lastModifiedResource);
								}
								else if (tenantAdditionalEnvironmentStatus.Status.IsTenantStatusPendingUpgrade() && (tenantUpgradeResult.LiveDeploymentResult.Contains(AgilityConstants.UpgradeNotNeeded) || tenantUpgradeResult.LiveDeploymentResult.Contains(upgradeSkippedKey)))
								{
									// Tenants not upgraded because Tenant version is same as Server version
									// or if the user chooses to skip the upgrade
									var tenantStatus = tenantAdditionalEnvironmentStatus.Status == TenantStatus.UpgradeForStarterQueued ?
									TenantStatus.SucceededForStarter : TenantStatus.Succeeded;
									tenantConfigurationWriter.UpdateTenantEnvironmentStatus(tenantUpgradeResult.TenantIdentity, (short)tenantStatus, tenantEnvironment.EnvironmentIdentity.Name, lastModifiedResource);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Resolves the resource id to a tenant resource and uses its UserName as the user id to
		/// load the user summary, which includes the stored password hash. If no user is found, it
		/// throws TenantsUserNotFoundInTenantDB. The supplied password is checked against the
		/// stored hash together with the resource id. The method returns nothing when the password
		/// matches.
		/// </summary>
		private void ValidateCurrentUserPassword(ResourceIdentity resourceIdentity, string currentUserPassword)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			TenantConfigurationReader tenantConfigurationReader = new TenantConfigurationReader();
			UserSummary userSummary = new UserSummary();
			UserIdentity userIdentity = new UserIdentity();
			TenantResourceIdentity tenantResourceId = new TenantResourceIdentity { Id = resourceIdentity.Id };
			TenantResource tenantResource = tenantConfigurationReader.GetTenantResource(tenantResourceId);
			userIdentity.UserId = tenantResource.UserName;
			userSummary = tenantConfigurationReader.GetUserSummary(userIdentity);

			if (userSummary == null)
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.TenantsUserNotFoundInTenantDB, null);
			}

			SecurityReader securityReader = new SecurityReader();
			if (!securityReader.ValidateHashedPasswordUsingLatestHashingAlgorithmWithAesKey(currentUserPassword, userSummary.UserIdentityWithPassword.Password, resourceIdentity.Id))
			{
				// The failed attempt is recorded, and the user may be locked, before the exception
				// is thrown, so the count is kept even though the caller only sees the error.
				IncrementFailedAttemptsAndConditionallyLockUser(userSummary);
				throw ExceptionHandler.CreateUserException(ErrorCode.TenantsCurrentPasswordNotMatched, null);
			}
		}

		/// <summary>
		/// Checks that the live host and each additional deployment host answer the tenant service
		/// with this datacenter's session id. The first failure throws, and later hosts are then
		/// not checked. The live host is reported under the name "Production".
		/// </summary>
		private void ValidateDataCenter(DataCenter dataCenter)
		{
			ValidateDatacenterHostUrl(dataCenter.SystemSessionId, dataCenter.LiveHostName, "Production");
			if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
			{
				foreach (AdditionalDeployment additonalDeployment in dataCenter.AdditionalDeployments)
				{
					ValidateDatacenterHostUrl(dataCenter.SystemSessionId, additonalDeployment.HostName, additonalDeployment.Identity.Name);
				}
			}
		}

		private void ValidateDatacenterHostUrl(string datacenterSystemSessionId, string hostname, string deploymentName)
		{
			try
			{
				// A real GetDeploymentSummary call is made and its result discarded. The call only
				// proves that the endpoint is reachable and accepts the session id.
				using (SdkServiceChannelFactory<ITenantService> serviceFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(hostname)))
				{
					ITenantService internalClient = serviceFactory.CreateChannel();
					internalClient.GetDeploymentSummary(datacenterSystemSessionId);
				}
			}
			catch (Exception ex)
			{
				// EndpointNotFoundException and its subclasses are reported as tenant service not
				// found; any other exception goes to the generic fault path.
				if (ex is EndpointNotFoundException)
				{
					// The deployment name is passed into the error so the user sees which host
					// failed.
					throw ExceptionHandler.CreateUserException(ErrorCode.TenantsDatacenterTenantServiceNotFound, null, deploymentName);
				}
				else
				{
					// The true argument is passed through to the fault conversion unchanged.
					throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
				}
			}
		}

		/// <summary>
		/// Fetches one deployment's summary and converts it to the core model. An unreachable
		/// endpoint becomes a user error with an empty deployment name. Any other exception
		/// propagates to the caller.
		/// </summary>
		private DeploymentSummary InternalGetDeploymentSummary(string host, string datacenterSystemSessionId)
		{
			try
			{
				using (SdkServiceChannelFactory<ITenantService> serviceFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(host)))
				{
					ITenantService internalClient = serviceFactory.CreateChannel();
					return internalClient.GetDeploymentSummary(datacenterSystemSessionId).ConvertToCoreModel();
				}
			}
			catch (Exception ex)
			{
				if (ex is EndpointNotFoundException)
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.TenantsDatacenterTenantServiceNotFound, null, string.Empty);
				}
				throw ex;
			}
		}

		/// <summary>
		/// Copies the product version and the core-worker and transformation-server profile ids
		/// onto the datacenter and each additional deployment. A failure on the live host
		/// propagates and stops the whole call. A failure on an additional deployment is only
		/// processed, so that deployment keeps its previous values and the loop continues.
		/// </summary>
		private void GetDataCenterAdditionalInfo(DataCenter dataCenter, bool retrieveLicenseDetails = true)
		{
			DeploymentSummary deploymentSummary = InternalGetDeploymentSummary(dataCenter.LiveHostName, dataCenter.SystemSessionId);
			dataCenter.ProductVersion = deploymentSummary.ProductVersion;
			dataCenter.ProdCoreWorkerServiceProfileId = deploymentSummary.CoreWorkerServiceProfileId;
			dataCenter.ProdTransServerServiceProfileId = deploymentSummary.TransServerServiceProfileId;

			if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
			{
				foreach (AdditionalDeployment additonalDeployment in dataCenter.AdditionalDeployments)
				{
					try
					{
						deploymentSummary = InternalGetDeploymentSummary(additonalDeployment.HostName, dataCenter.SystemSessionId);
						additonalDeployment.ProductVersion = deploymentSummary.ProductVersion;
						additonalDeployment.CoreWorkerServiceProfileId = deploymentSummary.CoreWorkerServiceProfileId;
						additonalDeployment.TransServerServiceProfileId = deploymentSummary.TransServerServiceProfileId;
					}
					catch (Exception ex)
					{
						// There are issues on this specific datacenter, this one should not affect the retrieval of information from the rest of datacenters
						ExceptionHandler.ProcessException(ex);
					}
				}
			}

			// The non-short-circuit & evaluates IsAzure on every call, but it yields the same
			// result as &&. License details are fetched only outside Azure and when the caller
			// left retrieveLicenseDetails at its default of true.
			if (!ConfigSettings.IsAzure() & retrieveLicenseDetails)
			{
				GetDeploymentLicenseDetails(dataCenter);
			}
		}

		/// <summary>
		/// Makes one remote call that asks for the license servers of "live" and every additional
		/// deployment. It then copies each primary license server's serial number and product code
		/// into a new ProductLicenseSettings on the datacenter or deployment. Results are matched
		/// by exact, case-sensitive deployment name. A null or empty response assigns nothing.
		/// </summary>
		private void GetDeploymentLicenseDetails(DataCenter dataCenter)
		{
			using (SdkServiceChannelFactory<ITenantService> serviceFactory = SdkServicesCommunicator.CreateSdkTenantServiceChannelFactory(GetTenantServiceurl(dataCenter.LiveHostName)))
			{
				ITenantService internalClient = serviceFactory.CreateChannel();
				Agility.Sdk.Model.Server.StringCollection deploymenetNames = new Agility.Sdk.Model.Server.StringCollection();
				// "live" is always added first, and the additional deployment names follow in list
				// order.
				deploymenetNames.Add("live");
				if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
				{
					foreach (AdditionalDeployment deployment in dataCenter.AdditionalDeployments)
					{
						deploymenetNames.Add(deployment.Identity.Name);
					}
				}

				Agility.Sdk.Model.License.ProductLicenseServersCollection deploymentLicenseServers = internalClient.GetProductLicenseForDeployments(dataCenter.SystemSessionId, deploymenetNames);
				if (deploymentLicenseServers != null && deploymentLicenseServers.Count > 0)
				{
					Agility.Sdk.Model.License.ProductLicenseServers liveLicenseServer = deploymentLicenseServers.Find(item => item.Deployment == "live");

					ProductLicenseSettings settings = new ProductLicenseSettings();
					settings.SerialNumber = liveLicenseServer.PrimaryLicenseServer.SerialNumber;
					settings.ProductCode = liveLicenseServer.PrimaryLicenseServer.ProductCode;
					dataCenter.ProductLicenseSettings = settings;

					if (dataCenter.AdditionalDeployments != null && dataCenter.AdditionalDeployments.Count > 0)
					{
						foreach (AdditionalDeployment deployment in dataCenter.AdditionalDeployments)
						{
							Agility.Sdk.Model.License.ProductLicenseServers deploymentLicenseServer = deploymentLicenseServers.Find(item => item.Deployment == deployment.Identity.Name);

							ProductLicenseSettings setting = new ProductLicenseSettings();
							setting.SerialNumber = deploymentLicenseServer.PrimaryLicenseServer.SerialNumber;
							setting.ProductCode = deploymentLicenseServer.PrimaryLicenseServer.ProductCode;
							deployment.ProductLicenseSettings = setting;
						}
					}
				}
			}
		}

		#endregion PrivateMethods
}
}
