/*
 * Builds the export payload for a single-page-app package. It validates the arguments and the
 * session, then works through each artefact kind selected in the package's data. Exported objects
 * are gathered into the shared SpaPackageExportHelper, mostly through SpaPackageExport. Forms,
 * form templates, document templates and miscellaneous files are written by ServerService into a
 * local memory stream, which is the value returned. Processes and capture configuration are
 * written into the caller's zipped stream. Source-control exports skip most artefact kinds.
 * Protected items listed in the package decide which processes are marked protected and which
 * capture groups lose their role access tokens.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO.Compression;
using System.Diagnostics;
using System.Web;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Transactions;
using System.Security.Cryptography;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using System.Web.Configuration;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using System.ServiceModel;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using Core = DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Email;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Server;
using System.ServiceModel.Web;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Users;
using DalsaTix.Core.ImportExport;
using DalsaTix.Common.CustomAttributes;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.SpaPackage;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// Service implementation class for Server package related operations
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
	public partial class PackageService : DefaultServiceBehavior, IPackageService
	{
		/// <summary>
		/// Converts SPA package object into zipped stream
		/// </summary>
		/// <param name="sessionId">Client session identity</param>
		/// <param name="spaPackage">SPA package object</param>
		/// <param name="spaPackageExportHelper">The SPA package export helper object</param>
		/// <param name="zippedstream">Package content stream</param>
		/// <param name="allPackages">Collection of all packages in the system.</param>
		/// <param name="businessRules">The business rule collection</param>
		/// <param name="isSourceControlExport">Flag indicating whether export is for source control</param>
		/// <param name="sourceControlItemsNotCheckedOut">List of items not being exported by source control</param>
		/// <param name="excludeCaptureTrainingSets">Boolean to exchude capture project training sets</param>
		/// <returns>Zipped stream of content</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "zippedstream",Justification = "ok")]
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Needed for code development.")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Required")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
		public Stream GetSpaPackageData(string sessionId, Model.SpaPackages.SpaPackage spaPackage, SpaPackageExportHelper spaPackageExportHelper, Stream zippedstream, SpaPackageCollection allPackages, BusinessRuleCollection businessRules, bool isSourceControlExport, SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = null, bool excludeCaptureTrainingSets = false)
		{
            // These checks run before the try block, so a null package or helper throws straight
            // to the caller and is not wrapped by ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("spaPackage", spaPackage);
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);

            // The exporter carries the source-control flag and the items not checked out, so its
            // Get methods can take them into account without further arguments.
            var spaPackageExport = new SpaPackageExport
            {
                isSourceControlExport = isSourceControlExport,
                sourceControlItemsNotCheckedOut = sourceControlItemsNotCheckedOut
            };
            // This helper is used only near the end, to collect tags for the exported capture
            // artefacts.
            var importExportHelper = new ImportExportHelper();
            // The helper is stamped with this package's identity before any artefact is added to
            // it.
            spaPackageExportHelper.SpaPackageIdentity = spaPackage.SpaPackageIdentity;
            // This local stream receives form, form template, document template and miscellaneous
            // file data; it is separate from zippedstream and is what the method returns.
            Stream stream = new MemoryStream();
            
            //Creating global FormsProtectedItemCollection
            ProtectedItemCollection formProtectedItems = new ProtectedItemCollection();
            // These lists start empty and stay so unless the package lists protected items; the
            // business-rule and capture-group loops below search them.
            ProtectedItemCollection capturePackageProtectedItems = new ProtectedItemCollection();
            ProtectedItemCollection extractionGroupProtectedItems = new ProtectedItemCollection();
            ProtectedItemCollection classificationGroupProtectedItems = new ProtectedItemCollection();
            ProtectedItemCollection folderTypeProtectedItems = new ProtectedItemCollection();

            try
            {
                // Checks the session for read access and may rewrite sessionId through the ref
                // argument; the returned user session is passed to the capture solution and
                // QuickApp exports.
                var userSessionId = SessionValidator.Validate(ref sessionId, false, AclType.Read, PermissionType.None);
              
                ServerService serverService = new ServerService();

                ExportConnectorService exportConnectorService = new ExportConnectorService();

                // IsSpaExport makes GetProcessPackageData add exported processes and skins to the
                // helper instead of only writing them into the stream.
                var exportOptions = new PackageExportOptions { IsSpaExport = true };
                // Protected items are split by artefact type only when the package lists at least
                // one; otherwise the form and process export options keep their existing protected
                // lists.
                if (spaPackage.Data.ProtectedItemsData != null && spaPackage.Data.ProtectedItemsData.ProtectedItems != null
                    && spaPackage.Data.ProtectedItemsData.ProtectedItems.Count > 0)
                {
                    formProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.FormGroup);
                    extractionGroupProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.ExtractionGroup);
                    classificationGroupProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.ClassificationGroup);
                    folderTypeProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.FolderType);
                    capturePackageProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.CapturePackage);
                    // Forms and form templates share one protected list on the form export
                    // options: Form items are assigned first and FormTemplate items are appended
                    // to them.
                    spaPackage.Data.FormExportOptions.ProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.Form);
                    spaPackage.Data.FormExportOptions.ProtectedItems.AddRange(spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.FormTemplate));
                    // Process protected items replace any list already on the package's process
                    // export option; protected forms can add more entries to it below.
                    spaPackage.Data.ProcessExportOption.ProtectedItems = spaPackage.Data.ProtectedItemsData.ProtectedItems.FindItemsOfArtefactType(SpaPackageItemType.Process);
                }

                if (spaPackage.Data.Alerts.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetAlerts(spaPackage, spaPackageExportHelper, spaPackage.Data.AlertExportOption);
                }

                // Assigned later by GetCaptureData and possibly replaced again by the capture
                // configuration export for document types.
                CaptureDataExport captureDataExport;
                if (spaPackage.Data.Forms.Count > 0)
                {
                    bool isTemplateData = false;
                    exportOptions.FormExportOptions = spaPackage.Data.FormExportOptions;
                    exportOptions.Forms = spaPackage.Data.Forms;
                    exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
                    // Regular forms are exported with isTemplateData false and receive the
                    // source-control arguments; the form-template call below does not pass them.
                    serverService.GetFormPackageData(sessionId, exportOptions, stream, isTemplateData, isSourceControlExport, sourceControlItemsNotCheckedOut);

                    // OAuth servers recorded on the form export options' helper are merged into
                    // the package's own list, which the OAuth server export further down reads.
                    spaPackage.Data.OAuthServers.AddUniqueRange(exportOptions.FormExportOptions.SpaPackageExportHelper.OAuthServers);

                    // Currency codes are copied into the helper only when the package also has
                    // forms.
                    if (spaPackage.Data.CurrencyCodes.Count > 0)
                    {
                        spaPackageExportHelper.CurrencyCodes.AddUniqueRange(spaPackage.Data.CurrencyCodes);
                    }
                }
                if (spaPackage.Data.FormTemplates.Count > 0)
                {
                    bool isTemplateData = true;
                    exportOptions.FormExportOptions = spaPackage.Data.FormExportOptions;
                    exportOptions.FormTemplates = spaPackage.Data.FormTemplates;
                    exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
                    serverService.GetFormPackageData(sessionId, exportOptions, stream, isTemplateData);
                }
                
				// Rules already present in the helper are also covered: their identities are
				// merged without duplicates into the package's rule list before GetBusinessRules
				// resolves them against the full businessRules collection.
				if (spaPackage.Data.BusinessRules.Count > 0 || spaPackageExportHelper.BusinessRules.Count > 0)
                {
                    var businessRuleIdentities = new BusinessRuleIdentityCollection();
                    foreach(BusinessRule br in spaPackageExportHelper.BusinessRules)
                    {
                        businessRuleIdentities.Add(br.Identity);
                    }
                    spaPackage.Data.BusinessRules.AddUniqueRange(businessRuleIdentities);
                    spaPackageExport.GetBusinessRules(spaPackage.Data.BusinessRules, spaPackageExportHelper, businessRules);
                    // A protected form item whose id matches a collected rule's id marks that
                    // rule's parent process as protected. For example, a protected item "R1" and
                    // rule "R1" with process "P1" append ProtectedItem("P1", Process). The scan
                    // stops at the first matching rule, and a matching rule with no process adds
                    // nothing.
                    if (spaPackageExportHelper.BusinessRules != null &&  spaPackageExportHelper.BusinessRules.Count > 0 && formProtectedItems != null && formProtectedItems.Count > 0)
                    {
                        foreach (ProtectedItem item in formProtectedItems)
                        {
                            foreach (BusinessRule rule in spaPackageExportHelper.BusinessRules)
                            {
                                if (item.Id == rule.Identity.Id)
                                {
                                    if (rule.ProcessIdentity == null || string.IsNullOrEmpty(rule.ProcessIdentity.Id))
                                    {
                                        break;
                                    }
                                    ProtectedItem temp = new ProtectedItem(rule.ProcessIdentity.Id, SpaPackageItemType.Process);
                                    spaPackage.Data.ProcessExportOption.ProtectedItems.Add(temp);
                                    break;
                                }
                            }       
                        }                
                    }      
                }

				// Receives the capture-package protected items split out above.
				HandleCustomServicesAndGroups(spaPackage, spaPackageExportHelper, spaPackageExport, capturePackageProtectedItems);
                
				if (spaPackage.Data.ImportConnections.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.ExportImportConnections(spaPackage, spaPackageExportHelper);
				}

				if (spaPackage.Data.ImportSources.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.ExportImportSources(spaPackage.Data, spaPackageExportHelper);
				}
				// Process export runs when the package names processes, the helper has gathered
				// process identities, or skins are selected; skins alone are enough.
				if ((spaPackage.Data.Processes.Count > 0 || spaPackageExportHelper.ProcessIdentities.Count > 0 || spaPackage.Data.Skins.Count > 0))
				{
					var fullProcessIdentities = new ProcessIdentityCollection();
					// The two sources are merged without duplicates; for example, package {A, B}
					// and helper {B, C} give {A, B, C}.
					fullProcessIdentities.AddUniqueRange(spaPackage.Data.Processes);
					fullProcessIdentities.AddUniqueRange(spaPackageExportHelper.ProcessIdentities);
					exportOptions.ProcessExportOption = spaPackage.Data.ProcessExportOption;
                    // ProcessExportOption here is the package's own options object, so these two
                    // flags are written onto the package data as well.
                    exportOptions.ProcessExportOption.IncludeProcessAssociationsInPackage = spaPackage.Data.ShowProcessAssociations;
                    exportOptions.ProcessExportOption.ExcludeCaptureProjectTrainingSets = excludeCaptureTrainingSets;
					exportOptions.Processes = fullProcessIdentities;
					exportOptions.Skins = spaPackage.Data.Skins;
					exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
					// Process content goes into the caller's zipped stream; because IsSpaExport is
					// set, the exported processes are also added to the helper.
					this.GetProcessPackageData(sessionId, exportOptions, zippedstream, isSourceControlExport, sourceControlItemsNotCheckedOut);

                    // OAuth servers found while exporting processes join the package list before
                    // the OAuth server export below runs.
                    spaPackage.Data.OAuthServers.AddUniqueRange(exportOptions.ProcessExportOption.SpaPackageExportHelper.OAuthServers);

					// After process export, the helper's SubProcess, BPMProcess, Page, Script and
					// Interface entries are relabelled Function; for example, a Page becomes
					// Function, and every other type is left unchanged.
					for(int i = 0; i < spaPackageExportHelper.Processes.Count; i++)
					{
						if((spaPackageExportHelper.Processes[i].ProcessType == ProcessType.SubProcess) ||
						   (spaPackageExportHelper.Processes[i].ProcessType == ProcessType.BPMProcess) ||
						   (spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Page) ||
						   (spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Script) ||
						   (spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Interface))
						{
							spaPackageExportHelper.Processes[i].ProcessType = ProcessType.Function;
						}
					}
				}

				// Placed after both form and process export, so OAuth servers merged from them are
				// included.
				if (spaPackage.Data.OAuthServers.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.ExportOAuthServers(spaPackage.Data, spaPackageExportHelper);
				}

				if (spaPackage.Data.Targets.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetTargets(spaPackage, spaPackageExportHelper);
				}

				if (spaPackage.Data.Events.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetEvents(spaPackage.Data.Events, spaPackageExportHelper);
				}

				if (spaPackage.Data.WorkAllocationRules.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetWorkAllocationRules(spaPackage.Data.WorkAllocationRules, spaPackageExportHelper);
				}

                if (spaPackage.Data.CaptureSolutionIdentity != null && !isSourceControlExport)
                {
                    // Runs only for non-source-control exports, with both the raw session id and
                    // the validated user session.
                    spaPackageExport.GetCaptureSolution(sessionId, spaPackage.Data.CaptureSolutionIdentity, spaPackageExportHelper, userSessionId, true);
                }

                if (spaPackage.Data.QuickApp != null && !isSourceControlExport)
                {
                    spaPackageExport.GetQuickApp(sessionId, spaPackage.Data.QuickApp, spaPackageExportHelper, userSessionId);
                    // QuickAppType is copied only when a QuickApp is present.
                    spaPackageExportHelper.QuickAppType = spaPackage.Data.QuickAppType;
                }

                if (spaPackage.Data.AIAgentProviders.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetAIProviders(spaPackage.Data.AIAgentProviders, spaPackageExportHelper);
                }

				if (spaPackage.Data.Categories.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetCategories(spaPackage.Data.Categories, spaPackageExportHelper);
				}

				if (spaPackage.Data.Checklists.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetChecklistTemplates(spaPackage.Data.Checklists, spaPackageExportHelper);
				}

				if (spaPackage.Data.ChecklistItems.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetChecklistItems(spaPackage.Data.ChecklistItems, spaPackageExportHelper);
				}

				if (spaPackage.Data.Entities.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetEntityDefinitions(spaPackage.Data.Entities, spaPackageExportHelper);
				}

                // Unlike the neighbouring artefacts, global data models are exported for
                // source-control exports too, and the list is null-checked first.
                if (spaPackage.Data.DataModels != null && spaPackage.Data.DataModels.Count > 0)
                {
                    spaPackageExport.GetGlobalDataModels(spaPackage.Data.DataModels, spaPackageExportHelper);
                }

                captureDataExport = null;
                // When no process options are set, or they ask for extraction and classification
                // data, every capture group listed in the package is exported. Otherwise the else
                // branch keeps only the groups that a package item association also names.
                if (exportOptions != null &&
                    ((exportOptions.ProcessExportOption != null && exportOptions.ProcessExportOption.ExportExtractionClassificationData) ||
                       exportOptions.ProcessExportOption == null))
                {
                    captureDataExport = GetCaptureData(spaPackage.Data.ClassificationGroups, spaPackage.Data.Folders, spaPackage.Data.ExtractionGroups, spaPackage.Data.DocumentTypeVariantCollection,
                        spaPackageExportHelper, zippedstream, isSourceControlExport, sourceControlItemsNotCheckedOut, excludeCaptureTrainingSets, spaPackageExport);
                }
                else
                {
                    // For example, associations {E1, F1} with extraction groups {E1, E2} and
                    // folders {F1} export only E1 and F1; an id matching several kinds is added to
                    // each.
                    var extractionGroupIdentities = new DocumentGroupIdentityCollection();
                    var classificationGroupIdentities = new ClassificationGroupIdentityCollection();
                    var folderTypeIdentities = new FolderTypeIdentityCollection();
                    foreach (PackageItemAssociation association in spaPackage.Data.PackageItemAssociations)
                    {
                        DocumentGroupIdentity extractionGroup = spaPackage.Data.ExtractionGroups.Find(i => i.Id == association.Id);
                        if (extractionGroup != null)
                        {
                            extractionGroupIdentities.AddUnique(extractionGroup);
                        }
                        ClassificationGroupIdentity classificationGroup = spaPackage.Data.ClassificationGroups.Find(i => i.Id == association.Id);
                        if (classificationGroup != null)
                        {
                            classificationGroupIdentities.AddUnique(classificationGroup);
                        }
                        FolderTypeIdentity folderType = spaPackage.Data.Folders.Find(i => i.Id == association.Id);
                        if (folderType != null)
                        {
                            folderTypeIdentities.AddUnique(folderType);
                        }
                    }
                    captureDataExport = GetCaptureData(classificationGroupIdentities, folderTypeIdentities, extractionGroupIdentities, spaPackage.Data.DocumentTypeVariantCollection, spaPackageExportHelper, zippedstream, isSourceControlExport, sourceControlItemsNotCheckedOut, excludeCaptureTrainingSets, spaPackageExport);
                }
                // Each exported extraction group is looked up by a probe item built from its id
                // and type. If the package protected it on this server (ServerId matches
                // GlobalSettings.ServerId), the group's role access tokens are removed; other
                // token types stay.
                foreach (DocumentGroup exportedGroup in spaPackageExportHelper.ExtractionGroups)
                {
                    ProtectedItem newItem = new ProtectedItem(exportedGroup.Identity.Id, SpaPackageItemType.ExtractionGroup);
                    ProtectedItem capturePackageItem = extractionGroupProtectedItems.FindItem(newItem);
                    if (capturePackageItem != null && capturePackageItem.ServerId == GlobalSettings.ServerId)
                    {
                        exportedGroup.ResourceAccessTokens.RemoveAll(token => token.AccessType == AccessType.Role);
                    }
                }
                // Same role-token removal for classification groups protected on this server.
                foreach (ClassificationGroup exportedGroup in spaPackageExportHelper.ClassificationGroups)
                {
                    ProtectedItem newItem = new ProtectedItem(exportedGroup.Identity.Id, SpaPackageItemType.ClassificationGroup);
                    ProtectedItem capturePackageItem = classificationGroupProtectedItems.FindItem(newItem);
                    if (capturePackageItem != null && capturePackageItem.ServerId == GlobalSettings.ServerId)
                    {
                        exportedGroup.ResourceAccessTokens.RemoveAll(token => token.AccessType == AccessType.Role);
                    }
                }
                // Same role-token removal for folder types protected on this server.
                foreach (FolderType exportedGroup in spaPackageExportHelper.FolderTypes)
                {
                    ProtectedItem newItem = new ProtectedItem(exportedGroup.Identity.Id, SpaPackageItemType.FolderType);
                    ProtectedItem capturePackageItem = folderTypeProtectedItems.FindItem(newItem);
                    if (capturePackageItem != null && capturePackageItem.ServerId == GlobalSettings.ServerId)
                    {
                        exportedGroup.ResourceAccessTokens.RemoveAll(token => token.AccessType == AccessType.Role);
                    }
                }

                if (spaPackage.Data.ScanVrsProfiles.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetScanVrsProfiles(spaPackage.Data.ScanVrsProfiles, spaPackageExportHelper);
                }

                if (spaPackage.Data.SeparationProfiles.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetSeparationProfiles(spaPackage.Data.SeparationProfiles, spaPackageExportHelper);
                }

                if (spaPackage.Data.BarcodePatchcodeProfiles.Count > 0 && !isSourceControlExport)
                {                    
                    spaPackageExport.GetBarcodePatchcodeProfiles(spaPackage.Data.BarcodePatchcodeProfiles, spaPackageExportHelper);
                }

                if (spaPackage.Data.PdfGenerationProfiles.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetPdfGenerationProfiles(spaPackage.Data.PdfGenerationProfiles, spaPackageExportHelper);
                }

                if (spaPackage.Data.DocumentConversionProfiles.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetDocumentConversionProfiles(spaPackage.Data.DocumentConversionProfiles, spaPackageExportHelper);

                }
                if (spaPackage.Data.CaptureControlLayouts.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetCaptureControlLayouts(spaPackage.Data.CaptureControlLayouts, spaPackageExportHelper);

                }

				if (spaPackage.Data.Lookups.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetLookups(spaPackage.Data.Lookups, spaPackageExportHelper);
				}

				if (spaPackage.Data.Sites.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetSites(spaPackage.Data.Sites, spaPackageExportHelper);
				}

				if (spaPackage.Data.Themes.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetThemes(spaPackage.Data.Themes, spaPackageExportHelper);
				}

				if (spaPackage.Data.Navigations.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetNavigation(spaPackage.Data.Navigations, spaPackageExportHelper);
				}

				if (spaPackage.Data.WorkTypes.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetWorkTypes(spaPackage.Data.WorkTypes, spaPackageExportHelper);
				}

                if (spaPackage.Data.Formatters.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetFormatters(spaPackage.Data.Formatters, spaPackageExportHelper);
                }

                if (spaPackage.Data.FieldValidators.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetFieldValidators(spaPackage.Data.FieldValidators, spaPackageExportHelper);
                }

				if (spaPackage.Data.Resources.Count > 0 && !isSourceControlExport)
				{
					// Whether group resource members are exported is taken from the package's
					// process export option.
					spaPackageExport.GetResources(spaPackage.Data.Resources, spaPackageExportHelper, spaPackage.Data.ProcessExportOption.ExportGroupResourceMembers);
				}

				if (spaPackage.Data.JobSchedules.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetJobSchedules(spaPackage.Data.JobSchedules, spaPackageExportHelper);
				}

                if (spaPackage.Data.RegularExpressions.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetRegularExpressions(spaPackage.Data.RegularExpressions, spaPackageExportHelper);
                }

                if (spaPackage.Data.Personas.Count > 0 && !isSourceControlExport)
                {
                    // Persona export also receives the session id.
                    spaPackageExport.GetPersonas(spaPackage.Data.Personas, spaPackageExportHelper, sessionId);
                }

                if (spaPackage.Data.Queries.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.GetQueries(spaPackage.Data.Queries, spaPackageExportHelper);
                }

				if (spaPackage.Data.WorkTypes.Count > 0 && !isSourceControlExport)
				{
					spaPackageExport.GetWorkTypes(spaPackage.Data.WorkTypes, spaPackageExportHelper);
				}

				// Languages are appended with AddRange rather than AddUniqueRange, so entries
				// already in the helper are not filtered.
				if (spaPackage.Data.Languages.Count > 0 && !isSourceControlExport)
				{
                    spaPackageExportHelper.Languages.AddRange(spaPackage.Data.Languages);
				}

                // Server variables are read for this server only, filtered to the identities
                // selected in the package, and merged without duplicates.
                if (spaPackage.Data.ServerVariables.Count > 0 && !isSourceControlExport)
                {
                    ServerReader serverReader = new ServerReader();
                    ServerIdentity serverIdentity = new ServerIdentity {Id = GlobalSettings.ServerId};

                    var filter = new ServerVariablesFilter();
                    filter.ServerIdentity = serverIdentity;
                    filter.VariableIdentities = spaPackage.Data.ServerVariables;

                    // The filter carries the same server identity that is passed as the first
                    // argument.
                    var serverVariables = serverReader.GetServerVariables(serverIdentity, filter);
                    spaPackageExportHelper.ServerVariables.AddUniqueRange(serverVariables);
                }

                // Each listed package is resolved by id against allPackages; ids with no match are
                // skipped without error.
                if (spaPackage.Data.Packages != null && !isSourceControlExport)
                {
                    foreach (var packageIdentity in spaPackage.Data.Packages)
                    {
                        Model.SpaPackages.SpaPackage package = allPackages.FirstOrDefault(x => x.SpaPackageIdentity.Id == packageIdentity.Id);
                        if (package != null)
                        {
                            spaPackageExportHelper.Packages.Add(package);
                        }
                    }                    
                }
                // These lists are filled from the package's assets below and drive the separate
                // template, image and miscellaneous-file exports.
                StringCollection documentTemplatePackages = new StringCollection();
                StringCollection miscellaneousFilePackages = new StringCollection();
                AssetIdentityCollection assetPackages = new AssetIdentityCollection();
                if (spaPackage.Data.Assets.Count > 0 && !isSourceControlExport)
                {
                    var inPackageImages = spaPackage.Data.Assets;
                    var nonPackageImages = new AssetIdentityCollection();
                    AssetService assetService = new AssetService();
                    // nonPackageImages starts as a copy of every asset and loses each one claimed
                    // by a specific type, so only unclassified assets reach GetAssets.
                    nonPackageImages.AddRange(inPackageImages);
                    foreach (AssetIdentity asset in inPackageImages)
                    {
                        if (asset.AssetType == AssetType.DocumentTemplate)
                        {
                            documentTemplatePackages.Add(asset.Name);
                            nonPackageImages.Remove(asset);
                        }
                        else if (asset.AssetType == AssetType.Image)
                        {
                            assetPackages.Add(asset);
                            nonPackageImages.Remove(asset);
                        }
                         else if (asset.AssetType == AssetType.Miscellaneous)
                        {
                            miscellaneousFilePackages.Add(asset.Name);
                            nonPackageImages.Remove(asset);
                        }
                    }

                    if(assetPackages.Count > 0 && !isSourceControlExport)
                    {
                        AssetCollection assets = assetService.GetAssets(assetPackages);
                        foreach (AssetIdentity assetIdentity in assetPackages)
                        {
                            // Every requested image must be returned by AssetService; a missing
                            // one raises a user error naming the asset, which the outer catch
                            // turns into a fault and so ends the whole export.
                            if (assets.Find(x => x.Identity.Id == assetIdentity.Id) == null)
                            {
                                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ImportGeneralError), "Asset", assetIdentity.Name));
                            }
                        }
                        // Merged without duplicates into the helper's image list.
                        spaPackageExportHelper.Images.AddUniqueRange(assets);
                    }
                    
                    // Document templates and miscellaneous files are written into the local stream
                    // through ServerService, with the helper attached to the options first.
                    if (documentTemplatePackages.Count > 0 && !isSourceControlExport)
                    {
                        exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
                        serverService.ExportDocumentTemplatesData(documentTemplatePackages, stream, exportOptions);
                    }

                    if (miscellaneousFilePackages.Count > 0 && !isSourceControlExport)
                    {
                        exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
                        serverService.ExportMiscellaneousFilesData(miscellaneousFilePackages, stream, exportOptions);
                    }

                    if (nonPackageImages.Count > 0 && !isSourceControlExport)
                    {
                        spaPackageExport.GetAssets(nonPackageImages, spaPackageExportHelper);
                    }
                }
                // The system-wide extras (note types, hot keys, page renditions) are added only
                // when SystemExportOptions exists and requests them.
                if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludeNoteTypes)
                {
                    spaPackageExport.GetAllNoteTypes(spaPackageExportHelper);
                }

				if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludeHotKeys)
				{
					spaPackageExport.GetHotKeyMappings(spaPackageExportHelper);
				}

                if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludePageRenditions)
                {
                    spaPackageExport.GetPageRenditions(spaPackageExportHelper);
                }

                if(spaPackage.Data.IncludeDevices || spaPackage.Data.IncludeDeviceProfiles || spaPackage.Data.IncludeDeviceSettings)
                {
                    // Device data is stored on the package's own DeviceResponse and is fetched
                    // even for source-control exports.
                    spaPackage.Data.DeviceResponse = GetDevicePackageData(sessionId, spaPackage.Data.IncludeDevices, spaPackage.Data.IncludeDeviceProfiles, spaPackage.Data.IncludeDeviceSettings);
                }
                
                // Overridable device settings, unlike the device data above, are skipped for
                // source-control exports.
                if (spaPackage.Data.IncludeDeviceSettings && !isSourceControlExport)
                {
                    PopulateDeviceOverridableSettings(sessionId, spaPackageExportHelper.DeviceOverridableSettings);
                }                

				// Any existing deployment properties on the helper are replaced. They are then
				// refilled per process listed in the package itself (not the helper's gathered
				// processes), using the system session.
				if (spaPackage.Data.ProcessExportOption != null && spaPackage.Data.ProcessExportOption.IncludeExportConnectorMappings)
				{
					spaPackageExportHelper.ExportConnectorDeploymentProperties = new ConnectorDeploymentPropertyCollection();
					foreach (ProcessIdentity process in spaPackage.Data.Processes)
					{
						spaPackageExportHelper.ExportConnectorDeploymentProperties.AddRange(exportConnectorService.GetProcessDeploymentProperties(GlobalSettings.SystemSessionId, process));
					}
				}
                
                if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludeNodeColors && !isSourceControlExport)
                {
                    spaPackageExport.GetNodeColors(spaPackageExportHelper);
                }

                // For each document type of each exported extraction group, the first server
                // chunking configuration with a matching document type id is added; types without
                // one add nothing.
                if (spaPackage.Data.ProcessExportOption != null && spaPackage.Data.ProcessExportOption.IncludeDocumentTypeChunking && !isSourceControlExport)
                {
                    spaPackageExportHelper.DocumentTypesChunkingConfigurations = new Model.Integration.RagAI.DocumentTypeChunkingConfigurationCollection();
                    // The configurations come from server-wide AI RAG settings, not from the
                    // package.
                    var docTypesChunkingConfigurations = GlobalSettings.ServerSettings.ServerEntity.AIRagSettings.MimeTypeChunkingConfiguration.DocumentTypesChunkingConfigurations;
                    foreach (DocumentGroup exportedGroup in spaPackageExportHelper.ExtractionGroups)
                    {
                        foreach (var documentType in exportedGroup.DocumentTypes)
                        {
                            var documentTypesChunkingConfigurations = docTypesChunkingConfigurations.Find(x => x.DocumentTypeIdentity.Id == documentType.Identity.Id);
                            if (documentTypesChunkingConfigurations != null)
                            {
                                spaPackageExportHelper.DocumentTypesChunkingConfigurations.Add(documentTypesChunkingConfigurations);
                            }
                        }
                    }
                }

                if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludeReportingTags && !isSourceControlExport)
                {
                    spaPackageExport.GetReportingTags(spaPackageExportHelper);
                }

                if (spaPackage.Data.SystemExportOptions != null && spaPackage.Data.SystemExportOptions.IncludeErrorCodes && !isSourceControlExport)
                {
                    spaPackageExport.GetErrorCodes(spaPackageExportHelper);
                }
                // Field zoom settings are exported only when extraction groups were collected.
                if (spaPackageExportHelper.ExtractionGroups != null && spaPackageExportHelper.ExtractionGroups.Count > 0 && !isSourceControlExport)
                {
                    spaPackageExport.ExportFieldZoomSettings(spaPackageExportHelper);
                }

                // Classification Groups referenced in exported processes are included in the export package.
                if (exportOptions != null)
                {
                    // Same condition as the capture-group choice above: the capture configuration
                    // for the document types of the exported extraction groups is exported as
                    // well.
                    if ((exportOptions.ProcessExportOption != null && exportOptions.ProcessExportOption.ExportExtractionClassificationData) || 
                        exportOptions.ProcessExportOption == null)
                    {
                        if (spaPackageExportHelper.ExtractionGroups.Count > 0)
                        {
                            DocumentTypeIdentityCollection documentTypeIdentities = spaPackageExport.GetDocumentTypesOfDocumentGroups(spaPackageExportHelper.ExtractionGroups);
                            Core.Capture.CaptureConfigurationReader captureConfigReader = new Core.Capture.CaptureConfigurationReader();
                            // For source-control exports the capture export writes into a
                            // throwaway memory stream, so zippedstream receives nothing from this
                            // step.
                            if (isSourceControlExport)
                            {
                                Stream tempStream = new MemoryStream();
                                captureDataExport = captureConfigReader.Export(null, documentTypeIdentities, null,
                                        tempStream, false, false, excludeCaptureTrainingSets);
                            }
                            else
                            {
                                captureDataExport = captureConfigReader.Export(null, documentTypeIdentities, null,
                                zippedstream, false, false, excludeCaptureTrainingSets);
                            }
                            // Capture projects and classification groups from this export are
                            // merged without duplicates into the helper; the earlier
                            // captureDataExport value is replaced.
                            if (captureDataExport != null)
                            {
                                if (captureDataExport.CaptureProjects.Count > 0)
                                {
                                    spaPackageExportHelper.CaptureProjectDataCollection.AddUniqueData(captureDataExport.CaptureProjects);
                                }
                                if (captureDataExport.ClassificationGroups.Count > 0)
                                {
                                    spaPackageExportHelper.ClassificationGroups.AddUniqueRange(captureDataExport.ClassificationGroups);
                                }
                            }
                        }
                    }
                }

                // Global field validators and formatters used by document and folder types are
                // collected for every package type.
                spaPackageExport.GetDocumentAndFolderTypesGlobalFieldValidators(spaPackageExportHelper);
                spaPackageExport.GetDocumentAndFolderTypesFormatters(spaPackageExportHelper);

                // Capture project setup packages skip business rules, lookups and forms referenced
                // by document groups and folder types.
                if (spaPackage.SpaPackageType != SpaPackageType.CaptureProjectSetupPackage)
                {
                    spaPackageExport.GetDocumentGroupBusinessRules(spaPackageExportHelper);
                    spaPackageExport.GetFolderTypesBusinessRules(spaPackageExportHelper);
                    spaPackageExport.GetLookupsUsedInFolderTypes(spaPackageExportHelper);
                    spaPackageExport.GetLookupsUsedInDocumentGroups(spaPackageExportHelper);
                    FormIdentityCollection formsIdentityCollection = new FormIdentityCollection();
                
                    // Forms used by exported document groups and folder types are combined into
                    // one list before export.
                    FormIdentityCollection documentGroupFormIdentityCollection = spaPackageExport.GetFormsUsedInDocumentGroups(spaPackageExportHelper.ExtractionGroups);
                    if (documentGroupFormIdentityCollection != null && documentGroupFormIdentityCollection.Count > 0)
                    {
                        formsIdentityCollection.AddRange(documentGroupFormIdentityCollection);
                    }

                    FormIdentityCollection folderFormIdentityCollection = spaPackageExport.GetFormsUsedInFolderTypes(spaPackageExportHelper.FolderTypes);
                    if (folderFormIdentityCollection != null && folderFormIdentityCollection.Count > 0)
                    {
                        formsIdentityCollection.AddRange(folderFormIdentityCollection);
                    }

                    if (formsIdentityCollection != null && formsIdentityCollection.Count > 0)
                    {
                        spaPackageExportHelper.FormIdentities.AddUniqueRange(formsIdentityCollection);

                        exportOptions.Forms = formsIdentityCollection;
                        exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
                        exportOptions.FormExportOptions = spaPackage.Data.FormExportOptions;
                    
                        // The form export's returned stream replaces the local one, so this is the
                        // stream the method returns.
                        stream = serverService.GetFormPackageData(sessionId, exportOptions, stream);
                    }
                }

                // Tags are gathered for the exported folder types, extraction groups,
                // classification groups and data models; the first two artefact arguments are
                // null.
                importExportHelper.GetTagsForArtifacts(spaPackageExportHelper.TaggedItems, null, null, spaPackageExportHelper.FolderTypes,
                        spaPackageExportHelper.ExtractionGroups, spaPackageExportHelper.ClassificationGroups, spaPackageExportHelper.DataModels);

				// Add missing Business Rule's parent processes.

				foreach (BusinessRule rule in spaPackageExportHelper.BusinessRules)
				{
                    // A collected rule without a ProcessIdentity is skipped here. When its
                    // parent process was not exported, the process is added to the accumulated
                    // process set and the process export runs again with that whole set. The
                    // helper's process types are then remapped once more.
                    if (rule.ProcessIdentity != null && spaPackageExportHelper.Processes.FindIndex(x => x.Process.Id == rule.ProcessIdentity.Id) == -1)
                    {
                        exportOptions.ProcessExportOption = spaPackage.Data.ProcessExportOption;
                        exportOptions.ProcessExportOption.IncludeProcessAssociationsInPackage = spaPackage.Data.ShowProcessAssociations;
                        // Processes is null when the earlier process export did not run, so a new
                        // collection is created before the rule's process is added.
                        if (exportOptions.Processes == null)
                        {
                            exportOptions.Processes = new ProcessIdentityCollection();
                        }

                        exportOptions.Processes.AddUnique(rule.ProcessIdentity);
						exportOptions.Skins = spaPackage.Data.Skins;
						exportOptions.SpaPackageExportHelper = spaPackageExportHelper;
						// This call passes no source-control arguments, so the defaults (false and
						// null) apply.
						this.GetProcessPackageData(sessionId, exportOptions, zippedstream);	 

						// Same relabelling of SubProcess, BPMProcess, Page, Script and Interface
						// to Function, repeated because the process export just added new entries.
						for (int i = 0; i < spaPackageExportHelper.Processes.Count; i++)
						{
							if ((spaPackageExportHelper.Processes[i].ProcessType == ProcessType.SubProcess) ||
								(spaPackageExportHelper.Processes[i].ProcessType == ProcessType.BPMProcess) ||
								(spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Page) ||
								(spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Script) ||
								(spaPackageExportHelper.Processes[i].ProcessType == ProcessType.Interface))
							{
								spaPackageExportHelper.Processes[i].ProcessType = ProcessType.Function;
							}
						}
                    }
				}

                // Unlock QuickApp / Solution before Export and delete Package record
                if ((spaPackage.Data.QuickApp != null && !string.IsNullOrEmpty(spaPackage.Data.QuickApp.Id)) || (spaPackage.Data.CaptureSolutionIdentity != null && !string.IsNullOrEmpty(spaPackage.Data.CaptureSolutionIdentity.Id)))
                {
                    // Runs only after all artefacts are collected. The package is force-unlocked
                    // first, then deleted, when it carries a QuickApp or capture solution with a
                    // non-empty id.
                    UnlockPackageByForce(sessionId, spaPackage.SpaPackageIdentity);
                    DeletePackage(sessionId, spaPackage.SpaPackageIdentity);
                }
                //Get all the document type retention policies
                if (spaPackage.Data.ProcessExportOption != null && spaPackage.Data.ProcessExportOption.IncludeDocumentTypeRetentionPolicy)
                {
                    // Works like the chunking step: for each document type of each exported
                    // extraction group, the first matching server-wide retention policy is added
                    // to a fresh collection.
                    spaPackageExportHelper.DocumentTypeRetentionPolicyCollection = new Model.RetentionPolicy.DocumentTypeRetentionPolicyCollection();
                    var docTypeRetentionPolicies = GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.DocumentTypeRetentionPolicies;
                    foreach (DocumentGroup exportedGroup in spaPackageExportHelper.ExtractionGroups)
                    {
                        foreach (var documentType in exportedGroup.DocumentTypes)
                        {
                            var docTypeRetentionPolicy = docTypeRetentionPolicies.Find(x => x.DocumentTypeId == documentType.Identity.Id);
                            if (docTypeRetentionPolicy != null)
                            {
                                spaPackageExportHelper.DocumentTypeRetentionPolicyCollection.Add(docTypeRetentionPolicy);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including the missing-asset user error, is wrapped
                // as a service fault.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Returns the local stream of form and file content; processes and capture data went
            // into the zippedstream the caller supplied.
            return stream;
		}

        /// <summary>
        /// Exports the processes and skins of the export options. For a single-page-app package they are
        /// collected into the options' SpaPackageExportHelper (which the package writer reads); otherwise
        /// the process export writes them into the zipped stream.
        /// </summary>
        private Stream GetProcessPackageData(string sessionId, Model.Package.PackageExportOptions packageExportOptions, Stream zippedStream, bool isSourceControlExport = false, Model.SourceControl.SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = null)
        {
            // When the package options carry no process options, a default instance is used;
            // otherwise the shared instance is updated in place with the SPA flag and helper.
            Model.Processes.ProcessExportOptions processExportOptions = packageExportOptions.ProcessExportOption ?? new Model.Processes.ProcessExportOptions();
            processExportOptions.IsSpaExport = packageExportOptions.IsSpaExport;
            processExportOptions.SpaPackageExportHelper = packageExportOptions.SpaPackageExportHelper;

            ProcessService processService = new ProcessService();
            // Processes are exported only when at least one identity is given; the exported
            // results are added to the helper without duplicates, and only for SPA exports with a
            // helper.
            if (packageExportOptions.Processes != null && packageExportOptions.Processes.Count > 0)
            {
                Model.Processes.ExportedProcessCollection exportedProcesses = processService.ExportProcesses(sessionId, packageExportOptions.Processes, processExportOptions, zippedStream);
                if (packageExportOptions.IsSpaExport && packageExportOptions.SpaPackageExportHelper != null)
                {
                    packageExportOptions.SpaPackageExportHelper.Processes.AddUniqueData(exportedProcesses);
                }
            }

            if (packageExportOptions.Skins != null && packageExportOptions.Skins.Count > 0)
            {
                // Skins are exported without a stream; their results reach the helper under the
                // same SPA condition.
                Model.Processes.ExportedProcessCollection exportedSkins = processService.ExportProcessSkins(sessionId, packageExportOptions.Skins);
                if (packageExportOptions.IsSpaExport && packageExportOptions.SpaPackageExportHelper != null)
                {
                    packageExportOptions.SpaPackageExportHelper.Skins.AddUniqueData(exportedSkins);
                }
            }

            // Returns the same stream that was passed in.
            return zippedStream;
        }
    }
}
