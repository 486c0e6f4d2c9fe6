/*
 * Saves process maps and the data attached to them, and deletes maps and skins. SaveProcess first
 * rewrites activity parameter-mapping XML so that sources pointing at data backbone or data object
 * variables carry a fixed marker. Inside one transaction scope it then prepares the map, rebuilds
 * form references, sets the lock owner, writes the map and records dependent references, skins,
 * predictive rules, localisation and tags; the audit entry is written after the scope closes.
 * DeleteMap checks permission and locks before deleting, and DeleteMultipleMap runs it per map and
 * retries some failures through InternalDeleteMaps. Most other methods wrap one repository call in
 * their own scope.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Audit;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Exception;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Annotations;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Exception;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Server;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Tags;
using DalsaTix.Core.Variables;
using DalsaTix.Core.WorkQueueDefinitions;
using DalsaTix.Integration.Model;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using Microsoft.Xrm.Sdk;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Transactions;
using System.Xml;
using System.Xml.Serialization;
using DalsaTix.Core;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Roles;

namespace DalsaTix.Core.Processes
{
	/// <summary>
	/// Performs database operations relating to the persistence of a Process Map
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
	public class ProcessWriter
	{
		/// <summary>
		/// Saves the business process.
		/// </summary>
		/// <param name="resource">Resource Information</param>
		/// <param name="process">Business Process Information</param>
		/// <param name="saveProcessOptions">Save Process Options</param>
		/// <param name="upgradeFrom55">Is 5.5 creating 5.6 Process</param>
		/// <returns>Updates process summary information</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to refactor")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needs to refactor")]
		[SuppressMessage("Microsoft.Performance", "CA1800: Avoid excessive class coupling", Scope = "method", Justification = "No need to avoid excessive class coupling")]
		public SavedProcess SaveProcess(ResourceIdentity resource, Process process, SaveProcessOptions saveProcessOptions, bool upgradeFrom55, bool isSourceControlCheckout = false)
		{
			// Created before validation so the rollback log data returned by SaveToRepository can
			// be stored on it inside the scope; the identity fields are filled only after the
			// scope has closed.
			SavedProcess savedProcess = new SavedProcess();

			// All three checks run before any write, so a null argument fails before the recent
			// item is stored and before any parameter XML is rewritten.
			ArgumentValidator.ValidateForNotNull("resource", resource);
			ArgumentValidator.ValidateForNotNull("process", process);
			ArgumentValidator.ValidateForNotNull("saveProcessOptions", saveProcessOptions);

			// Declared outside the using block so the values captured inside the scope are still
			// available to fill the result after the scope is disposed.
			ProcessIdentity processIdentity;
			BusinessRuleIdentity businessRuleIdentity;

			// This write happens before the transaction scope below is opened, so a later failure
			// inside that scope does not undo it through that scope. The recent item uses the name
			// as passed in, before the trim applied inside the scope.
			if (saveProcessOptions.AddToRecentItems)
			{
				RecentItem recentItem = new RecentItem();
				recentItem.Identity = new RecentItemIdentity();
				recentItem.Identity.Id = process.ProcessIdentity.Id;
				recentItem.Identity.Name = process.ProcessIdentity.Name;
				// The recent item type is mapped from the process type, so the same id can appear
				// under a different recent item type when the process type differs.
				RecentItemType recentItemType = Enums.GetRecentItemTypeFromProcessType(process.ProcessSummary.ProcessType);
				recentItem.RecentItemType = recentItemType;

				ServerWriter serverWriter = new ServerWriter();
				serverWriter.SaveRecentItem(resource, recentItem);
			}

			// Reset here and assigned only after SaveToRepository and the reference writes have
			// succeeded, so the result carries an identity only on a completed save.
			processIdentity = null;
			businessRuleIdentity = null;

			// Both passes run before the scope and before SaveToRepository, so the
			// ParamsMappingXML that gets persisted already has its Source values replaced with the
			// DataBackbone or DataObject markers. They change the node objects in place; the ref
			// parameter is not reassigned.
			ProcessDataBackbones(ref process);
			ProcessDataObjects(ref process);
			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// Trimming happens inside the scope, so " Invoice " is stored as "Invoice" and
				// every identity copied from ProcessIdentity afterwards sees the trimmed name.
				process.ProcessIdentity.Name = process.ProcessIdentity.Name.Trim();

				// Only a non-import save is prepared for saving with the Release flag; an import
				// keeps the values it arrived with, apart from CurrentVersion being aligned to the
				// identity version in the branch below.
				if (!saveProcessOptions.IsImport)
				{
					process.GetProcessReadyForSave(resource, saveProcessOptions.Release);

				    // When an on-release process is configured, saving creates an exception job
				    // against that process, while this save's scope is still open.
				    if (process.Data.OnReleaseProcess != null)
				    {
				        // Snapshot copies of the on-release map, the saved map and the resource
				        // are built so the exception summary gets plain id, name and version
				        // values.
				        var onreleaseMapIdentity = new ProcessIdentity()
				                                   {
                                                        Id = process.Data.OnReleaseProcess.Id,
				                                        Name = process.Data.OnReleaseProcess.Name,
				                                        Version = process.Data.OnReleaseProcess.Version
				                                   };


				        var currentProcessIdentity = new ProcessIdentity
				                            {
				                                Id = process.Data.Identity.Id,
				                                Name = process.Data.Identity.Name,
				                                Version = process.Data.Identity.Version
				                            };
				        var resourceIdentity = new ResourceIdentity()
				                               {
				                                   Id = resource.Id,
				                                   Name = resource.Name
				                               };

				        // ServerLevel is false, so the exception is raised at the level of the map
				        // named by MapId rather than at server level.
				        var customExceptionProcessor = new CustomExceptionProcessor();
				        var customExceptionSummary = new CustomExceptionSummary()
				        {
				            ServerLevel = false
				        };
				        // The five parameters are added with empty names, so only their order
				        // tells them apart: current process id, name and version, then resource id
				        // and name. Reordering these calls changes which value each position
				        // holds.
				        customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, currentProcessIdentity.Id);
				        customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, currentProcessIdentity.Name);
				        customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, currentProcessIdentity.Version);
				        customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, resourceIdentity.Id);
				        customExceptionSummary.ExceptionParameters.AddVariable(string.Empty, resourceIdentity.Name);
				        // The exception code is a fixed literal; MapId, MapName and MapVersion
				        // point at the on-release map, and OwnerProcessId points at the map being
				        // saved.
				        customExceptionSummary.ExceptionCode = "EXP0024";
				        customExceptionSummary.MapId = onreleaseMapIdentity.Id;
				        customExceptionSummary.MapName = onreleaseMapIdentity.Name;
				        customExceptionSummary.MapVersion = onreleaseMapIdentity.Version;
				        customExceptionSummary.OwnerProcessId = currentProcessIdentity.Id;

				        // The job identity uses the on-release map id with an embedded process
				        // count of zero.
				        customExceptionProcessor.CreateExceptionJob(new JobIdentity()
				        {
				            Id = onreleaseMapIdentity.Id,
				            EmbeddedProcessCount = 0
				        }, customExceptionSummary);
				    }
				}
				else
				{
					//set current version symmetric to the xml - only on import.
					process.Data.CurrentVersion = process.Data.Identity.Version;
				}

				// In cloud OCR mode form references are left untouched. Otherwise every existing
				// process-type form reference for this map is deleted first and then rebuilt from
				// the activity nodes, so references from removed nodes or changed associated files
				// do not survive the save.
				if (!ApplicationSettings.IsInCloudOCRMode)
				{
					DeleteProcessFormReference(new FormReference { ReferenceId = process.Data.Identity.Id, ReferenceType = FormReferenceType.Process });
					foreach (Node node in process.Nodes)
					{
						// Every node gets the process summary here, and the reference added below
						// reads its id back through node.Process; in cloud OCR mode this
						// assignment is skipped with the rest of the block.
						node.Process = process.ProcessSummary;
						if (node is ActivityNode)
						{
							ActivityNode activityNode = (ActivityNode)node;
							// The form name is the text before the first dot: "Approval.frm" gives
							// "Approval". A value with no dot (index -1) or a leading dot (index
							// 0) adds no reference.
							if ((activityNode.AssociatedFile != null) && (!string.IsNullOrWhiteSpace(activityNode.AssociatedFile)))
							{
								int dotIndex = activityNode.AssociatedFile.IndexOf(".", StringComparison.CurrentCulture);
								if (dotIndex > 0)
								{
									var formIdentity = new FormIdentity();
									FormReader formReader = new FormReader();

									// Starts as true and is cleared only when the form lookup
									// reports FormNotFound.
									var isActivityFormExist = true;

									var formName = activityNode.AssociatedFile.Substring(0, dotIndex);
									formIdentity.Name = formName;
									// A missing form is tolerated and simply gets no reference.
									// Any other UserException is rethrown, leaving the scope
									// uncompleted so the whole save is rolled back.
									try
									{
										formIdentity = formReader.GetFormIdentity(formIdentity);
									}
									catch (UserException ex)
									{
										if (ex.ErrorCode.Equals(ErrorCode.FormNotFound))
										{
											isActivityFormExist = false;
										}
										else
										{
											throw;
										}
									}

									if (isActivityFormExist)
									{
										// The reference id is the process id, taken from the
										// summary assigned above; false is passed as
										// raisePrimaryKeyError.
										AddFormReference(formIdentity, new FormReference { ReferenceId = node.Process.Identity.Id, ReferenceType = FormReferenceType.Process }, false);
									}
								}
							}
						}
					}
				}

                // A blank or whitespace ServerId is replaced by the global server id; any other
                // value, including one carried in by an import, is kept.
                process.Data.ServerId = string.IsNullOrWhiteSpace(process.Data.ServerId) ? GlobalSettings.ServerId : process.Data.ServerId;

				//Only reset variable collection if process is not imported.
				if (!saveProcessOptions.IsImport)
				{
					// On a normal save the display collection starts empty and is rebuilt from the
					// variables below; on import it is not reset, so entries are appended to
					// whatever it already holds.
					process.Data.Settings.VariableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
				}

				if (process.Variables != null)
				{
					foreach (Variable variable in process.Variables)
					{
						// Each variable is pointed at the process summary and, when both exist,
						// inherits the process's SupportsSkinning flag.
						variable.ProcessSummary = process.ProcessSummary;
					    if (variable.ProcessSummary != null && process.Data != null)
					    {
					        variable.ProcessSummary.SupportsSkinning = process.Data.SupportsSkinning;
					    }

					    // Only display properties whose variable identity id is non-empty are
					    // collected; this reads VariableDisplayProperties without a null check, so
					    // every variable is expected to carry them.
					    if (!String.IsNullOrEmpty(variable.VariableDisplayProperties.VariableIdentity.Id))
						{
							process.Data.Settings.VariableDisplayPropertiesCollection.Add(variable.VariableDisplayProperties);
						}
					}
				}

				//Only update LastModifiedBy and LastModifiedOn is process is not import.
				if (!saveProcessOptions.IsImport)
				{
					// Imports keep the author and timestamp they arrived with; a normal save
					// stamps the saving resource and local server time from DateTime.Now.
					process.Data.LastModifiedBy = resource;
					process.Data.LastModifiedOn = DateTime.Now;
				}

				// This tests the IsImport flag on the process data, not the save option. An
				// imported map saved outside a source-control checkout keeps whoever currently
				// holds it; every other save makes the saving resource the lock holder.
				if (process.Data.IsImport && !(isSourceControlCheckout))
				{
					if (GlobalSettings.isSourceControlEnabled)
					{
						SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
						sourceControlItemIdentity.Id = process.ProcessIdentity.Id;

						// For business rule process types the source-control item is keyed by the
						// associated business rule id when one is found, and by the process id
						// when the lookup returns an empty id.
						if (Enums.IsBusinessRule(process.ProcessSummary.ProcessType))
						{
							var bRuleIdentity = new ServerReader().GetBusinessRuleIdentityForProcess(process.ProcessIdentity);
							if (!string.IsNullOrEmpty(bRuleIdentity.Id))
							{
								sourceControlItemIdentity.Id = bRuleIdentity.Id;
							}
						}

						ResourceIdentity lockedByResource = new SourceControlReader().GetItemCheckedOutToResourceDetails(sourceControlItemIdentity);
						process.Data.LockedBy = lockedByResource;
					}
					else
					{
						// Without source control, the lock holder is whatever the process lock
						// lookup returns for this identity.
						process.Data.LockedBy = new ProcessReader().IsProcessLocked(process.ProcessIdentity);
					}
				}
				else
				{
					process.Data.LockedBy = resource;
				}

				// Annotation sizes are raised to their minimums before the map is written, so the
				// stored annotations always meet them.
				process = UpdateAnnotationsSize(process);

				// SaveToRepository receives both upgradeFrom55 and the import option; the rollback
				// data it returns is passed back to the caller on the result.
				savedProcess.ProcessRollbackLogData = process.SaveToRepository(upgradeFrom55, saveProcessOptions.IsImport);

				// These reference writes run after SaveToRepository and inside the same outer
				// scope, so they use the identity as the save leaves it, and a failure in any of
				// them leaves the scope uncompleted.
				this.SaveDotNetNodeReferences(process.ProcessIdentity, process.Nodes);
				this.SaveSyncProcessUsedInAddKBNodes(process.ProcessIdentity, process.Nodes);
				this.SaveDocumentSetRuleReferences(process);
				this.SaveDigitalAssistantRuleReferences(process);

				// The process's own variable store is passed, so the branching and activity rule
				// references are both resolved against one store.
				this.SaveRuleReferences(process, process.VariableStore);

				// Only live maps have their job moved to the saved map version; other statuses
				// leave job assignment alone.
				if (process.Data.Status == ProcessStatusType.Live)
				{
					this.UpdateLiveJobAssignedProcessIfNeeded(process);
				}

				// Captured inside the scope after every write above has succeeded; copied onto the
				// result after the scope closes.
				processIdentity = process.ProcessIdentity;
				businessRuleIdentity = process.AssociatedBusinessRule;

				//Remove all Skins for Process if supportsSkinning flag is false
				//Do this for all process save are performed - otherwise flag can be lost.
				if (!process.Data.SupportsSkinning)
				{
					// DeleteAssociatedSkinsForTemplate needs a template, so a minimal one is built
					// from the saved identity, category and process type only.
					ProcessTemplate template = new ProcessTemplate();
					template.Id = processIdentity.Id;
					template.ProcessSummary = new ProcessSummary();
					template.ProcessSummary.Identity = processIdentity;
					template.ProcessSummary.Category = process.ProcessSummary.Category;
					template.ProcessSummary.ProcessType = process.ProcessSummary.ProcessType;

					this.DeleteAssociatedSkinsForTemplate(template);
				}

				// The predictive model is stamped with the saved process version before its rules
				// are written.
				if (process.Data.PredictiveModel != null)
				{
					process.Data.PredictiveModel.ProcessVersion = process.ProcessIdentity.Version;
					// Rule data is regenerated from the criteria only when at least one criterion
					// exists; with no criteria the existing RuleData is written unchanged.
					if (process.Data.PredictiveModel.ScoreRules != null && process.Data.PredictiveModel.ScoreRules.Criterion != null &&
					    process.Data.PredictiveModel.ScoreRules.Criterion.Count > 0)
					{
						ConditionRuleParser ruleParser = new ConditionRuleParser();
						process.Data.PredictiveModel.ScoreRules.RuleData =
							ruleParser.GetRuleFromCriterion(process.Data.PredictiveModel.ScoreRules.Criterion);
					}
					// The Release option is passed through, so the rules are written knowing
					// whether this save is a release.
					this.AddPredictiveRules(process.Data.PredictiveModel, saveProcessOptions.Release);
				}

				// Each compatibility entry is written by its own call, each opening its own scope
				// while this one is open.
				if (process.Data.CaseCompatibilityDataList != null && process.Data.CaseCompatibilityDataList.Count > 0)
				{
					foreach (CaseCompatibilityData compatibilityData in process.Data.CaseCompatibilityDataList)
					{
						this.AddCaseCompatibilityData(compatibilityData);
					}
				}

				// save abd update localization strings (tables: LocalizationString, LocalizationStringSupportingLanguage)
				if (!ApplicationSettings.IsInCloudOCRMode)
				{
					// Skipped in cloud OCR mode. Base-language strings are stored under the
					// process id and version, then the supporting-language entries are updated
					// against the "base" identity for the same id and version, so the two writes
					// must stay in this order.
					IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
					LocalisedStringCollection localisedStringCollection = process.GetLocalisationStrings();
					serverRepository.AddBaseLanguageLocalisationData(process.ProcessIdentity.Id, process.ProcessIdentity.Version, localisedStringCollection);
					serverRepository.UpdateLocalisationStringsForSupportingLanguages(
						new LocalisationIdentity { Id = process.ProcessIdentity.Id, Language = "base", Version = process.ProcessIdentity.Version },
						localisedStringCollection);
				}

				// Tags are copied only when the map was created with Save As, that is when a
				// source identity is present.
				if (process.SourceProcessIdentity != null)
                {
                    //we only need to retrieve tags if the process has been Save As From.
                    TagItemType tagItemType = TagItemType.Block;

					#region tag item type assignment
                    // Process types not listed keep the Block default, so their tags are read and
                    // written under that tag item type.
                    switch (process.ProcessSummary.ProcessType)
                    {
                        case ProcessType.RoutingRule:
                            tagItemType = TagItemType.RoutingRule;
                            break;
                        case ProcessType.CustomService:
                            tagItemType = TagItemType.CustomService;
                            break;
                        case ProcessType.SubProcess:
                            tagItemType = TagItemType.SubProcess;
                            break;
                        case ProcessType.BusinessRule:
                            tagItemType = TagItemType.BusinessRule;
                            break;
                        case ProcessType.ReviewAndAdjustment:
                            tagItemType = TagItemType.ReviewAndAdjustment;
                            break;
                    }
					#endregion

					// Tags are read from the source id and applied to the id captured after the
					// save, using the same tag item type for both.
					RetrieveAndSaveTagsForCopiedItem(process.SourceProcessIdentity.Id, processIdentity.Id, tagItemType);
                }

                // Import-only system settings: QuickCapture is always added; a custom service is
                // added only when it appears in the public live custom service list; routing
                // rules, subprocesses and business rules are registered by their associated
                // business rule id and always with the RoutingRule type. Other process types
                // change nothing.
                if (saveProcessOptions.IsImport)
                {
                    switch (process.ProcessSummary.ProcessType)
                    {
                        case ProcessType.QuickCapture:
                            SystemSettingProcessor.UpdateQuickCaptureSystemSettings(process.ProcessIdentity.Id, process.ProcessSummary.ProcessType, resource);
                            break;
                        case ProcessType.CustomService:
                            // This lookup runs while the save scope is still open, against
                            // whatever state the custom service list has at that point.
                            if (ShouldAddCustomServiceToEnabledForUseList(resource, process.ProcessIdentity.Id))
                            {
                                SystemSettingProcessor.UpdateQuickCaptureSystemSettings(process.ProcessIdentity.Id, process.ProcessSummary.ProcessType, resource);
                            }
                            break;
                        case ProcessType.RoutingRule:
                        case ProcessType.SubProcess:
                        case ProcessType.BusinessRule:
                            SystemSettingProcessor.UpdateQuickCaptureSystemSettings(process.AssociatedBusinessRule.Id, ProcessType.RoutingRule, resource);
                            break;
                    }
                }

				// Complete is reached only when every step above succeeded; any exception before
				// it leaves the scope uncompleted, so disposing it rolls back the map and all the
				// writes made within it.
				scope.Complete();
			}
			
            // The audit entry is written only after the using block exits normally, so a save that
            // rolls back or fails on commit is not audited.
            AddAuditEntry(resource,process,saveProcessOptions);
            
			// The identities captured inside the scope are copied to the result returned to the
			// caller.
			savedProcess.Identity = processIdentity;
			savedProcess.AssociatedBusinessRule = businessRuleIdentity;
			return savedProcess;
		}

        /// <summary>
        /// Returns true only when the id exactly matches, case-sensitively, one of the public, live
        /// custom services in the fixed category used by the filter below.
        /// </summary>
        private bool ShouldAddCustomServiceToEnabledForUseList(ResourceIdentity resource, string processId)
        {
            var shouldAdd = false;
            // The filter asks for public, live services, applies the status filter, and uses no
            // access token; group id and name are null.
            var customServiceFilter = new CustomServiceFilter
                                      {
                                          AccessType = AccessType.Public,
                                          Category =
                                                     {
                                                         Id = "DF6F07856D1D47BBB68F35901162EAD1",
                                                         Name = "All"
                                                     },
                                          CustomServiceGroup =
                                                               {
                                                                   Id = null,
                                                                   Name = null
                                                               },
                                          ResourceIdentity = resource,
                                          SearchText = null,
                                          Status = ProcessStatusType.Live,
                                          UseStatus = true,
                                          UseAccessToken = false
                                      };

            // Every returned service is compared; the loop does not stop at the first match, but
            // the result is the same because the flag is only ever set to true.
            var customService = new Core.CustomActivityType.CustomActivityTypeReader();
	        foreach (var service in customService.GetCustomServicesNoTransaction(customServiceFilter))
	        {
	            if (service.Identity.Id == processId)
	            {
	                shouldAdd = true;
	            }
	        }

            return shouldAdd;
        }

        /// <summary>
        /// Adds a Thread Pool to the database
        /// </summary>
        /// <param name="threadPoolCollection">Thread Pool information</param>
        public void AddThreadPools(ThreadPoolCollection threadPoolCollection)
		{
			// One scope covers all the pools, so a failure on any pool rolls back every pool added
			// in this call; an empty collection commits with no writes.
			ArgumentValidator.ValidateForNotNull("threadPoolCollection", threadPoolCollection);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// One rollback log reference is shared across all calls, starting as null; false
				// is passed for both the primary key error and import flags.
				RollbackLog rollbackLog = null;

				IThreadPoolRepository threadPoolRepository = RepositoryFactory.CreateThreadPoolRepository();

				foreach (ThreadPool threadPool in threadPoolCollection)
				{
					threadPoolRepository.AddThreadPool(threadPool, false, false, ref rollbackLog);
				}

				scope.Complete();
			}
		}

		/// <summary>
		/// Adds a Thread Pool to the database
		/// </summary>
		/// <param name="threadPool">Thread Pool information</param>
		/// <param name="raisePrimaryKeyError">Indicates whether fault exception should be raised in case of primary key violation.</param>
		/// <param name="isImport">Is importing else export</param>
		/// <param name="rollbackLog">rollback log</param>
		/// <param name="overwrite">Specifies whether the <paramref name="threadPool"/> should be overwritten when true, or ignored when false.</param>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok" )]
		public void AddThreadPool(ThreadPool threadPool, bool raisePrimaryKeyError, bool isImport, ref RollbackLog rollbackLog, bool overwrite = false)
		{
			// Passes every flag and the rollback log straight through, so the caller sees whatever
			// the repository records in the log.
			ArgumentValidator.ValidateForNotNull("threadPool", threadPool);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateThreadPoolRepository().AddThreadPool(threadPool, raisePrimaryKeyError, isImport, ref rollbackLog, overwrite);

				scope.Complete();
			}
		}

        /// <summary>
        /// Deletes a process map.
        /// </summary>
        /// <param name="processIdentity">DB id of the business process.</param>
        /// <param name="resourceIdentity">The user who is performing the delete.</param>
        /// <param name="forceDelete">param for forceDelete or not</param>
        /// <param name="isSolutionRollback">param for rollback or not</param>
		/// <param name="processRollbackLogData">Process rollback data.</param>
		/// <param name="tags">List of tags to remove</param>
		/// <param name="outerTransaction">Flag that indicates to use a transaction or not</param>
        public void DeleteMap(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity, bool forceDelete, bool isSolutionRollback = false, ProcessRollbackLogData processRollbackLogData = null, TagIdentityCollection tags = null, bool outerTransaction = false)
		{
			// Validate the data
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// A process id is required; an empty id is rejected before any permission or lock
			// lookup.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);

			ProcessReader processReader = new ProcessReader();
			// Permission and latest version are read before any change is made, and both guide the
			// lock handling and the settings cleanup below.
			PermissionType permissionType = processReader.GetAccessPermission(processIdentity, resourceIdentity.Id, AccessType.Public);
			bool hasToUnlockAtTheEnd = false;

			var latestVersion = processReader.GetProcessLatestVersion(processIdentity);

			// Only FullControl or ReadWrite can delete. NoAccess during a solution rollback throws
			// only when the version no longer exists and otherwise returns with nothing done;
			// every other case throws the insufficient access error.
			if (permissionType.Equals(PermissionType.FullControl) || permissionType.Equals(PermissionType.ReadWrite))
			{
				// The current lock holder, read once here; it may be null or have a null id when
				// nobody holds the lock.
				ResourceIdentity processLockedBy = processReader.IsProcessLocked(processIdentity);

				// if you can perform a regular deletion you should be able to unlock if it locked, it doesn't matter who locked it.
				if (!forceDelete)
				{
					// A lock is taken only for a normal delete of the latest version: with latest
					// 3.0, deleting 3.0 locks the map while deleting 2.0 does not.
					if (latestVersion.LatestVersion == processIdentity.Version)
					{
						hasToUnlockAtTheEnd = true;
					}

					if (hasToUnlockAtTheEnd)
					{
						// An unlocked map is locked for this resource; a map held by another
						// resource is locked too, with a BusinessProcessLocked failure turned into
						// the cannot-delete error; a map already held by this resource is used as
						// it is.
						if (processLockedBy == null || processLockedBy.Id == null)
						{
							this.LockProcess(processIdentity, resourceIdentity);
						}
						else if (!processLockedBy.Id.CompareStrings(resourceIdentity.Id) && !processLockedBy.Id.CompareStrings(resourceIdentity.Id))
						{
							try
							{
								this.LockProcess(processIdentity, resourceIdentity);
							}
							catch (UserException ex)
							{
								if (ex.ErrorCode.Equals(ErrorCode.BusinessProcessLocked))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.MapLockedCannotDelete);
								}

								throw;
							}
						}
					}
				}

				// UnlockProcess is reached only from the catch block below, so a successful delete
				// makes no unlock call here.
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				try
				{
					// When the map is used by jobs, nothing is deleted and no exception is thrown,
					// yet the delete audit entry below is still written.
					var jobReader = new JobReader();
					//Do not perform deletion when there is any process job for this process
					if (!jobReader.IsMapInvolvedInJobs(processIdentity,isSolutionRollback))
					{
						using (TransactionScope scope = TransactionFactory.CreateTransaction())
						{
							// Deletion and, for solution rollbacks with log data, the restore of
							// roles, notes, test cases and export connector mappings all share
							// this scope, so they commit or roll back together.
							processRepository.DeleteMap(processIdentity, isSolutionRollback, tags);
							if (isSolutionRollback && processRollbackLogData != null)
							{
								processRepository.AddProcessRoles(processIdentity, processRollbackLogData.Roles, null);
								processRepository.AddProcessNotes(processIdentity,processRollbackLogData.ProcessNotes);

								//Add back Test Cases 
								IProcessTestRepository repository = RepositoryFactory.CreateProcessTestRepository();
								// The stored test cases are saved back against the same process
								// identity and resource, with true passed as the final argument.
								repository.SaveProcessTestPlan(processRollbackLogData.TestCases, processIdentity, resourceIdentity, true);

							    // The rollback log holds a flat list of connector mappings; they
							    // are regrouped by document type before being saved.
							    var connectorMappings =
							        newMappingCollection(processRollbackLogData.ExportConnectorMappings);
                                var connectorRepository = RepositoryFactory.CreateExportConnectorRepository();
							    connectorRepository.SaveExportConnectorMappings(connectorMappings,
							        processIdentity, null);
							}

							//remove non-released / means latest one, from successful installations settings table in the server
							if (!isSolutionRollback && (latestVersion.LatestVersion == processIdentity.Version))
							{
								RemoveFromSettings(processIdentity, resourceIdentity);
							}

							scope.Complete();
						}
					}
				}
				catch (System.Exception)
				{
					// On any failure the lock taken by this call is released, unless the caller
					// runs an outer transaction or the delete was forced; the original exception
					// is then rethrown.
					if (!outerTransaction && (!forceDelete && hasToUnlockAtTheEnd))
					{
						this.UnlockProcess(processIdentity, resourceIdentity);
					}
					throw;
				}

				// Reached only when no exception escaped, including the case where job involvement
				// skipped the delete.
				AuditExecutor.AddProcessAuditLog(AuditEntryType.ProcessDelete, processIdentity, resourceIdentity);
			}
			else if (isSolutionRollback && permissionType.Equals(PermissionType.NoAccess))
			{
				if (!processReader.DoesProcessMapVersionExists(processIdentity))
				{
					// Process map with '{0}' name cannot be rolled back as it has been deleted.
					throw ExceptionHandler.CreateUserException(ErrorCode.ProcessMapNotFoundForRollback);
				}
			}
			else
			{
				throw ExceptionHandler.CreateUserException(ErrorCode.InsufficientAccessForProcessDeletion);
			}
		}

        /// <summary>
        /// Groups connector mappings by document type id, ignoring case, in order of first
        /// appearance: ids "A", "a", "B" give two groups, the first carrying id "A" with two
        /// mappings.
        /// </summary>
        private ExportConnectorDocTypeMappingCollection newMappingCollection(ExportConnectorMappingCollection exportConnectorMappings)
        {
            var mappings = new ExportConnectorDocTypeMappingCollection();
            foreach (var mapping in exportConnectorMappings)
            {
                var docMapping = getExportConnectorDocTypeMapping(mappings, mapping.DocumentTypeId);
                docMapping.ConnectorMappings.Add(mapping);
            }
            return mappings;
        }

        private ExportConnectorDocTypeMapping getExportConnectorDocTypeMapping(ExportConnectorDocTypeMappingCollection mappingCollection,
            string documentTypeId)
        {
            // Linear search with a case-insensitive id match; when none matches, a new empty group
            // is created, appended and returned, so a document type never gets two groups.
            ExportConnectorDocTypeMapping mapping = null;
            foreach (var docMapping in mappingCollection)
            {
                if (docMapping.DocumentTypeIdentity.Id
                    .Equals(documentTypeId, StringComparison.OrdinalIgnoreCase))
                {
                    mapping = docMapping;
                    break;
                }
            }
            if (mapping == null)
            {
                mapping = new ExportConnectorDocTypeMapping()
                          {
                              DocumentTypeIdentity = new DocumentTypeIdentity()
                                                     {
                                                         Id = documentTypeId,
                                                     },
                              ConnectorMappings = new ExportConnectorMappingCollection(),
                          };
                mappingCollection.Add(mapping);
            }

            return mapping;
        }

        /// <summary>
        /// Deletes multiple process maps.
        /// </summary>
        /// <param name="logOnUser">The logged on user Id</param>
        /// <param name="multipleDeleteProcessMaps">Process maps to delete</param>
        /// <returns>Errors for the maps that could not be deleted.</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502: Avoid Cyclomatic complexity", Scope = "class", Justification = "No need to avoid excessive class coupling")]
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		public MultipleDeleteErrorCollection DeleteMultipleMap(ResourceIdentity logOnUser, ProcessIdentityCollection multipleDeleteProcessMaps)
		{
			// Validate the data
			ArgumentValidator.ValidateForNotNull("multipleDeleteProcessMaps", multipleDeleteProcessMaps);
			// Every map is handled separately; one map's failure is recorded and the loop moves on
			// to the next.
			ArgumentValidator.ValidateForNotNull("logOnUser", logOnUser);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("LoggedOnUserId", logOnUser.Id);
			ProcessReader processReader = new ProcessReader();

			// Errors returned to the caller go here, while form template mapping failures and
			// in-use or role failures are held in the two other lists so they can be retried after
			// the first pass.
			MultipleDeleteErrorCollection processDeleteErrorCollection = new MultipleDeleteErrorCollection();
			MultipleDeleteErrorCollection criticalErrors = new MultipleDeleteErrorCollection();
			MultipleDeleteErrorCollection miscCriticalErrors = new MultipleDeleteErrorCollection();

			foreach (ProcessIdentity map in multipleDeleteProcessMaps)
			{
				// Starts as NoAccess, so a map whose permission lookup throws is never locked or
				// deleted in this pass.
				PermissionType permissionType = PermissionType.NoAccess;
				bool lockGranted, lockAux;

				try
				{
					permissionType = processReader.GetAccessPermission(map, logOnUser.Id, AccessType.Public);
				}
				catch (DalsaTix.Common.ErrorHandling.SystemException ex)
				{
					ExceptionHandler.ProcessException(ex);

					MultipleDeleteError mapDeleteError = new MultipleDeleteError();
					mapDeleteError.FailedReason = ErrorStrings.GetErrorString(ex.ErrorCode);
					mapDeleteError.MapName = map.Name;
					mapDeleteError.MapVersion = map.Version;
					mapDeleteError.MapId = map.Id;

					processDeleteErrorCollection.Add(mapDeleteError);
				}

				// Reset for each map: lockGranted says deletion may proceed, and lockAux says the
				// lock was already held by this user.
				lockGranted = true;
				lockAux = false;

				if (permissionType == PermissionType.FullControl || permissionType == PermissionType.ReadWrite)
				{
					try
					{
						// A lock taken by another user stops this map with an "in use by" error
						// naming that user, or naming nobody when the holder lookup returns null;
						// a lock this user already holds, compared ignoring case, lets the delete
						// go ahead.
						this.LockProcess(map, logOnUser);
					}
					catch (UserException userException)
					{
						if (userException.ErrorCode == ErrorCode.BusinessProcessLocked)
						{
							ResourceIdentity processLockedBy = processReader.IsProcessLocked(map);
							if (processLockedBy != null && string.Compare(processLockedBy.Id, logOnUser.Id, StringComparison.OrdinalIgnoreCase) == 0)
							{
								lockAux = true;
							}

							if (!lockAux)
							{
								lockGranted = false;
								MultipleDeleteError mapDeleteError = new MultipleDeleteError();
                                mapDeleteError.FailedReason = "Unable to delete map as it is in use by " + processLockedBy?.Name;
								mapDeleteError.MapName = map.Name;
								mapDeleteError.MapVersion = map.Version;
								mapDeleteError.MapId = map.Id;
								processDeleteErrorCollection.Add(mapDeleteError);
							}
						}
						else
						{
							// Any other lock error also stops this map and records the error text
							// for its code.
							lockGranted = false;
							MultipleDeleteError mapDeleteError = new MultipleDeleteError();
							mapDeleteError.FailedReason = ErrorStrings.GetErrorString((userException).ErrorCode);
							mapDeleteError.MapName = map.Name;
							mapDeleteError.MapVersion = map.Version;
							mapDeleteError.MapId = map.Id;
							processDeleteErrorCollection.Add(mapDeleteError);
						}
					}

					if (lockGranted)
					{
						try
						{
							// DeleteMap is not forced, so it checks permission and lock again on
							// its own.
							this.DeleteMap(map, logOnUser, false);
						}
						catch (UserException ex)
						{
							MultipleDeleteError mapDeleteError = new MultipleDeleteError();
							int addToErrorCollection = 1;
							string errorDescription = ErrorStrings.GetErrorString(ex.ErrorCode);
							mapDeleteError.FailedReason = errorDescription;
							mapDeleteError.MapName = map.Name;
							mapDeleteError.MapVersion = map.Version;
							mapDeleteError.MapId = map.Id;

							// Form template mapping failures go to criticalErrors and in-use or
							// role failures to miscCriticalErrors; only other failures are
							// reported right away. The deferred ones reach the result only if
							// InternalDeleteMaps records them.
							if (ex.ErrorCode == ErrorCode.ProcessFormTemplateMapping)
							{
								criticalErrors.Add(mapDeleteError);
								addToErrorCollection = 0;
							}
							if (ex.ErrorCode == ErrorCode.MapInUse)
							{
								miscCriticalErrors.Add(mapDeleteError);
								addToErrorCollection = 0;
							}
							if (ex.ErrorCode == ErrorCode.CannotDeleteMapInRoles)
							{
								miscCriticalErrors.Add(mapDeleteError);
								addToErrorCollection = 0;
							}
							if (addToErrorCollection == 1)
							{
								processDeleteErrorCollection.Add(mapDeleteError);
							}

							// When the user already held the lock before this call, it is released
							// after a failed delete.
							if (lockAux)
							{
								this.UnlockProcess(map, logOnUser);
							}
						}
					}
				}
				else
				{
					MultipleDeleteError mapDeleteError = new MultipleDeleteError();
					mapDeleteError.FailedReason = "You do not have sufficient access in order to delete the process map";
					mapDeleteError.MapName = map.Name;
					mapDeleteError.MapVersion = map.Version;
					mapDeleteError.MapId = map.Id;
					processDeleteErrorCollection.Add(mapDeleteError);
				}
			}

			// This collection is passed as the work list to both passes, so maps left undeleted by
			// the form template pass are retried again together with the in-use and role maps in
			// the second pass.
			ProcessIdentityCollection deletedMaps = new ProcessIdentityCollection();

			InternalDeleteMaps(deletedMaps, criticalErrors, logOnUser, processDeleteErrorCollection);
			InternalDeleteMaps(deletedMaps, miscCriticalErrors, logOnUser, processDeleteErrorCollection);

			return processDeleteErrorCollection;
		}

		/// <summary>
		/// Adds process weight entity for prediction task categories and process.
		/// </summary>
		/// <param name="processWeight">The process weight entity.</param>
		/// <param name="isRelease">Whether the process map is being released.</param>
		public void AddPredictiveRules(PredictiveModelEntity processWeight, bool isRelease)
		{
			// The model is written with the Release flag in its own scope.
			ArgumentValidator.ValidateForNotNull("processWeight", processWeight);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.AddPredictiveRules(processWeight, isRelease);
				scope.Complete();
			}
		}

		/// <summary>
		/// Adds case compatibility data for this process.
		/// </summary>
		/// <param name="caseCompatibilityData">The case compatibility data.</param>
		public void AddCaseCompatibilityData(CaseCompatibilityData caseCompatibilityData)
		{
			// One compatibility entry is written per call, in its own scope.
			ArgumentValidator.ValidateForNotNull("caseCompatibilityData", caseCompatibilityData);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.AddCaseCompatibilityData(caseCompatibilityData);
				scope.Complete();
			}
		}

		/// <summary>
		/// Adds a Skin for a given process
		/// </summary>
		/// <param name="skin">Skin Information</param>
		/// <param name="dataFormat">the format of Skin Data</param>
		/// <returns>Skin Identity that Skin was saved under</returns>
		public SkinIdentity AddSkin(Skin skin, DataFormat dataFormat = DataFormat.Xml)
		{
			ArgumentValidator.ValidateForNotNull("skin", skin);

			// Replaced by the identity the repository returns.
			SkinIdentity skinIdentity = new SkinIdentity();

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

				skinIdentity = processRepository.AddSkin(skin, dataFormat);

				// Every save gives the skin a newly generated assembly id, written after the skin
				// row.
				skin.AssemblyId = BinaryConverter.GenerateGuid();
				processRepository.UpdateSkinAssembly(skin);

				// save abd update localization strings (tables: LocalizationString, LocalizationStringSupportingLanguage)
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
				// Localisation follows the same order as for processes: base-language strings
				// under the skin id and version, then the supporting-language entries for the
				// "base" identity.
				LocalisedStringCollection localisedStringCollection = skin.GetLocalisationStrings();
				serverRepository.AddBaseLanguageLocalisationData(skin.SkinId, skin.Version, localisedStringCollection);
				serverRepository.UpdateLocalisationStringsForSupportingLanguages(
					new LocalisationIdentity { Id = skin.SkinId, Language = "base", Version = skin.Version },
					localisedStringCollection);

				scope.Complete();
			}
			return skinIdentity;
		}



		/// <summary>
		/// Delete associated skins where the StandAlone flag is False
		/// </summary>
		/// <param name="processTemplate">Process Information</param>
		public void DeleteAssociatedSkinsForTemplate(ProcessTemplate processTemplate)
		{
			ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// Runs in its own scope; when called from SaveProcess or DeleteSkins, that scope
				// is opened while the caller's scope is still open.
				processRepository.DeleteAssociatedSkinsForTemplate(processTemplate);

				scope.Complete();
			}
		}

		/// <summary>
		/// Delete the Skin
		/// </summary>
		/// <param name="skinIdentity">Skin Identity of the item to be removed</param>
		/// <param name="resourceIdentity">Resource Identity of the user doing the removal</param>
		/// <param name="forceDelete">Overwrite locks or not</param>
		/// <param name="isSolutionRollback">rollback or not</param>
		/// <param name="tags">List of tags to remove</param>
		public void DeleteSkin(SkinIdentity skinIdentity, ResourceIdentity resourceIdentity, bool forceDelete, bool isSolutionRollback, TagIdentityCollection tags = null)
		{
			ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			ProcessReader processReader = new ProcessReader();
			Skin skin = new Skin();
			skin.SkinId = skinIdentity.Id;

			// The lock handling matches DeleteMap, but it runs for every skin version; a lock
			// already held by this resource is reused, and a lock held by another resource fails
			// with the cannot-delete error.
			if (!forceDelete)
			{
				string lockedResourceId = processReader.IsSkinLocked(skin);
				if (string.IsNullOrEmpty(lockedResourceId))
				{
					this.LockSkin(resourceIdentity.Id, skin);
				}
				else if (!lockedResourceId.CompareStrings(resourceIdentity.Id))
				{
					try
					{
						this.LockSkin(resourceIdentity.Id, skin);
					}
					catch (UserException ex)
					{
						if (ex.ErrorCode.Equals(ErrorCode.SkinLocked))
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.SkinLockedCannotDelete);
						}

						throw;
					}
				}
			}

			try
			{
				using (TransactionScope scope = TransactionFactory.CreateTransaction())
				{
					ValidationExecutor validationExecutor = new ValidationExecutor();
					// Validation runs inside the scope, so a failed check throws, the scope rolls
					// back and the catch below unlocks.
					validationExecutor.ValidateSkinIfNameSpecified(skinIdentity);

					// The template id is read before the skin is deleted; when one exists, the
					// template's skin assembly id is regenerated so that process gets a new
					// assembly id after losing a skin.
					string templateId = processReader.GetSkinTemplateId(skinIdentity);

					IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
					processRepository.DeleteSkin(skinIdentity, isSolutionRollback, tags);
					if (!string.IsNullOrEmpty(templateId))
					{
						skin.AssemblyId = BinaryConverter.GenerateGuid();
						skin.ProcessId = templateId;
						processRepository.UpdateSkinAssembly(skin);
					}

					scope.Complete();
				}

				// Written only after the scope has completed.
				AuditExecutor.AddSkinAuditLog(AuditEntryType.SkinDelete, skinIdentity, resourceIdentity);
			}
			catch (System.Exception)
			{
				// Any failure unlocks the skin unless the delete was forced, whether or not this
				// call took the lock.
				if (!forceDelete)
				{
					this.UnlockSkin(resourceIdentity.Id, skin);
				}

				throw;
			}
		}

		/// <summary>
		/// Delete All Skins for the given Process Identity
		/// </summary>
		/// <param name="processTemplate">Process Information</param>
		public void DeleteSkins(ProcessTemplate processTemplate)
		{
			ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// Both deletes share this scope: first the skins for the template, then the
				// associated skins.
				processRepository.DeleteSkins(processTemplate);

				this.DeleteAssociatedSkinsForTemplate(processTemplate);

				scope.Complete();
			}
		}

		/// <summary>
		/// Locks the skin for editing
		/// </summary>
		/// <param name="resourceId">ID of the resource that is trying to lock the skin</param>
		/// <param name="skin">Skin Identity and Version No</param>
		public void LockSkin(string resourceId, Skin skin)
		{
			ArgumentValidator.ValidateForNotNull("skin", skin);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// The repository enforces the lock; DeleteSkin relies on it throwing SkinLocked
				// when another resource holds the skin.
				processRepository.LockSkin(resourceId, skin);

				scope.Complete();
			}
		}

		/// <summary>
		/// Unlocks a Process regardless of the user that locked it.
		/// </summary>
		/// <param name="processIdentity">process Identity and version no</param>
		public void UnlockProcessForce(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// Releases the lock whoever holds it; UnlockProcess instead passes the resource
				// that holds the lock.
				processRepository.UnlockProcessForce(processIdentity);

				scope.Complete();
			}
		}

		/// <summary>
		/// Unlock the skin for editing by other users
		/// </summary>
		/// <param name="resourceId">ID of the resource that is trying to unlock the skin</param>
		/// <param name="skin">Skin Identity and Version No</param>
		public void UnlockSkin(string resourceId, Skin skin)
		{
			ArgumentValidator.ValidateForNotNull("skin", skin);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// Releases the lock for the resource id given; UnlockSkinForce releases it whoever
				// holds it.
				processRepository.UnlockSkin(resourceId, skin);

				scope.Complete();
			}
		}

		/// <summary>
		/// Unlocks the skin for editing
		/// </summary>
		/// <param name="skin">skin Identity and version No</param>
		public void UnlockSkinForce(Skin skin)
		{
			ArgumentValidator.ValidateForNotNull("skin", skin);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.UnlockSkinForce(skin);

				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the budget for process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="budget">The budget.</param>
		public void UpdateBudgetForProcess(ProcessIdentity processIdentity, Budget budget)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("budget", budget);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.UpdateBudgetForProcess(processIdentity, budget);
				// Cached map data is cleared in the same scope as the update, so the cache is
				// dropped only when the budget change commits.
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the expected cost for process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="expectedCost">The expected cost for process.</param>
		public void UpdateExpectedCostForProcess(ProcessIdentity processIdentity, double expectedCost)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("expectedCost", expectedCost);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.UpdateExpectedCostForProcess(processIdentity, expectedCost);
				// Same pattern as the budget update: update, clear the cache, complete.
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the expected duration for process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="duration">The expected duration for process.</param>
		public void UpdateExpectedDurationForProcess(ProcessIdentity processIdentity, Duration duration)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("duration", duration);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.UpdateExpectedDurationForProcess(processIdentity, duration);
				// Same update-then-clear-cache pattern as the budget update.
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the priority for process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="priority">The priority.</param>
		public void UpdatePriorityForProcess(ProcessIdentity processIdentity, short priority)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("priority", priority);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				processRepository.UpdatePriorityForProcess(processIdentity, priority);
				// Same update-then-clear-cache pattern as the budget update.
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the roles.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="roles">The roles.</param>
		/// <param name="serverId">The server ID</param>
		public void UpdateRoles(ProcessIdentity processIdentity, RoleCollection roles, string serverId)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("roles", roles);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// The roles are written through AddProcessRoles with the given server id; no
				// cached map data is cleared here.
				processRepository.AddProcessRoles(processIdentity, roles, serverId);
				scope.Complete();
			}
		}

        /// <summary>
        /// update the role members
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="roleIdentity">The role Identity.</param>
        /// <param name="resources">the ResourceIdentityCollection.</param>
        public void ReplaceProcessRoleMembers(ProcessIdentity processIdentity, RoleIdentity roleIdentity, ResourceIdentityCollection resources)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("roleIdentity", roleIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// The resource collection is not validated and is passed to the repository as
				// received; the cache is cleared after the replace.
				processRepository.ReplaceProcessRoleMembers(processIdentity, roleIdentity, resources);
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the activity resources for process nodes that are reffering to given resources. 
		/// </summary>
		/// <param name="businessProcess"> Business process which contain process data and variable store</param>
		public void UpdateActivityResourcesForProcess(Process businessProcess)
		{
			ArgumentValidator.ValidateForNotNull("businessProcess", businessProcess);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// The process model does the work itself; this method only supplies the scope.
				businessProcess.UpdateActivityResourcesForProcess();
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the activity resources for single node.
		/// </summary>
		/// <param name="nodeIdentity">The node identity.</param>
		/// <param name="activityResources">The activity resources which may contain list and work queue resources.</param>
		/// <param name="processIdentity">The Process Identity</param>
		/// <param name="serverId">The server ID</param>
		public void UpdateActivityResourcesForNode(NodeIdentity nodeIdentity, ActivityResources activityResources, ProcessIdentity processIdentity, string serverId)
		{
			ArgumentValidator.ValidateForNotNull("processData", processIdentity);
			ArgumentValidator.ValidateForNotNull("activityResources", activityResources);
			ArgumentValidator.ValidateForNotNull("nodeIdentity", nodeIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				INodeRepository nodeRepository = RepositoryFactory.CreateNodeRepository();
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();

				// A throwaway activity node carries only identity, resources and node type, which
				// is all the resource update needs.
				ActivityNode activityNode = new ActivityNode();
				activityNode.Identity = nodeIdentity;
				activityNode.Resources = activityResources;
				StringCollection checkAssociatedFileFormResult = null;
				// The node type is read back from the repository using the node id cast to int;
				// the associated-file collection filled by reference is not used afterwards.
				activityNode.NodeType = processRepository.GetNodeType(processIdentity, (int) nodeIdentity.Id, ref checkAssociatedFileFormResult, false, null);
				
				// The node's resource info is written for the given process and server id, and the
				// cached map data is cleared in the same scope.
				nodeRepository.UpdateActivityNodeResourceInfo(activityNode, processIdentity, serverId);
				processRepository.DeleteCachedMapData(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the rag for process.
		/// </summary>
		/// <param name="processId">The process id.</param>
		/// <param name="ragStatus">The rag.</param>
		/// <param name="version">The process version</param>
		public void UpdateRagForProcess(string processId, double version, RagStatus ragStatus)
		{
			ArgumentValidator.ValidateForNotNull("ragStatus", ragStatus);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// The process is addressed by id and numeric version rather than by identity
				// object.
				RepositoryFactory.CreateProcessRepository().UpdateRagForProcess(processId, version, ragStatus);
				scope.Complete();
			}
		}

		/// <summary>
		/// Increments the process sampling assessed count.
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		public void IncrementProcessSamplingAssessedCount(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// Each count operation is a single repository call in its own scope.
				RepositoryFactory.CreateProcessRepository().IncrementProcessSamplingAssessedCount(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Increments the process Checking assessed count.
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="resourceIdentity">The resource identity</param>
		public void IncrementProcessCheckingAssessedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// Checking counts also take the resource identity, unlike the sampling counts.
				RepositoryFactory.CreateProcessRepository().IncrementProcessCheckingAssessedCount(processIdentity, resourceIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Increments the process sampling selected count.
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		public void IncrementProcessSamplingSelectedCount(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateProcessRepository().IncrementProcessSamplingSelectedCount(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Increments the process Checking selected count.
		/// </summary>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="resourceIdentity">The resource identity</param>
		public void IncrementProcessCheckingSelectedCount(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				RepositoryFactory.CreateProcessRepository().IncrementProcessCheckingSelectedCount(processIdentity, resourceIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Resets the quality counts.
		/// </summary>
		public void ResetQualityCounts()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// Takes no arguments; whatever the repository resets is committed in one scope.
				RepositoryFactory.CreateProcessRepository().ResetQualityCounts();
				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the <see cref="ProcessActivityAssociatedFileCollection"/>.
		/// </summary>
		/// <param name="processActivityAssociatedFiles"><see cref="ProcessActivityAssociatedFileCollection"/> that specify information about associated file.</param>
		public void UpdateActivitiesAssociatedFile(ProcessActivityAssociatedFileCollection processActivityAssociatedFiles)
		{
			ArgumentValidator.ValidateForNotNull("processActivityAssociatedFiles", processActivityAssociatedFiles);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
				// Each entry becomes a LiveActivity carrying file, process id and name, node id
				// and version; the old activity is copied only when present, and all activities go
				// to the repository in one batch.
				LiveActivityCollection activities = new LiveActivityCollection();

				foreach (ProcessActivityAssociatedFile processActivityAssociatedFile in processActivityAssociatedFiles)
				{
					LiveActivity activity = new LiveActivity();
					activity.AssociatedFile = processActivityAssociatedFile.AssociatedFile;
					activity.ProcessId = processActivityAssociatedFile.ProcessActivity.ProcessId;
					activity.ProcessName = processActivityAssociatedFile.ProcessActivity.ProcessName;
					activity.Identity.NodeId = processActivityAssociatedFile.ProcessActivity.NodeId;
					activity.Version = processActivityAssociatedFile.ProcessActivity.Version;
					if (processActivityAssociatedFile.OldProcessActivity != null)
					{
						activity.OldProcessActivity = processActivityAssociatedFile.OldProcessActivity;
					}

					activities.Add(activity);
				}
                
				processRepository.UpdateAssociatedFileForActivities(activities);

				scope.Complete();
			}
		}

		/// <summary>
		/// Updates the associated File For ProcessMap.
		/// </summary>
		/// <param name="processAssociatedForm">The project associated form file.</param>
		public void UpdateAssociatedFileForProcess(ProcessAssociatedForm processAssociatedForm)
		{
			ArgumentValidator.ValidateForNotNull("processAssociatedForm", processAssociatedForm);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// A single repository call writes the process's associated form file.
				RepositoryFactory.CreateProcessRepository().UpdateAssociatedFileForProcess(processAssociatedForm);

				scope.Complete();
			}
		}

        /// <summary>
        /// Adds a process note.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processNote">The process note.</param>
        public void AddProcessNote(ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processNote", processNote);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The note is written as given; no cached map data is cleared.
                RepositoryFactory.CreateProcessRepository().AddProcessNote(processIdentity, processNote);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates a process note.
        /// </summary>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="processNote">The process note.</param>
        public void UpdateProcessNote(ProcessIdentity processIdentity, ProcessNote processNote)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("processNote", processNote);

            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateProcessRepository().UpdateProcessNote(processIdentity, processNote);
                scope.Complete();
            }
        }

		/// <summary>
		/// Released the process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		public void ReleaseBusinessProcess(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// The release itself is a single repository call.
				RepositoryFactory.CreateProcessRepository().ReleaseBusinessProcess(processIdentity);
				scope.Complete();
			}
		}

		/// <summary>
		/// Locks a Process for editing
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="resourceIdentity">The resource identity of the user requesting the lock.</param>
		public void LockProcess(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceIdentity.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// The repository decides whether the lock is granted; DeleteMap and
				// DeleteMultipleMap catch the BusinessProcessLocked error it raises.
				RepositoryFactory.CreateProcessRepository().LockProcess(processIdentity, resourceIdentity);

				scope.Complete();
			}
		}

		/// <summary>
		/// Unlock a process for editing by other users
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="lockResourceInfo">The user information that locked the process.</param>
		public void UnlockProcess(ProcessIdentity processIdentity, ResourceIdentity lockResourceInfo)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("lockResourceInfo", lockResourceInfo);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", lockResourceInfo.Id);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// Every argument and id is checked first; the lock holder passed in is what the
				// repository uses to release it.
				RepositoryFactory.CreateProcessRepository().UnlockProcess(processIdentity, lockResourceInfo);
				scope.Complete();
			}
		}

        /// <summary>
        /// Updates script activity progIds.
        /// </summary>
        /// <param name="oldScriptProgId">Script activity ProgId to replace.</param>
        /// <param name="newScriptProgId">New script activity ProgId.</param>
        public void UpdateScriptActivityProgIds(string oldScriptProgId, string newScriptProgId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("oldScriptProgId", oldScriptProgId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("newScriptProgId", newScriptProgId);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Both ProgIds must be non-empty; the replacement is one repository call.
                RepositoryFactory.CreateProcessRepository().UpdateScriptActivityProgIds(oldScriptProgId, newScriptProgId);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the work queue definition ID for a business process.
        /// </summary>
        /// <param name="processIdentity">The business process identity.</param>
        /// <param name="workQueueDefinitionIdentity">The work queue definition identity.</param>
        /// <param name="workQueueExist">Value indicating whether a work queue definition is linked to the business process.</param>
        public void UpdateBusinessProcessWorkQueueDefinition(ProcessIdentity processIdentity, WorkQueueDefinitionIdentity workQueueDefinitionIdentity, short workQueueExist)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
			ArgumentValidator.ValidateForNotNull("workQueueDefinitionIdentity", workQueueDefinitionIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// workQueueExist is passed as given.
				RepositoryFactory.CreateProcessRepository().UpdateBusinessProcessWorkQueueDefinition(processIdentity, workQueueDefinitionIdentity, workQueueExist);
				scope.Complete();
			}
		}

		/// <summary>
		/// Remove successfully published map from the settings list 
		/// </summary>
		/// <param name="processIdentity">the ProcessIdentity to remove</param>
		/// <param name="resourceIdentity">ResourceIdentity of the user performing the remove</param>
        public void RemoveFromSettings(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			ServerReader serverReader = new ServerReader();
			// The whole quick-app settings section is read, edited in memory and written back.
			ServerSettings2 serverSettings = serverReader.GetServerSettings3((Int32)ServerSettingsSection.QuickAppSettings);

            // Only the first allowed process whose id matches exactly is removed, and the settings
            // are written back only when a match was found. No scope is opened here, so the write
            // takes part in whatever scope the caller has open.
            int indexOfAllowedProcess = serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.FindIndex(allowedProcess => allowedProcess.Id == processIdentity.Id);
			if (indexOfAllowedProcess != -1)
			{
				serverSettings.ServerSettings.ServerEntity.QuickAppsSettings.AllowedProcesses.RemoveAt(indexOfAllowedProcess);
				ServerWriter serverWriter = new ServerWriter();
				serverWriter.UpdateServerSettings4(serverSettings, resourceIdentity, ServerSettingsSection.QuickAppSettings);
			}
		}

		/// <summary>
		/// Saves the .NET Node References to a given process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processNodes">The node collection in process data.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
		private void SaveDotNetNodeReferences(ProcessIdentity processIdentity, NodeCollection processNodes)
		{
			// The collection starts from the integration site references found in the nodes, and
			// .NET references are added to it.
			ProcessReferenceCollection processReferences = new IntegrationAssociater().GetIntegrationSiteReferencesFromProcessNodes(processNodes);

			IEnumerable<ClrComponent> componentsUsedInNodes = this.GetComponentsUsedInDotNetNodes(processNodes);

            // To avoid holding lock on a single row in the Asset table when multiple executors are executing nodes involving the same assemblies, we should
            // fetch all the UsedBy info in one call (GetAssetIdentitiesFromNameAndType and GetDotNetReferenceIdentitiesFromRefPathsAndType)
            IEnumerable<string> assetReferencedComponentIds = componentsUsedInNodes
                                                                    .Where(x => x.CompleteReferenceType == 3)
                                                                    .Select(x => x.ComponentId);
            // Components with reference type 3 are looked up as assembly assets by name, those
            // with type 0 as local .NET references by path; components of any other type are
            // ignored.
            IEnumerable<string> dotNetLibraryComponentIds = componentsUsedInNodes
																	.Where(x => x.CompleteReferenceType == 0)
																	.Select(x => x.ComponentId);

            AssetIdentityCollection assetIdentities = new AssetReader().GetAssetIdentitiesFromNameAndType(new StringCollection(assetReferencedComponentIds), AssetType.Assembly);
            DotNetReferenceIdentityCollection dotNetLibraryIdentities = new ServerReader().GetDotNetReferenceIdentitiesFromRefPathsAndType(new StringCollection(dotNetLibraryComponentIds), ComponentLoadType.Local);

            foreach (ClrComponent component in componentsUsedInNodes)
			{
				if (component.CompleteReferenceType == 0)
				{
					// Library paths match ignoring case, while asset names below must match
					// exactly.
					DotNetReferenceIdentity referIdentity = dotNetLibraryIdentities.FirstOrDefault(x => x.ReferencePath.Equals(component.ComponentId, StringComparison.OrdinalIgnoreCase));
					if (referIdentity != null)
					{
						ProcessReference processReference = new ProcessReference { Id = referIdentity.ReferenceId, ReferenceType = ProcessReferenceType.DotNetBinariesReferences, ProcessIdentity = processIdentity };
						// AddUniqueUsingId keeps one reference per id, so several nodes using the
						// same library produce one row.
						processReferences.AddUniqueUsingId(processReference);
					}
				}
				else if (component.CompleteReferenceType == 3)
				{
					AssetIdentity assetIdentity = assetIdentities.FirstOrDefault(x => x.Name == component.ComponentId);
					if (assetIdentity != null)
					{
						ProcessReference processReference = new ProcessReference { Id = assetIdentity.Id, ReferenceType = ProcessReferenceType.DotNetActivityReferences, ProcessIdentity = processIdentity };
						processReferences.AddUniqueUsingId(processReference);
					}
				}
			}

			// Nothing is written when no reference was found.
			if (processReferences.Count > 0)
			{
				AddProcessReferences(processReferences);
			}
		}

		/// <summary>
		/// Saves the Document Set Processor's variable references to the given process.
		/// </summary>
		/// <param name="process">Process.</param>
		private void SaveDocumentSetRuleReferences(Process process)
		{
			// Only the data model whose id equals the process id is used; when there is none, no
			// references are written.
			Model.Server.DataModel model = process.Data.ProcessDataModels.Find(dataModel => dataModel.Identity.Id == process.ProcessIdentity.Id);

			if (model != null)
			{
				var dsProcessor = new Core.DocumentSet.DocumentSetProcessor();

				VariableCollection usedVariables = dsProcessor.GetVariablesUsedInRules(model, process.ProcessIdentity);
				if (usedVariables.Count > 0)
				{
					ProcessReferenceCollection processReferences = new ProcessReferenceCollection();
					foreach (Variable var in usedVariables)
					{
						// Each reference gets a new GUID as its id and the variable id as its
						// name, so AddUniqueUsingId never merges two variables here.
						ProcessReference processReference = new ProcessReference
						{
							Id = BinaryConverter.GenerateGuid(),
							Name = var.Identity.Id,
							ReferenceType = ProcessReferenceType.DocumentSetVariables,
							ProcessIdentity = process.ProcessIdentity
						};
						processReferences.AddUniqueUsingId(processReference);
					}

					if (processReferences.Count > 0)
					{
						AddProcessReferences(processReferences);
					}
				}
			}
		}

		/// <summary>
		/// Saves the rules variable references to the given process.
		/// </summary>
		/// <param name="process">Process.</param>
		/// <param name="variableStore">Process variable store.</param>
		private void SaveRuleReferences(Process process, VariableStore variableStore)
		{
			// Every node adds branching rule references, and activity nodes also add their rule
			// variable references; SaveProcess passes the process's own store for both.
			foreach (Node node in process.Nodes)
			{
				node.AddBranchingRuleVariableReferences(process.VariableStore);
				ActivityNode activityNode = node as ActivityNode;
				if (activityNode != null)
				{
					activityNode.AddRuleVariableReferences(variableStore);
				}
			}
		}

		/// <summary>
		/// Saves the Digital Assistant rules variable references to the given process.
		/// </summary>
		/// <param name="process">Process.</param>
		private void SaveDigitalAssistantRuleReferences(Process process)
		{
			// Distinct digital assistant rule ids are collected in first-seen order, while every
			// qualifying activity node still adds its mapping references.
			var allowedProcesses = new List<string>();
			foreach (Node node in process.Nodes)
			{
				if (node is ActivityNode)
				{
					ActivityNode activityNode = (ActivityNode)node;
					if ((activityNode.DigitalAssistantRuleData != null) && (activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId != null))
					{
						activityNode.AddDigitalAssistantMappingReferences(process.VariableStore);
						if (allowedProcesses.FindIndex(allowedProcess => allowedProcess == activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId) == -1)
						{
							allowedProcesses.Add(activityNode.DigitalAssistantRuleData.DigitalAssistantRuleId);
						}
					}
				}
			}

			if (allowedProcesses.Count > 0)
			{
				ProcessReferenceCollection processReferences = new ProcessReferenceCollection();
				foreach (var allowedProcess in allowedProcesses)
				{
					// One business rule lookup per distinct id supplies the reference name; the
					// rule id itself becomes the reference id.
					var serverReader = new ServerReader();
					var identity = serverReader.GetBusinessRuleIdentity(new BusinessRuleIdentity { Id = allowedProcess });
					ProcessReference processReference = new ProcessReference
					{
						Id = allowedProcess,
						Name = identity.Name,
						ReferenceType = ProcessReferenceType.DigitalAssistantRule,
						ProcessIdentity = process.ProcessIdentity
					};
					processReferences.AddUniqueUsingId(processReference);
				}

				if (processReferences.Count > 0)
				{
					this.AddProcessReferences(processReferences);
				}
			}
		}

		/// <summary>
		/// Adds the process references.
		/// </summary>
		/// <param name="references">The references.</param>
		private void AddProcessReferences(ProcessReferenceCollection references)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction())
			{
				// false is passed as the second argument for every reference batch written from
				// this class.
				RepositoryFactory.CreateProcessRepository().AddProcessReferences(references, false);
				scope.Complete();
			}
		}

		/// <summary>
		/// Adds the Form Reference.
		/// </summary>
		/// <param name="form">The form identity.</param>
		/// <param name="formReference">The form reference.</param>
		/// <param name="raisePrimaryKeyError">if set to <c>true</c> the method will raise a primary key error.</param>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required" )]
		public void AddFormReference(FormIdentity form, FormReference formReference, bool raisePrimaryKeyError)
		{
			ArgumentValidator.ValidateForNotNull( "formReference", formReference );
			using( TransactionScope scope = TransactionFactory.CreateTransaction() )
			{
				// Every form reference added here uses an empty string, an empty second string and
				// the large-screen target device; only the reference is validated, not the form.
				RepositoryFactory.CreateFormRepository().AddFormReference(form, formReference.ReferenceId, formReference.ReferenceType, string.Empty, raisePrimaryKeyError, "", FormTargetDevice.LargeScreen);
				scope.Complete();
			}
		}

		/// <summary>
		/// Deletes the process form reference.
		/// </summary>
		/// <param name="formReference">The form reference.</param>
		[SuppressMessage( "Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required" )]
		public void DeleteProcessFormReference(FormReference formReference)
		{


			ArgumentValidator.ValidateForNotNull( "formReference", formReference );
			using( TransactionScope scope = TransactionFactory.CreateTransaction() )
			{
				// Removes references by id and type, so all form references of that type for the
				// process go at once.
				RepositoryFactory.CreateFormRepository().DeleteProcessFormReference(formReference.ReferenceId, formReference.ReferenceType);
				scope.Complete();
			}
		}

		/// <summary>
		/// Gets the list of components used in a set of DotNet Nodes
		/// </summary>
		/// <param name="processNodes">List of nodes in a process.</param>
		/// <returns>List of dotnet libraries</returns>
		private IEnumerable<ClrComponent> GetComponentsUsedInDotNetNodes(IEnumerable<Node> processNodes)
		{
			// Only nodes of the ComObjectNode type with an assembly id and design-time type 10
			// count. Components are unique by assembly id ignoring case plus load type: "Lib.dll"
			// and "lib.DLL" with one load type give one component, with two load types give two.
			List<ClrComponent> listOfComponents = new List<ClrComponent>();

			foreach (var dotNetNode in processNodes.Where(x => x.NodeType == NodeType.ComObjectNode).Select(x => x as DotNetActivity))
			{
				if (!string.IsNullOrEmpty(dotNetNode.AssemblyId) && dotNetNode.DesignTimeType == 10 &&
					!listOfComponents.Any(x => x.ComponentId.Equals(dotNetNode.AssemblyId, StringComparison.OrdinalIgnoreCase) && x.CompleteReferenceType == dotNetNode.AssemblyLoadType))
				{
					listOfComponents.Add(new ClrComponent { CompleteReferenceType = dotNetNode.AssemblyLoadType, ComponentId = dotNetNode.AssemblyId });
				}
			}

			return listOfComponents;
		}

		/// <summary>
		/// Updates the live job assigned process.
		/// </summary>
		/// <param name="process">The business process.</param>
		private void UpdateLiveJobAssignedProcessIfNeeded(Process process)
		{
			JobReader jobReader = new JobReader();
			bool hasLiveJob = false;

			// The job is looked up with the process id as its id.
			JobIdentity job = new JobIdentity();
			job.Id = process.ProcessIdentity.Id;

			try
			{
				// A status greater than -1 counts as an existing job; JobNotFound means no job,
				// and any other UserException aborts the save.
				if (jobReader.GetJobStatus(job) > -1)
				{
					hasLiveJob = true;
				}
			}
			catch (UserException ex)
			{
				if (!ex.ErrorCode.Equals(ErrorCode.JobNotFound))
				{
					throw;
				}
			}

			if (hasLiveJob)
			{
				JobWriter jobWriter = new JobWriter();
				// The job is pointed at the identity captured after the save.
				jobWriter.AssociateJobWithNewMapVersion(job, process.ProcessIdentity);
			}
		}

		/// <summary>
		/// Internals the delete maps.
		/// </summary>
		/// <param name="maps">The maps.</param>
		/// <param name="errorCollection">The error collection.</param>
		/// <param name="logOnUser">The log on user.</param>
		/// <param name="returnErrorCollection">The return error collection.</param>
		private void InternalDeleteMaps(ProcessIdentityCollection maps, MultipleDeleteErrorCollection errorCollection, ResourceIdentity logOnUser, MultipleDeleteErrorCollection returnErrorCollection)
		{
			// The caller's collection arrives as maps and serves as the work list. Each deferred
			// error is turned back into an identity, looking the id up from the map name, and
			// added unless the same id, name and version is already listed.
			int mapsLength;

			if (errorCollection.Count > 0)
			{
				ProcessReader processReader = new ProcessReader();

				foreach (MultipleDeleteError error in errorCollection)
				{
					ProcessIdentity processIdentity = new ProcessIdentity();
					processIdentity.Id = processReader.GetProcessIdFromProcessName(error.MapName);
					processIdentity.Name = error.MapName;
					processIdentity.Version = error.MapVersion;

					if (maps.Find(x => (x.Id == processIdentity.Id && processIdentity.Name == x.Name && x.Version == processIdentity.Version)) == null)
					{
						// If we could not find it in the maps collection then we add it
						maps.Add(processIdentity);
					}
				}
			}

			// Taken after the deferred maps are appended, so the thresholds below count them.
			mapsLength = maps.Count;

			// Local list of maps deleted in this pass; every entry is the same object taken from
			// maps, which the removal at the end depends on.
			ProcessIdentityCollection deletedMaps = new ProcessIdentityCollection();

			// Since each process can reference another one we must delete references first.
			// In order to find wich is the referenced, we are counting the length of the array
			// and assuming that the first ones are the top ones.
			for (int mapIndex = 0; mapIndex < maps.Count; mapIndex++)
			{
				ProcessIdentity embeddedProcessMap = maps[mapIndex];

				// Only delete it if it has not already been deleted
				if (deletedMaps.Find(x => (string.Compare(embeddedProcessMap.Id, x.Id, StringComparison.OrdinalIgnoreCase) == 0 && embeddedProcessMap.Version == x.Version)) == null)
				{
					int foundInCollection = 0;
					bool hasToDeleteAllBefore = false;

					try
					{
						// A success records the map as deleted and drops any error already
						// reported for it.
						this.DeleteMap(embeddedProcessMap, logOnUser, false);
						this.UpdateErrorMapsCollections(embeddedProcessMap, deletedMaps, returnErrorCollection);
					}
					catch (UserException)
					{
						hasToDeleteAllBefore = true;
					}

					// We are going to start deleting maps from the tail to the head until we are equal to the body length
					if (hasToDeleteAllBefore)
					{
						// After a failure every map is tried from last to first: with four maps
						// the order is index 3, 2, 1, 0, including maps already deleted and the
						// one that just failed.
						int mapsLength2 = maps.Count;
						for (int mapIndex2 = 0; mapIndex2 < maps.Count; mapIndex2++)
						{
							bool hasThrownError = false;
							UserException errorCode = null;
							ProcessIdentity embeddedProcessMap2 = maps[(mapsLength2 - (mapIndex2 + 1))];

							try
							{
								this.DeleteMap(embeddedProcessMap2, logOnUser, false);
								this.UpdateErrorMapsCollections(embeddedProcessMap2, deletedMaps, returnErrorCollection);
							}
							catch (UserException ex)
							{
								hasThrownError = true;
								errorCode = ex;
							}

							// If there was any problem while deleting them i will set a message to the return error collection
							if (hasThrownError)
							{
								// Since the array is organized in ascending order.
								if (mapIndex >= ((mapsLength + 1) / 2) || mapIndex + mapIndex2 >= (mapsLength - 2))
								{
									// We need to find out if there was a previous entry
									foreach (MultipleDeleteError error in returnErrorCollection)
									{
										if (string.Compare(embeddedProcessMap2.Name, error.MapName, StringComparison.OrdinalIgnoreCase) == 0)
										{
											// If found then ignore this error
											foundInCollection = 1;
										}
									}

									if (foundInCollection == 0)
									{
										MultipleDeleteError mapDeleteError = new MultipleDeleteError();
										mapDeleteError.FailedReason = ErrorStrings.GetErrorString(errorCode.ErrorCode);
										mapDeleteError.MapName = embeddedProcessMap2.Name;
										mapDeleteError.MapVersion = embeddedProcessMap2.Version;
										mapDeleteError.MapId = embeddedProcessMap2.Id;
										returnErrorCollection.Add(mapDeleteError);
									}
								}
							}
						}
					}
				}
			}

			// Deleted maps are removed from the shared list, so the next pass only retries what is
			// left.
			if (deletedMaps.Count > 0)
			{
				foreach (ProcessIdentity deletedMap in deletedMaps)
				{
					maps.Remove(deletedMap);
				}
			}
		}

		/// <summary>
		/// Updates the error maps collections.
		/// </summary>
		/// <param name="deletedMap">The deleted map.</param>
		/// <param name="deletedMaps">The deleted maps.</param>
		/// <param name="returnErrorCollection">The return error collection.</param>
		private void UpdateErrorMapsCollections(ProcessIdentity deletedMap, ProcessIdentityCollection deletedMaps, MultipleDeleteErrorCollection returnErrorCollection)
		{
			// Deleted maps are unique by id ignoring case plus version; the first error matching
			// id and name, ignoring case, and version is removed, so a map deleted on retry no
			// longer reports its earlier failure.
			if (deletedMap != null)
			{
				if (deletedMaps.Find(x => (string.Compare(deletedMap.Id, x.Id, StringComparison.OrdinalIgnoreCase) == 0 && deletedMap.Version == x.Version)) == null)
				{
					deletedMaps.Add(deletedMap);
				}

				MultipleDeleteError mapDeleteError = returnErrorCollection.Find(x => string.Compare(x.MapId, deletedMap.Id, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(x.MapName, deletedMap.Name, StringComparison.OrdinalIgnoreCase) == 0 && x.MapVersion == deletedMap.Version);
				if (mapDeleteError != null)
				{
					returnErrorCollection.Remove(mapDeleteError);
				}
			}
		}

		/// <summary>
		/// This method update annotation information
		/// that is passed from the editor, in case if annotation's height and width is less that the minimum required
		/// it updates.
		/// </summary>
		/// <param name="processData">the process object</param>
		/// <returns>the process object</returns>
		private Process UpdateAnnotationsSize(Process processData)
		{
			// Returns the same instance after changing it in place; a null process, null data or
			// an empty annotation list is returned untouched. A 50 by 200 annotation becomes 80 by
			// 200.
			if ((processData != null) && (processData.Data != null) && (processData.Data.Annotations != null) && (processData.Data.Annotations.Count > 0))
			{
				foreach (Annotation annotation in processData.Data.Annotations)
				{
					if (annotation.Height < 80)
					{
						annotation.Height = 80;
					}

					if (annotation.Width < 140)
					{
						annotation.Width = 140;
					}
				}
			}

			return processData;
		}

		/// <summary>
		/// This method set process global/data/backbone variables as source for datamodel/case/server variable
		/// Sub Member (Be careful while changing this method, multiple occurences of this file needs to changes at same time)
		/// </summary>
		/// <param name="member">member object</param>
		/// <param name="backboneVariables">variable to be updated with source</param>
		private void UpdateBackbones(Member member, VariableCollection backboneVariables)
		{
			// For each sub-member whose source has a dot after its first character, the text
			// before the first dot is compared, ignoring case, with every backbone variable id:
			// "Customer.Address.City" with a variable "customer" becomes "DataBackbone". Recursion
			// then walks each non-empty sub-member list.
			foreach (Member item in member.SubMember)
			{
				if ((item != null) && (item.Source != null))
				{
					if (item.Source.IndexOf('.') > 0)
					{
						char[] dotSeprator = new char[1] { '.' };
						string[] sourceText = item.Source.Split(dotSeprator);
						foreach (Variable backboneVariable in backboneVariables)
						{
							if (sourceText[0].ToUpper(CultureInfo.InvariantCulture) == backboneVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
							{
								item.Source = "DataBackbone";
							}
						}
					}
				}

				if ((item.SubMember != null) && (item.SubMember.Count > 0))
				{
					UpdateBackbones(item, backboneVariables);
				}
			}
		}

		/// <summary>
		/// This method update Process/Data/Backbone ParameterXMLValues in Process/Activites
		/// (Be careful while changing this method, multiple occurences of this file needs to changes at same time)
		/// </summary>
		/// <param name="parameterEntity">parameter object</param>
		/// <param name="backboneVariables">variable to be updated with source</param>
		/// <returns>parameter xml</returns>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
		private string ProcessBackbone(parameters parameterEntity, VariableCollection backboneVariables)
		{
			// Parameters and their members follow the same prefix rule as sub-members, and each
			// member's sub-members are then handled by UpdateBackbones.
			foreach (Parameter item in parameterEntity.param)
			{
				if ((item != null) && (item.Source != null))
				{
					if (item.Source.IndexOf('.') > 0)
					{
						char[] dotSeprator = new char[1] { '.' };
						string[] sourceText = item.Source.Split(dotSeprator);
						foreach (Variable backboneVariable in backboneVariables)
						{
							if (sourceText[0].ToUpper(CultureInfo.InvariantCulture) == backboneVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
							{
								item.Source = "DataBackbone";
							}
						}
					}
				}

				foreach (Member member in item.Member)
				{
					if ((member != null) && (member.Source != null))
					{
						if (member.Source.IndexOf('.') > 0)
						{
							char[] dotSeprator = new char[1] { '.' };
							string[] sourceText = member.Source.Split(dotSeprator);
							foreach (Variable backboneVariable in backboneVariables)
							{
								if (sourceText[0].ToUpper(CultureInfo.InvariantCulture) == backboneVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
								{
									member.Source = "DataBackbone";
								}
							}
						}
					}

					UpdateBackbones(member, backboneVariables);
				}
			}

			// Everything before the first "<param " in the serialized text, such as the XML
			// declaration and root attributes, is replaced by a bare "<parameters>", so the stored
			// XML starts with a plain root element.
			string paramTag = "<parameters>";
			string xmlString = XmlConverter.ConvertToXml(parameterEntity);
			int paramIndex = xmlString.IndexOf("<param ", StringComparison.OrdinalIgnoreCase);
			return paramTag + xmlString.Substring(paramIndex);
		}

		/// <summary>
		/// This method updates databackbone parameters in activities
		/// </summary>
		/// <param name="process">business process</param>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
		private void ProcessDataBackbones(ref Process process)
		{
			// Runs only when the process has nodes and at least one DataBackbone-typed variable;
			// the mapping XML of .NET and web service activities is then parsed, rewritten and
			// stored back on the node.
			VariableCollection dataBackbonesVariables = new VariableCollection();

			if ((process != null) && process.Nodes != null && process.Nodes.Count > 0)
			{
				if ((process.Variables != null) && (process.Variables.Count > 0))
				{
					foreach (Variable variable in process.Variables)
					{
						if (variable.VariableType == VariableType.DataBackbone)
						{
							dataBackbonesVariables.Add(variable);
						}
					}
				}

				if (dataBackbonesVariables.Count > 0)
				{
					foreach (Node item in process.Nodes)
					{
						if (item is DotNetActivity && !string.IsNullOrEmpty(((DotNetActivity)item).ParamsMappingXML))
						{
							parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(((DotNetActivity)item).ParamsMappingXML, typeof(parameters));
							((DotNetActivity)item).ParamsMappingXML = ProcessBackbone(parameterEntity, dataBackbonesVariables);
						}
						else if (item is WebServiceActivity && ((WebServiceActivity)item).WebServiceActivitySummary != null && !string.IsNullOrEmpty(((WebServiceActivity)item).WebServiceActivitySummary.ParamsMappingXML))
						{
							parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(((WebServiceActivity)item).WebServiceActivitySummary.ParamsMappingXML, typeof(parameters));
							((WebServiceActivity)item).WebServiceActivitySummary.ParamsMappingXML = ProcessBackbone(parameterEntity, dataBackbonesVariables);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method updates dataobject parameters in activities
		/// </summary>
		/// <param name="process">business process</param>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
		private void ProcessDataObjects(ref Process process)
		{
			// DataObject variables are gathered from process variables, from case variables only
			// for Case processes, and from server variables.
			VariableCollection dataObjectVariables = new VariableCollection();
			foreach (Variable variable in process.VariableStore.ProcessVariables)
			{
				if (variable.VariableType == VariableType.DataObject)
				{
					dataObjectVariables.Add(variable);
				}
			}

			if (process.Data.ProcessSummary.ProcessType == ProcessType.Case)
			{
				foreach (Variable variable in process.VariableStore.CaseVariables)
				{
					if (variable.VariableType == VariableType.DataObject)
					{
						dataObjectVariables.Add(variable);
					}
				}
			}

			foreach (Variable variable in process.VariableStore.ServerVariables)
			{
				if (variable.VariableType == VariableType.DataObject)
				{
					dataObjectVariables.Add(variable);
				}
			}

			if (dataObjectVariables.Count > 0)
			{
				// .NET and web service activities are checked independently rather than as
				// alternatives; each mapping is parsed, rewritten and stored back on the node.
				foreach (Node item in process.Nodes)
				{
					if (item is DotNetActivity && !string.IsNullOrEmpty(((DotNetActivity)item).ParamsMappingXML))
					{
						DotNetActivity activity = item as DotNetActivity;
						parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(activity.ParamsMappingXML, typeof(parameters));
						activity.ParamsMappingXML = UpdateDataObjectParameterSource(parameterEntity, dataObjectVariables);
					}

					if (item is WebServiceActivity)
					{
						WebServiceActivity activity = item as WebServiceActivity;
						if ((activity.WebServiceActivitySummary != null) && !string.IsNullOrEmpty(activity.WebServiceActivitySummary.ParamsMappingXML))
						{
							parameters parameterEntity = (parameters)XmlConverter.ConvertFromXml(activity.WebServiceActivitySummary.ParamsMappingXML, typeof(parameters));
							activity.WebServiceActivitySummary.ParamsMappingXML = UpdateDataObjectParameterSource(parameterEntity, dataObjectVariables);
						}
					}
				}
			}
		}

		/// <summary>
		/// This method update Process/Data/DataObject  ParameterXMLValues in Process/Activites
		/// Backbone
		/// (Be careful while changing this method, multiple occurences of this file needs to changes at same time)
		/// </summary>
		/// <param name="parameterEntity">parameter object</param>
		/// <param name="dataObjectVariables">variable to be updated with dataobject source</param>
		/// <returns>parameter xml</returns>
		[SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Required")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "newFieldId", Justification = "newFieldId is of no use")]
		private string UpdateDataObjectParameterSource(parameters parameterEntity, VariableCollection dataObjectVariables)
		{
			// A source takes part only when it has an underscore after its first character; the
			// name returned by RemoveVarIdPrefix with an empty second argument is compared,
			// ignoring case, with the DataObject variable ids, and a match becomes "DataObject".
			string parameterXML;
			int paramIndex;

			foreach (Parameter param in parameterEntity.param)
			{
				string randomNumber = string.Empty;
				if ((param != null) && !string.IsNullOrEmpty(param.Source) && param.Source.IndexOf("_", StringComparison.OrdinalIgnoreCase) > 0)
				{
					(string paramName, string newFieldId) = DataObjectProcessor.RemoveVarIdPrefix(param.Source, randomNumber);
					foreach (Variable dataObjectVariable in dataObjectVariables)
					{
						if (paramName.ToUpper(CultureInfo.InvariantCulture) == dataObjectVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
						{
							param.Source = "DataObject";
						}
					}
				}

				// Members follow the same underscore rule, and their sub-members are then handled
				// by UpdateDataObjectMemberSource.
				foreach (var member in param.Member)
				{
					if (member != null && !string.IsNullOrEmpty(member.Source) && member.Source.IndexOf("_", StringComparison.OrdinalIgnoreCase) > 0)
					{
						(string paramName, string newFieldId) = DataObjectProcessor.RemoveVarIdPrefix(member.Source, randomNumber);
						foreach (Variable dataObjectVariable in dataObjectVariables)
						{
							if (paramName.ToUpper(CultureInfo.InvariantCulture) == dataObjectVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
							{
								member.Source = "DataObject";
							}
						}
					}

					this.UpdateDataObjectMemberSource(member, dataObjectVariables);
				}
			}

			// The output is trimmed the same way as in ProcessBackbone, starting at the first
			// "<param " after a bare root tag.
			string xmlString = XmlConverter.ConvertToXml(parameterEntity);
			paramIndex = xmlString.IndexOf("<param ", StringComparison.OrdinalIgnoreCase);
			parameterXML = "<parameters>" + xmlString.Substring(paramIndex);
			return parameterXML;
		}

		/// <summary>
		/// This method set process global/data/backbone variables as source for datamodel/case/server variable
		/// Sub Member
		/// (Be careful while changing this method, multiple occurences of this file needs to changes at same time)
		/// </summary>
		/// <param name="member">member object</param>
		/// <param name="dataObjectVariables">variable to be updated with source</param>
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "newFieldId", Justification = "newFieldId is not required")]
		private void UpdateDataObjectMemberSource(Member member, VariableCollection dataObjectVariables)
		{
			// Sub-members use the underscore rule, and a source with no such underscore is
			// compared whole: "Order" with a variable "ORDER" becomes "DataObject". Recursion
			// walks each non-empty sub-member list.
			foreach (Member item in member.SubMember)
			{
				string randomNumber = string.Empty;
				if ((item != null) && (item.Source != null))
				{
					if (item.Source.IndexOf("_", StringComparison.OrdinalIgnoreCase) > 0)
					{
						(string paramName, string newFieldId) = DataObjectProcessor.RemoveVarIdPrefix(item.Source, randomNumber);
						foreach (Variable dataObjectVariable in dataObjectVariables)
						{
							if (paramName.ToUpper(CultureInfo.InvariantCulture) == dataObjectVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture))
							{
								item.Source = "DataObject";
							}
						}
					}
					else
					{
						foreach (Variable dataObjectVariable in dataObjectVariables)
						{
							if ((dataObjectVariable.Identity.Id.ToUpper(CultureInfo.InvariantCulture) == item.Source.ToUpper(CultureInfo.InvariantCulture)))
							{
								item.Source = "DataObject";
							}
						}
					}
				}

				if ((item.SubMember != null) && (item.SubMember.Count > 0))
				{
					this.UpdateDataObjectMemberSource(item, dataObjectVariables);
				}
			}
		}

		/// <summary>
		/// Retrieve the tags pertaining to the existing item and save them against the newly copied item.
		/// </summary>
		/// <param name="existingItemId">the existing processes id</param>
		/// <param name="copiedItemId">the copied processes id</param>
		/// <param name="tagItemType">the Tag Item Type of the item</param>
		private void RetrieveAndSaveTagsForCopiedItem(string existingItemId, string copiedItemId, TagItemType tagItemType)
		{
			// Both reads and writes use the same tag item type, so tags stored under another type
			// for the source item are not copied.
			TagReader tagReader = new TagReader();
			TagWriter tagWriter = new TagWriter();
			
			// Establish TagItemIdentity for the existing item, to retrieve the tags associated with it.
			TagItemIdentity tagItemIdentity = new TagItemIdentity();
			tagItemIdentity.Id = existingItemId;
			tagItemIdentity.ItemType = tagItemType;
			
			// Retrieve any tags associated with the existing item
			TagIdentityCollection tags = tagReader.GetTagsForItem(tagItemIdentity);

			// The copy is tagged only when the source item has at least one tag.
			if (tags.Count > 0)
			{
				TaggedItem taggedItem = new TaggedItem();
				taggedItem.ItemIdentity = new TagItemIdentity();
				taggedItem.ItemIdentity.Id = copiedItemId;
				taggedItem.ItemIdentity.ItemType = tagItemType;
				taggedItem.Tags = tags;

				tagWriter.TagItem(taggedItem);
			}
		}

	    /// <summary>
	    /// This method add AddAuditEntry
	    /// (Be careful while changing this method, multiple occurences of this file needs to changes at same time)
	    /// </summary>
	    /// <param name="resource">resource object</param>
	    /// <param name="process">The process object</param>
	    /// <param name="saveProcessOptions">The process options</param>
	    private void AddAuditEntry(ResourceIdentity resource, Process process, SaveProcessOptions saveProcessOptions)
	    {
	        // Added this methed to reduce cyclomatic complexity and divided in following ifs
	        if (Enums.IsBusinessRule(process.ProcessSummary.ProcessType) && saveProcessOptions != null &&
	            process.AssociatedBusinessRule != null)
	        {
	            // Business rule process types with an associated rule log a rule release or save;
	            // a released custom service logs a custom service release; everything else,
	            // including unreleased custom services and business rules with no associated rule,
	            // logs a process release or save.
	            var businessRuleIdentity = new BusinessRuleIdentity
	                                       {
                    Id = process.AssociatedBusinessRule.Id,
                    Name = process.AssociatedBusinessRule.Name,
                    Version = process.AssociatedBusinessRule.Version
                };

	            if (saveProcessOptions.Release)
	            {
	                AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleReleased, businessRuleIdentity, resource);
	            }
	            else
	            {
	                AuditExecutor.AddBusinessRuleAuditLog(AuditEntryType.BusinessRuleSave, businessRuleIdentity, resource);
	            }
	        }
	        else if (process.ProcessSummary.ProcessType == ProcessType.CustomService && saveProcessOptions != null &&
	                 saveProcessOptions.Release)
	        {
	            var customServiceIdentity = new CustomServiceIdentity()
	                                        {
	                                            Id = process.ProcessIdentity.Id,
	                                            Name = process.ProcessIdentity.Name,
	                                            Version = process.ProcessIdentity.Version
	                                        };
	            AuditExecutor.AddCustomServiceAuditLog(AuditEntryType.CustomServiceRelease, customServiceIdentity,
	                resource);
	        }
	        else
	        {
	        // SaveProcess validates the options before calling this, so they are never null on
	        // this path.
	        if (saveProcessOptions.Release)
	        {
	            AuditExecutor.AddProcessAuditLog(AuditEntryType.ProcessRelease, process.ProcessIdentity, resource);
	        }
	        else
	        {
	            AuditExecutor.AddProcessAuditLog(AuditEntryType.ProcessSave, process.ProcessIdentity, resource);
	            }
	        }
	    }

		/// <summary>
		/// Save sync process used in AddKnowledge nodes based on their parameters.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		/// <param name="processNodes">The node collection in process data.</param>
		public void SaveSyncProcessUsedInAddKBNodes(ProcessIdentity processIdentity, NodeCollection processNodes)
		{
			// Only ComObjectNode activities with design-time type 160 and non-empty mapping XML
			// are read, and only for the one class and method name compared below.
			ArgumentValidator.ValidateForNotNull("processNodes", processNodes);

			ProcessReferenceCollection processReferences = new ProcessReferenceCollection();
			foreach (DotNetActivity activity in processNodes.Where(x => x.NodeType == NodeType.ComObjectNode).Select(x => x as DotNetActivity))
			{
				if (activity.DesignTimeType == 160 &&
					!string.IsNullOrEmpty(activity.ParamsMappingXML))
				{
					ProcessReference processReference = new ProcessReference();
					parameters parameterEntity = null;
					XmlSerializer s = new XmlSerializer(typeof(parameters));

					using (StringReader sr = new StringReader(activity.ParamsMappingXML))
					{
						// DTD processing is prohibited, so mapping XML that contains a DTD fails
						// to parse instead of being expanded.
						XmlTextReader tr = new XmlTextReader(sr) { DtdProcessing = DtdProcessing.Prohibit };
						parameterEntity = (parameters)s.Deserialize(tr);
					}

					if (activity.ClassName == "TaldeRo.Sdk.AIService" && activity.MethodName == "ExecuteAddUpdateDocsRagActivity")
					{
						// The RagFilters member is looked up on the second parameter, at index 1.
						Member ragFilters = parameterEntity.param[1].Member.FirstOrDefault(x => x.Name == "RagFilters");

						if (ragFilters != null && ragFilters.SubMember != null)
						{
							foreach (Member filters in ragFilters.SubMember)
							{
								Member enrichmentSettings = filters.SubMember.FirstOrDefault(item => item.Name == "EnrichmentSettings");

								if (enrichmentSettings != null)
								{
									// A Process entry in EnrichmentSettings is used when present,
									// otherwise the CustomService entry; both give the same
									// reference type, with the Id and Name sub-member values
									// copied onto the reference.
									Member process = enrichmentSettings.SubMember.FirstOrDefault(item => item.Name == "Process");

									processReference = new ProcessReference();
									processReference.ProcessIdentity = processIdentity;

									if (process != null)
									{
										processReference.ReferenceType = ProcessReferenceType.SyncProcessUsedInAddKBActivity;

										Member Id = process.SubMember.FirstOrDefault(item => item.Name == "Id");
										processReference.Id = Id.Value;

										Member name = process.SubMember.FirstOrDefault(item => item.Name == "Name");
										processReference.Name = name.Value;
									}
									else
									{
										Member customService = enrichmentSettings.SubMember.FirstOrDefault(item => item.Name == "CustomService");
										processReference.ReferenceType = ProcessReferenceType.SyncProcessUsedInAddKBActivity;

										Member Id = customService.SubMember.FirstOrDefault(item => item.Name == "Id");
										processReference.Id = Id.Value;

										Member name = customService.SubMember.FirstOrDefault(item => item.Name == "Name");
										processReference.Name = name.Value;
									}
								}

								// Only references with a non-empty name are added, and
								// AddUniqueItem keeps repeats out of the collection.
								if (!string.IsNullOrEmpty(processReference.Name))
								{
									processReferences.AddUniqueItem(processReference);
								}
							}
						}
					}
				}
			}

			// All collected references are written in one call, and only when at least one was
			// found.
			if (processReferences.Count > 0)
			{
				this.AddProcessReferences(processReferences);
			}
		}
	}
}
