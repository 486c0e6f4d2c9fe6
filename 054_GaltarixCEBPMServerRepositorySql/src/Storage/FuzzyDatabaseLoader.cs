namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Forms.Events;
    using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
    using Interfaces;

    /// <summary>
    /// Loads fuzzy databases from system
    /// </summary>
    internal class FuzzyDatabaseLoader
    {
        /// <summary>
        /// Declaring the logger for this class
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// Loads the fuzzy databases for a document type.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <returns>The fuzzy databases associated with the document type.</returns>
        public FuzzyDatabaseCollection LoadFuzzyDatabases(DocumentTypeIdentity documentTypeIdentity)
        {
            // The requested version kind is derived from the document type version, and the same
            // kind is applied when loading the group.
            var databaseReader = StorageServiceFactory.GetService<IDocumentGroupDatabaseAccessor>();
            var requestedVersion = documentTypeIdentity.Version.GetTypeOfRequestedVersion();
            var documentGroupIdentity = databaseReader.GetDocumentGroupIdentity(documentTypeIdentity);
            var documentGroup = databaseReader.LoadDocumentGroupShell(documentGroupIdentity, requestedVersion);
            return documentGroup.FuzzyDatabases;
        }

        /// <summary>
        /// Loads the fuzzy database by identity.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity.</param>
        /// <param name="fuzzyDatabaseIdentity">The fuzzy database identity.</param>
        /// <returns>The fuzzy database found in the document type with the requested identity.</returns>
        /// <exception cref="UserException">Thrown in case the fuzzy database is not found.</exception>
        public FuzzyDatabase LoadFuzzyDatabase(DocumentTypeIdentity documentTypeIdentity, FuzzyDatabaseIdentity fuzzyDatabaseIdentity)
        {
            Log.LogInfo("Loading the fuzzy database " + fuzzyDatabaseIdentity.DisplayName + " (DbName: " + fuzzyDatabaseIdentity.Name + ") in document type " + documentTypeIdentity.PrettyPrintInfo());

            FuzzyDatabase foundDatabase = FindDatabase(LoadFuzzyDatabases(documentTypeIdentity), fuzzyDatabaseIdentity);

            if (foundDatabase == null)
            {
                Log.LogError("The fuzzy database with name '" + fuzzyDatabaseIdentity.Name + "' does not exist for the document type '" + documentTypeIdentity.Id + "'");
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.FuzzyDatabaseNotFoundInDocumentType);
            }

            return foundDatabase;
        }

        private static FuzzyDatabase FindDatabase(
            FuzzyDatabaseCollection fuzzyDatabases,
            FuzzyDatabaseIdentity fuzzyDatabaseIdentity)
        {
            // Display name takes precedence; the name is only tried when no display name matches.
            return FindDatabaseByDisplayName(fuzzyDatabases, fuzzyDatabaseIdentity.DisplayName) ??
                   FindDatabaseByName(fuzzyDatabases, fuzzyDatabaseIdentity.Name);
        }

        private static FuzzyDatabase FindDatabaseByDisplayName(
            IEnumerable<FuzzyDatabase> fuzzyDatabases,
            string displayName)
        {
            // Matching is case-insensitive, and the first match wins when several databases share
            // a display name.
            return string.IsNullOrEmpty(displayName)
                       ? null
                       : fuzzyDatabases.FirstOrDefault(
                           f => string.Equals(f.Identity.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        private static FuzzyDatabase FindDatabaseByName(
            IEnumerable<FuzzyDatabase> fuzzyDatabases,
            string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            // A name match counts only when it is unique; zero or several matches yield null,
            // which the caller reports as not found.
            var list = fuzzyDatabases.Where(f => string.Equals(f.Identity.Name, name, StringComparison.OrdinalIgnoreCase)).ToList();
            return list.Count != 1 ? null : list.FirstOrDefault();
        }
    }
}
