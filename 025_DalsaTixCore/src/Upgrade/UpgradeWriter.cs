using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.Utilities.Upgrade;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Integration.GenerativeAI;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Transactions;
using DalsaTix.Core.ImportExport;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.Upgrade
{
	/// <summary>
	/// Upgrade metadata updater class.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "class coupling is moderate and this is required as all the upgrade logic is placed in this class")]
	public class UpgradeWriter
	{
		#region Public Methods

		/// <summary>
		/// Change user password for upgrade
		/// </summary>
		/// <param name="userSummaries">UserSummaryCollection</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "olPassword can be blank")]
		public void ChangePasswordsForUpgrade(UserSummaryCollection userSummaries)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("userSummaries", userSummaries);

			//Change Passwords
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				// All password changes share one transaction, so a single failure rolls back every
				// user in the collection.
				IUserRepository userWriter = RepositoryFactory.CreateUserRepository();
				foreach (UserSummary userSummary in userSummaries)
				{
					//update
					userWriter.ChangePassword(userSummary.ResourceIdentity.Id, userSummary.UserIdentityWithPassword.Password);
				}

				//complete the transaction
				scope.Complete();
			}
		}

	    /// <summary>
		/// Update Document Type Retention Policies
		/// </summary>
		public void UpdateDocumentTypeRetentionPolicies()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
				//Process retention policies
				serverRepository.UpdateDocumentTypeRetentionPolicies();
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Server Variables for Upgrade
		/// </summary>
		/// <param name="updatedVariables">VariableValueCollection</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void UpdateServerVariablesForUpgrade(VariableValueCollection updatedVariables)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("updatedVariables", updatedVariables);

			//Update Server Variables with configued value from old system
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateServerVariablesForUpgrade(updatedVariables);
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update SPA package Data
		/// </summary>
		/// <param name="package">SpaPackage</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void UpdatePackageData(Model.SpaPackages.SpaPackage package)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("package", package);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdatePackageData(package);
				scope.Complete();
			}
		}


		/// <summary>
		/// Update Variable References
		/// </summary>
		/// <param name="process">Process</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void UpdateVariableReferences(Process process)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("process", process);

			//Update Variables
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				// Branching rule references are added for every node. Rule references are added
				// only for activity nodes, which receive the true flag.
				foreach (Node node in process.Nodes)
				{
					node.AddBranchingRuleVariableReferences(process.VariableStore);

					ActivityNode activityNode = node as ActivityNode;
					if (activityNode != null)
					{
						activityNode.AddRuleVariableReferences(process.VariableStore, true);
					}
				}
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Integration Sites For Upgrade
		/// </summary>
		/// <param name="integrationSiteInfoCollection">IntegrationSiteInfoCollection</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void UpdateIntegrationSitesForUpgrade(IntegrationSiteInfoCollection integrationSiteInfoCollection)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("integrationSiteInfoCollection", integrationSiteInfoCollection);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateIntegrationRepository().UpdateIntegrationSitesForUpgrade(integrationSiteInfoCollection);

				//complete the transaction
				scope.Complete();
			}
		}

		public void UpdateStorageAccountsForUpgrade(StorageAccountCollection storageAccountCollection)
		{
			ArgumentValidator.ValidateForNotNull("storageAccountCollection", storageAccountCollection);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateStorageAccountsForUpgrade(storageAccountCollection);
				scope.Complete();
			}
		}

		public void UpdateTenantsForUpgrade(TenantResourceCollection resources)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("resources", resources);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateTenantsForUpgrade(resources);

				//complete the transaction
				scope.Complete();
			}
		}

		public void UpdateTenantDBServersForUpgrade(TenantDBServerCollection tenantDBServerCollection)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("tenantDBServerCollection", tenantDBServerCollection);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateTenantDBServersForUpgrade(tenantDBServerCollection);

				//complete the transaction
				scope.Complete();
			}
		}

		public void UpdateExportConnectorsForUpgrade(ExportConnectorMappingForUpgradeCollection exportConnectorMappings)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("exportConnectorMappings", exportConnectorMappings);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateExportConnectorsForUpgrade(exportConnectorMappings);
				scope.Complete();
			}
		}

		public void UpdateLinkedServersForUpgrade(LinkedServerCollection linkedServerCollection)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("linkedServerCollection", linkedServerCollection);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateLinkedServersForUpgrade(linkedServerCollection);
				scope.Complete();
			}
		}

		public void UpdateImportConnectionsForUpgrade(ImportConnectionCollection importConnections)
		{
			// This method uses the upgrade transaction factory rather than the plain Required
			// transaction used by the neighbouring connector updates.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateImportConnectionsForUpgrade(importConnections);
				scope.Complete();
			}
		}

		public void UpdateWebServicesForUpgrade(WebServiceCollection webServices)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateWebServicesForUpgrade(webServices);
				scope.Complete();
			}
		}

		/// <summary>
		/// This function will be used to update the encoding settings of format site settings of old client agility migratedDB to new Server Agility
		/// </summary>
		/// <param name="serverSettings"></param>
		public void UpdateServerSettings(ServerSettingsServerEntity serverSettings)
		{
			//Update the Servers Settings
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(serverSettings);

				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the design timy type for non custom activities
		/// </summary>
		public void UpdateDesignTimeTypeForCustomNodes()
		{
			//Update the node design time type in server, the node without distinct custom flag will be set to custom
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateDesignTimeTypeForCustomNodes();

				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Add integration site reference for the process
		/// </summary>
		public void AddProcessIntegrationSiteReferences()
		{
			// Suppress is requested here as well, so the repository call is kept out of any
			// caller's transaction.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().AddProcessIntegrationSiteReferences();
				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Add integration site reference for the form
		/// </summary>
		public void AddFormIntegrationSiteReference(Form form)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().AddFormIntegrationSiteReference(form);
				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update capture profile Used by Process data
		/// </summary>
		public void AddProcessCaptureReference(ProcessReferenceCollection processReferences)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateProcessRepository().AddProcessReferences(processReferences, true);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the System settings form control settings.
		/// In case of 4.7 and 4.9 DB, isOpen property exists. In case of 710 and 712 DB, there is no IsOpen. So using System Settings which does not understands the Isopen property read/Update the
		/// system settings.
		/// </summary>
		public void UpdateServerSettingsFormControlSettings()
		{
			//Update the Servers Settings
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				// The form control settings are replaced with a fresh object, so any earlier cell
				// or label alignment is discarded in favour of the automatic defaults below.
				ProcessReader serverReader = new ProcessReader();
				//Take System Settings
				SystemSettings systemSettings = serverReader.GetSystemSettings();

				//Set form widget settings
				systemSettings.ServerSettings.FormControlSettings = new FormControlSettings();
				//default cell align to auto
				systemSettings.ServerSettings.FormControlSettings.CellAlignment = CellAlign.Auto;
				//default label align to Auto
				systemSettings.ServerSettings.FormControlSettings.LabelAlignment = LabelPosition.Automatic;

				//Update the system Settings
				RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(systemSettings.ServerSettings);

				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the retention policy
		/// </summary>
		public void UpdateDocumentTypeRetentionPolicySettings()
		{
			// The settings are read outside any transaction, and a transaction is opened only if
			// there is something to write.
			ServerReader serverReader = new ServerReader();
			ServerSettings serverSettings = serverReader.GetServerSettings();
			// This list is changed in place. It is assigned back onto the settings entity before
			// saving.
			DocumentTypeRetentionPolicyCollection retentionPolicyCollection = serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies;

			// In case of 7.10 web console, if document type has more then one retention policy
			// DTRP are stored only for last added retention period policy . Hence cleaning up the set,
			// by considering that the document type with more than one retention period
			// gets lost in upgrade scenario.

			if (retentionPolicyCollection.Count > 1)
			{
				List<int> duplicateEntryIndexCollection = new List<int>();
				// For each document type, the first entry in list order is kept and every later
				// entry with the same DocumentTypeId is marked for removal. For example, with
				// types A, B, A, C, B the marked indices are 2 and 4, leaving A, B, C.
				foreach (var retentionPolicy in retentionPolicyCollection.Select((value, index) => (value, index)))
				{
					// An index already marked as a duplicate is not used as a starting point, so
					// its matches are not scanned again.
					if (!duplicateEntryIndexCollection.Contains(retentionPolicy.index))
					{
						for (int i = 1 + retentionPolicy.index; i < retentionPolicyCollection.Count; i++)
						{
							if (retentionPolicyCollection[i].DocumentTypeId == retentionPolicy.value.DocumentTypeId)
								duplicateEntryIndexCollection.Add(i);
						}
					}
				}
				// Removal runs from the highest recorded index down so that removing one entry shifts
				// none of the indices still waiting.
				duplicateEntryIndexCollection.Sort((a, b) => b.CompareTo(a));//needed for decresing index
				foreach (var decreasingIndex in duplicateEntryIndexCollection)
				{
					retentionPolicyCollection.RemoveAt(decreasingIndex);
				}
				// The settings are saved only when at least one duplicate was removed.
				if (duplicateEntryIndexCollection.Count > 0)
				{
					// The cleaned list is assigned back before the entity is saved, so the saved
					// settings carry the reduced set.
					serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies = retentionPolicyCollection;
					using (TransactionScope updateRetentionPolicyScope = TransactionFactory.CreateTransactionForUpgrade())
					{
						RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(serverSettings.ServerEntity);
						updateRetentionPolicyScope.Complete();
					}
				}
			}
		}

		/// <summary>
		/// Update server settings with default scan profiles for groups and encoding settings for file import settings
		/// </summary>
		public void UpdateServerSettingsScanProfiles(bool updateImportSettings)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				ProcessReader serverReader = new ProcessReader();

				//Retrieve the system settings
				SystemSettings systemSettings = serverReader.GetSystemSettings();

				//Update scan profiles and settings for vrs for upgrade
				ScanVrsProfileCollection scanVrsProfileCollection = systemSettings.ServerSettings.CaptureProfiles.ScanVrsProfiles;
				if (scanVrsProfileCollection != null)
				{
					foreach (ScanVrsProfile scanVrsProfile in scanVrsProfileCollection)
					{
						// Only profiles with no functional access entries get the default grant.
						// Profiles that already list any permission are left as they are.
						if (scanVrsProfile.FunctionalAccess.Count == 0)
						{
							ResourcePermission resourcePermission = new ResourcePermission();
							// This grants Allow to the group named Everyone in this code,
							// identified by this fixed Id.
							resourcePermission.ResourceIdentity = new ResourceIdentity
							{
								Id = "7DF43CCDF24611D2804B00104B71BD15",
								ResourceType = ResourceType.Group,
								Name = "Everyone"
							};
							resourcePermission.PermissionType = PermissionType.Allow;
							scanVrsProfile.FunctionalAccess.Add(resourcePermission);
						}
					}
				}

				//Update scan profiles and settings for vrs or local group for upgrade
				if (scanVrsProfileCollection != null)
				{
					foreach (ScanVrsProfile scanVrsProfile in scanVrsProfileCollection)
					{
						// Each named paper size overwrites both edge lengths in inches, and any
						// values the profile held before are lost.
						switch (scanVrsProfile.PaperSize)
						{
							case CapturePaperSize.A4:
								// Metric sizes are converted from millimetres and rounded to two
								// decimals. For example, 210 mm / 25.4 = 8.267, giving 8.27, and
								// 297 mm gives 11.69.
								UnitConversionHelper aShortEdgeLength = UnitConversionHelper.FromMillimeters(210);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLength.Inch, 2);
								UnitConversionHelper aLongEdgeLength = UnitConversionHelper.FromMillimeters(297);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLength.Inch, 2);
								break;
							case CapturePaperSize.A4R:
								UnitConversionHelper a4rShortEdgeLength = UnitConversionHelper.FromMillimeters(182);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(a4rShortEdgeLength.Inch, 2);
								UnitConversionHelper a4rLongEdgeLength = UnitConversionHelper.FromMillimeters(257);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(a4rLongEdgeLength.Inch, 2);
								break;
							case CapturePaperSize.Letter:
								// North American sizes are set directly in inches, with no
								// conversion.
								scanVrsProfile.ShortEdgeLength = 8.5f;
								scanVrsProfile.LongEdgeLength = 11;
								break;
							case CapturePaperSize.Legal:
								scanVrsProfile.ShortEdgeLength = 8.5f;
								scanVrsProfile.LongEdgeLength = 14;
								break;
							case CapturePaperSize.A5:
								UnitConversionHelper aShortEdgeLengthA5 = UnitConversionHelper.FromMillimeters(148);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthA5.Inch, 2);
								UnitConversionHelper aLongEdgeLengthA5 = UnitConversionHelper.FromMillimeters(210);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthA5.Inch, 2);
								break;
							case CapturePaperSize.A5R:
								UnitConversionHelper a5rShortEdgeLength = UnitConversionHelper.FromMillimeters(250);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(a5rShortEdgeLength.Inch, 2);
								UnitConversionHelper a5rLongEdgeLength = UnitConversionHelper.FromMillimeters(353);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(a5rLongEdgeLength.Inch, 2);
								break;
							case CapturePaperSize.A5R5:
								UnitConversionHelper aShortEdgeLengthA5R5 = UnitConversionHelper.FromMillimeters(125);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthA5R5.Inch, 2);
								UnitConversionHelper aLongEdgeLengthA5R5 = UnitConversionHelper.FromMillimeters(176);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthA5R5.Inch, 2);
								break;
							case CapturePaperSize.LetterR:
								scanVrsProfile.ShortEdgeLength = 11;
								scanVrsProfile.LongEdgeLength = 17;
								break;
							case CapturePaperSize.StatementR:
								scanVrsProfile.ShortEdgeLength = 7.25f;
								scanVrsProfile.LongEdgeLength = 10.5f;
								break;
							case CapturePaperSize.A3R:
								UnitConversionHelper aShortEdgeLengthA3R = UnitConversionHelper.FromMillimeters(297);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthA3R.Inch, 2);
								UnitConversionHelper aLongEdgeLengthA3R = UnitConversionHelper.FromMillimeters(420);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthA3R.Inch, 2);
								break;
							case CapturePaperSize.A2R:
								UnitConversionHelper aShortEdgeLengthA2R = UnitConversionHelper.FromMillimeters(353);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthA2R.Inch, 2);
								UnitConversionHelper aLongEdgeLengthA2R = UnitConversionHelper.FromMillimeters(500);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthA2R.Inch, 2);
								break;
							case CapturePaperSize.A6R:
								UnitConversionHelper aShortEdgeLengthA6R = UnitConversionHelper.FromMillimeters(105);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthA6R.Inch, 2);
								UnitConversionHelper aLongEdgeLengthA6R = UnitConversionHelper.FromMillimeters(148);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthA6R.Inch, 2);
								break;
							case CapturePaperSize.MailDL:
								UnitConversionHelper aShortEdgeLengthMailDL = UnitConversionHelper.FromMillimeters(229);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthMailDL.Inch, 2);
								UnitConversionHelper aLongEdgeLengthMailDL = UnitConversionHelper.FromMillimeters(324);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthMailDL.Inch, 2);
								break;
							case CapturePaperSize.MailC5:
								UnitConversionHelper aShortEdgeLengthMailC5 = UnitConversionHelper.FromMillimeters(162);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthMailC5.Inch, 2);
								UnitConversionHelper aLongEdgeLengthMailC5 = UnitConversionHelper.FromMillimeters(229);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthMailC5.Inch, 2);
								break;
							case CapturePaperSize.MailC6:
								UnitConversionHelper aShortEdgeLengthMailC6 = UnitConversionHelper.FromMillimeters(114);
								scanVrsProfile.ShortEdgeLength = (float)Math.Round(aShortEdgeLengthMailC6.Inch, 2);
								UnitConversionHelper aLongEdgeLengthMailC6 = UnitConversionHelper.FromMillimeters(162);
								scanVrsProfile.LongEdgeLength = (float)Math.Round(aLongEdgeLengthMailC6.Inch, 2);
								break;
							// A sparse document has no fixed page size, so both edges are set to
							// 0.
							case CapturePaperSize.SparseDocument:
								scanVrsProfile.ShortEdgeLength = 0;
								scanVrsProfile.LongEdgeLength = 0;
								break;
							// Custom sizes keep whatever edge lengths the profile already had.
							case CapturePaperSize.Other:
								//we cannot cover all long custom page sizes
								break;

						}

						// When requested, file import is switched on and the importable types are
						// rebuilt to every ImportableFileTypes enum name. Any earlier selection is
						// replaced, not merged.
						if (updateImportSettings)
						{
							//Update import encoding settings
							scanVrsProfile.EnableFileImport = true;
							scanVrsProfile.ImportableFileTypes = new StringCollection();
							foreach (Enum value in Enum.GetValues(typeof(ImportableFileTypes)))
							{
								scanVrsProfile.ImportableFileTypes.Add(value.ToString());
							}
						}
					}
				}

				// The server settings are saved even when there are no scan profiles, in the same
				// transaction as the read.
				RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(systemSettings.ServerSettings);

				scope.Complete();
			}
		}

		/// <summary>
		/// Add conversion file for documenet convresion profile
		/// </summary>
		public void UpdateServerSettingsDocumentConversionProfile()
		{
			//Update the Servers Settings
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				ProcessReader serverReader = new ProcessReader();
				//Take System Settings
				SystemSettings systemSettings = serverReader.GetSystemSettings();

				//Doc conversion for profile
				ImportExportHelper importExportHelper = new ImportExportHelper();
				DocConversionProfileCollection convProfiles = systemSettings.ServerSettings.CaptureProfiles.DocConversionProfiles;
				// Conversion files are added only when document conversion profiles exist. The
				// settings are saved either way.
				if (convProfiles != null)
				{
					systemSettings.ServerSettings.CaptureProfiles.DocConversionProfiles = importExportHelper.UpdateDocumentConversionProfileWithConversionFiles(convProfiles);
				}

				//Update the system Settings
				RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(systemSettings.ServerSettings);

				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Add AccessTokens for Default Resources
		/// </summary>
		public void AddDefaultResourceAccessTokensForCaptureProfiles()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				ProcessReader serverReader = new ProcessReader();

				//Retrieve the system settings
				SystemSettings systemSettings = serverReader.GetSystemSettings();

				//Update capture profile access token with default access tokens
				PdfGenerationProfileCollection pdfGeneratioProfiles = systemSettings.ServerSettings.CaptureProfiles.PdfGenerationProfiles;
				SeparationProfileCollection separationProfiles = systemSettings.ServerSettings.CaptureProfiles.SeparationProfiles;
				ServerWriter serverWriter = new ServerWriter();

				// One shared access list, giving View and Allow to the fixed group Id, is reused
				// for every PDF generation and separation profile.
				ResourceAccessCollection resourceAccessCollection = new ResourceAccessCollection();
				ResourceAccess everyoneResourceAccess = new ResourceAccess();
				everyoneResourceAccess.ResourceIdentity = new ResourceIdentity
				{
					Id = "7DF43CCDF24611D2804B00104B71BD15",
					ResourceType = ResourceType.Group
				};
				everyoneResourceAccess.AccessType = AccessType.ViewAccess;
				everyoneResourceAccess.PermissionType = PermissionType.Allow;
				resourceAccessCollection.Add(everyoneResourceAccess);

				// Tokens are added profile by profile. All of them commit together because they
				// run inside this scope.
				if (pdfGeneratioProfiles.Count > 0)
				{
					foreach (PdfGenerationProfile pdfGenerationProfile in pdfGeneratioProfiles)
					{
						serverWriter.AddResourceAccessTokensForCaptureProfile(pdfGenerationProfile.Identity.Id, resourceAccessCollection);
					}
				}

				if (separationProfiles.Count > 0)
				{
					foreach (SeparationProfile separationProfile in separationProfiles)
					{
						serverWriter.AddResourceAccessTokensForCaptureProfile(separationProfile.Identity.Id, resourceAccessCollection);
					}
				}

				scope.Complete();
			}
		}


		/// <summary>
		/// Update the design timy type for non custom node
		/// </summary>
		public void UpdateDesignTimeTypeForNonCustomNodes()
		{
			//Update the node design time type in server, the node without distinct custom flag will be set to custom
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateDesignTimeTypeForNonCustomNodes();

				//Complete Transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Expression Nodes
		/// </summary>
		/// <param name="expressionNodes">DotNetActivityCollection</param>
		public void UpdateExpressionNodes(DotNetActivityCollection expressionNodes)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("expressionNodes", expressionNodes);

			// Each expression node gets its own transaction, so nodes updated before a failure
			// stay committed while the failing one rolls back.
			foreach (DotNetActivity expressionNode in expressionNodes)
			{
				using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
				{
					RepositoryFactory.CreateUpgradeRepository().UpdateExpressionNode(expressionNode);
					scope.Complete();
				}
			}
		}

		/// <summary>
		/// Remove server_url and server_version columns
		/// </summary>
		public void DropSiteLegacyColumns()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().DropSiteLegacyColumns();
				scope.Complete();
			}
		}

		/// <summary>
		/// Remove server_url and server_version columns
		/// </summary>
		public void DropThemeLegacyColumns()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().DropThemeLegacyColumns();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Form Definition
		/// </summary>
		/// <param name="form">Form</param>
		public void UpdateFormData(Form form)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateFormData(form);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update CEBPM Url Settings
		/// </summary>
		/// <param name="cebpmSettings"></param>
		public void UpdateCEBPMSettings(string cebpmSettings)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade())
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateCEBPMSettings(cebpmSettings);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Jobs that are archived by any other archiving service, i.e only for the archiving service's data source.
		/// Updating additionalDocuments and Notes, if document type is BRProcessInstance
		/// </summary>
		public void UpdateFinishedJobData()
		{
			// Suppress is requested, so this job data update does not take part in a surrounding
			// transaction.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateFinishedJobData();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Jobs that are archived by any other archiving service, i.e only for the archiving service's data source.
		/// Updating additionalDocuments and ExportData, if document type is exported from CP
		/// </summary>
		public void UpdateFinishedJobMetadata(WorkQueueDefinition workQueueDefinition)
		{
			// Suppress is requested for the metadata update of this work queue's finished jobs.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateFinishedJobMetadata(workQueueDefinition);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the JobHistory(maybe used in migartion)
		/// </summary>
		/// <param name="jobHistory"></param>
		/// <param name="updateArchiveDB"></param>
		public void UpdateJobHistory(JobHistory jobHistory, bool updateArchiveDB)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateJobHistory(jobHistory, updateArchiveDB);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update FuzzySearchAction to include the DataSource
		/// </summary>
		/// <param name="form"></param>
		public void UpdateFuzzySearchAction(Form form)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("form", form);

			// Every action returned is cast to FuzzySearchAction in the loop below, so a returned
			// action of another type would throw.
			FormActionCollection formActions = form.GetFormActions(FormActionType.Fuzzysearch);
			if (formActions != null)
			{
				foreach (FuzzySearchAction fuzzyAction in formActions)
				{
					// DataSource is filled from the display name of the fuzzy database identity.
					fuzzyAction.FuzzySearch.DataSource = fuzzyAction.FuzzySearch.FuzzyDatabaseIdentity.DisplayName;
					// The whole form is saved again for each fuzzy action, each save in its own
					// transaction. A form with three such actions is written three times.
					UpdateFormData(form);
				}
			}
		}

		/// <summary>
		/// Update Localization Data
		/// </summary>
		/// <param name="ownerId">string</param>
		/// <param name="version">double</param>
		/// <param name="language">string</param>
		/// <param name="localizedStringCollection">LocalisedStringCollection</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void UpdateLocalizationData(string ownerId, double version, string language, LocalisedStringCollection localizedStringCollection)
		{
			//Validate the input parameters.
			ArgumentValidator.ValidateForNotNull("localisedStringCollection", localizedStringCollection);
			// An empty owner id or language is rejected here as well as null. The version is
			// passed through without checks.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ownerId", ownerId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("language", language);

			//Update the localisation assets
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateLocalizationData(ownerId, version, language, localizedStringCollection);
				scope.Complete();
			}
		}

		/// <summary>
		/// To Update rule for upgrade
		/// </summary>
		public void UpgradeRuleOfType(RuleMetaData ruleMetaData)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateRule(ruleMetaData);
				scope.Complete();
			}
		}

		/// <summary>
		/// If the Upgrade database is lesser than 9.5, the PRocessTRee field is update to XML type for all current 
		/// version data other type columns will automatically be converted.
		/// </summary>
		public void ConvertToXmlColumns()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().ConvertToXmlColumns();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Document Type for upgrade 
		/// </summary>
		/// <param name="documentType">Document type</param>
		public void UpdateDocumentType(DocumentType documentType)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateDocumentType(documentType);
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the CEBPMSettings above PF3.7
		/// </summary>
		/// <param name="connectionString"></param>
		/// <param name="schema"></param>
		public void UpdateCEBPMSettingsOnUpgrade(string connectionString, string schema)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateCEBPMSettingsOnUpgrade(connectionString, schema);
				scope.Complete();
			}
		}

		/// <summary>
		/// Delete Form Reference Data For Global Variables
		/// </summary>
		/// <param name="formIdentity">FormIdentity</param>
		/// <exception cref="ArgumentValidationException">Exception when required parameteres are not properly specified.</exception>
		public void DeleteFormReferencesForGlobalVariables(FormIdentity formIdentity)
		{
			// Validating Input
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

			//Delete Form Reference data for Global Variables
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().DeleteFormReferencesForGlobalVariables(formIdentity);
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Rule Input data by writing data in XML format
		/// </summary>
		public void UpdateRuleInputData()
		{
			// Suppress is requested, so rule input rewriting is kept out of any ambient
			// transaction.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(
				TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateRuleInputData();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Rule Variable Type 
		/// </summary>
		public void UpdateRuleVariableType()
		{
			// Suppress is requested for the rule variable type update.
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(
				TransactionScopeOption.Suppress))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateRuleVariableTypeForUpgrade();
				scope.Complete();
			}
		}

		/// <summary>
		/// Encrypt Secure Server Variable Value 
		/// </summary>
		/// <param name="oldSecurityKey">Old Security key</param>
		/// <param name="newSecurityKey">New security key</param>
		public void EncryptSecureServerVariableValue(string oldSecurityKey, string newSecurityKey)
		{
			// This re-encryption runs in its own transaction, separate from the stored key update.
			// The two steps do not commit as one unit.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateVariableRepository().UpdateSecureServerVariableValuesWithNewSecurityKey(oldSecurityKey, newSecurityKey);
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// Update Server Settings Securty Key
		/// </summary>
		/// <param name="newSecurityKey"> New Securty key</param>
		public void UpdateServerSettingsEncryptionKey(string newSecurityKey)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
			{
				// The setting is written under the literal name SecurityKey.
				RepositoryFactory.CreateServerRepository().UpdateServerSettingsWithNewKey("SecurityKey", newSecurityKey);
				//complete the transaction
				scope.Complete();
			}
		}

		/// <summary>
		/// update BusinessProcess Variable Display Properties file to empty if the BP is in webservice enabled
		/// </summary>
		public void UpdateBusinessProcessVariableDisplayProperties()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateBusinessProcessVariableDisplayProperties();
				scope.Complete();
			}
		}
		
		/// <summary>
		/// update the capture action settings
		/// </summary>
		public void UpdateQuickAppSettings()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateQuickAppSettings();
				scope.Complete();
			}
		}
		/// <summary>
		/// update the capture action settings with system settings
		/// </summary>
		public void UpdateQuickCaptureSettings()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateQuickCaptureSettings();
				scope.Complete();
			}
		}

		/// <summary>
		/// update quick app file to the path we deploy in 7.12
		/// </summary>
		public void UpgradeQuickAppMaintenanceAccess()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpgradeQuickAppSettingsTo712();
				scope.Complete();
			}
		}

		/// <summary>
		/// update the work list files to initiative quickapp path with addnew extension
		/// </summary>
		public void UpgradeWorkTypeMaintenanceAccess()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpgradeWorkTypesTo712();
				scope.Complete();
			}
		}
		
		/// <summary>
		/// update the capture solution file to initiative quickapp path
		/// </summary>
		public void UpgradeCaptureSolutionAccess()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpgradeCaptureSolutionsTo712();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update ZipNodeParam from 7.10 dll to 7.11 dll format by adding quotes manually in Param column for ZipNode.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Param", Justification = "This is ok.")]
		public void UpdateCreateZipNodeParamXml()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateCreateZipNodeParamXml();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update DataListNodes
		/// </summary>
		public void UpdateDataListNodes()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateDataListNodes();
				scope.Complete();
			}
		}

		/// <summary>
		/// Update the BusinessRuleNode for 7.11 to 7.12
		/// </summary>
		public void UpdateBusinessRuleNodes()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				RepositoryFactory.CreateUpgradeRepository().UpdateBusinessRuleNodes();
				scope.Complete();
			}
		}

		/// <summary>
		/// The list of archived jobs is read before the transaction starts.
		/// </summary>
		public void DeleteArchivedJobHistoriesAfterUpgrade()
		{
			JobIdentityCollection archivedJobs = new JobReader().GetJobIdListWithStatus(JobStatus.Archived);
			IJobRepository jobWriter = RepositoryFactory.CreateJobRepository();
			// RequiresNew runs the delete in its own transaction, apart from any ambient one. Job
			// history and job variable history are removed together or not at all.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.RequiresNew))
			{
				jobWriter.DeleteFinishedJobHistory(archivedJobs);
				jobWriter.DeleteFinishedJobVariableHistory(archivedJobs);
				scope.Complete();
			}
		}

		/// <summary>
		/// The API keys are encrypted and the defaults set in memory before any transaction opens.
		/// All providers are then saved in one write, so the encryption loop leaves the database
		/// unchanged if it throws part-way.
		/// </summary>
		public void SetTimeoutRetryCountAndEncryptAIProvidersAPIKey()
		{
			//Retrieving Data
			AIProviderCollection aiProviders = new AIProviderCollection();
			UpgradeReader upgradeReader = new UpgradeReader();
			aiProviders = upgradeReader.GetAIProviders();

			//Encrypting API Key and setting timeout and retry count
			foreach (var aiProvider in aiProviders)
			{
				string encryptedApiKey = null;
				string encryptedVisionApiKey = null;
				// Both the main and the vision API key come back through out parameters. Both are
				// written back onto the settings before the defaults are applied, so the saved row
				// holds the encrypted forms.
				AIProviderKeys.EncryptAIProviderApiKeys(aiProvider.Summary.Identity.Id, aiProvider.Settings, ref encryptedApiKey, ref encryptedVisionApiKey, true);
				aiProvider.Settings.UpdateAIProviderApiKeys(encryptedApiKey, encryptedVisionApiKey);
				// The settings are set through dynamic, so the property names are checked only at
				// run time. A settings type without Timeout, RetryCount, VisionTimeout or
				// VisionRetryCount throws a binder exception here rather than failing to compile.
				dynamic aiProviderSettings = aiProvider.Settings;
				// 5 * 60 gives 300, cast to short. Any value above 32767 would not fit this field.
				aiProviderSettings.Timeout = (short)(5 * 60);
				// Every provider gets the same retry count of 5 on both the main and the vision
				// channel, whatever it held before.
				aiProviderSettings.RetryCount = (short)5;
				aiProviderSettings.VisionTimeout = (short)(5 * 60);
				aiProviderSettings.VisionRetryCount = (short)5;
				
			}

			//Save to Database
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				// A single call writes the whole collection, so either every provider is updated
				// or none is.
				RepositoryFactory.CreateUpgradeRepository().UpdateAIProviders(aiProviders);
				scope.Complete();
			}
		}
        public void UpdateSystemSettingsForGenAIControlStyleSettings()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransactionForUpgrade(TransactionScopeOption.Required))
			{
				ProcessReader serverReader = new ProcessReader();
				//Take System Settings
				SystemSettings systemSettings = serverReader.GetSystemSettings();

				//Set form widget settings
				systemSettings.ServerSettings.GenAIControlStyleSettings.HeaderColor = "#FF8D28E5FF";
				systemSettings.ServerSettings.GenAIControlStyleSettings.ApplyGradient = true;
				systemSettings.ServerSettings.GenAIControlStyleSettings.FadeToColor = "#FF159BE5FF";
				// The icon is referenced by asset name and design type only. No Id is set.
				systemSettings.ServerSettings.GenAIControlStyleSettings.Icon = new AssetIdentity(){ Name = "speech_bubble.png", AssetType = AssetType.Design };

				//Update the system Settings
				RepositoryFactory.CreateUpgradeRepository().UpdateServerSettings(systemSettings.ServerSettings);

				//Complete Transaction
				scope.Complete();
			}
		}
		#endregion Public Methods
	}
}
