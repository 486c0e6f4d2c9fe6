/*
 * Builds a CaptureDataExport from the requested classification groups, document types and folder
 * types, pulling related objects from the main database. Export first finds which document groups
 * the requested groups and types need, merges them without duplicates, and loads their data
 * through one ExportObjectsCollector. Each shared document group then adds a matching
 * classification group identity. After that, the classification groups and the projects built from
 * them are loaded. The result is validated and optionally checked for version mismatches before it
 * is returned. A blob callback only reaches the collector if SetPushExportDataBlob is called
 * before Export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Validation;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport
{
    internal class TransConfExport
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();

        private readonly string _sqlConnectionString;
        private readonly TransformationCommonRepository _tcr;
        /// <summary>
        /// Optional callback handed to the ExportObjectsCollector. It stays null unless
        /// SetPushExportDataBlob is called.
        /// </summary>
        private Action<ProjectIdentity, BlobType, Stream> _pushExportDataBlob;

        public TransConfExport()
        {
            _tcr = new TransformationCommonRepository();
            // The connection string is read once here and reused by every ExportObjectsFinder this
            // instance creates.
            _sqlConnectionString = _tcr.MainDBConnectionString;
            // ExportData is non-null even before Export runs. Export replaces it with a fresh
            // object on each call.
            ExportData = new CaptureDataExport();
            ExportData.SetProductVersion();
        }

        internal CaptureDataExport ExportData { get; private set; }

        public CaptureDataExport Export(
            ClassificationGroupIdentityCollection classificationGroupIdentityCollection
            , DocumentTypeIdentityCollection documentTypeIdentityCollection
            , FolderTypeIdentityCollection folderTypeIdentityCollection
            , bool detectVersionMismatch, bool excludeTrainingSets)
        {
            Log.LogVerboseFunc("TransConfExport: Requested classification groups:{0}{1}{0}Requested document types:{0}{2}{0}Requested folder types:{0}{3}"
                , LazyPrint.NewLine
                , LazyPrint.ListClassificationGroupIdentities(classificationGroupIdentityCollection)
                , LazyPrint.ListDocumentTypeIdentities(documentTypeIdentityCollection)
                , LazyPrint.ListFolderTypeIdentities(folderTypeIdentityCollection));
            // Each call starts from a new export, so objects from an earlier call are not mixed
            // in, and ExportData holds the latest result.
            ExportData = new CaptureDataExport();
            ExportData.SetProductVersion();

            // When nothing at all is requested, the export is returned as created, with only its
            // product version set, and no database queries run.
            if (classificationGroupIdentityCollection.Count == 0 &&
                documentTypeIdentityCollection.Count == 0 &&
                folderTypeIdentityCollection.Count == 0)
            {
                return ExportData;
            }

            // get the shared and non-shared document groups needed below the classification group(s)
            DocumentGroupIdentityCollection documentGroupIdentitysRequiredForClassificationGroups = GetDocumentGroupIdentities(classificationGroupIdentityCollection);

            // get the document groups needed below the document type(s)
            DocumentGroupIdentityCollection documentGroupIdentitysRequiredForDocumentTypes = GetDocumentGroupIdentities(documentTypeIdentityCollection);

            // merge the 2 collections
            List<DocumentGroupIdentity> documentGroupIdentities = MergeDocumentGroupIdentities(documentGroupIdentitysRequiredForClassificationGroups, documentGroupIdentitysRequiredForDocumentTypes).ToList();
            Log.LogVerboseFunc("Document groups which are required: {0}", LazyPrint.ListDocumentGroupIdentities(documentGroupIdentities));

            // get the object data
            var dataCollector = new ExportObjectsCollector();
            dataCollector.SetPushExportDataBlob(_pushExportDataBlob);
            ExportData.DocumentGroups = dataCollector.GetDocumentGroupData(documentGroupIdentities);

            // now enforce that the shared document groups are accompanied by classification groups as well as document groups which can only be
            // inside of a cg can't be exported by themselves.
            foreach (DocumentGroup sharedDocumentGroup in ExportData.DocumentGroups.Where(dg => dg.IsShared))
            {
                // A shared document group's Id and Version are reused as a classification group
                // identity, so exporting a shared group also pulls in the classification group
                // with that identity.
                var classificationGroup = new ClassificationGroupIdentity
                {
                    Id = sharedDocumentGroup.Identity.Id,
                    Version = sharedDocumentGroup.Identity.Version
                };
                // Duplicates are skipped via Compare.IdentitiesAreEqual. The additions go into the
                // caller's collection, so the caller sees them after Export returns.
                if (!classificationGroupIdentityCollection.Any(cgi => Compare.IdentitiesAreEqual(cgi, classificationGroup)))
                {
                    classificationGroupIdentityCollection.Add(classificationGroup);
                }
            }

            // Folder types depend only on the folder type request, not on the groups resolved
            // above.
            ExportData.FolderTypes = dataCollector.GetFolderTypeData(folderTypeIdentityCollection);

            // Get the specific CGs last as the previous steps may added some
            ExportData.ClassificationGroups = dataCollector.GetClassificationGroupData(classificationGroupIdentityCollection);

            // Projects are derived from the already loaded classification and document groups, so
            // this step must come after both are set.
            ExportData.CaptureProjects = dataCollector.GetProjectData(ExportData.ClassificationGroups, ExportData.DocumentGroups, excludeTrainingSets);

            // run the validation for consistency.
            var validator = new ImportValidator();
            // If validation fails, an InvalidObjectException carrying the validator's report is
            // thrown and no export is returned.
            if (!validator.IsCaptureDataValid(ExportData))
            {
                throw new InvalidObjectException("The CaptureDataExport has inconsistencies:" + Environment.NewLine + validator.ProblemReport);
            }

            if (detectVersionMismatch)
            {
                var exportValidator = new ExportValidator(ExportData);
                // The check receives the classification group list including entries added for
                // shared document groups, together with the repository instance.
                if (exportValidator.HasVersionMismatch(classificationGroupIdentityCollection, _tcr))
                {
                    throw new UserException(ErrorCode.InconsistenCaptureObjectVersion,
                        exportValidator.ProblemReport);
                }
            }

            return ExportData;
        }

        /// <summary>
        /// Keeps the first occurrence of each identity: all of the first sequence, then the items
        /// of the second sequence not already present. For example, {A, B, B} and {B, C} give {A,
        /// B, C}. Each check scans the result built so far, so the cost grows with the square of
        /// the count.
        /// </summary>
        internal IEnumerable<DocumentGroupIdentity> MergeDocumentGroupIdentities(
            IEnumerable<DocumentGroupIdentity>
                docGroupIdentities1, IEnumerable<DocumentGroupIdentity> docGroupIdentities2)
        {
            // Merges two collections ignoring duplicates.
            var mergedDocGroupIdentities = new DocumentGroupIdentityCollection();
            foreach (DocumentGroupIdentity docGroupIdentity in docGroupIdentities1)
            {
                if (mergedDocGroupIdentities.All(d => !Compare.IdentitiesAreEqual(d, docGroupIdentity)))
                {
                    mergedDocGroupIdentities.Add(docGroupIdentity);
                }
            }
            foreach (DocumentGroupIdentity docGroupIdentity in docGroupIdentities2)
            {
                if (mergedDocGroupIdentities.All(d => !Compare.IdentitiesAreEqual(d, docGroupIdentity)))
                {
                    mergedDocGroupIdentities.Add(docGroupIdentity);
                }
            }
            return mergedDocGroupIdentities;
        }

        internal DocumentGroupIdentityCollection GetDocumentGroupIdentities(DocumentTypeIdentityCollection documentTypeIdentityCollection)
        {
            // A new finder is created per call, using the connection string captured in the
            // constructor.
            var finder = new ExportObjectsFinder(_sqlConnectionString);
            return finder.GetDocumentGroupIdentities(documentTypeIdentityCollection);
        }

        internal DocumentGroupIdentityCollection GetDocumentGroupIdentities(ClassificationGroupIdentityCollection classificationGroupIdentityCollection)
        {
            var finder = new ExportObjectsFinder(_sqlConnectionString);
            // Shared groups come first and non-shared ones are appended after them. Any duplicates
            // are removed later by MergeDocumentGroupIdentities.
            DocumentGroupIdentityCollection sharedDocumentGroups = finder.GetSharedDocumentGroupIdentities(classificationGroupIdentityCollection);
            sharedDocumentGroups.AddRange(finder.GetNonsharedDocumentGroupIdentities(classificationGroupIdentityCollection));
            return sharedDocumentGroups;
        }

        /// <summary>
        /// Only stores the callback. It takes effect on the next Export call.
        /// </summary>
        public void SetPushExportDataBlob(Action<ProjectIdentity, BlobType, Stream> pushExportDataBlob)
        {
            _pushExportDataBlob = pushExportDataBlob;
        }
    }
}
