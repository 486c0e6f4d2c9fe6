/*
 * Collects the server objects that a SPA package refers to by identity and gathers them into a
 * SpaPackageExportHelper for export. Each method returns without doing anything when its identity
 * list is null or empty or the helper is null. Otherwise it reads the full objects through a
 * reader class and hands them to the matching helper collection. Profile, connection, source and
 * OAuth methods read one object per distinct Id, while layouts, lookups, sites, themes and work
 * types are fetched in one batch call and then checked against the request. Most methods throw a
 * user exception naming the first identity that cannot be found. Import connections and sources
 * have their passwords emptied before they are stored, and the helper accumulates results across
 * calls.
 */
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.OAuthServer;
using DalsaTix.Core.Scripting;
using DalsaTix.Core.Server;
using DalsaTix.Core.WorkQueueDefinitions;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Reads each distinct profile Id once through ServerReader and keeps the results in a
        /// local collection before touching the helper. Duplicates are removed by Id with a linear
        /// Find over the profiles read so far. For input [A, B, A], the reader is called for A and
        /// then B, and the second A is skipped.
        /// </summary>
        public void GetBarcodePatchcodeProfiles(BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfiles, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (barcodePatchcodeProfiles != null && barcodePatchcodeProfiles.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var filteredBarcodePatchcodeProfiles = new BarcodePatchcodeProfileCollection();
                foreach (var identity in barcodePatchcodeProfiles)
                {
                    var filteredBarcodePatchcodeProfileItem = filteredBarcodePatchcodeProfiles.Find(x => x.Identity.Id == identity.Id);
                    if (filteredBarcodePatchcodeProfileItem == null)
                    {
                        var barcodePatchcodeProfile = serverReader.GetBarcodePatchcodeProfile(identity);
                        if (barcodePatchcodeProfile == null)
                        {
                            // The message is the not-found format string filled with the type
                            // label and the identity's Name, not its Id. Throwing here abandons
                            // every profile already read in this call.
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "BarcodePatchcodeProfile", identity.Name));
                        }

                        filteredBarcodePatchcodeProfiles.Add(barcodePatchcodeProfile);
                    }
                }

                // The merge into the helper runs once, after the loop, so a call either
                // contributes every requested profile or none of them.
                spaPackageExportHelper.BarcodePatchcodeProfiles.AddUniqueRange(filteredBarcodePatchcodeProfiles);
            }
        }

        /// <summary>
        /// Same per-Id read, skip and throw sequence as the barcode profile method, applied to PDF
        /// generation profiles and the helper's PdfGenerationProfiles collection.
        /// </summary>
        public void GetPdfGenerationProfiles(PdfGenerationProfileIdentityCollection pdfGenerationProfiles, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (pdfGenerationProfiles != null && pdfGenerationProfiles.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var filteredPdfGenerationProfiles = new PdfGenerationProfileCollection();
                foreach (var identity in pdfGenerationProfiles)
                {
                    var filteredPdfGenerationProfileItem = filteredPdfGenerationProfiles.Find(x => x.Identity.Id == identity.Id);
                    if (filteredPdfGenerationProfileItem == null)
                    {
                        var pdfGenerationProfile = serverReader.GetPdfGenerationProfile(identity);
                        if (pdfGenerationProfile == null)
                        {
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "PdfGenerationProfile", identity.Name));
                        }

                        filteredPdfGenerationProfiles.Add(pdfGenerationProfile);
                    }
                }

                spaPackageExportHelper.PdfGenerationProfiles.AddUniqueRange(filteredPdfGenerationProfiles);
            }
        }

        /// <summary>
        /// Same per-Id read, skip and throw sequence for document conversion profiles; each value
        /// read from GetDocConversionProfile is a conversion profile, whatever the local variable
        /// is called.
        /// </summary>
        public void GetDocumentConversionProfiles(DocConversionProfileIdentityCollection docConversionProfileIdentityCollection, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (docConversionProfileIdentityCollection != null && docConversionProfileIdentityCollection.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var filteredDocConversionProfile = new DocConversionProfileCollection();

                foreach (var identity in docConversionProfileIdentityCollection)
                {
                    var filteredDocConversionProfileItem = filteredDocConversionProfile.Find(x => x.Identity.Id == identity.Id);
                    if (filteredDocConversionProfileItem == null)
                    {
                        var importConnection = serverReader.GetDocConversionProfile(identity);
                        if (importConnection == null)
                        {
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "DocumentConversionProfile", identity.Name));
                        }

                        filteredDocConversionProfile.Add(importConnection);
                    }
                }

                spaPackageExportHelper.DocConversionProfiles.AddUniqueRange(filteredDocConversionProfile);
            }
        }

        /// <summary>
        /// Takes the whole package rather than an identity list because it needs both package.Data
        /// and the package type. A null package throws through the validator, and the identities
        /// come from package.Data.ImportConnections.
        /// </summary>
        public void ExportImportConnections(Model.SpaPackages.SpaPackage package, SpaPackageExportHelper spaPackageExportHelper)
        {
            // parameter validation
            ArgumentValidator.ValidateForNotNull("spaPackageData", package);

            ImportConnectionIdentityCollection importConnections = package.Data.ImportConnections;
            if (importConnections != null && importConnections.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var filteredImportConnections = new ImportConnectionCollection();

                foreach (var identity in importConnections)
                {
                    var filteredImportConnectionItem = filteredImportConnections.Find(x => x.Identity.Id == identity.Id);
                    if (filteredImportConnectionItem == null)
                    {
                        var importConnection = serverReader.GetImportConnection(identity);

                        // Clears the stored password on the connection settings, keyed by the
                        // connection's Id, before the object is placed in the helper. A connection
                        // without settings skips this step.
                        if (importConnection.Settings != null)
                        {
                            importConnection.Settings.AssignEmptyPassword(importConnection.Identity.Id);
                        }

                        // Every import source under the connection has its passwords emptied as
                        // well. Association lookup into package.Data runs only for Spa3x packages,
                        // so other package types export the sources without it.
                        foreach (ImportSource importSource in importConnection.ImportSources)
                        {
                            EmptyImportSourcePasswords(importSource);

                            if (package.SpaPackageType == SpaPackageType.Spa3x)
                            {
                                GetImportSourceAssociations(package.Data, importSource);
                            }
                        }
                        filteredImportConnections.Add(importConnection);
                    }
                }

                // Merges through AddUniqueData rather than AddUniqueRange, and only after every
                // connection in the list has been read and had its passwords emptied.
                spaPackageExportHelper.ImportConnections.AddUniqueData(filteredImportConnections);
            }
        }

        /// <summary>
        /// Works from import source summaries, so the de-duplication key is the summary's nested
        /// Identity.Id, and the reader is given that Identity.
        /// </summary>
        public void ExportImportSources(SpaPackageData spaPackageData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // parameter validation
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);

            ImportSourceSummaryCollection importSources = spaPackageData.ImportSources;
            if (importSources != null && importSources.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var importSourceCollection = new ImportSourceCollection();

                foreach (var importSourceSummaryIdentity in importSources)
                {
                    var importSourceCollectionItem = importSourceCollection.Find(x => x.Identity.Id == importSourceSummaryIdentity.Identity.Id);
                    if (importSourceCollectionItem == null)
                    {
                        var importSource = serverReader.GetImportSource(importSourceSummaryIdentity.Identity);
                        // Passwords are emptied before the source is stored.
                        // GetImportSourceAssociations is called for every newly read source
                        // regardless of package type, unlike the connection export, where it is
                        // limited to Spa3x.
                        EmptyImportSourcePasswords(importSource);
                        importSourceCollection.Add(importSource);
                        GetImportSourceAssociations(spaPackageData, importSource);
                    }
                }
                spaPackageExportHelper.ImportSources.AddUniqueData(importSourceCollection);
            }
        }

        /// <summary>
        /// Uses OAuthServerReader instead of ServerReader and removes duplicates by Id like the
        /// profile methods. It performs no not-found check, so whatever GetOAuthServer returns for
        /// an identity is added to the collection.
        /// </summary>
        public void ExportOAuthServers(SpaPackageData spaPackageData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // parameter validation
            ArgumentValidator.ValidateForNotNull("spaPackageData", spaPackageData);

            OAuthServerIdentityCollection oAuthServers = spaPackageData.OAuthServers;

            if (oAuthServers != null && oAuthServers.Count > 0 && spaPackageExportHelper != null)
            {
                var oAuthServerReader = new OAuthServerReader();
                var oAuthServerCollection = new OAuthServerCollection();

                foreach (var identity in oAuthServers)
                {
                    var oAuthServerCollectionItem = oAuthServerCollection.Find(x => x.Identity.Id == identity.Id);
                    if (oAuthServerCollectionItem == null)
                    {
                        var oAuthServer = oAuthServerReader.GetOAuthServer(identity);

                        oAuthServerCollection.Add(oAuthServer);
                    }
                }

                spaPackageExportHelper.OAuthServers.AddUniqueData(oAuthServerCollection);
            }
        }

        /// <summary>
        /// Batch pattern: the requested Ids are reduced to a unique set and fetched in a single
        /// FormReader call, then each requested identity is checked against the result. For a
        /// request [A, B, A] with only A returned, the ids passed are [A, B] and the check throws
        /// for B.
        /// </summary>
        public void GetCaptureControlLayouts(CaptureControlLayoutIdentityCollection captureControlLayouts, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (captureControlLayouts != null && captureControlLayouts.Count > 0 && spaPackageExportHelper != null)
            {
                var formReader = new FormReader();
                var ids = new StringCollection();

                ids.AddUniqueRange(captureControlLayouts.Select(x => x.Id));
                CaptureControlLayoutCollection captureControlLayoutsRetrieved = formReader.GetCaptureControlLayoutsByIdentities(ids);
                foreach (var captureControlLayoutIdentity in captureControlLayouts)
                {
                    if (captureControlLayoutsRetrieved.Find(x => x.Identity.Id == captureControlLayoutIdentity.Id) == null)
                    {
                        // The first missing layout in request order supplies the Name in the
                        // message, and nothing is added to the helper when this throws.
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "CaptureControlLayout", captureControlLayoutIdentity.Name));
                    }
                }

                // An empty retrieval leaves the helper's CaptureControlLayouts untouched.
                if (captureControlLayoutsRetrieved != null && captureControlLayoutsRetrieved.Count > 0)
                {
                    spaPackageExportHelper.CaptureControlLayouts.AddUniqueData(captureControlLayoutsRetrieved);
                }
            }
        }

        /// <summary>
        /// Same batch fetch and verify sequence as the capture control layouts, using
        /// ServerReader.GetLookupsByIdentities and merging with AddUniqueRange.
        /// </summary>
        public void GetLookups(LookupIdentityCollection lookups, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (lookups != null && lookups.Count > 0 && spaPackageExportHelper != null)
            {
                var serverReader = new ServerReader();
                var ids = new StringCollection();

                ids.AddUniqueRange(lookups.Select(x => x.Id));
                LookupCollection lookupsRetrieved = serverReader.GetLookupsByIdentities(ids);
                foreach (var lookupIdentity in lookups)
                {
                    if (lookupsRetrieved.Find(x => x.Identity.Id == lookupIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "Lookup", lookupIdentity.Name));
                    }
                }

                if (lookupsRetrieved != null && lookupsRetrieved.Count > 0)
                {
                    spaPackageExportHelper.Lookups.AddUniqueRange(lookupsRetrieved);
                }
            }
        }

        /// <summary>
        /// Batch fetch and verify through FormReader.GetSitesByIdentities. Sites are matched on
        /// SiteIdentity.Id rather than Identity.Id, and the retrieved collection is merged without
        /// an emptiness check.
        /// </summary>
        public void GetSites(SiteIdentityCollection sites, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (sites != null && sites.Count > 0 && spaPackageExportHelper != null)
            {
                var formReader = new FormReader();
                var ids = new StringCollection();

                ids.AddUniqueRange(sites.Select(x => x.Id));

                SiteCollection sitesRetrieved = formReader.GetSitesByIdentities(ids);

                foreach (var siteIdentity in sites)
                {
                    if (sitesRetrieved.Find(x => x.SiteIdentity.Id == siteIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "Site", siteIdentity.Name));
                    }
                }
                spaPackageExportHelper.Sites.AddUniqueRange(sitesRetrieved);
            }
        }

        /// <summary>
        /// Batch-fetches themes with GetThemes(ids, false) and verifies each request by
        /// ThemeIdentity.Id. For Spa3x exports it then also pulls in the stylesheet asset that each
        /// theme names.
        /// </summary>
        public void GetThemes(ThemeIdentityCollection themes, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (themes != null && themes.Count > 0 && spaPackageExportHelper != null)
            {
                FormReader formReader = new FormReader();
                var ids = new StringCollection();

                ids.AddUniqueRange(themes.Select(x => x.Id));

                ThemeCollection themesRetrieved = formReader.GetThemes(ids, false);

                foreach (var themeIdentity in themes)
                {
                    if (themesRetrieved.Find(x => x.ThemeIdentity.Id == themeIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "Theme", themeIdentity.Name));
                    }
                }

                foreach (var theme in themesRetrieved)
                {
                    // Get the associated Assets when its a Reverse export.
                    if (!string.IsNullOrEmpty(theme.DefaultAssociatedStyleSheetLocation)
                        && spaPackageExportHelper.SpaPackageType == SpaPackageType.Spa3x &&
                        spaPackageExportHelper.Assets.Find(x => x.Identity.Name == theme.DefaultAssociatedStyleSheetLocation) == null)
                    {
                        var assetReader = new AssetReader();
                        // The asset is requested with the stylesheet location as its Name and
                        // CommonCSS as its type, and the result goes straight to AddUniqueAsset.
                        var newAssetIdentity = new AssetIdentity { Name = theme.DefaultAssociatedStyleSheetLocation, AssetType = AssetType.CommonCSS };
                        Asset asset = assetReader.GetAsset(newAssetIdentity);
                        spaPackageExportHelper.Assets.AddUniqueAsset(asset);
                    }
                }

                // Themes are merged after their assets, and only once every requested theme has
                // been found.
                spaPackageExportHelper.Themes.AddUniqueRange(themesRetrieved);
            }
        }

        /// <summary>
        /// Work types are work queue definitions fetched by unique Id in one
        /// WorkQueueDefinitionReader call. A missing one throws with the label WorkType; otherwise
        /// the whole result goes to the helper through AddUniqueData.
        /// </summary>
        public void GetWorkTypes(WorkQueueDefinitionIdentityCollection workTypes, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (workTypes != null && workTypes.Count > 0 && spaPackageExportHelper != null)
            {
                WorkQueueDefinitionReader workQueueDefinitionReader = new WorkQueueDefinitionReader();
                var ids = new StringCollection();

                ids.AddUniqueRange(workTypes.Select(x => x.Id));

                WorkQueueDefinitionCollection workQueueDefinitionCollection = workQueueDefinitionReader.GetWorkQueueDefinitions(ids);
                foreach (var workQueueDefinitionIdentity in workTypes)
                {
                    if (workQueueDefinitionCollection.Find(x => x.Identity.Id == workQueueDefinitionIdentity.Id) == null)
                    {
                        throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ERR_GENERAL_OBJECT_NOT_FOUND), "WorkType", workQueueDefinitionIdentity.Name));
                    }
                }

                spaPackageExportHelper.WorkTypes.AddUniqueData(workQueueDefinitionCollection);
            }
        }
    }
}
