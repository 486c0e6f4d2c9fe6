/*
 * Most methods here copy the items gathered on a SpaPackageExportHelper into summary lists on a
 * SpaPackageImportExportData: each entry gets the item's identity and, for most item kinds, its
 * last-modified date and user. Before appending, each of these methods searches the target list by
 * id, so repeated calls and repeated items add nothing new. They return the stream they were given
 * without touching it. ExportCaptureProjectsPackage instead has a ServerReader write capture
 * project content into that stream. ExportCaptureSolutionPackage and ExportQuickAppPackage set
 * single values on the data object. None of the methods calls another, and only the shared data
 * object links them, so their order matters only where a list or value is filled from more than
 * one source.
 */
#region USING_DIRECTIVES

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;


using DalsaTix.Core.Model.Capture.Import;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Capture.Variant;

#endregion USING_DIRECTIVES

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// Represents methods for exporting SPA packages.
    /// </summary>
    [SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required" )]
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Records identity only, with no last-modified fields. Example: the helper holds profiles
        /// A, B, A and the data already lists B; only one summary for A is added.
        /// </summary>
        public Stream ExportBarcodePatchcodeProfilesPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // A null helper, a null data object or an empty profile list leaves the data
            // unchanged. Count is read directly, so the helper's list is expected to be non-null.
            if( spaPackageExportHelper != null && spaPackageExportHelper.BarcodePatchcodeProfiles.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( BarcodePatchcodeProfile barcodePatchcodeProfile in spaPackageExportHelper.BarcodePatchcodeProfiles)
                {
                    // This is a linear search by id over the growing target list. Because
                    // summaries added in earlier iterations are searched too, duplicates inside
                    // the helper's own list are also dropped. The cost grows with the product of
                    // the two list sizes.
                    if( spaPackageImportExportData.BarcodePatchcodeProfiles.Find( x => x.Identity.Id == barcodePatchcodeProfile.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<BarcodePatchcodeProfileIdentity> summary = new ImportExportPackageSummary<BarcodePatchcodeProfileIdentity>();
                        summary.Identity = barcodePatchcodeProfile.Identity;
                        spaPackageImportExportData.BarcodePatchcodeProfiles.Add( summary);
                    }
                }
            }
            // The stream is neither read nor written here. It is handed back exactly as received.
            return memoryStream;
        }

        /// <summary>
        /// This follows the same pattern as the barcode profiles: only the identity is recorded,
        /// and ids already present are skipped.
        /// </summary>
        public Stream ExportPdfGenerationProfilesPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.PdfGenerationProfiles.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( PdfGenerationProfile pdfGenerationProfile in spaPackageExportHelper.PdfGenerationProfiles)
                {
                    if( spaPackageImportExportData.PdfGenerationProfiles.Find( x => x.Identity.Id == pdfGenerationProfile.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<PdfGenerationProfileIdentity> summary = new ImportExportPackageSummary<PdfGenerationProfileIdentity>();
                        summary.Identity = pdfGenerationProfile.Identity;
                        spaPackageImportExportData.PdfGenerationProfiles.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// The source list is the helper's DocConversionProfiles and the target is the data's
        /// DocConversionProfiles. Entries carry identity only.
        /// </summary>
        public Stream ExportDocumentConversionProfilesPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.DocConversionProfiles.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( DocumentConversionProfile documentConversionProfile in spaPackageExportHelper.DocConversionProfiles)
                {
                    if( spaPackageImportExportData.DocConversionProfiles.Find( x => x.Identity.Id == documentConversionProfile.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<DocumentConversionProfileIdentity> summary = new ImportExportPackageSummary<DocumentConversionProfileIdentity>();
                        summary.Identity = documentConversionProfile.Identity;
                        spaPackageImportExportData.DocConversionProfiles.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Extraction groups are DocumentGroup items. Unlike the profile exports, their summaries
        /// also carry LastModifiedDate and LastModifiedUser.
        /// </summary>
        public Stream ExportExtractionGroupsPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.ExtractionGroups.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( DocumentGroup documentGroup in spaPackageExportHelper.ExtractionGroups)
                {
                    if( spaPackageImportExportData.ExtractionGroups.Find( x => x.Identity.Id == documentGroup.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<DocumentGroupIdentity> summary = new ImportExportPackageSummary<DocumentGroupIdentity>();
                        summary.Identity = documentGroup.Identity;
                        summary.LastModified = documentGroup.LastModifiedDate;
                        summary.LastModifiedBy = documentGroup.LastModifiedUser;
                        spaPackageImportExportData.ExtractionGroups.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Folder types are written into the data's Folders list, and duplicates are checked
        /// against that same list.
        /// </summary>
        public Stream ExportFolderTypesPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.FolderTypes.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( FolderType folderType in spaPackageExportHelper.FolderTypes)
                {
                    if( spaPackageImportExportData.Folders.Find( x => x.Identity.Id == folderType.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<FolderTypeIdentity> summary = new ImportExportPackageSummary<FolderTypeIdentity>();
                        summary.Identity = folderType.Identity;
                        summary.LastModified = folderType.LastModifiedDate;
                        summary.LastModifiedBy = folderType.LastModifiedUser;
                        spaPackageImportExportData.Folders.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Follows the same pattern as extraction groups: identity plus last-modified date and
        /// user, with no entry added for an id already present.
        /// </summary>
        public Stream ExportClassificationGroupsPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.ClassificationGroups.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( ClassificationGroup classificationGroup in spaPackageExportHelper.ClassificationGroups)
                {
                    if( spaPackageImportExportData.ClassificationGroups.Find( x => x.Identity.Id == classificationGroup.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<ClassificationGroupIdentity> summary = new ImportExportPackageSummary<ClassificationGroupIdentity>();
                        summary.Identity = classificationGroup.Identity;
                        summary.LastModified = classificationGroup.LastModifiedDate;
                        summary.LastModifiedBy = classificationGroup.LastModifiedUser;
                        spaPackageImportExportData.ClassificationGroups.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Variants are keyed by VariantIdentity rather than Identity. Both the duplicate check and
        /// the stored summary use that identity.
        /// </summary>
        public Stream ExportDocumentTypeVariantsPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper )
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.DocumentTypeVariantCollection.Count > 0 && spaPackageImportExportData != null )
            {
                foreach( DocumentTypeVariant documentTypeVariant in spaPackageExportHelper.DocumentTypeVariantCollection)
                {
                    if( spaPackageImportExportData.DocumentTypeVariants.Find( x => x.Identity.Id == documentTypeVariant.VariantIdentity.Id ) == null )
                    {
                        ImportExportPackageSummary<VariantIdentity> summary = new ImportExportPackageSummary<VariantIdentity>();
                        summary.Identity = documentTypeVariant.VariantIdentity;
                        summary.LastModified = documentTypeVariant.LastModifiedDateTime;
                        // Only a user id is available on the variant, so LastModifiedBy is a new
                        // ResourceIdentity whose Id alone is set and whose Name is left unset.
                        summary.LastModifiedBy = new ResourceIdentity() {Id = documentTypeVariant.LastModifiedByUser };
                        spaPackageImportExportData.DocumentTypeVariants.Add( summary );
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// This method takes no data object. When the helper has capture projects,
        /// ServerReader.GetCaptureProjectsPackage receives the whole collection together with the
        /// stream. With a null helper or an empty collection, the stream is returned as given.
        /// </summary>
        public Stream ExportCaptureProjectsPackage( Stream memoryStream, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.CaptureProjectDataCollection.Count > 0)
            {
                ServerReader reader = new ServerReader();
                reader.GetCaptureProjectsPackage( spaPackageExportHelper.CaptureProjectDataCollection, memoryStream);
            }
            return memoryStream;
        }

        /// <summary>
        /// Entity summaries are matched on Identity.ID, not Id. Their LastModifiedBy carries both
        /// the user id and the user name.
        /// </summary>
        public Stream ExportEntityDefinitionsPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.Entities.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( SPPEntityDefinition entityDefinition in spaPackageExportHelper.Entities)
                {
                    // Definitions whose EntityType is true are skipped entirely and never reach
                    // the summary list.
                    if( entityDefinition.EntityType == false)
                    {
                        if( spaPackageImportExportData.Entities.Find( x => x.Identity.ID == entityDefinition.Identity.ID) == null)
                        {
                            ImportExportPackageSummary<SPPEntityDefinitionIdentity> summary = new ImportExportPackageSummary<SPPEntityDefinitionIdentity>();
                            summary.Identity = entityDefinition.Identity;
                            summary.LastModified = entityDefinition.LastModifiedDate;
                            summary.LastModifiedBy = new ResourceIdentity() { Id = entityDefinition.LastModifiedUser, Name = entityDefinition.LastModifiedUserName };
                            spaPackageImportExportData.Entities.Add( summary);
                        }
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Lookups follow the usual pattern: identity plus last-modified date and user, skipping
        /// ids already listed.
        /// </summary>
        public Stream ExportLookupsPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if( spaPackageExportHelper != null && spaPackageExportHelper.Lookups.Count > 0 && spaPackageImportExportData != null)
            {
                foreach( Lookup lookup in spaPackageExportHelper.Lookups)
                {
                    if( spaPackageImportExportData.Lookups.Find( x => x.Identity.Id == lookup.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<LookupIdentity> summary = new ImportExportPackageSummary<LookupIdentity>();
                        summary.Identity = lookup.Identity;
                        summary.LastModified = lookup.LastModifiedDate;
                        summary.LastModifiedBy = lookup.LastModifiedUser;
                        spaPackageImportExportData.Lookups.Add( summary);
                    }
                }
            }
            return memoryStream;
        }

        /// <summary>
        /// Worker resources and worker-group resources are merged into the single Resources list,
        /// with workers added first.
        /// </summary>
        public Stream ExportResourcesPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
		{
            if( spaPackageExportHelper != null)
			{
                // Either list being non-empty is enough to enter. Both lists are then iterated, so
                // both are expected to be non-null even when one is empty.
                if( spaPackageExportHelper.WorkerGroupResources.Count > 0 || spaPackageExportHelper.WorkerResources.Count > 0)
				{
                    // If the data object is null, nothing is added even when resources exist.
                    if( spaPackageImportExportData != null)
                    {
                        foreach( Model.Resources.Resource resource in spaPackageExportHelper.WorkerResources)
                        {
                            if( spaPackageImportExportData.Resources.Find( x => x.Identity.Id == resource.Identity.Id) == null)
                            {
                                ImportExportPackageSummary<ResourceIdentity> summary = new ImportExportPackageSummary<ResourceIdentity>();
                                summary.Identity = resource.Identity;
                                summary.LastModified = resource.LastModifiedDate;
                                summary.LastModifiedBy = resource.LastModifiedUser;
                                spaPackageImportExportData.Resources.Add( summary);
                            }
                        }

                        // This duplicate check also sees the worker entries added just above. A
                        // group whose id matches an already-added worker is therefore skipped.
                        // Example: worker W1 and group W1 yield one summary, built from the
                        // worker.
                        foreach( Model.Resources.Resource resource in spaPackageExportHelper.WorkerGroupResources)
                        {
                            if( spaPackageImportExportData.Resources.Find( x => x.Identity.Id == resource.Identity.Id) == null)
                            {
                                ImportExportPackageSummary<ResourceIdentity> summary = new ImportExportPackageSummary<ResourceIdentity>();
                                summary.Identity = resource.Identity;
                                summary.LastModified = resource.LastModifiedDate;
                                summary.LastModifiedBy = resource.LastModifiedUser;
                                spaPackageImportExportData.Resources.Add( summary);
                            }
                        }
                    }
				}
			}

			return memoryStream;
		}

        /// <summary>
        /// The stream parameter is returned without use.
        /// </summary>
        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ok" )]
        public Stream ExportCaptureSolutionPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // All three of the helper, its CaptureSolution and the data object must be present
            // before anything is considered.
            if( spaPackageExportHelper != null && spaPackageExportHelper.CaptureSolution != null && spaPackageImportExportData != null)
            {
                // A solution with a null or empty Id is ignored.
                if( spaPackageExportHelper.CaptureSolution != null && !String.IsNullOrEmpty( spaPackageExportHelper.CaptureSolution.Id))
                {
                    // The first solution with a non-empty Id wins. A solution already set on the
                    // data with a non-empty Id is kept, and the helper's solution is not assigned
                    // over it.
                    if( spaPackageImportExportData.CaptureSolution == null || String.IsNullOrEmpty( spaPackageImportExportData.CaptureSolution.Id))
                    {
                        spaPackageImportExportData.CaptureSolution = spaPackageExportHelper.CaptureSolution;
                    }
                }
            }
            return memoryStream;
        }

        [SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ok" )]
        public Stream ExportQuickAppPackage( Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // Validate
            ArgumentValidator.ValidateForNotNull( "spaPackageExportHelper", spaPackageExportHelper );
            // Unlike the other methods, which skip a null helper or data object, this one passes
            // both arguments to ArgumentValidator before either is read.
            ArgumentValidator.ValidateForNotNull( "spaPackageImportExportData", spaPackageImportExportData );
            
            // A null QuickApp or an empty Id leaves QuickApp, QuickAppType and
            // QuickAppLastModified on the data untouched. Otherwise any previously stored QuickApp
            // is replaced, unlike the first-wins rule for the capture solution.
            if( spaPackageExportHelper.QuickApp != null && !String.IsNullOrEmpty( spaPackageExportHelper.QuickApp.Id))
            {
                // Add the QuickApp identity
                QuickAppIdentity quickApp = new QuickAppIdentity();
                // A fresh identity is built from the Id, Name and Version fields. LastModified is
                // stored separately below, and QuickAppType is read from the helper itself rather
                // than from its QuickApp.
                quickApp.Id = spaPackageExportHelper.QuickApp.Id;
                quickApp.Name = spaPackageExportHelper.QuickApp.Name;
                quickApp.Version = spaPackageExportHelper.QuickApp.Version;
                spaPackageImportExportData.QuickApp = quickApp;

                // Add the QuickApp type
                spaPackageImportExportData.QuickAppType = spaPackageExportHelper.QuickAppType;

                // Set the last modified date
                spaPackageImportExportData.QuickAppLastModified = spaPackageExportHelper.QuickApp.LastModified;
            }
            // The stream plays no part here and is returned as received.
            return memoryStream;
        }
    }
}
