/*
 * Turns a project, classification group, document group, folder type or document type identity
 * that has no id into one that carries the id of the object found by name. An identity whose Id is
 * any non-empty string is returned as given, with no search and no format check. Otherwise a
 * resolver instance holds the group type and name, runs a name-filtered summary search, asserts
 * the result count and builds a new identity from the first result. Group lookups need exactly one
 * match, while document types take the first of any matches.
 */
using System.Collections.ObjectModel;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using System;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    internal class UniqueIdentityResolver
    {
        private static readonly Logger Log = Logger.GetTransConfLogger();
        /// <summary>
        /// The group type selects the search category in SearchForGroupName and the wording of log
        /// messages.
        /// </summary>
        private readonly GroupType _groupType;
        private readonly string _groupName;

        private UniqueIdentityResolver(GroupType folderType, string name)
        {
            _groupType = folderType;
            _groupName = name;
        }

        internal static ProjectIdentity GetProjectIdentity(ProjectIdentity projectIdentity)
        {
            if (IsAcceptedGuid(projectIdentity.Id))
                return projectIdentity;

            Log.LogInfo("The guid for the project is either empty or invalid. Start searching for the project identity by name.");

            var resolver = new UniqueIdentityResolver(GroupType.Project, projectIdentity.Name);
            Collection<CaptureObjectSummary> searchResults = resolver.SearchForGroupName();
            resolver.AssertResultIsUnique(searchResults);

            // Only Id and Version are set, so the caller's Name and any other properties are not
            // carried into the result.
            return new ProjectIdentity
            {
                Id = searchResults.First().Id,
                Version = projectIdentity.Version
            };
        }

        internal static ClassificationGroupIdentity GetClassificationGroupIdentity(ClassificationGroupIdentity classificationGroupIdentity)
        {
            if (IsAcceptedGuid(classificationGroupIdentity.Id))
                return classificationGroupIdentity;

            Log.LogInfo("The guid for the classification group is either empty or invalid. Start searching for the classification group identity by name.");
            var resolver = new UniqueIdentityResolver(GroupType.ClassificationGroup, classificationGroupIdentity.Name);
            Collection<CaptureObjectSummary> searchResults = resolver.SearchForGroupName();
            resolver.AssertResultIsUnique(searchResults);

            return new ClassificationGroupIdentity
                {
                    Id = searchResults.First().Id,
                    Version = classificationGroupIdentity.Version
                };
        }

        internal static DocumentGroupIdentity GetDocumentGroupIdentity(DocumentGroupIdentity documentGroupIdentity)
        {
            if (IsAcceptedGuid(documentGroupIdentity.Id))
                return documentGroupIdentity;

            Log.LogInfo("The guid for the document group is either empty or invalid. Start searching for the document group identity by name.");
            var resolver = new UniqueIdentityResolver(GroupType.DocumentGroup, documentGroupIdentity.Name);
            Collection<CaptureObjectSummary> searchResults = resolver.SearchForGroupName();
            resolver.AssertResultIsUnique(searchResults);

            return new DocumentGroupIdentity()
                {
                    Id = searchResults.First().Id,
                    Version = documentGroupIdentity.Version
                };
        }

        internal static FolderTypeIdentity GetFolderTypeIdentity(FolderTypeIdentity folderTypeIdentity)
        {
            // This is cleared on the caller's object before the id check, so it is false even when
            // that object is returned unchanged; the new identity built below does not set it.
            folderTypeIdentity.AutomaticallyPopulate = false;

            if (IsAcceptedGuid(folderTypeIdentity.Id))
                return folderTypeIdentity;

            Log.LogInfo("The guid for the folder type is either empty or invalid. Start searching for the folder type identity by name.");

            var resolver = new UniqueIdentityResolver(GroupType.FolderType, folderTypeIdentity.Name);
            Collection<CaptureObjectSummary> searchResults = resolver.SearchForGroupName();
            resolver.AssertResultIsUnique(searchResults);

            return new FolderTypeIdentity()
                {
                    Id = searchResults.First().Id,
                    Version = folderTypeIdentity.Version,
                };
        }

        internal static DocumentTypeIdentity GetDocumentTypeIdentity(DocumentTypeIdentity documentTypeIdentity)
        {
            if (IsAcceptedGuid(documentTypeIdentity.Id))
                return documentTypeIdentity;

            Log.LogInfo("The guid for the document type is either empty or invalid. Start searching for the document type identity by name.");

            var resolver = new UniqueIdentityResolver(GroupType.FolderType, documentTypeIdentity.Name);
            Collection<CaptureObjectSummary> searchResults = resolver.SearchForDocumentTypeName();
            // One or more matches is enough here, and the first is taken, so with duplicate names
            // the order DocumentTypeSearch returns decides the result.
            resolver.AssertResultFound(searchResults);
            var captureObjectSummary = searchResults.First();
            // Unlike the group lookups, Name and Version come from the found summary, so any
            // requested version is replaced by the stored one.
            return new DocumentTypeIdentity()
                {
                    Id = captureObjectSummary.Id,
                    Name = captureObjectSummary.Name,
                    Version = captureObjectSummary.Version,
                };
        }

        private static bool IsAcceptedGuid(string id)
        {
            // Only presence is tested: any non-empty string counts, and a malformed value passes
            // through unresolved.
            return !string.IsNullOrEmpty(id);
        }

        /// <summary>
        /// Maps a type to display text for log messages; unmatched values throw, though every
        /// resolver built here uses one of the four handled types.
        /// </summary>
        private static string GroupTypeToString(GroupType groupType)
        {
            switch (groupType)
            {
                case GroupType.ClassificationGroup:
                    return "Classification Group";
                case GroupType.DocumentGroup:
                    return "Document Group";
                case GroupType.FolderType:
                    return "Folder Type";
                case GroupType.Project:
                    return "Capture Project";
                default:
                    throw new NotImplementedException(string.Format("The group type {0} is not known.", groupType));
            }

        }

        /// <summary>
        /// One or more results pass; zero logs an error and throws.
        /// </summary>
        private void AssertResultFound(Collection<CaptureObjectSummary> searchResults)
        {
            if (searchResults.Count >= 1)
                return;
            Log.LogError("Found 0 {0}s when searching for a {0} by name.", GroupTypeToString(_groupType));
            // Every group type gets the same error code when nothing is found.
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureProjectCannotBeCheckedOut, null);
        }

        /// <summary>
        /// Zero matches and duplicate matches are both rejected, so a name shared by two objects
        /// cannot be resolved.
        /// </summary>
        private void AssertResultIsUnique(Collection<CaptureObjectSummary> searchResults)
        {
            if (searchResults.Count == 1)
                return;
            Log.LogError("Found 0 or more than 1 {0}s when searching for a unique {0} by name.", GroupTypeToString(_groupType));
            throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.CaptureProjectCannotBeCheckedOut, null);
        }

        /// <summary>
        /// Searches summaries of the resolver's group type with a name filter and logs the result
        /// count before returning the results unchanged.
        /// </summary>
        private Collection<CaptureObjectSummary> SearchForGroupName()
        {
            var searcher = new CaptureObjectSearch();
            Collection<CaptureObjectSummary> searchResults = searcher.GetSummaryCollection(_groupType,
                                                                                           GeneralFilter.
                                                                                               CreateFilterForNameSearch(
                                                                                               _groupName));
            Log.LogInfo("Found {0} results when searching for the {1} name '{2}'", searchResults.Count,
                        GroupTypeToString(_groupType), _groupName);
            return searchResults;
        }

        /// <summary>
        /// Document types use their own search class but the same name filter builder.
        /// </summary>
        private Collection<CaptureObjectSummary> SearchForDocumentTypeName()
        {
            var searcher = new DocumentTypeSearch();
            Collection<CaptureObjectSummary> searchResults = searcher.FilterBy(
                GeneralFilter.CreateFilterForNameSearch(_groupName));
            Log.LogInfo("Found {0} results when searching for the {1} name '{2}'", searchResults.Count,
                        "Document Type", _groupName);
            return searchResults;
        }
    }
}
