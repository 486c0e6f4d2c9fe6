/*
 * Collects the reference data that a process export needs, namely capture profiles, classification
 * groups, document and folder types, categories and web services, and writes each kind into an
 * XmlData by replacing or appending to its Xml string. Capture profiles are found in two steps:
 * process nodes and capture settings add profile identities to collections supplied by the caller,
 * and those identities are then joined against the full profile objects in the server settings.
 * The document and folder type method and the classification group method add categories and
 * category ids to caller-owned collections. GetAndExportCategoriesAsXML later passes those ids on
 * and merges in process categories, so categories gathered earlier reach the category export only
 * if those methods run first. Several methods skip writing XML when IsSpaExport is set, but they
 * still gather data and update the shared collections.
 */
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using NodeReader = DalsaTix.Core.Nodes.NodeReader;

namespace DalsaTix.Core.ImportExport
{
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        /// <summary>
        /// Get and export capture profiles
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="processDetails"></param>
        /// <param name="associatedProcesses"></param>
        /// <param name="classificationGroupIdentityCollection"></param>
        /// <param name="exportOptions"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
        internal bool GetAndExportCaptureProfilesAsXML(
            XmlData existingXmlData,
            Process processDetails,
            ProcessIdentityCollection associatedProcesses,
            ClassificationGroupIdentityCollection classificationGroupIdentityCollection,
            ProcessExportOptions exportOptions)
        {
            var captureProfiles = new CaptureProfiles();

            // These five identity collections start empty and are filled by GetCaptureProfiles;
            // each one later selects which server profiles of its kind are exported.
            var scanVrsProfileIdentityCollection = new ScanVrsProfileIdentityCollection();
            var separationProfileIdentityCollection = new SeparationProfileIdentityCollection();
            var pdfGenerationProfileIdentityCollection = new PdfGenerationProfileIdentityCollection();
            var docConversionProfileIdentityCollection = new DocConversionProfileIdentityCollection();
            var barcodePatchcodeProfileIdentityCollection = new BarcodePatchcodeProfileIdentityCollection();

            // The returned flag gates all server access and XML output. When it is false,
            // existingXmlData is left untouched and false is returned.
            bool isCaptureUsed = GetCaptureProfiles(processDetails, associatedProcesses, classificationGroupIdentityCollection, scanVrsProfileIdentityCollection, separationProfileIdentityCollection, pdfGenerationProfileIdentityCollection, docConversionProfileIdentityCollection, barcodePatchcodeProfileIdentityCollection);

            if (isCaptureUsed)
            {
                // Server settings are read once and their CaptureProfiles are reused for all five
                // joins below.
                var serverReader = new Core.Server.ServerReader();
                var captureProfilesInServer = serverReader.GetServerSettings().ServerEntity.CaptureProfiles;

                // The inner join keeps only server profiles whose Identity.Id appears in the
                // identity collection, in the order of the server list. For example, server
                // profiles A, B and C with referenced ids C and A give A then C. A repeated id in
                // the identity collection yields the matching profile once per occurrence.
                var VrsScanCaptureProfiles = from scanCapture in captureProfilesInServer.ScanVrsProfiles
                                             join processScanCapture in scanVrsProfileIdentityCollection on scanCapture.Identity.Id equals processScanCapture.Id
                                             select scanCapture;

                var SeparationCaptureProfiles = from separationProfile in captureProfilesInServer.SeparationProfiles
                                                join processSeparationCapture in separationProfileIdentityCollection on separationProfile.Identity.Id equals processSeparationCapture.Id
                                                select separationProfile;

                var PdfGenerationProfiles = from pdfProfile in captureProfilesInServer.PdfGenerationProfiles
                                            join processPdfProfile in pdfGenerationProfileIdentityCollection on pdfProfile.Identity.Id equals processPdfProfile.Id
                                            select pdfProfile;

                var DocumentConversionProfiles = from documentConversionProfile in captureProfilesInServer.DocConversionProfiles
                                                 join
                                                     processDocumentConversionProfile in docConversionProfileIdentityCollection
                                                     on documentConversionProfile.Identity.Id equals
                                                     processDocumentConversionProfile.Id
                                                 select documentConversionProfile;

                var BarcodePatchcodeProfiles = from barcodePatchcodeProfile in captureProfilesInServer.BarcodePatchcodeProfiles
                                               join
                                                   processBarcodePatchcodeProfile in barcodePatchcodeProfileIdentityCollection
                                                   on barcodePatchcodeProfile.Identity.Id equals
                                                   processBarcodePatchcodeProfile.Id
                                               select barcodePatchcodeProfile;

                captureProfiles = new CaptureProfiles();

                // ToList forces each deferred join to run here, against the server settings
                // already loaded.
                captureProfiles.ScanVrsProfiles.AddRange(VrsScanCaptureProfiles.ToList());
                captureProfiles.SeparationProfiles.AddRange(SeparationCaptureProfiles.ToList());
                captureProfiles.PdfGenerationProfiles.AddRange(PdfGenerationProfiles.ToList());
                captureProfiles.DocConversionProfiles.AddRange(DocumentConversionProfiles.ToList());
                captureProfiles.BarcodePatchcodeProfiles.AddRange(BarcodePatchcodeProfiles.ToList());

                // For an SPA export the matched profiles are built but not written, and the method
                // still returns true.
                if (!exportOptions.IsSpaExport)
                {
                    /*Add capture profiles to export xml*/
                    var xmlElementCaptureProfilesList = existingXmlData.Document.CreateElement("captureprofileslist");
                    var xmlElementCaptureProfileSettings = existingXmlData.Document.CreateElement("captureprofilesettings");
                    // The serialized profiles are assigned as InnerText, so they are escaped and
                    // stored as text inside captureprofilesettings rather than as child elements.
                    xmlElementCaptureProfileSettings.InnerText = XmlConverter.ConvertToXml(captureProfiles);

                    xmlElementCaptureProfilesList.AppendChild(xmlElementCaptureProfileSettings);
                    // The elements are created from existingXmlData.Document but never inserted
                    // into it; only their OuterXml string is used, and it replaces any previous
                    // Xml value.
                    var outerXml = xmlElementCaptureProfilesList.OuterXml;
                    existingXmlData.Xml = outerXml; ;
                }
            }

            return isCaptureUsed;
        }

        /// <summary>
        /// Gets and exports document and folder types
        /// </summary>
        /// <param name="existingXmlData"></param>
        /// <param name="categories"></param>
        /// <param name="options"></param>
        /// <param name="captureDataExport"></param>
        internal void GetAndExportDocumentAndFolderTypesAsXML(XmlData existingXmlData, StringCollection categoryIdCollection, CategoryCollection categories, ProcessExportOptions options, CaptureDataExport captureDataExport)
        {
            // Categories and ids are first gathered into local collections and then merged into
            // the caller's collections, so that duplicates can be removed before the merge.
            CategoryCollection exportCategory = new CategoryCollection();
            StringCollection exportCategoryIdCollection = new StringCollection();
            var svc = new Core.Categories.CategoryReader();
            // Each folder type's category identity is resolved to a full category through
            // CategoryReader, and its id is recorded alongside. Folder types are processed before
            // document groups.
            foreach (FolderType eachFolderType in captureDataExport.FolderTypes)
            {
                exportCategory.Add(svc.GetCategory(eachFolderType.Category));
                exportCategoryIdCollection.Add(eachFolderType.Category.Id);
            }
            foreach (DocumentGroup eachDocGroup in captureDataExport.DocumentGroups)
            {
                exportCategory.Add(svc.GetCategory(eachDocGroup.Category));
                exportCategoryIdCollection.Add(eachDocGroup.Category.Id);
            }

            // The caller's categories collection is merged with this call's categories through
            // AddUniqueCategories.
            AddUniqueCategories(categories, exportCategory);
            // Distinct removes ids repeated within this call only, using DistinctStringComparer.
            // Ids already present in categoryIdCollection from earlier calls are not checked here.
            categoryIdCollection.AddRange(exportCategoryIdCollection.Distinct(new DistinctStringComparer()));


            // When ExportExtractionClassificationData is set to true then export both Document Groups and Folder Types. 
            // Otherwise export only Folder Types.
            if (options.ExportExtractionClassificationData && !options.IsSpaExport)
            {
                // The first assignment replaces the existing Xml and the next line appends to it,
                // so the document group XML always comes before the folder type XML.
                existingXmlData.Xml = XmlConverter.ConvertToXml(captureDataExport.DocumentGroups, existingXmlData, options).Xml;
                existingXmlData.Xml += XmlConverter.ConvertToXml(captureDataExport.FolderTypes, existingXmlData, options).Xml;
            }
            else
            {
                // This branch also covers SPA exports. For example,
                // ExportExtractionClassificationData true with IsSpaExport true still exports
                // folder types but no document groups.
                existingXmlData.Xml = XmlConverter.ConvertToXml(captureDataExport.FolderTypes, existingXmlData, options).Xml;
            }
        }


        /// <summary>
        /// Retrieves the associated capture settings of the process
        /// </summary>
        /// <param name="scanProfiles"></param>
        /// <param name="separationProfiles"></param>
        /// <param name="classificationGroupIdentityCollection"></param>
        /// <param name="docConversionProfileIdentityCollection"></param>
        /// <param name="process"></param>
        internal void GetAssociatedProcessCaptureSettings(
            ScanVrsProfileIdentityCollection scanProfiles,
            SeparationProfileIdentityCollection separationProfiles,
            ClassificationGroupIdentityCollection classificationGroupIdentityCollection,
            DocConversionProfileIdentityCollection docConversionProfileIdentityCollection,
            ProcessIdentity process)
        {
            // Capture settings are loaded separately for each associated process identity passed
            // in.
            var reader = new DalsaTix.Core.Processes.ProcessReader();
            var captureSetting = reader.GetProcessCaptureSettings(process);

            // One fixed profile id is removed from the list before the copy. Find returns only the
            // first match, so only one entry with that id is removed. The removal changes the
            // loaded settings object, not the caller's collections.
            ScanVrsProfileIdentity deviceProfile =
                captureSetting.ScanVrsProfiles.Find(
                    profile => profile.Id == "C525FA863EB74348961543C740ED00A0");
            if (deviceProfile != null)
            {
                int index = captureSetting.ScanVrsProfiles.IndexOf(deviceProfile);
                captureSetting.ScanVrsProfiles.RemoveAt(index);
            }

            // List profiles are added with AddRange, while the device-level profiles below go
            // through AddUnique and are added only when present.
            scanProfiles.AddRange(captureSetting.ScanVrsProfiles);
            separationProfiles.AddUnique(captureSetting.SeparationProfile);
            docConversionProfileIdentityCollection.AddRange(captureSetting.DocConversionProfiles);

            if (captureSetting.DeviceScanVrsProfile != null)
            {
                scanProfiles.AddUnique(captureSetting.DeviceScanVrsProfile);
            }

            if (captureSetting.DeviceSeparationProfile != null)
            {
                separationProfiles.AddUnique(captureSetting.DeviceSeparationProfile);
            }

            // A classification group is collected only when it exists and its Id is not null,
            // empty or whitespace. The same rule is applied to every activity type in
            // GetProcessActivityCaptureProfiles.
            if (captureSetting.ClassificationGroup != null && !string.IsNullOrWhiteSpace(captureSetting.ClassificationGroup.Id))
            {
                classificationGroupIdentityCollection.AddUnique(captureSetting.ClassificationGroup);
            }
        }

        /// <summary>
        /// Fetches the details of capture profiles used in the executed process
        /// </summary>
        /// <param name="scanProfiles"></param>
        /// <param name="separationProfiles"></param>
        /// <param name="classificationGroupIdentityCollection"></param>
        /// <param name="pdfGenerationProfileIdentityCollection"></param>
        /// <param name="processIdentity"></param>
        /// <param name="docConversionProfileIdentityCollection"></param>
        /// <param name="barcodePatchcodeProfileIdentityCollection"></param>
        /// <param name="process"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        internal void GetProcessActivityCaptureProfiles(
            ScanVrsProfileIdentityCollection scanProfiles,
            SeparationProfileIdentityCollection separationProfiles,
            ClassificationGroupIdentityCollection classificationGroupIdentityCollection,
            PdfGenerationProfileIdentityCollection pdfGenerationProfileIdentityCollection,
            ProcessIdentity processIdentity,
            DocConversionProfileIdentityCollection docConversionProfileIdentityCollection,
            BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfileIdentityCollection,
            Process process = null)
        {
            var nodesReader = new NodeReader();
            var nodes = new NodeCollection();

            // When no Process is supplied, capture nodes are loaded by identity. When one is
            // supplied, all of its Nodes are scanned as they are, and the switch picks out the
            // capture-related ones.
            if (process == null)
            {
                nodes = nodesReader.GetCaptureNodes(processIdentity);
            }
            else
            {
                //process details are passes to avoid unnecessary call to the database for each process
                nodes = process.Nodes;
            }

            // Each node is routed by NodeType to the collections its activity type can reference.
            // Node types not listed in the switch contribute nothing.
            foreach (var node in nodes)
            {
                switch (node.NodeType)
                {
                    case NodeType.ValidationCaptureActivity:
                        var validationCaptureActivity = node as ValidationCaptureActivity;

                        if (validationCaptureActivity.ClassificationGroup != null && !string.IsNullOrWhiteSpace(validationCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentityCollection.AddUnique(validationCaptureActivity.ClassificationGroup);
                        }

                        break;
                    // A scan activity can contribute to four collections: classification group,
                    // barcode/patchcode profile, separation profile and its list of scan profiles.
                    case NodeType.ScanCaptureActivity:

                        var scanCaptureActivity = node as ScanCaptureActivity;

                        if (scanCaptureActivity.ClassificationGroup != null && !string.IsNullOrWhiteSpace(scanCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentityCollection.AddUnique(scanCaptureActivity.ClassificationGroup);
                        }

                        if (scanCaptureActivity.BarcodePatchcodeProfile != null)
                        {
                            barcodePatchcodeProfileIdentityCollection.AddUnique(scanCaptureActivity.BarcodePatchcodeProfile);
                        }

                        if (scanCaptureActivity.SeparationProfile != null)
                        {
                            separationProfiles.AddUnique(scanCaptureActivity.SeparationProfile);
                        }

                        // The scan profile list is appended with AddRange, unlike the
                        // single-profile activities, which use AddUnique.
                        if (scanCaptureActivity.ScanVrsProfiles.Count > 0)
                        {
                            scanProfiles.AddRange(scanCaptureActivity.ScanVrsProfiles);
                        }
                        break;
                    case NodeType.SeparationClassificationCaptureActivity:

                        var separationCaptureActivity = node as SeparationClassificationCaptureActivity;

                        if (separationCaptureActivity.ClassificationGroup != null && !string.IsNullOrWhiteSpace(separationCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentityCollection.AddUnique(separationCaptureActivity.ClassificationGroup);
                        }
                        if (separationCaptureActivity.SeparationProfile != null)
                        {
                            separationProfiles.AddUnique(separationCaptureActivity.SeparationProfile);
                        }

                        break;
                    case NodeType.ImageProcessingActivity:

                        var imageProcessingActivity = node as ImageProcessingActivity;
                        if (imageProcessingActivity.ScanVrsProfile != null)
                        {
                            scanProfiles.AddUnique(imageProcessingActivity.ScanVrsProfile);
                        }
                        break;

                    case NodeType.DocumentConversionActivity:

                        var documentConversionActivity = node as DocumentConversionActivity;
                        if (documentConversionActivity.DocumentConversionProfile != null)
                        {
                            docConversionProfileIdentityCollection.AddUnique(documentConversionActivity.DocumentConversionProfile);
                        }
                        break;

                    case NodeType.BarcodePatchcodeDetectionActivity:

                        var barcodePatchcodeDetectionActivity = node as BarcodePatchcodeDetectionActivity;
                        if (barcodePatchcodeDetectionActivity.BarcodePatchcodeProfile != null)
                        {
                            barcodePatchcodeProfileIdentityCollection.AddUnique(barcodePatchcodeDetectionActivity.BarcodePatchcodeProfile);
                        }
                        break;
                    case NodeType.DocumentReviewCaptureActivity:

                        var documentReviewCaptureActivity = node as DocumentReviewCaptureActivity;

                        if (documentReviewCaptureActivity.ClassificationGroup != null && !string.IsNullOrWhiteSpace(documentReviewCaptureActivity.ClassificationGroup.Id))
                        {
                            classificationGroupIdentityCollection.AddUnique(documentReviewCaptureActivity.ClassificationGroup);
                        }

                        break;
                    case NodeType.PDFGenerationCaptureActivity:
                        var pdfGenerationCaptureActivity = node as PDFGenerationCaptureActivity;
                        // The PDF activity holds its profile as PdfProfileId, and that identity is
                        // added to the PDF generation collection when it is not null.
                        if (pdfGenerationCaptureActivity.PdfProfileId != null)
                        {
                            pdfGenerationProfileIdentityCollection.AddUnique(pdfGenerationCaptureActivity.PdfProfileId);
                        }
                        break;
                    case NodeType.CompositeActivity:
                        var compositeCaptureActivity = node as CompositeActivity;
                        // Only the scan, separation and classification group collections are
                        // handed to the composite handler. PDF, document conversion and
                        // barcode/patchcode collections are not passed into composite activities.
                        GetCompositeActivityCaptureProfiles(scanProfiles, separationProfiles,
                            classificationGroupIdentityCollection, compositeCaptureActivity);
                        break;
                }
            }
        }

        /// <summary>
        /// Writes the classification groups to XML unless this is an SPA export. In every case it
        /// adds their categories and category ids to the caller's collections for the later
        /// category export.
        /// </summary>
        internal void GetAndExportClassificationGroup(
            XmlData existingXmlData,
            ClassificationGroupCollection classificationGroupCollection,
            StringCollection categoryIdCollection,
            CategoryCollection categories,
            ProcessExportOptions exportOptions)
        {

            CategoryCollection exportCategory = new CategoryCollection();
            StringCollection exportCategoryIdCollection = new StringCollection();

            // When SPA export, don't include classification module in spapackage.xml, because SPA package doesn't support Classification module    
            if (!exportOptions.IsSpaExport)
            {
                // The conversion result replaces existingXmlData.Xml rather than appending to it.
                existingXmlData.Xml = XmlConverter.ConvertToXml(classificationGroupCollection, existingXmlData, exportOptions).Xml;
            }

            //Get categories
            var svc = new DalsaTix.Core.Categories.CategoryReader();

            // Each group's category is resolved to a full category, and its id is recorded,
            // whether or not XML was written above.
            foreach (ClassificationGroup eachClassificationGroup in classificationGroupCollection)
            {
                exportCategory.Add(svc.GetCategory(eachClassificationGroup.Category));
                exportCategoryIdCollection.Add(eachClassificationGroup.Category.Id);
            }

            AddUniqueCategories(categories, exportCategory);
            // As with document and folder types, only ids repeated within this call are removed
            // before they are appended.
            categoryIdCollection.AddRange(exportCategoryIdCollection.Distinct(new DistinctStringComparer()));
        }

        /// <summary>
        /// Builds the final category list from categories gathered earlier plus those of the
        /// process and its associated processes, and writes it to XML unless this is an SPA export.
        /// </summary>
        internal void GetAndExportCategoriesAsXML(
            XmlData existingXmlData,
            ProcessExportOptions exportOptions,
            ProcessIdentityCollection associatedProcesses,
            StringCollection dotNetReferenceIds,
            StringCollection categoryIdCollection,
            CategoryCollection categories)
        {
            // existingXmlData must be non-null, because the method passes it to the converter and
            // may overwrite its Xml.
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            XmlData xmlDataLocal = new XmlData();

            // Categories can have duplicates because they can come from capture activities or 
            // document group or folder types.
            if (categories == null)
            {
                // A collection created here is local to this call, because reassigning the
                // parameter does not change the caller's reference.
                categories = new CategoryCollection();
            }

            // categoryIdCollection carries the ids gathered by the document, folder type and
            // classification group methods into this lookup, together with the parentage,
            // generalized and .NET reference id options.
            var processCategories = GetCategoriesOfProcessAndAssociated(exportOptions.ProcessIdentity, associatedProcesses, categoryIdCollection, exportOptions.WithCategoryParentage, exportOptions.GeneralizedExport, dotNetReferenceIds);

            // AddUniqueRange merges the process categories into the earlier ones, which deals with
            // the duplicates described above.
            categories.AddUniqueRange(processCategories);

            if (categories != null)
            {
                // The conversion runs even for SPA exports, but its result is used only in the
                // non-SPA branch below.
                xmlDataLocal = XmlConverter.ConvertToXml(categories, existingXmlData, exportOptions);
            }

            if (!exportOptions.IsSpaExport)
            {
                existingXmlData.Xml = xmlDataLocal.Xml;
            }
        }

        /// <summary>
        /// Finds the web services used by the associated processes, stores them in the class field
        /// and writes them to XML. When an SPA package helper is present, they are also registered
        /// with it.
        /// </summary>
        internal void GetAndExportWebServicesAsXML(
        XmlData existingXmlData,
        ProcessExportOptions exportOptions,
        ProcessIdentityCollection associatedProcesses)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

            XmlData xmlDataLocal = new XmlData();

            this.webServiceCollection = new WebServiceCollection();

            // The result is kept in the webServiceCollection field, so it stays available to other
            // members of the class after this call.
            this.webServiceCollection = GetWebservicesUsedinProcesses(associatedProcesses, exportOptions);
            
            if (this.webServiceCollection != null)
            {
                xmlDataLocal = XmlConverter.ConvertToXml(this.webServiceCollection, existingXmlData, exportOptions);
                // When a package helper is present, the found services are also added to its
                // WebServices collection through AddUniqueData.
                if (exportOptions.SpaPackageExportHelper != null)
                {
                    exportOptions.SpaPackageExportHelper.WebServices.AddUniqueData(this.webServiceCollection);
                }
            }

            // Unlike the category and capture profile methods, this assignment does not depend on
            // IsSpaExport. When no collection was found, Xml is taken from a newly constructed
            // XmlData.
            existingXmlData.Xml = xmlDataLocal.Xml;
        }
    }
}
