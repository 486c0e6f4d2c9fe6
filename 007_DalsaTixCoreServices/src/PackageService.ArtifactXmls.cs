/*
 * Writes the XML of every artifact kind gathered for a package export into one output stream. The
 * export helpers of all packages involved are first folded into one merged helper. Each non-empty
 * artifact list is then turned into XML and passed to ImportExportHelper.SaveArtifactAsXml with a
 * name and a category string, in the fixed order the code lists them. Business rules, languages
 * and checklist data are deduplicated here. Device data, resource extensions and capture solution
 * documents come from the package settings, the server and CaptureDocumentProcessor rather than
 * from the merged lists.
 */
namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Web;
    using System.Web.Http;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Capture;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Checklists;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.OAuthServer;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Upgrade;
    

    #region PackageService Class

    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        /// <summary>
        /// Writes one SaveArtifactAsXml call per artifact group, or per item for skins, languages,
        /// forms, form templates and queries, so the order of the blocks below is the order of the
        /// writes. The helper collection must hold at least one element. sessionId is used only
        /// when a capture solution's uploaded documents are exported. The per-package form info
        /// blocks read the original collection, not the merged helper, so each package's info stays
        /// separate.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is fine for this case as this method needs to handle all types of artifacts")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is fine for this case as this method needs to handle all types of artifacts")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmantainableCode", Justification = "Required.")]
        private void SaveIndividualArtifactXmls(Stream memoryStream, BaseCollection<SpaPackageExportHelper> spaPackageExportHelperCollection, SpaPackage spaPackage, string sessionId, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            // Aggregate folds from the left, so helpers A, B, C become
            // A.GetAggregateObject(B).GetAggregateObject(C). A single helper is returned as is,
            // with no GetAggregateObject call. An empty collection makes Aggregate throw
            // InvalidOperationException before anything is written.
            SpaPackageExportHelper mergedRsosulesApplied = spaPackageExportHelperCollection.Aggregate((item1, item2) => item1.GetAggregateObject(item2));

            ImportExportHelper importExportHelper = new ImportExportHelper();

            // Only this list and the next four are null-checked. Every later collection has its
            // Count read directly, so the merged helper must supply non-null instances for them or
            // a NullReferenceException stops the export partway through.
            if (mergedRsosulesApplied.BusinessRules != null && mergedRsosulesApplied.BusinessRules.Count > 0)
            {
                BusinessRuleCollection businessRules = new BusinessRuleCollection();
                // Keeps the first rule seen for each Identity.Id, so rule ids R1, R2, R1 produce a
                // collection of R1 and R2. Every candidate is checked against the rules kept so
                // far, so the cost grows with the square of the rule count.
                foreach (var businessRule in mergedRsosulesApplied.BusinessRules)
                {
                    if (businessRules.Find(x => x.Identity.Id == businessRule.Identity.Id) == null)
                    {
                        businessRules.Add(businessRule);
                    }
                }

                // The whole deduplicated set is written as one XML document rather than one entry
                // per rule.
                importExportHelper.SaveArtifactAsXml(memoryStream, businessRules.ConvertToXml(), "BusinessRule", "BusinessRule");
            }

            if (mergedRsosulesApplied.DataModels != null && mergedRsosulesApplied.DataModels.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.DataModels.ConvertToXml(), "DataModel", "DataModel");
            }

            if (mergedRsosulesApplied.CurrencyCodes != null && mergedRsosulesApplied.CurrencyCodes.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.CurrencyCodes.ConvertToXml(), "CurrencyCode", "CurrencyCode");
            }

            if (mergedRsosulesApplied.CustomServices != null && mergedRsosulesApplied.CustomServices.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.CustomServices.ConvertToXml(), "CustomService", "CustomService");
            }

            if (mergedRsosulesApplied.CustomServiceGroups != null && mergedRsosulesApplied.CustomServiceGroups.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.CustomServiceGroups.ConvertToXml(), "CustomServiceGroup", "CustomServiceGroup");
            }

            if (mergedRsosulesApplied.ThreadPools.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ThreadPools.ConvertToXml(), "ThreadPool", "ThreadPool");
            }

            if (mergedRsosulesApplied.TaggedItems.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.TaggedItems.ConvertToXml(), "Tag", "Tag");
            }

            if (mergedRsosulesApplied.Skins.Count > 0)
            {
                // Each skin already carries its own XML and is written separately. Its name is
                // FileName with every ".xml" removed, so "Dark.xml" is saved under "Dark" with the
                // category "Skin".
                foreach (ExportedProcess skinData in mergedRsosulesApplied.Skins)
                {
                    importExportHelper.SaveArtifactAsXml(memoryStream, skinData.Xml, skinData.FileName.Replace(".xml", string.Empty), "Skin");
                }
            }

            if (mergedRsosulesApplied.MiscellaneousFiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.MiscellaneousFiles.ConvertToXml(), "MiscellaneousFiles", "MiscellaneousFiles");
            }

            if (mergedRsosulesApplied.Assets.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Assets.ConvertToXml(), "Asset", "Asset");
            }

            if (mergedRsosulesApplied.RegularExpressions.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.RegularExpressions.ConvertToXml(), "RegularExpression", "RegularExpression");
            }

            if (mergedRsosulesApplied.Personas.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Personas.ConvertToXml(), "Persona", "Persona");
            }

            if (mergedRsosulesApplied.Languages.Count > 0)
            {
                // Deduplicates by Name with the default, case-sensitive string comparer, and the
                // first language of each name wins. Names "en", "fr", "en" give two writes, while
                // "en" and "EN" are kept as two different languages.
                var savedLanguageNames = new HashSet<string>();
                foreach (var item in mergedRsosulesApplied.Languages)
                {
                    // HashSet.Add returns false for a name already present, so a repeat is skipped
                    // without a separate Contains lookup.
                    if (savedLanguageNames.Add(item.Name))
                    {
                        importExportHelper.SaveArtifactAsXml(memoryStream, item.ConvertToXml(), item.Name, "Language");
                    }
                }
            }

            // Items and templates share one ChecklistsData document, which is written when either
            // list has entries, for example two items and no templates.
            if (mergedRsosulesApplied.ChecklistItems.Count > 0 || mergedRsosulesApplied.ChecklistTemplates.Count > 0)
            {
                var checklistsData = new ChecklistsData();
                checklistsData.ChecklistItems.AddUniqueData(mergedRsosulesApplied.ChecklistItems);
                checklistsData.ChecklistTemplates.AddUniqueData(mergedRsosulesApplied.ChecklistTemplates);

                importExportHelper.SaveArtifactAsXml(memoryStream, checklistsData.ConvertToXml(), "ChecklistData", "ChecklistData");
            }

            if (mergedRsosulesApplied.ServerVariables.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ServerVariables.ConvertToXml(), "ServerVariable", "ServerVariable");
            }

            // Device data is read from the package settings, not from the merged helpers. It is
            // written only when at least one of the three include flags is set and DeviceResponse
            // holds text, and it goes out as the stored string without conversion.
            if (spaPackage.Data.IncludeDevices
                || spaPackage.Data.IncludeDeviceProfiles
                || spaPackage.Data.IncludeDeviceSettings)
            {
                if (!string.IsNullOrEmpty(spaPackage.Data.DeviceResponse))
                {
                    importExportHelper.SaveArtifactAsXml(memoryStream, spaPackage.Data.DeviceResponse, "Devices", "Devices");
                }
            }

            if (mergedRsosulesApplied.ServerXmlExpressionVariables.Count > 0)
            {
                // Uses the same name, "ServerVariable", as the server variable block above, but
                // passes a different category, "ServerXmlExpressionVariable", as the fourth
                // argument.
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ServerXmlExpressionVariables.ConvertToXml(), "ServerVariable", "ServerXmlExpressionVariable");
            }

            if (mergedRsosulesApplied.GlobalVariables.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.GlobalVariables.ConvertToXml(), "GlobalVariable", "GlobalVariable");
            }

            if (mergedRsosulesApplied.CaptureControlLayouts.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.CaptureControlLayouts.ConvertToXml(), "CaptureControlLayout", "CaptureControlLayout");
            }

            if (mergedRsosulesApplied.ScanVrsProfiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ScanVrsProfiles.ConvertToXml(), "ScanVrsProfile", "ScanVrsProfile");
            }

            if (mergedRsosulesApplied.SeparationProfiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.SeparationProfiles.ConvertToXml(), "SeparationProfile", "SeparationProfile");
            }

            if (mergedRsosulesApplied.BarcodePatchcodeProfiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.BarcodePatchcodeProfiles.ConvertToXml(), "BarcodePatchcodeProfile", "BarcodePatchcodeProfile");
            }

            if (mergedRsosulesApplied.PdfGenerationProfiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.PdfGenerationProfiles.ConvertToXml(), "PdfGenerationProfile", "PdfGenerationProfile");
            }

            if (mergedRsosulesApplied.DocConversionProfiles.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.DocConversionProfiles.ConvertToXml(), "DocumentConversionProfile", "DocumentConversionProfile");
            }

            if (mergedRsosulesApplied.ExtractionGroups.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ExtractionGroups.ConvertToXml(), "ExtractionGroup", "ExtractionGroup");
            }

            if (mergedRsosulesApplied.FolderTypes.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.FolderTypes.ConvertToXml(), "FolderType", "FolderType");
            }

            if (mergedRsosulesApplied.ClassificationGroups.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ClassificationGroups.ConvertToXml(), "ClassificationGroup", "ClassificationGroup");
            }

            if (mergedRsosulesApplied.DocumentTypeVariantCollection.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.DocumentTypeVariantCollection.ConvertToXml(), "DocumentTypeVariant", "DocumentTypeVariant");
            }

            // Capture projects go through SpaPackageExport, and the stream it returns replaces
            // memoryStream for the rest of this method. Every later SaveArtifactAsXml call writes
            // to that returned stream. The caller's own variable still refers to the stream it
            // passed in.
            if (mergedRsosulesApplied.CaptureProjectDataCollection.Count > 0)
            {
                memoryStream = new SpaPackageExport().ExportCaptureProjectsPackage(memoryStream, mergedRsosulesApplied);
            }

            if (mergedRsosulesApplied.Entities.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Entities.ConvertToXml(), "EntityDefinition", "EntityDefinition");
            }

            if (mergedRsosulesApplied.Lookups.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Lookups.ConvertToXml(), "Lookup", "Lookup");
            }

            if (mergedRsosulesApplied.WorkerResources.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.WorkerResources.ConvertToXml(), "Resource", "Resource");
            }

            if (mergedRsosulesApplied.WorkerGroupResources.Count > 0)
            {
                // Group resources share the "Resource" category with worker resources and are told
                // apart by the name "GroupResource".
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.WorkerGroupResources.ConvertToXml(), "GroupResource", "Resource");
            }

            // Resource extensions are read live from the server through ServerReader, not from the
            // merged helpers. They are written only when the export option asks for them and the
            // reader returns a definition. A null result skips the write without error.
            if (spaPackage.Data.ProcessExportOption.ExportResourcesExtensions)
            {
                var extensions = new ServerReader().GetResourceEntityDef();
                if (extensions != null)
                {
                    importExportHelper.SaveArtifactAsXml(memoryStream, extensions.ConvertToXml(), "ResourceExtensions", "Resource");
                }
            }

            if (mergedRsosulesApplied.Categories.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Categories.ConvertToXml(), "Category", "Category");
            }

            // A capture solution with a null or empty Id is treated as absent. When it is present,
            // its XML is written first and its uploaded documents folder follows.
            if (mergedRsosulesApplied.CaptureSolution != null && !string.IsNullOrEmpty(mergedRsosulesApplied.CaptureSolution.Id))
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.CaptureSolution.ConvertToXml(), "CaptureSolution", "CaptureSolution");
                SaveCaptureSolutionFolderAndDocumentsAsXml(sessionId, mergedRsosulesApplied, importExportHelper, memoryStream);
            }

            if (mergedRsosulesApplied.QuickApp != null && !string.IsNullOrEmpty(mergedRsosulesApplied.QuickApp.Id))
            {
                // Picks one string that serves as both name and category. QuickRpa gives
                // "QuickRpa", QuickAIAgent gives "QuickAIAgent", and any other QuickAppType value,
                // including the default, keeps "QuickApp".
                var appType = "QuickApp";
                if (mergedRsosulesApplied.QuickAppType == QuickAppType.QuickRpa)
                {
                    appType = "QuickRpa";
                }
                else if (mergedRsosulesApplied.QuickAppType == QuickAppType.QuickAIAgent)
                {
                    appType = "QuickAIAgent";
                }
                
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.QuickApp.ConvertToXml(), appType, appType);
            }

            if (mergedRsosulesApplied.Formatters.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Formatters.ConvertToXml(), "FieldFormatter", "FieldFormatter");
            }

            if (mergedRsosulesApplied.FieldValidators.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.FieldValidators.ConvertToXml(), "GlobalFieldValidator", "GlobalFieldValidator");
            }

            if (mergedRsosulesApplied.Navigations.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Navigations.ConvertToXml(), "Navigation", "Navigation");
            }

            if (mergedRsosulesApplied.Themes.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Themes.ConvertToXml(), "Theme", "Theme");
            }

            if (mergedRsosulesApplied.Sites.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Sites.ConvertToXml(), "Site", "Site");
            }

            if (mergedRsosulesApplied.WorkTypes.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.WorkTypes.ConvertToXml(), "WorkType", "WorkType");
            }

            if (mergedRsosulesApplied.JobSchedules.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.JobSchedules.ConvertToXml(), "JobSchedule", "JobSchedule");
            }

            if (mergedRsosulesApplied.DocumentTemplates.Count > 0)
            {
                // Document templates are written under the "Asset" category with the name
                // "DocumentTemplates", so they sit beside the assets written earlier without
                // replacing them by name.
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.DocumentTemplates.ConvertToXml(), "DocumentTemplates", "Asset");
            }

            if (mergedRsosulesApplied.DotNetReferences.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.DotNetReferences.ConvertToXml(), "DotNetAssemblies", "DotNetAssemblies");
            }

            if (mergedRsosulesApplied.Forms.Count > 0)
            {
                foreach (ExportedForm exportedForm in mergedRsosulesApplied.Forms)
                {
                    // Builds a versioned name such as "Invoice_V3" for Id "Invoice" and Version 3.
                    // The invariant culture keeps the version text the same whatever the server's
                    // locale, so two versions of one form get different names.
                    string formName = exportedForm.FormIdentity.Id + "_V" + exportedForm.FormIdentity.Version.ToString(CultureInfo.InvariantCulture);
                    importExportHelper.SaveArtifactAsXml(memoryStream, exportedForm.Xml, formName, "Form");
                }

                // Writes a forms info document for each package that has both info XML and forms.
                // The package being exported gets "FormsInfo" and every other package gets
                // "FormsInfo_" plus its id, for example "FormsInfo_P2". Because each package gets
                // its own name, the info of one package is not overwritten by another's.
                foreach (SpaPackageExportHelper spaPackageExportHelper in spaPackageExportHelperCollection)
                {
                    if (!string.IsNullOrWhiteSpace(spaPackageExportHelper.FormInfoXml) && spaPackageExportHelper.Forms.Count > 0)
                    {
                        var fileName = "FormsInfo.xml";
                        if (spaPackageExportHelper.SpaPackageIdentity.Id != spaPackage.SpaPackageIdentity.Id)
                        {
                            fileName = string.Format(CultureInfo.InvariantCulture, @"FormsInfo_{0}.xml", spaPackageExportHelper.SpaPackageIdentity.Id);
                        }

                        // Removing ".xml" turns the built file name back into the plain name used
                        // for every other call, such as "FormsInfo_P2".
                        importExportHelper.SaveArtifactAsXml(memoryStream, spaPackageExportHelper.FormInfoXml, fileName.Replace(".xml", string.Empty), "Form");
                    }
                }
            }

            if (mergedRsosulesApplied.FormTemplates.Count > 0)
            {
                foreach (ExportedForm exportedForm in mergedRsosulesApplied.FormTemplates)
                {
                    // Uses the same Id plus "_V" plus version naming as forms, under the
                    // "FormTemplate" category.
                    string formName = exportedForm.FormIdentity.Id + "_V" + exportedForm.FormIdentity.Version.ToString(CultureInfo.InvariantCulture);
                    importExportHelper.SaveArtifactAsXml(memoryStream, exportedForm.Xml, formName, "FormTemplate");
                }

                foreach (SpaPackageExportHelper spaPackageExportHelper in spaPackageExportHelperCollection)
                {
                    // Template info uses the same "FormsInfo" and "FormsInfo_{id}" names as the
                    // form block. It is written under the "FormTemplate" category, and that
                    // category keeps it apart from the form info of the same package.
                    if (!string.IsNullOrWhiteSpace(spaPackageExportHelper.FormTemplateInfoXml) && spaPackageExportHelper.FormTemplates.Count > 0)
                    {
                        var fileName = "FormsInfo.xml";
                        if (spaPackageExportHelper.SpaPackageIdentity.Id != spaPackage.SpaPackageIdentity.Id)
                        {
                            fileName = string.Format(CultureInfo.InvariantCulture, @"FormsInfo_{0}.xml", spaPackageExportHelper.SpaPackageIdentity.Id);
                        }

                        importExportHelper.SaveArtifactAsXml(memoryStream, spaPackageExportHelper.FormTemplateInfoXml, fileName.Replace(".xml", string.Empty), "FormTemplate");
                    }
                }
            }

            if (mergedRsosulesApplied.Alerts.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Alerts.ConvertToXml(), "Alert", "Alert");
            }

            if (mergedRsosulesApplied.Targets.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Targets.ConvertToXml(), "Target", "Target");
            }

            if (mergedRsosulesApplied.Events.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Events.ConvertToXml(), "Event", "Event");
            }

            if (mergedRsosulesApplied.WorkAllocationRules.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.WorkAllocationRules.ConvertToXml(), "WorkAllocationRule", "WorkAllocationRule");
            }

            // The second pass over the capture projects collects the ProjectInfo of each project
            // into one document. It runs after the project package export, adds every entry
            // without deduplication, and writes to the stream that the export returned.
            if (mergedRsosulesApplied.CaptureProjectDataCollection.Count > 0)
            {
                ProjectInfoCollection projectInfoCollection = new ProjectInfoCollection();
                foreach (var captureProjectData in mergedRsosulesApplied.CaptureProjectDataCollection)
                {
                    projectInfoCollection.Add(captureProjectData.ProjectInfo);
                }

                importExportHelper.SaveArtifactAsXml(memoryStream, projectInfoCollection.ConvertToXml(), "CaptureProjectsData", "CaptureProjectsData");
            }

            if (mergedRsosulesApplied.Queries.Count > 0)
            {
                // One XML document per query, named by its Identity.Id. Two queries with the same
                // id are both written under that name.
                foreach (Query queryData in mergedRsosulesApplied.Queries)
                {
                    importExportHelper.SaveArtifactAsXml(memoryStream, queryData.ConvertToXml(), queryData.Identity.Id, "Query");
                }
            }

            if (mergedRsosulesApplied.Images.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.Images.ConvertToXml(), "Images", "Images");
            }

            // Export connector deployment properties are written as a single "ExportConnectors"
            // document.
            if (mergedRsosulesApplied.ExportConnectorDeploymentProperties.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ExportConnectorDeploymentProperties.ConvertToXml(), "ExportConnectors", "ExportConnectors");
            }

            if (mergedRsosulesApplied.ImportConnections.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ImportConnections.ConvertToXml(), "ImportConnection", "ImportConnection");
            }

            if (mergedRsosulesApplied.ImportSources.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.ImportSources.ConvertToXml(), "ImportSource", "ImportSource");
            }

            // OAuth servers are written as a single collection document.
            if (mergedRsosulesApplied.OAuthServers.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.OAuthServers.ConvertToXml(), "OAuthServer", "OAuthServer");
            }

            // AI providers are the last group written, so their XML ends up after every other
            // artifact in the stream.
            if (mergedRsosulesApplied.AIProviders.Count > 0)
            {
                importExportHelper.SaveArtifactAsXml(memoryStream, mergedRsosulesApplied.AIProviders.ConvertToXml(), "AIProvider", "AIProvider");
            }
        }    

        /// <summary>
        /// Exports the documents of a capture solution's uploaded docs folder through
        /// CaptureDocumentProcessor, passing along the session id, the shared helper and the
        /// current stream. When the folder id is null or empty nothing is exported, although the
        /// processor is still created.
        /// </summary>
        private void SaveCaptureSolutionFolderAndDocumentsAsXml(string sessionId, SpaPackageExportHelper spaPackageExportHelper, ImportExportHelper importExportHelper, Stream memoryStream)
        {
            CaptureDocumentProcessor documentProcessor = new CaptureDocumentProcessor();
            if (!string.IsNullOrEmpty(spaPackageExportHelper.CaptureSolution.UploadedDocsFolderId))
            {
                documentProcessor.ExportQCSolution(sessionId, spaPackageExportHelper.CaptureSolution.UploadedDocsFolderId, importExportHelper, memoryStream);
            }
        }
    }
    #endregion
}
