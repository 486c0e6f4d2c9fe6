/*
 * Builds the parts of a package export around a single stream: forms or form templates, their
 * images, the queries their controls use, worker and group resources, associated processes and
 * capture projects. GetFormPackageData is the entry point and calls the other methods in a fixed
 * order, passing the stream along and taking back the stream each returns. When the options mark a
 * SPA export, forms, images, miscellaneous files and resources are collected on the shared
 * SpaPackageExportHelper instead of being written as package entries. In that mode a requested
 * item missing from the loaded results raises an ItemNotFound user exception.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Queries;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Services
{
    //DO NOT RENAME THIS CLASS
    public partial class ServerService : DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IServerService
    {
        /// <summary>
        /// Returns data untouched when data is null or the name list is null or empty; otherwise
        /// packageExportOptions must be non-null, because IsSpaExport is read without a check.
        /// Names are turned into miscellaneous-file identities and loaded through AssetService.
        /// Outside SPA mode each asset is written as its own entry under the MiscellaneousFiles
        /// folder, followed by one info entry. In SPA mode the assets are checked and handed to the
        /// helper.
        /// </summary>
        internal Stream ExportMiscellaneousFilesData(StringCollection miscellaneousFilesCollection, Stream data, PackageExportOptions packageExportOptions)
        {
            if (data != null && miscellaneousFilesCollection != null && miscellaneousFilesCollection.Count > 0)
            {
                AssetIdentityCollection miscellaneousFilesData = new AssetIdentityCollection();
                foreach (var exportedMiscellaneousFile in miscellaneousFilesCollection)
                {
                    // Repeated names are dropped by exact, case-sensitive comparison, so ["a.txt",
                    // "a.txt", "A.txt"] gives two identities.
                    if (!miscellaneousFilesData.Any(a => a.Name == exportedMiscellaneousFile))
                    {
                        miscellaneousFilesData.Add(new AssetIdentity() { Name = exportedMiscellaneousFile, AssetType = AssetType.MiscellaneousFiles });
                    }
                }

                ImagesInfo imagesInfo = new ImagesInfo();
                PackageHelper packageHelper = new PackageHelper();
                string miscellaneousFilesRootFolderName = miscellaneousFilesRootFolderName = "MiscellaneousFiles";

                AssetService assetService = new AssetService();
                var miscellaneousFilesAssets = assetService.GetAssets(miscellaneousFilesData);

                if (!packageExportOptions.IsSpaExport)
                {
                    foreach (Asset miscellaneousFilesAsset in miscellaneousFilesAssets)
                    {
                        AssetSummary assetSummary = new AssetSummary();
                        // Spaces in the asset name are replaced by the token "$&!" before it
                        // becomes the entry name, so "my file.pdf" is stored as "my$&!file.pdf".
                        string miscellaneousFilesAssetName = miscellaneousFilesAsset.Identity.Name.Replace(" ", "$&!");
                        // Each entry stream is built from the asset's bytes against data and then
                        // copied into data, so entries land in the shared stream in asset order.
                        var miscellaneousFilesStream = packageHelper.CreatePackageStreamFromByteStream(miscellaneousFilesAssetName, miscellaneousFilesAsset.AssetData, data, miscellaneousFilesRootFolderName);
                        packageHelper.CopyStream(miscellaneousFilesStream, data);

                        assetSummary.Identity = miscellaneousFilesAsset.Identity;
                        assetSummary.Category = miscellaneousFilesAsset.Category;
                        assetSummary.Description = miscellaneousFilesAsset.Description;

                    }

                    // The info entry is written once, after the loop, into the same
                    // MiscellaneousFiles folder as the asset entries.
                    string imagesInfoXml = XmlConverter.ConvertToXml(imagesInfo);
                    var imagesInfoStream = packageHelper.CreatePackageStreamFromString("MiscellaneousFilesInfo.xml", imagesInfoXml, data, miscellaneousFilesRootFolderName);
                    packageHelper.CopyStream(imagesInfoStream, data);
                }
                else
                {
                    // The loop runs over the requested names, not the loaded assets. The first
                    // name that GetAssets did not return throws before anything is added to the
                    // helper.
                    foreach (string assetName in miscellaneousFilesCollection)
                    {
                        // Ensure that the property 'x.Identity.Name' is equal than the variable - assetName
                        if (miscellaneousFilesAssets.Find(x => x.Identity.Name == assetName) == null)
                        {
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture,
                                        ErrorStrings.GetErrorString(ErrorCode.ItemNotFound), "Asset", assetName));
                        }
                    }

                    // Nothing is written to data in SPA mode, so the caller gets the stream back
                    // as it came in.
                    packageExportOptions.SpaPackageExportHelper.MiscellaneousFiles.AddUniqueRange(miscellaneousFilesAssets);
                }
            }

            return data;
        }

        /// <summary>
        /// Reads each listed form, gathers the ids of queries used by its controls, loads those
        /// queries in one call and writes each one as "&lt;id&gt;.xml" under the Query folder. The
        /// same stream object is returned.
        /// </summary>
        internal Stream ExportQueryData(Stream memoryStream, FormIdentityCollection forms)
        {
            var formReader = new FormReader();
            var spaPackageItemAssociations = new SpaPackageItemAssociations();
            QueryInfoCollection queryUsedInFormControls = new QueryInfoCollection();
            StringCollection queryIdentities = new StringCollection();

            PackageHelper packageHelper = new PackageHelper();
            string queriesFolderName = queriesFolderName = "Query";

            foreach (var form in forms)
            {
                Form formData = null;
                // The form is read again here by identity, separately from the export that
                // FormService has already done for these forms.
                formData = formReader.GetForm(form, false);
                // Each pass adds the query ids found on the current form to the collected set.
                // AddUniqueRange drops repeated query ids so each query file is written once.
                queryUsedInFormControls = spaPackageItemAssociations.GetQueryUsedInFormControls(formData);
                queryIdentities.AddUniqueRange(queryUsedInFormControls.Select(x => x.Identity.Id));
            }

            // If no form uses a query, the reader is never called. A null or empty reader result
            // writes nothing.
            if (queryIdentities.Count > 0)
            {
                var queryItems = new QueryReader().GetQueriesByIdentities(queryIdentities);
                if (queryItems != null && queryItems.Count > 0)
                {
                    foreach (Query item in queryItems)
                    {
                        var queryXmlString = XmlConverter.ConvertToXml(item);
                        // A query whose Id is "Q1" becomes the entry "Q1.xml" in the Query folder.
                        var stream = packageHelper.CreatePackageStreamFromString(item.Identity.Id + ".xml", queryXmlString, memoryStream, queriesFolderName);
                        packageHelper.CopyStream(stream, memoryStream);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Loads image assets by name and, outside SPA mode, also picks up image files from the
        /// base images folder for relative paths not already requested. It then serializes the
        /// whole set into one Images.xml entry. In SPA mode nothing is written and data is returned
        /// unchanged.
        /// </summary>
        internal Stream ExportImagesData(IEnumerable<AssetIdentity> imageAssets, IEnumerable<string> imagePaths, Stream data, PackageExportOptions packageExportOptions)
        {
            PackageHelper packageHelper = new PackageHelper();
            string imagesRootFolderName = imagesRootFolderName = "Images";

            AssetIdentityCollection exportedImagesAssets = new AssetIdentityCollection();

            foreach (var exportedImage in imageAssets)
            {
                // Names are de-duplicated by exact, case-sensitive match, while the file-system
                // check further down compares names without regard to case.
                if (!exportedImagesAssets.Any(a => a.Name == exportedImage.Name))
                {
                    exportedImagesAssets.Add(new AssetIdentity() { Name = exportedImage.Name, AssetType = AssetType.Image });
                }
            }

            AssetService assetService = new AssetService();
            var formImagesAssets = assetService.GetAssets(exportedImagesAssets);

            if (!packageExportOptions.IsSpaExport)
            {
                string basePath = GetBaseImagesFolderpath();
                // With a blank base path the disk lookup is skipped, but Images.xml is still
                // written with the assets from the database.
                if (!String.IsNullOrWhiteSpace(basePath))
                {
                    foreach (var imagePath in imagePaths)
                    {
                        // If its a full path, its not valid for the server environment so just skip it.
                        if (!imagePath.Contains("://"))
                        {
                            // The file name is the last '/'-separated segment, so
                            // "forms/img/logo.png" gives "logo.png" and a path with no slash is
                            // its own name. The absolute path is plain concatenation with no
                            // separator added: a base of "C:\img" and a path of "/a.png" give
                            // "C:\img/a.png".
                            string imageFileName = imagePath.Split('/')[imagePath.Split('/').Length - 1];
                            string imageAbsFilePath = basePath + imagePath;
                            
                            // If the image was not already read from the Assets DB, but exists in the IFD, add it.
                            if (imageAssets.FirstOrDefault(x => string.Compare(x.Name, imageFileName, StringComparison.OrdinalIgnoreCase) == 0) == null &&
                                    File.Exists(imageAbsFilePath))
                            {
                                var imageData = File.ReadAllBytes(imageAbsFilePath);
                                var imageAsset = new Asset();
                                imageAsset.Identity = new AssetIdentity();
                                // A disk-loaded image gets a freshly generated id, the fixed
                                // category id below and the current local time as its modified
                                // date.
                                imageAsset.Identity.Id = BinaryConverter.GenerateGuid();
                                imageAsset.Identity.Name = imageFileName;
                                imageAsset.Identity.AssetType = AssetType.Image;
                                imageAsset.AssetData = imageData;
                                imageAsset.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                imageAsset.LastModifiedDate = DateTime.Now;
                                formImagesAssets.AddUniqueAsset(imageAsset);
                            }
                        }
                    }
                }

                // Database assets and disk-loaded images go into a single Images.xml under the
                // Images folder, not into one entry per image.
                string xml = XmlConverter.ConvertToXml(formImagesAssets);
                var stream = packageHelper.CreatePackageStreamFromString("Images.xml", xml, data, imagesRootFolderName);
                packageHelper.CopyStream(stream, data);
            }

            return data;
        }

        /// <summary>
        /// Returns the stream unchanged when the info is null or both resource lists are empty;
        /// both lists must be non-null, because Count is read directly. Worker resources are saved
        /// with the label Resource and group resources with GroupResource, and both pass Resource
        /// as the last argument. The resource entity definition is saved only when at least one
        /// list has items and the reader returns one.
        /// </summary>
        internal Stream ExportResourcesPackage(Stream memoryStream, ExportedFormInfo exportedFormInfo)
        {
            ImportExportHelper importExportAccess = new ImportExportHelper();

            if (exportedFormInfo != null)
            {
                if (exportedFormInfo.WorkerGroupResources.Count > 0 || exportedFormInfo.WorkerResources.Count > 0)
                {
                    if (exportedFormInfo.WorkerResources.Count > 0)
                    {
                        importExportAccess.SaveArtifactAsXml(memoryStream, XmlConverter.ConvertToXml(exportedFormInfo.WorkerResources), "Resource", "Resource");
                    }

                    if (exportedFormInfo.WorkerGroupResources.Count > 0)
                    {
                        importExportAccess.SaveArtifactAsXml(memoryStream, XmlConverter.ConvertToXml(exportedFormInfo.WorkerGroupResources), "GroupResource", "Resource");
                    }

                    ServerReader serverReader = new ServerReader();
                    var entityDef = serverReader.GetResourceEntityDef();
                    if (entityDef != null)
                    {
                        importExportAccess.SaveArtifactAsXml(memoryStream, XmlConverter.ConvertToXml(entityDef), "ResourceExtensions", "Resource");
                    }
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Exports forms (isFormTemplate false) or form templates (true) together with their
        /// dependent data, in this order: form package, images, queries (forms only), resources,
        /// processes and capture projects. Data is returned unchanged when the selected list is
        /// null or empty.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails", Justification = "Needed")]
        internal Stream GetFormPackageData(string sessionId, PackageExportOptions packageExportOptions, Stream data, bool isFormTemplate = false, bool isSourceControlExport = false,
                                           SourceControlItemSummaryCollection sourceControlItemsNotCheckedout = null)
        {
            ExportedFormInfo exportedFormInfo = new ExportedFormInfo();
            // Only the list matching isFormTemplate counts. For example, isFormTemplate true with
            // Forms filled but FormTemplates empty exports nothing.
            if ((packageExportOptions.Forms != null && packageExportOptions.Forms.Count > 0 && !isFormTemplate) ||
                (packageExportOptions.FormTemplates != null && packageExportOptions.FormTemplates.Count > 0 && isFormTemplate))
            {
                FormService formService = new FormService();
                if (packageExportOptions.IsSpaExport)
                {
                    // The SPA flag and helper are copied into the form export options so the form
                    // export sees them. ExportRoleMembers is overwritten with the
                    // ExportSecurityRoles value, whatever the caller set.
                    packageExportOptions.FormExportOptions.IsSpaExport = packageExportOptions.IsSpaExport;
                    packageExportOptions.FormExportOptions.SpaPackageExportHelper = packageExportOptions.SpaPackageExportHelper;
                    packageExportOptions.FormExportOptions.ExportRoleMembers = packageExportOptions.FormExportOptions.ExportSecurityRoles;
                }

                FormIdentityCollection identityCollection = new FormIdentityCollection();
                if (isFormTemplate)
                {
                    foreach (FormTemplateIdentity item in packageExportOptions.FormTemplates)
                    {
                        // Templates are passed on as form identities built from their Id alone, so
                        // the name does not carry over into identityCollection.
                        identityCollection.Add(new FormIdentity(item.Id));
                    }
                }
                else
                {
                    identityCollection.AddRange(packageExportOptions.Forms);
                }

                // This result replaces the empty ExportedFormInfo created above and feeds every
                // later step.
                exportedFormInfo = formService.ExportForms(sessionId, identityCollection, packageExportOptions.FormExportOptions, isFormTemplate, isSourceControlExport, sourceControlItemsNotCheckedout);

                if (packageExportOptions.IsSpaExport)
                {
                    if (isFormTemplate)
                    {
                        // Each requested template id must appear among the exported forms. The
                        // first one missing throws ItemNotFound and reports the template's Name.
                        foreach (var formTemplateIdentity in packageExportOptions.FormTemplates)
                        {
                            // Ensure that the property 'x.FormIdentity.Id' is equal than the variable - formTemplateIdentity.Id
                            if (exportedFormInfo.ExportedForms.Find(x => x.FormIdentity.Id == formTemplateIdentity.Id) == null)
                            {
                                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture,
                                            ErrorStrings.GetErrorString(ErrorCode.ItemNotFound), "FormTemplate", formTemplateIdentity.Name));
                            }
                        }
                    }
                    else
                    {
                        // Same check for forms; the error reports the form's Name rather than its
                        // Id.
                        foreach (var formIdentity in packageExportOptions.Forms)
                        {
                            // Ensure that the property 'x.FormIdentity.Id' is equal than the variable - formIdentity.Id
                            if (exportedFormInfo.ExportedForms.Find(x => x.FormIdentity.Id == formIdentity.Id) == null)
                            {
                                throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture,
                                            ErrorStrings.GetErrorString(ErrorCode.ItemNotFound), "Form", formIdentity.Name));
                            }
                        }
                    }
                }

                ServerReader serverReader = new ServerReader();

                if (packageExportOptions.IsSpaExport)
                {
                    if (isFormTemplate)
                    {
                        // Exported forms are merged into the helper's template or form list, but
                        // the info XML is assigned, so a later call replaces the earlier value.
                        // Image paths from both kinds go into the same ImagePathCollection.
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.FormTemplates.AddUniqueData(exportedFormInfo.ExportedForms);
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.FormTemplateInfoXml = exportedFormInfo.FormInfoXml;
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.ImagePathCollection.AddUniqueRange(exportedFormInfo.ImagePathCollection);
                    }
                    else
                    {
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.Forms.AddUniqueData(exportedFormInfo.ExportedForms);
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.FormInfoXml = exportedFormInfo.FormInfoXml;
                        packageExportOptions.FormExportOptions.SpaPackageExportHelper.ImagePathCollection.AddUniqueRange(exportedFormInfo.ImagePathCollection);
                    }

                    // Worker and group resources are merged into the helper in SPA mode, and
                    // ExportResourcesPackage below still runs for them as well.
                    packageExportOptions.FormExportOptions.SpaPackageExportHelper.WorkerResources.AddUniqueData(exportedFormInfo.WorkerResources);
                    packageExportOptions.FormExportOptions.SpaPackageExportHelper.WorkerGroupResources.AddUniqueData(exportedFormInfo.WorkerGroupResources);
                }
                else
                {
                    // Outside SPA mode the server reader writes the form package, and the stream
                    // it returns replaces data for the following steps.
                    data = serverReader.GetFormPackage(exportedFormInfo, data);
                }

                // Image names are wrapped into identities with only Name set. ExportImagesData
                // itself decides whether anything is written, based on IsSpaExport.
                data = ExportImagesData(exportedFormInfo.ImageAssetsCollection.Select(x => new AssetIdentity() { Name = x }), exportedFormInfo.ImagePathCollection, data, packageExportOptions);
                if (!isFormTemplate)
                {
                    // Queries are exported only for forms, using identityCollection, so each form
                    // is read again by FormReader.
                    data = ExportQueryData(data, identityCollection);
                }
                // Runs in both SPA and non-SPA modes, so resource entries are written to data in
                // either case.
                data = ExportResourcesPackage(data, exportedFormInfo);

                // Both branches export the associated processes and capture projects in the same
                // way. They differ only in which process types are rewritten to Normal before the
                // process package is written: TaskProcess and CompositeTaskProcess when business
                // rules are exported, TaskProcessRef when they are not.
                if (packageExportOptions.FormExportOptions.ExportBusinessRules)
                {
                    // Get process
                    if (exportedFormInfo.AssociatedProcesses != null && exportedFormInfo.AssociatedProcesses.Count > 0)
                    {
                        // Missing process export options are replaced with a default instance, so
                        // the Projects check below still has an object to read.
                        ProcessExportOptions processExportOptions = packageExportOptions.FormExportOptions.ProcessExportOptions ?? new ProcessExportOptions();
                        ProcessService processService = new ProcessService();
                        // This export returns everything for the process(es) including Packages, Tasks, Statuses but only when configured correctly else it defaults to just the process
                        ExportedProcessCollection data1 = processService.ExportProcesses(sessionId, exportedFormInfo.AssociatedProcesses, processExportOptions, data);

                        // Process export runs in SPA mode too, but only outside SPA mode are the
                        // results rewritten and written to data through GetProcessPackage.
                        if (!packageExportOptions.IsSpaExport)
                        {
                            foreach (var item in data1)
                            {
                                // The type change is made on the items of the returned collection
                                // before they are serialized into the package.
                                if ((item.ProcessType == ProcessType.TaskProcess) || (item.ProcessType == ProcessType.CompositeTaskProcess))
                                {
                                    item.ProcessType = ProcessType.Normal;
                                }
                            }

                            data = serverReader.GetProcessPackage(data1, data);
                        }

                        // Get projects
                        if ((processExportOptions.Projects != null) && (processExportOptions.Projects.Count > 0))
                        {
                            // Capture projects are written to data whenever the options list any,
                            // whether or not this is a SPA export.
                            data = serverReader.GetCaptureProjectsPackage(processExportOptions.Projects, data);
                        }
                    }
                }
                else
                {
                    // Get process
                    if (exportedFormInfo.AssociatedProcesses != null && exportedFormInfo.AssociatedProcesses.Count > 0)
                    {
                        ProcessExportOptions processExportOptions = packageExportOptions.FormExportOptions.ProcessExportOptions ?? new ProcessExportOptions();
                        ProcessService processService = new ProcessService();
                        // This export returns everything for the process(es) including Packages, Tasks, Statuses but only when configured correctly else it defaults to just the process
                        ExportedProcessCollection data1 = processService.ExportProcesses(sessionId, exportedFormInfo.AssociatedProcesses, processExportOptions, data);

                        if (!packageExportOptions.IsSpaExport)
                        {
                            foreach (var item in data1)
                            {
                                // Without business rules, only TaskProcessRef entries are changed
                                // to Normal. TaskProcess and CompositeTaskProcess keep their types
                                // in this branch.
                                if (item.ProcessType == ProcessType.TaskProcessRef)
                                {
                                    item.ProcessType = ProcessType.Normal;
                                }
                            }

                            data = serverReader.GetProcessPackage(data1, data);
                        }

                        // Get projects
                        if ((processExportOptions.Projects != null) && (processExportOptions.Projects.Count > 0))
                        {
                            data = serverReader.GetCaptureProjectsPackage(processExportOptions.Projects, data);
                        }
                    }
                }
            }

            // This is the stream from the last step that returned one, or the original data if no
            // form or template was selected.
            return data;
        }
    }
}
