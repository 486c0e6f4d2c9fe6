/*
 * Undoes an import recorded in a RollbackLog: items the log lists as new are deleted, and items it
 * lists as modified are written back from the earlier copies it holds, with the constructor's
 * identity passed to the writers as the acting user where they take one. RollbackPackage drives
 * the run in a fixed order: versioned new items, non-versioned new items, capture profiles kept
 * inside the server settings, modified items, and last the package record itself. Each category
 * has its own method, which creates a writer per item and calls it directly. Many deletes tolerate
 * one specific error code per item type and move on to the next item. Any other exception stops
 * the rollback where it is, so the later steps are not run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Transactions;

using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Capture;
using DalsaTix.Core.CaptureSolutions;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Personas;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Processes;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Queries;
using DalsaTix.Core.ThreadPools;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using Galtarix.TaldeRo.Common;
using Galtarix.TaldeRo.Common.Model;
using Galtarix.TaldeRo.Common.Model.DeviceDataModels;
using Galtarix.TaldeRo.Common.Interfaces.Device.Services;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.AIProxy;

namespace DalsaTix.Core.ImportExport
{
	/// <summary>
	/// Represents a rollback mechanism for a package.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
	public class SolutionRollbackExecutor
	{
		/// <summary>
		/// Holds everything to roll back. NewItems and ModifiedItems are each checked for null
		/// once, at their entry points. The collections inside them are enumerated without null
		/// checks, so each must be non-null; an empty collection simply skips its loop.
		/// </summary>
		private RollbackLog rollbackLog;
		/// <summary>
		/// Acting identity handed to the writers and stamped into LastModifiedBy. Only the capture
		/// profile pass checks it for null. The other server-settings updates, the resource
		/// extension cleanup and the OAuth server update read its Id directly, so those paths need
		/// it set.
		/// </summary>
		private ResourceIdentity resource;

		/// <summary>
		/// Leaves both fields null. Every rollback method dereferences rollbackLog, so an instance
		/// built this way must not run them unless the fields are set by other means; use the
		/// two-argument constructor for a real rollback.
		/// </summary>
		public SolutionRollbackExecutor()
		{}

		/// <summary>
		/// Constructs an instance of SolutionRollbackExecutor with a user identity and package log.
		/// </summary>
		/// <param name="resource">The user identity details.</param>
		/// <param name="rollbackLog">The rollback log data.</param>
		public SolutionRollbackExecutor(ResourceIdentity resource, RollbackLog rollbackLog)
		{
			this.resource = resource;
			this.rollbackLog = rollbackLog;
		}

		/// <summary>
		/// Rolls back new items, modifications to existing items, and removes the
		/// transport package itself if it exists in the system.
		/// </summary>
		public void RollbackPackage()
		{
			// Runs before RollbackNonVersionedNewItems, which is where the new tags themselves are
			// deleted. The versioned deletes therefore receive the logged tag identities while
			// those tags have not yet been removed by this run.
			RollbackVersionedNewItems();
			RollbackNonVersionedNewItems();
			// Runs after both new-item passes and before the modified-item pass. It reads and
			// writes the server settings once for new and modified capture profiles together.
			RollbackCaptureProfilesForNewAndModifiedItems();
			// Restores the modified items only after every new item has been deleted, so a
			// restored item is written back after the new items that came with it are gone.
			RollbackModifiedItems();
			
			// Reached only if no earlier step threw. A failure anywhere above leaves the package
			// record in place, together with whatever the remaining steps would have undone.
			this.DeletePackage();
		}

		/// <summary>
		/// Public, so it can also be called on its own. It removes the package record through the
		/// same writer that RollbackChildPackages uses for child packages.
		/// </summary>
		public void DeletePackage()
		{
			// Does nothing when the log has no package identity or its Id is null or empty. In
			// that case there is no package record to remove and the call returns quietly.
			if (rollbackLog.PackageIdentity != null && !string.IsNullOrEmpty(rollbackLog.PackageIdentity.Id))
			{
				try
				{
					Core.SpaPackage.SpaPackageWriter packageWriter = new Core.SpaPackage.SpaPackageWriter();
					packageWriter.DeletePackage(rollbackLog.PackageIdentity, this.resource, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					// Two specific UserException codes are swallowed so that the rollback
					// completes without error. Any other UserException is rethrown with its
					// original stack by the bare throw. Exception types other than UserException
					// are not caught here at all.
					if ((int) exception.ErrorCode != -2147198922
						&& (int) exception.ErrorCode != -2147198135)
					{
						throw;
					}
				}
			}
		}

		/// <summary>
		/// Covers items that carry no version. The order runs monitoring, system data (including
		/// tags), queries, non-versioned capture items, integration, UI, resources and finally
		/// system items. Like the versioned pass, it is skipped entirely when NewItems is null.
		/// </summary>
		private void RollbackNonVersionedNewItems()
		{
			if (rollbackLog.NewItems != null)
			{
				RollbackNewMonitoringItems();
				RollbackNewSystemDataItems();
				RollbackNewQueryItems();
				RollbackNewNonVersionedCaptureItems();
				RollbackNewIntegrationItems();
				RollbackNewUIRelatedItems();
				RollbackNewResources();
				RollbackNewSystemItems();
			}
		}

		/// <summary>
		/// Deletes the versioned items. The same tag collection is shared by the capture, workflow,
		/// data model and form deletes that follow, and child packages and localizations are
		/// deleted last.
		/// </summary>
		private void RollbackVersionedNewItems()
		{
			if (rollbackLog.NewItems != null)
			{
				// A separate collection is built from the logged tags so it can be handed to the
				// versioned writers. With zero logged tags, an empty collection is passed rather
				// than null.
				TagIdentityCollection tags = new TagIdentityCollection();
				if (rollbackLog.NewItems.Tags.Count > 0)
				{
					foreach (TagIdentity tagIdentity in rollbackLog.NewItems.Tags)
						tags.Add(tagIdentity);
				}
				// Capture variants and groups go first, then workflow items, data models, and
				// forms and form templates. Each of those calls receives the same tags instance
				// built above.
				RollbackVersionedCaptureItems(tags);
				RollbackVersionedWorkFlowItems(tags);
				RollbackVersionedSystemDataItems(tags);
				RollbackVersionedUserInterfaceItems(tags);
				// Child packages are removed only after all versioned content has been deleted,
				// and before localizations.
				RollbackChildPackages();
				RollbackLocalizations();
			}
		}

		/// <summary>
		/// Writes back the logged copies in a fixed order: monitoring, system data, queries,
		/// capture, system items, device settings, integration, UI and resources. Most updates here
		/// have no try block, so the first failing update ends the rollback.
		/// </summary>
		private void RollbackModifiedItems()
		{
			if (rollbackLog.ModifiedItems != null)
			{
				RollbackModifiedMonitoringItems();
				RollbackModifiedSystemDataItems();
				RollbackModifiedQueryItems();
				RollbackModifiedNonVersionedCaptureItems();
				RollbackModifiedSystemItems();
				RollbackModifiedDeviceSettings();
				RollbackModifiedIntegrationItems();
				RollbackModifiedUIRelatedItems();
				RollbackModifiedResources();				
			}
		}

		/// <summary>
		/// Public. It does one read-modify-write of the server settings: both passes edit the same
		/// in-memory CaptureProfiles, and a single UpdateServerSettings call saves the result. When
		/// neither list has capture profile items, the server settings are neither read nor
		/// written.
		/// </summary>
		public void RollbackCaptureProfilesForNewAndModifiedItems()
		{
			// Each flag is false when its side of the log is null, so a log with only new items or
			// only modified items still works here.
			bool haveNewCaptureProfiles = (rollbackLog.NewItems != null) && rollbackLog.NewItems.HasCaptureProfileItems();
			bool haveModifiedCaptureProfiles = (rollbackLog.ModifiedItems != null) && rollbackLog.ModifiedItems.HasCaptureProfileItems();

			if (haveNewCaptureProfiles || haveModifiedCaptureProfiles)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();
				// LastModifiedBy is only stamped when an identity was supplied. Without one, the
				// value that was read back is saved unchanged.
				if (this.resource != null)
				{
					serverSettings.LastModifiedBy = this.resource.Id;
				}
				if (haveNewCaptureProfiles)
				{
					// The new pass runs first and removes profiles by Id. If the same Id is listed
					// as both new and modified, the new pass removes it. The modified pass then
					// finds nothing to replace and does not add it back, so that profile ends up
					// absent.
					RollbackNewCaptureProfiles(serverSettings.ServerEntity.CaptureProfiles);
				}
				if (haveModifiedCaptureProfiles)
				{
					RollbackModifiedCaptureProfiles(serverSettings.ServerEntity.CaptureProfiles);
				}
				// Saves the whole server settings object with the edited capture profiles. Nothing
				// is persisted by the two passes above until this call.
				serverWriter.UpdateServerSettings(serverSettings, resource, true);
			}
		}

		#region Monitoring
		
		/// <summary>
		/// Restores event, alert and target definitions from their logged copies, creating one
		/// writer per item. There is no try block, so any failure stops the rollback.
		/// </summary>
		private void RollbackModifiedMonitoringItems()
		{
			foreach (Model.BusinessEvents.EventDefinition eventDefinition in rollbackLog.ModifiedItems.Events)
			{
				BusinessEventWriter businessEventWriter = new BusinessEventWriter();
				businessEventWriter.UpdateEventDefinition(this.resource, eventDefinition, true, false);
			}

			foreach (Model.BusinessEvents.AlertDefinition alertDefinition in rollbackLog.ModifiedItems.Alerts)
			{
				BusinessEventWriter businessEventWriter = new BusinessEventWriter();
				businessEventWriter.UpdateAlertDefinition(this.resource, alertDefinition, true, false);
			}

			foreach (Model.BusinessEvents.TargetDefinition targetDefinition in rollbackLog.ModifiedItems.Targets)
			{
				BusinessEventWriter businessEventWriter = new BusinessEventWriter();
				businessEventWriter.UpdateTargetDefinition(this.resource, targetDefinition, true, false);
			}
		}

		/// <summary>
		/// Deletes in the order targets, alerts, then events, which is the reverse of the order the
		/// modified pass restores them. Each type tolerates its own single error code.
		/// </summary>
		private void RollbackNewMonitoringItems()
		{
			foreach (Model.BusinessEvents.TargetDefinitionIdentity targetDefinitionIdentity in rollbackLog.NewItems.Targets)
			{
				try
				{
					BusinessEventWriter businessEventWriter = new BusinessEventWriter();
					businessEventWriter.DeleteTargetDefinition(targetDefinitionIdentity);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					// Only this one UserException code is skipped, and the loop moves on to the
					// next target. Any other code is rethrown and stops the whole rollback.
					if ((int) userException.ErrorCode != -2147199488)
					{
						throw;
					}
					continue;
				}
			}				

			foreach (Model.BusinessEvents.AlertDefinitionIdentity alert in rollbackLog.NewItems.Alerts)
			{
				try
				{
					BusinessEventWriter businessEventWriter = new BusinessEventWriter();
					businessEventWriter.DeleteAlertDefinition(alert);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147199478)
					{
						throw;
					}
					continue;
				}
			}				

			foreach (Model.BusinessEvents.EventDefinitionIdentity evntDef in rollbackLog.NewItems.Events)
			{
				try
				{
					BusinessEventWriter businessEventWriter = new BusinessEventWriter();
					businessEventWriter.DeleteEventDefinition(evntDef);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147199898)
					{
						throw;
					}
					continue;
				}
			}		
		}

		#endregion

		#region System Data

		/// <summary>
		/// Checklist templates, checklist items, lookups, tags, text codes, currency codes and
		/// server variables are deleted without a try block, so any error there propagates. Regular
		/// expressions, work types, document templates and miscellaneous files each tolerate one
		/// error code.
		/// </summary>
		private void RollbackNewSystemDataItems()
		{
			foreach (Model.Checklists.ChecklistTemplateIdentity checklistTemplate in rollbackLog.NewItems.ChecklistTemplates)
			{
				ChecklistWriter checklistWriter = new ChecklistWriter();
				checklistWriter.DeleteChecklistTemplate(checklistTemplate);
			}

			foreach (Model.Checklists.ChecklistItemIdentity checklistItem in rollbackLog.NewItems.ChecklistItems)
			{
				ChecklistWriter checklistWriter = new ChecklistWriter();
				checklistWriter.DeleteChecklistItem(checklistItem);
			}

			foreach (Model.Assets.AssetIdentity asset in rollbackLog.NewItems.DocumentTemplates)
			{
				// Goes through DeleteAsset, which swallows one asset error code, so a missing
				// document template does not stop the loop.
				DeleteAsset(asset);
			}

			foreach (Model.Lookups.LookupIdentity lookup in rollbackLog.NewItems.Lookups)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteLookup(lookup);
			}

			foreach (Model.Server.RegularExpressionIdentity regex in rollbackLog.NewItems.RegularExpressions)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteRegularExpression(regex);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147198421)
					{
						throw;
					}
					continue;
				}
			}

			// The tags are deleted here, after the versioned pass has already used the copied tag
			// collection for its deletes.
			foreach (TagIdentity tag in rollbackLog.NewItems.Tags)
			{
				Core.Tags.TagWriter tagWriter = new Core.Tags.TagWriter();
				tagWriter.DeleteTag(tag);
			}

			foreach (Model.Server.TextCodes.TextCode textCode in rollbackLog.NewItems.TextCodes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				// Text codes are deleted by their UniqueID, and currency codes, below, by their
				// Code rather than by an identity object.
				serverWriter.DeleteTextCode(textCode.UniqueID);
			}

			foreach (Model.CurrencyCodes.CurrencyCode currencyCode in rollbackLog.NewItems.CurrencyCodes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteCurrencyCode(currencyCode.Code);
			}

			foreach (WorkQueueDefinitionIdentity workType in rollbackLog.NewItems.WorkTypes)
			{
				try
				{
					Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
					// Called with true and null as extra arguments. Only the one listed
					// UserException code is skipped.
					workQueueDefinitionWriter.DeleteWorkQueueDefinition(workType, true, null);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int)userException.ErrorCode != -2147199065)
					{
						throw;
					}
					continue;
				}
			}
			// Uses the same pattern and error code as DeleteAsset, written inline instead of
			// calling the helper.
			foreach (Model.Assets.AssetIdentity asset in rollbackLog.NewItems.MiscellaneousFiles)
			{
				try
				{
					Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
					assetWriter.DeleteAsset(asset);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147199009)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Variables.VariableSummary variableSummary in rollbackLog.NewItems.ServerVariables)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteServerVariable(variableSummary);
			}
		}

		/// <summary>
		/// Writes back the logged copies of checklist items and templates, document templates,
		/// lookups, regular expressions, text codes, currency codes, work types, miscellaneous
		/// files and server variables, in that order.
		/// </summary>
		private void RollbackModifiedSystemDataItems()
		{
			foreach (Model.Checklists.ChecklistItem checklistItem in rollbackLog.ModifiedItems.ChecklistItems)
			{
				ChecklistWriter checklistWriter = new ChecklistWriter();
				checklistWriter.UpdateChecklistItem(checklistItem, this.resource, true, false);
			}

			foreach (Model.Checklists.ChecklistTemplate checklisttemplate in rollbackLog.ModifiedItems.ChecklistTemplates)
			{
				ChecklistWriter checklistWriter = new ChecklistWriter();
				checklistWriter.UpdateChecklistTemplate(checklisttemplate, this.resource, true, false);
			}

			foreach (Model.Assets.Asset asset in rollbackLog.ModifiedItems.DocumentTemplates)
			{
				try
				{
					Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
					// An asset update can fail with the same code that DeleteAsset tolerates. That
					// code is skipped here as well, so one missing template does not stop the
					// rest.
					assetWriter.UpdateAsset(asset, false, false);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147199009)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Lookups.Lookup lookup in rollbackLog.ModifiedItems.Lookups)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateLookup(lookup, this.resource, true);
			}

			foreach (Model.Server.RegularExpression regex in rollbackLog.ModifiedItems.RegularExpressions)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateRegularExpression(regex);
			}

			foreach (Model.Server.TextCodes.TextCode textCode in rollbackLog.ModifiedItems.TextCodes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				// Passes the logged item's own LastModifiedUser rather than this.resource, so the
				// restored text code carries the user recorded before the import. Currency codes
				// below do the same.
				serverWriter.UpdateTextCode(textCode, textCode.LastModifiedUser, true);
			}

			foreach(Model.CurrencyCodes.CurrencyCode currencyCode in rollbackLog.ModifiedItems.CurrencyCodes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateCurrencyCode(currencyCode, currencyCode.LastModifiedUser, true);
			}

			foreach(Model.WorkQueueDefinitions.WorkQueueDefinition workType in rollbackLog.ModifiedItems.WorkTypes)
			{
				Core.WorkQueueDefinitions.WorkQueueDefinitionWriter workQueueDefinitionWriter = new Core.WorkQueueDefinitions.WorkQueueDefinitionWriter();
				workQueueDefinitionWriter.UpdateWorkQueueDefinition(workType, true, false);
			}

			foreach(Model.Assets.Asset asset in rollbackLog.ModifiedItems.MiscellaneousFiles)
			{
				try
				{
					Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
					assetWriter.UpdateAsset(asset, false, false);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147199009)
					{
						throw;
					}
					continue;
				}
			}

			foreach(Model.Variables.VariableSummary variableSummary in rollbackLog.ModifiedItems.ServerVariables)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateServerVariable(variableSummary);
			}
		}

		/// <summary>
		/// Each data model is deleted at the version recorded in its identity, and the shared tag
		/// collection is passed along. There is no try block, so any error propagates.
		/// </summary>
		private void RollbackVersionedSystemDataItems(TagIdentityCollection tags)
		{
			foreach (Model.Server.DataModelIdentity dataModel in rollbackLog.NewItems.DataModels)
			{
				DataModelWriter dataModelWriter = new DataModelWriter();
				dataModelWriter.DeleteDataModel(dataModel, dataModel.Version, true, tags);
			}
		}
		#endregion

		#region Queries

		/// <summary>
		/// Restores each logged query copy, passing this.resource with false.
		/// </summary>
		private void RollbackModifiedQueryItems()
		{
			foreach(Model.Queries.Query query in rollbackLog.ModifiedItems.Queries)
			{
				QueryWriter queryWriter = new QueryWriter();
				queryWriter.UpdateQuery(query, this.resource, false);
			}
		}

		/// <summary>
		/// Deletes each query created by the import. There is no tolerated error code, so any
		/// failure propagates.
		/// </summary>
		private void RollbackNewQueryItems()
		{
			foreach (Model.Queries.QueryIdentity query in rollbackLog.NewItems.Queries)
			{
				QueryWriter queryWriter = new QueryWriter();
				queryWriter.DeleteQuery(query, false);
			}
		}
		#endregion

		#region Integration

		/// <summary>
		/// Restores store assemblies, web service references and OAuth servers from their logged
		/// copies, with no try blocks.
		/// </summary>
		private void RollbackModifiedIntegrationItems()
		{
			foreach (Model.Assets.Asset asset in rollbackLog.ModifiedItems.StoreDotNetAssemblies)
			{
				Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
				assetWriter.UpdateAsset(asset, false, false);
			}

			foreach (Model.References.WebServices.WebService webService in rollbackLog.ModifiedItems.WebServiceReferences)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				// Sets OverwriteExisting to true on the logged object itself before the update.
				// The rollback log's copy is changed as a side effect.
				webService.OverwriteExisting = true;
				serverWriter.UpdateWebServiceReference(webService, false);
			}

			foreach (Model.OAuthServer.OAuthServer oAuthServer in rollbackLog.ModifiedItems.OAuthServers)
			{
				OAuthServerWriter oAuthServerWriter = new OAuthServerWriter();
				// Reads resource.Id directly, so this line needs a non-null identity.
				oAuthServerWriter.UpdateOAuthServer(oAuthServer, resource.Id);
			}

		}

		/// <summary>
		/// Deletes local assembly references, store assemblies (through DeleteAsset), custom
		/// service groups, web service references and OAuth servers, in that order.
		/// </summary>
		private void RollbackNewIntegrationItems()
		{
			foreach (Model.References.DotNet.DotNetReferenceIdentity dotNetReference in rollbackLog.NewItems.LocalDotNetAssemblies)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteDotNetReference(dotNetReference);
			}

			foreach (Model.Assets.AssetIdentity dotNetAssembly in rollbackLog.NewItems.StoreDotNetAssemblies)
			{
				DeleteAsset(dotNetAssembly);
			}

			foreach (Model.Activities.CustomServiceGroupIdentity customServiceGroup in rollbackLog.NewItems.CustomServiceGroups)
			{
				CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
				customActivityTypeWriter.DeleteCustomServiceGroup(customServiceGroup);
			}

			foreach (Model.References.WebServices.WebServiceIdentity webServiceIdentity in rollbackLog.NewItems.WebServiceReferences)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteWebServiceIdentity(webServiceIdentity);
				}
				catch (DalsaTix.Common.ErrorHandling.SystemException systemException)
				{
					// Web service deletion catches SystemException, not UserException. A
					// UserException from this call is not caught here and propagates.
					if ((int) systemException.ErrorCode != -2147199914)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.OAuthServer.OAuthServerIdentity oAuthServer in rollbackLog.NewItems.OAuthServers)
			{
				OAuthServerWriter oAuthServerWriter = new OAuthServerWriter();
				oAuthServerWriter.DeleteOAuthServer(oAuthServer);
			}
		}
		#endregion

		#region Capture

		/// <summary>
		/// Edits only the collection it is given and persists nothing; the caller saves it. A null
		/// argument does nothing. Example: the log lists scan profile Id A and the existing
		/// profiles are A and B, so afterwards only B remains. If A is already absent, nothing
		/// changes. NewItems must be non-null, because it is dereferenced without a check.
		/// </summary>
		public void RollbackNewCaptureProfiles(Model.Capture.CaptureProfiles existingCaptureProfiles)
		{
			if (existingCaptureProfiles != null)
			{
				foreach (Model.Capture.Scanning.ScanVrsProfileIdentity scanProfile in rollbackLog.NewItems.ScanVrsProfiles)
				{
					Model.Capture.Scanning.ScanVrsProfile existing = existingCaptureProfiles.ScanVrsProfiles.
						FirstOrDefault(profile => profile.Identity.Id == scanProfile.Id);
					if (existing != null)
					{
						existingCaptureProfiles.ScanVrsProfiles.Remove(existing);
					}
				}

				foreach (Model.Capture.Separation.SeparationProfileIdentity separationProfile in rollbackLog.NewItems.SeparationProfiles)
				{
					var existing = existingCaptureProfiles.SeparationProfiles.
						FirstOrDefault(profile => profile.Identity.Id == separationProfile.Id);
					if (existing != null)
					{
						existingCaptureProfiles.SeparationProfiles.Remove(existing);
					}
				}

				foreach (Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfileIdentity barcodePatchcodeProfile in rollbackLog.NewItems.BarcodePatchcodeProfiles)
				{
					var existing = existingCaptureProfiles.BarcodePatchcodeProfiles.
						FirstOrDefault(profile => profile.Identity.Id == barcodePatchcodeProfile.Id);
					if (existing != null)
					{
						existingCaptureProfiles.BarcodePatchcodeProfiles.Remove(existing);
					}
				}

				foreach (Model.Capture.PdfGeneration.PdfGenerationProfileIdentity pdfGenerationProfile in rollbackLog.NewItems.PdfGenerationProfiles)
				{
					var existing = existingCaptureProfiles.PdfGenerationProfiles.
						FirstOrDefault(profile => profile.Identity.Id == pdfGenerationProfile.Id);
					if (existing != null)
					{
						existingCaptureProfiles.PdfGenerationProfiles.Remove(existing);
					}
				}

				foreach (Model.Capture.Import.DocumentConversionProfileIdentity docConversionProfile in rollbackLog.NewItems.DocumentConversionProfiles)				
				{
					var existing = existingCaptureProfiles.DocConversionProfiles.
						FirstOrDefault(profile => profile.Identity.Id == docConversionProfile.Id);
					if (existing != null)
					{
						existingCaptureProfiles.DocConversionProfiles.Remove(existing);
					}
				}
			}
		}

		/// <summary>
		/// Deletes formatters, validators, import connections and sources, control layouts, page
		/// renditions and custom zoom settings. Formatter and validator deletes catch
		/// SystemException, while layout and zoom deletes catch UserException.
		/// </summary>
		private void RollbackNewNonVersionedCaptureItems()
		{
			foreach (Model.Capture.Formatting.FormatterIdentity field in rollbackLog.NewItems.FieldFormatters)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteFieldFormatter(field);
				}
				catch (DalsaTix.Common.ErrorHandling.SystemException systemException)
				{
					if ((int) systemException.ErrorCode != -2147198419)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Capture.Validation.ValidatorIdentity field in rollbackLog.NewItems.FieldValidators)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteFieldValidator(field);
				}
				catch (DalsaTix.Common.ErrorHandling.SystemException systemException)
				{
					if ((int) systemException.ErrorCode != -2147198420)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Capture.Import.ImportConnectionIdentity connection in rollbackLog.NewItems.ImportConnections)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteImportConnection(connection);
			}

			foreach (Model.Capture.Import.ImportSourceIdentity source in rollbackLog.NewItems.ImportSources)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteImportSource(source);
			}

			foreach (Model.Capture.CaptureControlLayoutIdentity layout in rollbackLog.NewItems.ControlLayouts)
			{
				try
				{
					FormWriter formWriter = new FormWriter();
					formWriter.DeleteCaptureControlLayout(layout);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147198395)
					{
						throw;
					}
					continue;
				}
			}

			// No per-item delete is done for page renditions. When at least one is logged, a
			// single parameterless DeletePageRenditions call is made; when none are logged, it is
			// skipped.
			if (rollbackLog.NewItems.PageRenditions.Count > 0)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeletePageRenditions();
			}

			foreach (Model.Capture.DocumentTypeIdentity identity in rollbackLog.NewItems.ZoomSettings)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					// The custom zoom is deleted by the document type's Id taken from the logged
					// identity.
					serverWriter.DeleteDocumentTypeCustomZoom(identity.Id);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147198497)
					{
						throw;
					}
					continue;
				}
			}
		}

		/// <summary>
		/// Writes back formatters, validators, import connections and sources, control layouts,
		/// page renditions and zoom settings from their logged copies. None of these calls has a
		/// try block.
		/// </summary>
		private void RollbackModifiedNonVersionedCaptureItems()
		{
			foreach (Model.Capture.Formatting.FieldFormatter field in rollbackLog.ModifiedItems.FieldFormatters)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateFieldFormatter(field, this.resource, true, false);
			}

			foreach (Model.Capture.Validation.GlobalFieldValidator field in rollbackLog.ModifiedItems.FieldValidators)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateFieldValidator(field, this.resource, true, false);
			}

			foreach (var connection in rollbackLog.ModifiedItems.ImportConnections)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateImportConnection(connection, this.resource, true, false, false);
			}

			foreach (var source in rollbackLog.ModifiedItems.ImportSources)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateImportSource(source, true, false);
			}

			foreach (var layout in rollbackLog.ModifiedItems.ControlLayouts)
			{
				FormWriter formWriter = new FormWriter();
				formWriter.UpdateCaptureControlLayout(layout, this.resource);
			}

			// Page renditions are restored in one call. The logged entries are first converted to
			// a page rendition collection and saved together.
			if(rollbackLog.ModifiedItems.PageRenditions.Count > 0)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.SavePageRenditions(this.resource, rollbackLog.ModifiedItems.ConvertToPageRenditionCollection(), false);
			}

			foreach (var zoom in rollbackLog.ModifiedItems.ZoomSettings)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateDocumentTypeCustomZoom(zoom, this.resource);
			}
		}

		/// <summary>
		/// Replaces each existing profile with its logged copy by removing the profile whose
		/// Identity.Id matches and adding the logged one. When no existing profile matches, the
		/// logged copy is not added, so a profile that has since vanished is not recreated. A null
		/// collection does nothing.
		/// </summary>
		private void RollbackModifiedCaptureProfiles(Model.Capture.CaptureProfiles existingCaptureProfiles)
		{
			if (existingCaptureProfiles != null)
			{
				foreach (Model.Capture.Scanning.ScanVrsProfile scanProfile in rollbackLog.ModifiedItems.ScanVrsProfiles)
				{
					Model.Capture.Scanning.ScanVrsProfile existing = existingCaptureProfiles.ScanVrsProfiles.
						FirstOrDefault(profile => profile.Identity.Id == scanProfile.Identity.Id);
					if (existing != null)
					{
						existingCaptureProfiles.ScanVrsProfiles.Remove(existing);
						// The restored profile is added after the removal rather than put back in
						// its old place, so the position of profiles in the collection can change.
						existingCaptureProfiles.ScanVrsProfiles.Add(scanProfile);
					}
				}

				foreach (Model.Capture.Separation.SeparationProfile separationProfile in rollbackLog.ModifiedItems.SeparationProfiles)
				{
					Model.Capture.Separation.SeparationProfile existing = existingCaptureProfiles.SeparationProfiles.
						FirstOrDefault(profile => profile.Identity.Id == separationProfile.Identity.Id);
					if (existing != null)
					{
						existingCaptureProfiles.SeparationProfiles.Remove(existing);
						existingCaptureProfiles.SeparationProfiles.Add(separationProfile);
					}
				}

				foreach (Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile barcodePatchcodeProfile in rollbackLog.ModifiedItems.BarcodePatchcodeProfiles)
				{
					Model.Capture.BarcodePatchcodeProfiles.BarcodePatchcodeProfile existing = existingCaptureProfiles.BarcodePatchcodeProfiles.
						FirstOrDefault(profile => profile.Identity.Id == barcodePatchcodeProfile.Identity.Id);
					if (existing != null)
					{
						existingCaptureProfiles.BarcodePatchcodeProfiles.Remove(existing);
						existingCaptureProfiles.BarcodePatchcodeProfiles.Add(barcodePatchcodeProfile);
					}
				}

				foreach (Model.Capture.PdfGeneration.PdfGenerationProfile pdfGenerationProfile in rollbackLog.ModifiedItems.PdfGenerationProfiles)
				{
					var existing = existingCaptureProfiles.PdfGenerationProfiles.
						FirstOrDefault(profile => profile.Identity.Id == pdfGenerationProfile.Identity.Id);
					if (existing != null)
					{
						existingCaptureProfiles.PdfGenerationProfiles.Remove(existing);
						existingCaptureProfiles.PdfGenerationProfiles.Add(pdfGenerationProfile);
					}
				}

				foreach (Model.Capture.Import.DocumentConversionProfile docConversionProfile in rollbackLog.ModifiedItems.DocumentConversionProfiles)
				{
					var existing = existingCaptureProfiles.DocConversionProfiles.
						FirstOrDefault(profile => profile.Identity.Id == docConversionProfile.Identity.Id);
					if (existing != null)
					{
						existingCaptureProfiles.DocConversionProfiles.Remove(existing);
						existingCaptureProfiles.DocConversionProfiles.Add(docConversionProfile);
					}
				}
			}
		}

		#endregion

		#region UIRelated

		/// <summary>
		/// Deletes sites, themes, navigation menus, images, style sheets, custom pages, session
		/// variables, security roles and security tokens. Sites and session variables have no try
		/// block; the others tolerate one error code each or go through DeleteAsset.
		/// </summary>
		private void RollbackNewUIRelatedItems()
		{
			foreach (Model.Forms.SiteIdentity site in rollbackLog.NewItems.Sites)
			{
				FormWriter formWriter = new FormWriter();
				formWriter.DeleteSite(site);
			}

			foreach (Model.Forms.ThemeIdentity theme in rollbackLog.NewItems.Themes)
			{
				try
				{
					FormWriter formWriter = new FormWriter();
					formWriter.DeleteTheme(theme);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199487)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Navigation.NavigationMenuIdentity navigation in rollbackLog.NewItems.Navigations)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					// Besides the menu identity and this.resource, a newly constructed
					// CategoryIdentity is passed.
					serverWriter.DeleteNavigationMenu(navigation, new Model.Categories.CategoryIdentity(), this.resource);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199998)
					{
						throw;
					}
					continue;
				}
			}
			
			// Images, style sheets and custom pages are all deleted through DeleteAsset, so each
			// tolerates the same asset error code.
			foreach (Model.Assets.AssetIdentity asset in rollbackLog.NewItems.Images)
			{
				DeleteAsset(asset);
			}

			foreach (Model.Assets.AssetIdentity asset in rollbackLog.NewItems.StyleSheets)
			{
				DeleteAsset(asset);
			}

			foreach (Model.Assets.AssetIdentity asset in rollbackLog.NewItems.CustomPages)
			{
				DeleteAsset(asset);
			}

			foreach (Model.Variables.SessionVariableIdentity sessionVariable in rollbackLog.NewItems.SessionVariables)
			{
				Core.Variables.VariableWriter variableWriter = new Core.Variables.VariableWriter();
				variableWriter.DeleteSessionVariable(sessionVariable);
			}

			foreach (Model.Security.SecurityRoleIdentity securityRole in rollbackLog.NewItems.SecurityRoles)
			{
				try
				{
					Core.Security.SecurityWriter securityWriter = new Core.Security.SecurityWriter();
					securityWriter.DeleteSecurityRole(securityRole);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147198277)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Security.SecurityTokenIdentity securityToken in rollbackLog.NewItems.SecurityTokens)
			{
				try
				{
					Core.Security.SecurityWriter securityWriter = new Core.Security.SecurityWriter();
					securityWriter.DeleteSecurityToken(securityToken);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException userException)
				{
					if ((int) userException.ErrorCode != -2147198276)
					{
						throw;
					}
					continue;
				}
			}
		}

		/// <summary>
		/// Restores sites, themes, navigation menus, images, style sheets, custom pages, session
		/// variables, roles and tokens from their logged copies. None of these calls has a try
		/// block, unlike the asset updates in the system data pass.
		/// </summary>
		private void RollbackModifiedUIRelatedItems()
		{
			foreach (Model.Forms.Site site in rollbackLog.ModifiedItems.Sites)
			{
				FormWriter formWriter = new FormWriter();
				formWriter.UpdateSite(site, true);
			}

			foreach (Model.Forms.Theme theme in rollbackLog.ModifiedItems.Themes)
			{
				FormWriter formWriter = new FormWriter();
				formWriter.UpdateTheme(theme, true);
			}

			foreach (Model.Navigation.NavigationMenu navigation in rollbackLog.ModifiedItems.Navigations)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateNavigationMenu(navigation, string.Empty, true);
			}
			
			foreach (Model.Assets.Asset asset in rollbackLog.ModifiedItems.Images)
			{
				Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
				assetWriter.UpdateAsset(asset, false, false);
			}

			foreach (Model.Assets.Asset asset in rollbackLog.ModifiedItems.StyleSheets)
			{
				Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
				assetWriter.UpdateAsset(asset, false, false);
			}

			foreach (Model.Assets.Asset asset in rollbackLog.ModifiedItems.CustomPages)
			{
				Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
				assetWriter.UpdateAsset(asset, false, false);
			}

			foreach (Model.Variables.SessionVariable variable in rollbackLog.ModifiedItems.SessionVariables)
			{
				Core.Variables.VariableWriter variableWriter = new Core.Variables.VariableWriter();
				variableWriter.UpdateSessionVariable(variable, true);
			}

			foreach (Model.Security.SecurityRole role in rollbackLog.ModifiedItems.SecurityRoles)
			{
				Core.Security.SecurityWriter securityWriter = new Core.Security.SecurityWriter();
				securityWriter.UpdateSecurityRole(role);
			}

			foreach (Model.Security.SecurityToken token in rollbackLog.ModifiedItems.SecurityTokens)
			{
				Core.Security.SecurityWriter securityWriter = new Core.Security.SecurityWriter();
				securityWriter.UpdateSecurityToken(token);
			}
		}
		#endregion

		#region System

		/// <summary>
		/// Restores device settings in two calls per device log. The first deletes the package data
		/// the import added (NewPackageDataXml). The second sets the old data back
		/// (OldPackageDataXml) together with the logged overridable settings. Both requests run
		/// under the system session id rather than this.resource.
		/// </summary>
		private void RollbackModifiedDeviceSettings()
		{
			foreach (Model.Devices.DeviceLog deviceLog in rollbackLog.ModifiedItems.DeviceLogs)
			{
				DeleteDevicePackageRequest deleteRequest = new DeleteDevicePackageRequest();
				deleteRequest.SessionId= Core.Model.GlobalSettings.SystemSessionId;
				deleteRequest.NewPackageData = deviceLog.NewPackageDataXml;
				try 
				{
					// A fresh channel factory is created for each device log and disposed when its
					// using block ends, even if an exception is thrown inside it.
					using (var devicePackageServiceChannel = CoreServicesCommunicator.CreateDevicePackageServiceChannelFactory())
					{
						//Rollback uses System Context as rollback mechanism should not be guarded by Security
						var devicePackageService = devicePackageServiceChannel.CreateChannel();
						DeleteDevicePackageResponse deleteResponse = devicePackageService.DeleteDevicePackage(deleteRequest);
						// The set call only happens when the delete reported no error message. A
						// non-blank message skips the restore and throws instead.
						if (string.IsNullOrWhiteSpace(deleteResponse.ErrorMessage))
						{
							SetDevicePackageRequest setRequest = new SetDevicePackageRequest();
							IList<OverridableSetting> overridableSettings = new List<OverridableSetting>();
							// Copies each logged overridable setting, one field at a time, into
							// the service's own OverridableSetting type. An empty list sends no
							// overridable settings.
							foreach (Model.Devices.DeviceOverridableSettings deviceOverridableSettings in deviceLog.OverridableSettings)
							{
								var setting = new Galtarix.TaldeRo.Common.Model.DeviceDataModels.OverridableSetting();
								setting.Name = deviceOverridableSettings.Name;
								setting.Namespace = deviceOverridableSettings.Namespace;
								setting.IsAllowUpload = deviceOverridableSettings.IsAllowUpload;
								setting.IsObscured = deviceOverridableSettings.IsObscured;
								setting.IsOverridable = deviceOverridableSettings.IsOverridable;
								setting.IsPreviewable = deviceOverridableSettings.IsPreviewable;
								setting.UploadFileExtension = deviceOverridableSettings.UploadFileExtension;
								setting.Value = deviceOverridableSettings.Value;
								overridableSettings.Add(setting);
							}
							setRequest.SessionId = GlobalSettings.SystemSessionId;
							// The old package data is taken from the device log the loop is
							// currently on, so each device log restores its own old data.
							setRequest.PackageData = deviceLog.OldPackageDataXml;
							setRequest.OverridableSettings = overridableSettings;	
							// All three overwrite flags are set, so the old package data replaces
							// device profiles, devices and device settings as a whole.
							setRequest.OverwriteDeviceProfiles = true;
							setRequest.OverwriteDevices = true;
							setRequest.OverwriteDeviceSettings = true;
							SetDevicePackageResponse setResponse =  devicePackageService.SetDevicePackage(setRequest);
							// A set failure is raised only when both ErrorMessage and ErrorCode
							// are non-blank. A response that has only one of the two is treated as
							// success.
							if (!string.IsNullOrWhiteSpace(setResponse.ErrorMessage) && !string.IsNullOrWhiteSpace(setResponse.ErrorCode))
							{
								throw ExceptionHandler.CreateUserException(setResponse.ErrorMessage);
							}					
						}
						else
						{
							throw ExceptionHandler.CreateUserException(deleteResponse.ErrorMessage);
						}
					}				
				}
				catch(System.Exception exception)
				{
					// Catches every exception, including the user exceptions thrown above, and
					// rethrows the result of ProcessExceptionAsFault. Any device log that fails
					// stops the whole rollback, and later device logs are not processed.
					throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
				}
			}
		}

		/// <summary>
		/// Restores job schedules, thread pools, note types, hot key mappings, node colors,
		/// retention policies and categories. Each server-settings section is read fresh and
		/// written separately, so up to three settings round trips happen here.
		/// </summary>
		private void RollbackModifiedSystemItems()
		{
			foreach(Model.JobSchedulers.JobSchedule jobSchedule in rollbackLog.ModifiedItems.JobSchedules)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.ModifySchedule(jobSchedule, false);
			}

			foreach (Model.Processes.ThreadPool threadPool in rollbackLog.ModifiedItems.ThreadPools)
			{
				ThreadPoolWriter threadPoolWriter = new ThreadPoolWriter();
				threadPoolWriter.ModifyThreadPool(threadPool);
			}

			foreach (Model.Server.NoteType notetype in rollbackLog.ModifiedItems.NoteTypes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateNoteType(notetype, true);
			}

			if (rollbackLog.ModifiedItems.HotKeyMappings.Count > 0)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();
				// The server's whole hot key collection is replaced rather than merged. Example:
				// with 5 mappings on the server and 3 in the log, exactly those 3 remain. The
				// block runs only when the log has at least one mapping.
				serverSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection.Clear();
				serverSettings.ServerEntity.CaptureConfigurableHotKeyMappingCollection.AddRange(rollbackLog.ModifiedItems.HotKeyMappings);
				serverSettings.LastModifiedBy = this.resource.Id;

				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();

				// This path saves with UpdateServerSettingsServerEntity, not UpdateServerSettings,
				// which the capture profile and resource extension paths use.
				serverWriter.UpdateServerSettingsServerEntity(serverSettings);
			}

			if (rollbackLog.ModifiedItems.NodeColors.Count > 0)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();
				// Node colors are replaced wholesale in the same way. The settings are read again
				// here, so the hot key change saved just above is included.
				serverSettings.ServerEntity.NodeColors.Clear();
				serverSettings.ServerEntity.NodeColors.AddRange(rollbackLog.ModifiedItems.NodeColors);
				serverSettings.LastModifiedBy = this.resource.Id;

				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();

				serverWriter.UpdateServerSettingsServerEntity(serverSettings);
			}

			if (rollbackLog.ModifiedItems.DocumentTypeRetentionPolicies.Count > 0)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();

				foreach (var rollbackDocumentTypeRetentionPolicy in rollbackLog.ModifiedItems.DocumentTypeRetentionPolicies)
				{
					// An existing retention policy is matched by Id and swapped for the logged
					// copy. A logged policy with no match on the server is not added back.
					var existingDocumentRetentionPolicy = 
						serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.FirstOrDefault(retentionPolicy => retentionPolicy.Id == rollbackDocumentTypeRetentionPolicy.Id);
					if (existingDocumentRetentionPolicy != null)
					{
						serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.Remove(existingDocumentRetentionPolicy);
						serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.Add(rollbackDocumentTypeRetentionPolicy);
					}
				}
				serverSettings.LastModifiedBy = this.resource.Id;

				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();

				serverWriter.UpdateServerSettingsServerEntity(serverSettings);
			}

			foreach (Model.Categories.Category category in rollbackLog.ModifiedItems.Categories)
			{
				Core.Categories.CategoryWriter categoryWriter = new CategoryWriter();
				categoryWriter.UpdateCategory(category, false, true);
			}

		}

		/// <summary>
		/// Deletes job schedules, note types, thread pools, retention policies and categories. Only
		/// category deletion tolerates an error code.
		/// </summary>
		private void RollbackNewSystemItems()
		{
			foreach (Model.JobSchedulers.JobScheduleIdentity jobScheduleIdentity in rollbackLog.NewItems.JobSchedules)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteJobScheduler(jobScheduleIdentity);
			}

			foreach (Model.Server.NoteType noteType in rollbackLog.NewItems.NoteTypes)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteNoteType(noteType);
			}

			foreach(Model.Processes.ThreadPoolIdentity threadPool in rollbackLog.NewItems.ThreadPools)
			{
				ThreadPoolWriter threadPoolWriter = new ThreadPoolWriter();
				threadPoolWriter.DeleteThreadPool(threadPool);
			}

			if (rollbackLog.NewItems.DocumentTypeRetentionPolicies.Count > 0)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();
				foreach (var rollbackDocumentTypeRetentionPolicy in rollbackLog.NewItems.DocumentTypeRetentionPolicies)
				{
					var existingDocumentRetentionPolicy =
						serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.FirstOrDefault(retentionPolicy => retentionPolicy.DocumentTypeId == rollbackDocumentTypeRetentionPolicy.Id);
					if (existingDocumentRetentionPolicy != null)
					{
						serverSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies.Remove(existingDocumentRetentionPolicy);
					}
				}
				serverSettings.LastModifiedBy = this.resource.Id;

				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();

				serverWriter.UpdateServerSettingsServerEntity(serverSettings);
			}


			// Each new category is deleted; one UserException code is skipped and any other is
			// rethrown.
			foreach(Model.Categories.CategoryIdentity category in rollbackLog.NewItems.Categories)
			{
				try
				{
					CategoryWriter categoryWriter = new CategoryWriter();
					categoryWriter.DeleteCategory(category);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if((int)exception.ErrorCode != -2147199953)
					{
						throw;
					}
					continue;
				}
			}
		}
		#endregion

		#region Resource Related

		/// <summary>
		/// Deletes resources, resource extensions, personas, work allocation rules, quick apps and
		/// capture solutions, tolerating one error code per type.
		/// </summary>
		private void RollbackNewResources()
		{
			foreach (ResourceIdentity user in rollbackLog.NewItems.Resources)
			{
				try
				{
					Core.Resource.ResourceWriter resourceWriter = new Core.Resource.ResourceWriter();
					resourceWriter.DeleteResource(user, true, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199938)
					{
						throw;
					}
					continue;
				}
			}

			// For each logged extension the entity is deleted first, then the server settings are
			// read, ResourceExtensionId is cleared and the settings are saved. Both steps sit in
			// one try block, so if the delete throws the tolerated code, the settings are not
			// cleared for that entry.
			foreach (Model.Entities.SPPEntityDefinitionIdentity entityIdentity in rollbackLog.NewItems.ResourceExtensions)
			{
				Core.Server.ServerReader serverReader = new Core.Server.ServerReader();
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				try
				{
					serverWriter.DeleteResourceExtensionEntity(entityIdentity, true);					
					Model.Server.ServerSettings serverSettings = serverReader.GetServerSettings();
					serverSettings.LastModifiedBy = this.resource.Id;
					serverSettings.ServerEntity.ResourceExtensionId = null;
					serverWriter.UpdateServerSettings(serverSettings, this.resource, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					// There is no continue here; the loop body ends after the catch anyway, so the
					// next extension is processed the same way.
					if ((int) exception.ErrorCode != -2147199957)
					{
						throw;
					}
				}
			}

			foreach(Model.Personas.PersonaIdentity personaIdentity in rollbackLog.NewItems.Personas)
			{
				try
				{
					PersonaWriter personaWriter = new PersonaWriter();
					personaWriter.DeletePersona(personaIdentity, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147198906)
					{
						throw;
					}
					continue;
				}
			}

			// Rules are deleted by rule.Id alone. The tolerated code is the same value as the one
			// used for navigation menu deletes.
			foreach (Model.WorkAllocation.WorkAllocationRuleIdentity rule in rollbackLog.NewItems.WorkAllocationRules)
			{
				try
				{
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteWorkAllocationRule(rule.Id);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199998)
					{
						throw;
					}
					continue;
				}
			}

			foreach(Model.QuickApps.QuickAppIdentity quickApp in rollbackLog.NewItems.QuickApps)
			{
				try
				{
					QuickAppWriter quickAppWriter = new QuickAppWriter();
					quickAppWriter.DeleteQuickApp(quickApp, this.resource, false, false, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147198203)
					{
						throw;
					}
					continue;
				}
			}

            // A CaptureSolution is built from only the Id, Version and Name of the logged
            // identity. It is then passed to the delete with a null first argument and an empty
            // form collection.
            foreach (Model.CaptureSolutions.CaptureSolutionIdentity captureSolution in rollbackLog.NewItems.CaptureSolutions)
			{
				try
				{
					Model.CaptureSolutions.CaptureSolution captureSolutionResource = new Model.CaptureSolutions.CaptureSolution
					{
						Id = captureSolution.Id,
						Version = captureSolution.Version,
						Name = captureSolution.Name
					};

					CaptureSolutionWriter captureSolutionWriter = new CaptureSolutionWriter();
					captureSolutionWriter.DeleteCaptureSolution(null, captureSolutionResource, this.resource, new FormIdentityCollection(), false, false, true);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147198303)
					{
						throw;
					}
					continue;
				}
			}
		}

		/// <summary>
		/// Restores resource extensions (passing DataFormat.Binary), personas and work allocation
		/// rules from their logged copies, with no try blocks.
		/// </summary>
		private void RollbackModifiedResources()
		{
			foreach (Model.Entities.SPPEntityDefinition entity in rollbackLog.ModifiedItems.ResourceExtensions)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateEntityDefinition(entity, this.resource, true, DataFormat.Binary, false);
			}

			foreach (Model.Personas.Persona persona in rollbackLog.ModifiedItems.Personas)
			{
				PersonaWriter personaWriter = new PersonaWriter();
				personaWriter.UpdatePersona(persona, this.resource, false);
			}
			foreach (Model.WorkAllocation.WorkAllocationRuleEntity rule in rollbackLog.ModifiedItems.WorkAllocationRules)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.UpdateWorkAllocationRule(rule, false, false);
			}
		}

		#endregion

		#region Workflow

		/// <summary>
		/// Deletes skins, case fragments, cases, processes, custom services and business rules, in
		/// that order, each with the shared tags. Case fragments, cases, processes and custom
		/// services all tolerate the same error code.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "It is required.")]
		private void RollbackVersionedWorkFlowItems(TagIdentityCollection tags)
		{
			foreach (Model.Skins.SkinIdentity skin in rollbackLog.NewItems.Skins)
			{
				try
				{
					ProcessWriter processWriter = new ProcessWriter();
					processWriter.DeleteSkin(skin, this.resource, true, true, tags);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199484)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Processes.ProcessIdentity caseFragment in rollbackLog.NewItems.CaseFragments)
			{
				try
				{
					// Finds the logged process data entry whose ProcessIdentity.Id matches, if
					// any, and hands it to DeleteMap along with the tags.
					Model.Processes.ProcessRollbackLogData processRollbackLogData =
						rollbackLog.NewItems.ProcessRollbackLogData.Find(x => x.ProcessIdentity.Id == caseFragment.Id);

					ProcessWriter processWriter = new ProcessWriter();
					processWriter.DeleteMap(caseFragment, this.resource, 
						true, true, processRollbackLogData, tags, false);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if((int) exception.ErrorCode != -2147199925)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Processes.ProcessIdentity casee in rollbackLog.NewItems.Cases)
			{
				try
				{
					Model.Processes.ProcessRollbackLogData processRollbackLogData =
						rollbackLog.NewItems.ProcessRollbackLogData.Find(x => x.ProcessIdentity.Id == casee.Id);

					ProcessWriter processWriter = new ProcessWriter();
					processWriter.DeleteMap(casee, this.resource,
						true, true, processRollbackLogData, tags, false);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if((int) exception.ErrorCode != -2147199925)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Processes.ProcessIdentity servicedEventLib in rollbackLog.NewItems.Processes)
			{
				try
				{
					Model.Processes.ProcessRollbackLogData processRollbackLogData =
						rollbackLog.NewItems.ProcessRollbackLogData.Find(x => x.ProcessIdentity.Id == servicedEventLib.Id);

					ProcessWriter processWriter = new ProcessWriter();
					processWriter.DeleteMap(servicedEventLib, this.resource,
						true, true, processRollbackLogData, tags, false);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if((int) exception.ErrorCode != -2147199925)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Activities.CustomServiceIdentity customService in rollbackLog.NewItems.CustomServices)
			{
				try
				{
					CustomActivityTypeWriter customActivityTypeWriter = new CustomActivityTypeWriter();
					customActivityTypeWriter.DeleteCustomService(customService, this.resource, true, tags);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if((int) exception.ErrorCode != -2147199925)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.BusinessRules.BusinessRuleIdentity businessRuleIdentity in rollbackLog.NewItems.BusinessRules)
			{
				try
				{
					// Looks up the process that owns the rule and writes its Id into the logged
					// identity's ProcessId before deleting. Only SystemException with the listed
					// code is skipped here.
					Model.Processes.ProcessIdentity processIdentity = new Core.Server.ServerReader().GetProcessIdentityForBusinessRule(businessRuleIdentity);
					businessRuleIdentity.ProcessId = processIdentity.Id;
					Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
					serverWriter.DeleteBusinessRule(businessRuleIdentity, this.resource, true, tags);
				}
				catch (DalsaTix.Common.ErrorHandling.SystemException systemException)
				{
					if ((int) systemException.ErrorCode != -2147199677)
					{
						throw;
					}
					continue;
				}
			}
		}

		#endregion

		#region User Interface

		/// <summary>
		/// Deletes each new form together with its logged variants, then deletes the form
		/// templates. Neither delete has a try block.
		/// </summary>
		private void RollbackVersionedUserInterfaceItems(TagIdentityCollection tags)
		{
			foreach(Model.Forms.FormIdentity formIdentity in rollbackLog.NewItems.Forms)
			{
				// Collects the logged variants whose FormIdentity.Id matches this form. A form
				// with no variants gets an empty collection.
				var formVariants = rollbackLog.NewItems.FormVariants.FindAll(x => x.FormIdentity.Id == formIdentity.Id);
				VariantIdentityCollection variantIdentities = new VariantIdentityCollection();
				foreach (var formVariant in formVariants)
				{
					variantIdentities.Add(formVariant.VariantIdentity);
				}
				FormWriter formWriter = new FormWriter();
				formWriter.DeleteForm(formIdentity, this.resource, true, true, variantIdentities, tags);
			}

			foreach (Model.Forms.FormTemplateIdentity formTemplateIdentity in rollbackLog.NewItems.FormTemplates)
			{
				FormWriter formWriter = new FormWriter();
				formWriter.DeleteFormTemplate(formTemplateIdentity, this.resource, true);
			}
		}

		#endregion

		#region Child Packages

		/// <summary>
		/// Each logged child package is removed with the same writer call and flag as
		/// DeletePackage, with no tolerated error codes.
		/// </summary>
		private void RollbackChildPackages()
		{
			foreach (Model.SpaPackages.SpaPackageIdentity childPackage in rollbackLog.NewItems.ChildPackages)
			{
				Core.SpaPackage.SpaPackageWriter packageWriter = new Core.SpaPackage.SpaPackageWriter();
				packageWriter.DeletePackage(childPackage, this.resource, true);
			}
		}

		#endregion

		#region Localization

		/// <summary>
		/// Deletes the localization strings for each logged localization identity, with no try
		/// block.
		/// </summary>
		private void RollbackLocalizations()
		{
			foreach(Model.Server.LocalisationIdentity localization in rollbackLog.NewItems.Localizations)
			{
				Core.Server.ServerWriter serverWriter = new Core.Server.ServerWriter();
				serverWriter.DeleteLocalizationStrings(localization);
			}
		}
		#endregion

		#region Capture

		/// <summary>
		/// Deletes document type variants first, without a try block, then folder types,
		/// classification groups and extraction groups. Each of the three group kinds tolerates its
		/// own code, and all of them receive the shared tags.
		/// </summary>
		private void RollbackVersionedCaptureItems(TagIdentityCollection tags)
		{
			foreach (Model.Capture.Variant.VariantIdentity documentTypeVariant in rollbackLog.NewItems.DocumentVariants)
			{
				DocumentTypeVariantWriter documentTypeVariantWriter = new DocumentTypeVariantWriter();
				documentTypeVariantWriter.DeleteDocumentTypeVariantUsingIdentity(documentTypeVariant, this.resource, true,
					true);
			}

			foreach (Model.Capture.FolderTypeIdentity folderType in rollbackLog.NewItems.Folders)
			{
				try
				{
					CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
					captureConfigurationWriter.DeleteFolderType(this.resource, folderType, false, false, tags);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199513)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Capture.ClassificationGroupIdentity classificationGroup in rollbackLog.NewItems.ClassificationGroups)
			{
				try
				{
					CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
					captureConfigurationWriter.DeleteClassificationGroup(this.resource, classificationGroup, false, false,
						tags);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199542)
					{
						throw;
					}
					continue;
				}
			}

			foreach (Model.Capture.DocumentGroupIdentity extractionGroup in rollbackLog.NewItems.ExtractionGroups)
			{
				try
				{
					CaptureConfigurationWriter captureConfigurationWriter = new CaptureConfigurationWriter();
					captureConfigurationWriter.DeleteDocumentGroup(this.resource, extractionGroup, false, false, tags);
				}
				catch (DalsaTix.Common.ErrorHandling.UserException exception)
				{
					if ((int) exception.ErrorCode != -2147199551)
					{
						throw;
					}
					continue;
				}
			}
		}
		#endregion

		/// <summary>
		/// Deletes an asset based on an asset identity.
		/// </summary>
		/// <param name="assetIdentity">The identity of the asset.</param>
		private void DeleteAsset(Model.Assets.AssetIdentity assetIdentity)
		{
			// Only a UserException with the one listed code is swallowed; anything else
			// propagates. Document templates, store assemblies, images, style sheets and custom
			// pages all go through this helper.
			try
			{
				Core.Assets.AssetWriter assetWriter = new Core.Assets.AssetWriter();
				assetWriter.DeleteAsset(assetIdentity);
			}
			catch (DalsaTix.Common.ErrorHandling.UserException exception)
			{
				if ((int) exception.ErrorCode != -2147199009)
				{
					throw;
				}
			}
		}
	}
}
