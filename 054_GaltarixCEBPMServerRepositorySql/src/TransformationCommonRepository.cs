using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using Galtarix.CEBPM.Server.Repository.SqlCommon.ImportExport;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Validation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// SQL-backed repository for classification groups, document groups, document types and folder
    /// types. Each call creates its own helpers, so no state is kept between calls apart from the
    /// static logger.
    /// </summary>
    public class TransformationCommonRepository : BaseRepository, ITransConfigRepository
    {
        #region Classification Groups

        /// <summary>
        /// Save the specified classification group into the database.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="classificationGroup">The classification group to save.</param>
        /// <param name="newStatus">The new status for this classification group.</param>
        public void SaveClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroup classificationGroup, CaptureItemStatus newStatus)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("classificationGroup", classificationGroup);
            Log.LogInfo("Saving classification group {0}", classificationGroup.PrettyPrintInfo());

            // Status, lock owner, audit fields and module are stamped on the caller's object
            // before saving, so the saved row records the caller as both editor and lock holder.
            classificationGroup.Status = newStatus;
            classificationGroup.LockedBy = resourceIdentity;
            classificationGroup.LastModifiedUser = resourceIdentity;
            classificationGroup.LastModifiedDate = SystemTime.Now;
            classificationGroup.LockedByModule = TransConfModule.RestApi;

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                using (Log.StartNewActivity("Start TransformationCommonRepository::SaveClassificationGroup"))
                {
                    synchronizer.Save(classificationGroup, true);
                }
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToSaveClassificationGroup, inner);
            }
        }

        /// <summary>
        /// Locks the Identified Classification group to make sure that editing cannot be performed by another resource.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="classificationGroupIdentity">The specific classification group to lock.</param>
        public void LockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, classificationGroupIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            // Lock failures are reported with a generic error that carries no details of the
            // current holder.
            if (!locker.Lock(GroupType.ClassificationGroup, classificationGroupIdentity.Id, false))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToLockClassificationGroup, null);
            }
        }

        /// <summary>
        /// Removes a lock on the ClassificationGroup identified in the given classificationGroupIdentity
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="classificationGroupIdentity">The specific classification group to lock.</param>
        public void UnlockClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, classificationGroupIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            if (!locker.Unlock(GroupType.ClassificationGroup, classificationGroupIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToUnlockClassificationGroup, null);
            }
        }

        /// <summary>
        /// Forcibly removes a lock on the ClassificationGroup identified in the given classificationGroupIdentity.
        /// This should only be called when certain that no legitimate user is using the object.
        /// </summary>
        /// <param name="classificationGroupIdentity">The specific classification group to force unlock.</param>
        public void ForceUnlockClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupId", classificationGroupIdentity.Id);

            // Force unlock is issued with no resource identity, so whoever holds the lock is not
            // checked.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, null);
            if (!locker.ForceUnlock(GroupType.ClassificationGroup, classificationGroupIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToForceUnlockClassificationGroup, null);
            }
        }

        /// <summary>
        /// Forcibly delete the ClassificationGroup. Force parameter is always true. This means remove all associations to the ClassificationGroup
        /// such as cross-references which map queues to ClassificationGroups
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="classificationGroupIdentity">Unique Identity of Classification Group to delete.</param>
        public void ForceDeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, classificationGroupIdentity);

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                synchronizer.ForceDeleteClassificationGroup(resourceIdentity, classificationGroupIdentity);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToForceDeleteClassificationGroup, inner);
            }
        }

        /// <summary>
        /// Deletes the specified classification group from the database
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="classificationGroupIdentity">Unique Identity of Classification Group to delete.</param>
        /// <param name="deletePreviousVersions">Indicates whether to delete previous version or not.</param>
        public void DeleteClassificationGroup(ResourceIdentity resourceIdentity, ClassificationGroupIdentity classificationGroupIdentity, bool deletePreviousVersions)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, classificationGroupIdentity);

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                synchronizer.DeleteClassificationGroup(resourceIdentity, classificationGroupIdentity, deletePreviousVersions);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToForceDeleteClassificationGroup, inner);
            }
        }

        /// <summary>
        /// Retrieves all the classification group summaries which respect the specified filter.
        /// </summary>
        /// <param name="filter">This is alway validated to be non null.  However, all of the filter properties themselves may be null.</param>
        /// <returns>A collection of classification group summaries. This is a subset of the DocumentTypeGroup properties.</returns>
        public ClassificationGroupSummaryCollection GetClassificationGroups(ClassificationGroupFilter filter)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetClassificationGroupSummaryCollection(search.GetSummaryCollection(GroupType.ClassificationGroup, new GeneralFilter(filter)));
        }

        /// <summary>
        /// Retrieves all the classification group summaries which respect the specified category.
        /// </summary>
        public ClassificationGroupSummaryCollection GetClassificationGroups(CategoryIdentity categoryIdentity)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetClassificationGroupSummaryCollection(search.GetSummaryCollection(GroupType.ClassificationGroup, GeneralFilter.CreateFilterForCategorySearch(categoryIdentity)));
        }

        /// <summary>
        /// Returns a list of all versions of ClassificationGroup with the given Name.
        /// </summary>
        /// <param name="classificationGroupIdentity">Identity of the Classification Group whose versions will be returned</param>
        /// <returns>List of all the versions of that Classification Group.</returns>
        public VersionCollection GetClassificationGroupVersions(ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);

            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupId", classificationGroupIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersions(null, classificationGroupIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithInner((ErrorCode) ErrorCode.FailedToGetClassificationGroupVersions, classificationGroupIdentity.Name, inner);
            }
        }

        /// <summary>
        /// Returns the latest version of the Classification Group
        /// </summary>
        /// <param name="classificationGroupIdentity">Identity of the Classification Group whose latest version will be returned</param>
        /// <returns>The latest version of the classification group</returns>
        public double GetClassificationGroupLatestVersion(ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);

            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupId", classificationGroupIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetLatestVersion(classificationGroupIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithInner((ErrorCode) ErrorCode.FailedToGetClassificationGroupVersions, classificationGroupIdentity.Name, inner);
            }
        }

        /// <summary>
        /// Returns a list of all versions of ClassificationGroup with the given name.
        /// </summary>
        /// <param name="classificationGroupIdentity">Identity of the Classification Group whose versions will be returned.</param>
        /// <returns>VersionSummaryCollection of all the versions of that classification group.</returns>
        public VersionSummaryCollection GetClassificationGroupVersions2(ClassificationGroupIdentity classificationGroupIdentity)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);

            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("classificationGroupId", classificationGroupIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersionSummaryCollectionFromDatabase(null, classificationGroupIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithInner((ErrorCode) ErrorCode.FailedToGetClassificationGroupVersions, classificationGroupIdentity.Name, inner);
            }
        }

        /// <summary>
        /// Creates a collection of all ClassificationGroup identities which are in the recycle bin.
        /// </summary>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be considered for deletion if they are older than the oldest version
        /// which would be returned given the supplied values.</param>
        /// <returns>A collection of all the ClassificationGroup identities which are in the recycle bin.</returns>
        public ClassificationGroupIdentityCollection GetClassificationGroupsToDelete(short maxNumberOfVersionsToRetain)
        {
            // Zero or negative counts are rejected before searching.
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetClassificationGroupIdentityCollection(search.GetGroupsToDelete(maxNumberOfVersionsToRetain, GroupType.ClassificationGroupOnly));
        }

        /// <summary>
        /// Returns the first version of the given ClassificationGroup identity which is old enough to be in the Recycle Bin.
        /// </summary>
        /// <param name="classificationGroupIdentity">The identity of the ClassificationGroup.</param>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be returned if they are older than the oldest version
        /// which would be returned given this value.</param>
        /// <returns>ClassificationGroup identity which is in the Recycle Bin, will be null if required version isn't found.</returns>
        public ClassificationGroupIdentity GetClassificationGroupToDelete(ClassificationGroupIdentity classificationGroupIdentity, short maxNumberOfVersionsToRetain)
        {
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();
            CaptureObjectSummary groupToDelete = search.GetGroupToDelete(classificationGroupIdentity.Id, maxNumberOfVersionsToRetain, GroupType.ClassificationGroup);

            // A null result means no version of this group is old enough to be deleted.
            if (groupToDelete != null)
            {
                return Converter.GetClassificationGroupIdentity(groupToDelete);
            }
            return null;
        }

        /// <summary>
        /// Loads the specified ClassificationGroup from the database.
        /// </summary>
        /// <param name="classificationGroupIdentity">Classification Group to be loaded.</param>
        /// <returns>The classification group which has been loaded.</returns>
        public ClassificationGroup GetClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);

            // The identity's version number is mapped to a requested-version kind before loading.
            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(classificationGroupIdentity.Version);
            ClassificationGroupAccessor accessor = new ClassificationGroupAccessor(classificationGroupIdentity);
            return accessor.LoadClassificationGroup(requestedVersion);
        }

        /// <summary>
        /// Loads the unique classification group identity
        /// </summary>
        /// <param name="classificationGroupIdentity">Unique classification group identity.</param>
        /// <returns>Returns the loaded classification group identity.</returns>
        public ClassificationGroupIdentity GetClassificationGroupIdentity(ClassificationGroupIdentity classificationGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", classificationGroupIdentity.Name);

            CaptureObjectSearch search = new CaptureObjectSearch();
            // Lookup by name only. A null or empty id means there is no match, and that is
            // reported as a user error.
            string classificationGroupId = search.GetGroupIdByName(GroupType.ClassificationGroup, classificationGroupIdentity.Name);
            if (string.IsNullOrEmpty(classificationGroupId))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetClassificationGroupNoMatchFound, null, classificationGroupIdentity.Name);
            }

            // The returned identity has Id and Name but no Version.
            return new ClassificationGroupIdentity
            {
                Id = classificationGroupId,
                Name = classificationGroupIdentity.Name
            };
        }

        /// <summary>
        /// Sets the ID for the On-Premises folder in Galtarix Cloud tenant in the mapping table for the specified classification group
        /// </summary>
        /// <param name="classificationGroupIdentity">Identity of the classification group for which the mapping is defined</param>
        /// <param name="onlineLearningFolderId">ID of the On-Premises folder in Galtarix Cloud tenant</param>
        public void SetOnlineLearningFolderId(ClassificationGroupIdentity classificationGroupIdentity, String onlineLearningFolderId)
        {
            classificationGroupIdentity = UniqueIdentityResolver.GetClassificationGroupIdentity(classificationGroupIdentity);

            using (Log.StartNewActivity("Set online learning folder for classification group {0}/{1:F3} to {2}",
                classificationGroupIdentity.Id, classificationGroupIdentity.Version, onlineLearningFolderId))
            {
                OnlineLearningStore dataStore = new OnlineLearningStore();
                dataStore.UpdateOnlineLearningMapping(
                    Converter.GetProjectIdentity(classificationGroupIdentity), onlineLearningFolderId);
            }
        }

        /// <summary>
        /// Retrieves the identities of the Classification Groups which are related to the Document Group
        /// </summary>
        /// <param name="documentGroupIdentity">The identity of the document group to find the related classification groups for</param>
        /// <returns>All related classification group identities.</returns>
        public ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(DocumentGroupIdentity documentGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            //if the version is not released, look up the latest released version instead.
            if (!Version.IsReleasedVersion(documentGroupIdentity.Version))
            {
                CaptureObjectSearch search = new CaptureObjectSearch();
                CaptureObjectSummary docGroupSummary = search.GetLatestSummary(documentGroupIdentity.Id, true);
                // No released version exists, so there can be no released links and an empty
                // collection is returned.
                if (docGroupSummary == null)
                {
                    //there might not be a released version
                    return new ClassificationGroupIdentityCollection();
                }

                // A shared document group is reported as a classification group built from its own
                // summary, and no link rows are queried.
                if (docGroupSummary.IsShared)
                {
                    //found a 'shared Project'; return the identity of the doc group
                    return new ClassificationGroupIdentityCollection { Converter.GetClassificationGroupIdentity(docGroupSummary) };
                }

                //In Released links only:
                //set the version to released version, which is hightest version with the given group id
                documentGroupIdentity.Version = docGroupSummary.Version;
            }

            //Find the superset of ClassificationGroups which link to this DocumentGroup:
            //1. Links released DocGroup to released ClassificationGroup
            ClassificationGroupIdentityCollection relatedCGs = RelatedClassificationGroups(documentGroupIdentity, true);

            // No released classification group links to this version. The latest summary of any
            // status is checked, and only a shared one is returned, as its own identity. Otherwise
            // the result is empty.
            if (relatedCGs.Count == 0)
            {
                //2. Links a released DocGroup to an unreleased ClassificationGroup
                //if the original released docgroup can't be found return empty
                CaptureObjectSummary docGroupSummary = new CaptureObjectSearch().GetLatestSummary(documentGroupIdentity.Id, false);
                if (docGroupSummary != null && docGroupSummary.IsShared)
                {
                    relatedCGs.Add(Converter.GetClassificationGroupIdentity(docGroupSummary));
                }
                return relatedCGs;
            }

            // Distinct ids are collected so the latest released summary is looked up once per
            // classification group rather than once per link.
            HashSet<string> uniqueCgIds = new HashSet<string>();
            foreach (ClassificationGroupIdentity cgIdentity in relatedCGs)
                uniqueCgIds.Add(cgIdentity.Id);


            //3. Return released ClassificationGroup only
            ClassificationGroupIdentityCollection filteredCgIds = new ClassificationGroupIdentityCollection();
            foreach (string cgId in uniqueCgIds)
            {
                CaptureObjectSearch search = new CaptureObjectSearch();
                CaptureObjectSummary summary = search.GetLatestSummary(cgId, true);
                if (summary != null)
                {
                    // A group is kept only if one of its links points exactly at its latest
                    // released version. Example: links to A 1.000 and A 2.000 with latest released
                    // A 2.000 return A 2.000. If the latest released version is 3.000, A is
                    // dropped.
                    if (relatedCGs.Any(cg => cg.Id == summary.Id && Compare.VersionsAreEqual(cg.Version, summary.Version)))
                        filteredCgIds.Add(Converter.GetClassificationGroupIdentity(summary));

                }
            }

            return filteredCgIds;
        }

        /// <summary>
        /// Retrieves the identities of the Classification Groups which are related to (have a link to) an exact or earlier version of the document group passed in.
        /// </summary>
        /// <remarks>If the supplied document group version is zero, then all related document groups, of any version, will be returned.</remarks>
        /// <param name="documentGroupIdentity">The identity of the document group.</param>
        /// <param name="exactVersion">If true, then only links from Classification groups to exactly the correct version of the document group will be returned,
        /// otherwise any version of the Classification group will be returned, even if the version of the link is lower than the one supplied. </param>
        /// <returns>All related classification group identities.</returns>
        internal ClassificationGroupIdentityCollection RelatedClassificationGroups(DocumentGroupIdentity documentGroupIdentity,
                                                                                                                                                                                                        bool exactVersion = false)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

                DatabaseAccessor accessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string commandText = @"SELECT
                                    CLASSIFICATION_GROUP_ID
                                    , CLASSIFICATION_GROUP_VERSION
                                FROM
                                    CAPTURE_CLASSIFICATION_GROUP_MEMBERS
                                WHERE
                                    DOCUMENT_GROUP_ID = @DocumentGroupId";

                //Find the ClassificationGroups which link to this DocumentGroup
                if (!Compare.VersionsAreEqual(documentGroupIdentity.Version, 0))
                {
                    if (exactVersion)
                    {
                        commandText += " AND DOCUMENT_GROUP_VERSION = @DocumentGroupVersion";
                    }
                    else
                    {
                        // Inclusive bound. Example: version 3.000 matches links to 1.000, 2.000
                        // and 3.000.
                        commandText += " AND DOCUMENT_GROUP_VERSION <= @DocumentGroupVersion";
                    }
                }

                DatabaseCommand command = accessor.GetSqlStringCommand(commandText);
                command.CommandTimeout = DalsaTix.Common.Configuration.ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                // Ids are held as strings in the model but stored as binary columns, so they are
                // converted in both directions.
                accessor.AddInParameter(command, "@DocumentGroupId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(documentGroupIdentity.Id));
                accessor.AddInParameter(command, "@DocumentGroupVersion", System.Data.DbType.Decimal, documentGroupIdentity.Version);

                using (DatabaseReader reader = accessor.ExecuteReader(command))
                {
                    ClassificationGroupIdentityCollection identities = new ClassificationGroupIdentityCollection();
                    while (reader.Read())
                    {
                        ClassificationGroupIdentity identity = new ClassificationGroupIdentity
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)),
                            Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture)
                        };
                        identities.Add(identity);
                    }
                    return identities;
                }
            }
            catch (System.Data.Common.DbException e)
            {
                throw ExceptionHandlerWrapper.CreateSystemException((ErrorCode) ErrorCode.FailedToGetRelatedClassificationGroups, e);
            }
        }

        /// <summary>
        /// Retrieves the highest version of documentgroups from the database.  This is used in a couple of cases where it appears that there
        /// are orphaned document groups and other items of that nature.
        /// </summary>
        internal DocumentGroupCollection GetLatestReleasedDocumentGroups(DocumentGroupIdentityCollection documentGroupIdentityCollection)
        {
            DocumentGroupCollection documentGroupCollection = new DocumentGroupCollection();
            foreach (DocumentGroupIdentity documentGroupIdentity in documentGroupIdentityCollection)
            {
                // Version 0 loads the highest stored version of each id, whatever version the
                // input identity holds. Each identity costs one load.
                DocumentGroup foundDocumentGroup = GetDocumentGroup(new DocumentGroupIdentity { Id = documentGroupIdentity.Id, Version = 0 });
                documentGroupCollection.Add(foundDocumentGroup);
                Log.LogInfo("GetLatestReleasedDocumentGroups: Found the document group {0} ({1}) in version {2}",
                    foundDocumentGroup.Name, foundDocumentGroup.Identity.Id, foundDocumentGroup.Identity.Version);   
            }
            return documentGroupCollection;
        }
        #endregion

        #region DocumentGroups

        /// <summary>
        /// Saves the specified document group and all its document types into the database.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroup">The document group to save.</param>
        /// <param name="status">The desired document group status</param>
        public void SaveDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroup documentGroup, CaptureItemStatus status)
        {
            SaveDocumentGroup(resourceIdentity, documentGroup, status, false);
        }

        /// <summary>
        /// Saves the specified document group and all its document types into the database.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroup">The document group to save.</param>
        /// <param name="status">The desired document group status</param>
        /// <param name="releaseContainingClassificationGroups">If this is true, the release action will cascade up from any containing document group
        /// to all containing classification groups</param>
        /// <returns>
        /// All CaptureError that has been generated as a part of the Save document group resource
        /// </returns>
        public CaptureErrorCollection SaveDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroup documentGroup, CaptureItemStatus status, bool releaseContainingClassificationGroups)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("documentGroup", documentGroup);

            // Same stamping as for classification groups. The caller's object is mutated.
            documentGroup.Status = status;
            documentGroup.LockedBy = resourceIdentity;
            documentGroup.LastModifiedUser = resourceIdentity;
            documentGroup.LastModifiedDate = SystemTime.Now;
            documentGroup.LockedByModule = TransConfModule.RestApi;

            // Ids are filled in before logging and saving, so the log line and the stored rows
            // carry the generated ids.
            CreateMissingGuids(documentGroup);

            Log.LogInfo("Saving document group {0}", documentGroup.PrettyPrintInfo());
            try
            {
                CaptureErrorCollection captureErrorCollection = new CaptureErrorCollection();
                Synchronizer synchronizer = new Synchronizer();
                using (Log.StartNewActivity("Start TransformationCommonRepository::SaveDocumentGroup"))
                {
                    synchronizer.Save(documentGroup, true);
                }

                // The cascade runs only when the caller asks for it, the new status is Released
                // and the document group is not shared. Otherwise the returned collection is
                // always empty.
                if (releaseContainingClassificationGroups && status == CaptureItemStatus.Released && !documentGroup.IsShared)
                {
                    List<string> releasedClassificationGroupIds = new List<string>();
                    // With the default exactVersion of false, this finds links to this version or
                    // any lower version. With version 0 it finds links to every version.
                    foreach (ClassificationGroupIdentity cg in RelatedClassificationGroups(documentGroup.Identity))
                    {
                        // RelatedClassificationGroups returns one row per link, so a
                        // classification group that links several versions of this document group
                        // appears more than once. The id list ensures each group is released, or
                        // reported, at most once.
                        if (!releasedClassificationGroupIds.Contains(cg.Id))
                        {
                            releasedClassificationGroupIds.Add(cg.Id);
                            ClassificationGroup foundCG = null;
                            try
                            {
                                // Each classification group is reloaded by id with version -1.
                                // Converter.GetTypeOfRequestedVersion decides which stored version
                                // that selects, and the release is saved from that loaded object.
                                foundCG = GetClassificationGroup(new ClassificationGroupIdentity { Id = cg.Id, Version = -1 });

                                //Check for write access of classification group and release if user has the rights
                                //This verification is for the first (And could be the only) lock of the classgroup.
                                PermissionType permission = AccessToken.GetResourcePermissionType(resourceIdentity, AccessType.ReadWrite, foundCG.Identity.Id, foundCG.Identity.Version);
                                // A user with no permission at all on the classification group is
                                // skipped silently. No CaptureError is recorded for it.
                                if (permission == PermissionType.None)
                                    continue;

                                //If there is One doc-group associated to it and none in lock-state then we can release it (but only those).
                                bool docgroupFoundInLockedState = foundCG.DocumentGroups.All(dg => dg.Id != documentGroup.Identity.Id);
                                if (docgroupFoundInLockedState)
                                    continue;


                                // Reached only when some permission exists. Read-only access
                                // raises a user error here, which the catch below turns into a
                                // CaptureError entry instead of failing the whole save.
                                if(!AccessToken.IsWriteAllowed(permission))
                                    throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.AssociatedCgNotReleasedDocGroupInLockedStateAndNoWriteAccess, null);

                                SaveClassificationGroup(resourceIdentity, foundCG, CaptureItemStatus.Released);
                            }
                            catch (UserException u)
                            {
                                //if there is an inner exception, we want to use it.
                                UserException inner = u.InnerException as UserException;
                                // SaveClassificationGroup wraps every failure in
                                // FailedToSaveClassificationGroup, so one level is unwrapped to
                                // report the more specific inner error number and message when
                                // there is one.
                                if (inner != null)
                                    u = inner;

                                captureErrorCollection.Add(new CaptureError
                                {
                                    CaptureItemType = CaptureItemType.ClassificationGroup,
                                    Id = foundCG != null ? foundCG.Identity.Id : cg.Id, //if the classification group couldnt be retrieved, report its Id.
                                    Name = foundCG != null ? foundCG.Name : cg.Name,   //if the classification group couldnt be retrieved, report its Name.
                                    ErrorNumber = u.HResult,
                                    ErrorMessage = u.Message
                                });
                            }
                        }
                    }
                }

                return captureErrorCollection;
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToSaveDocumentGroup, inner);
            }
        }

        /// <summary>
        /// Locks the Identified DocumentGroup to make sure that editing cannot be performed by another resource.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroupIdentity">The specific document group to lock.</param>
        public void LockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, documentGroupIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            if (!locker.Lock(GroupType.DocumentGroup, documentGroupIdentity.Id, false))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToLockDocumentGroup, null);
            }
        }

        /// <summary>
        /// Removes a lock on the DocumentGroup identified in the given documentGroupIdentity
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroupIdentity">The document group to unlock.</param>
        public void UnlockDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, documentGroupIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            if (!locker.Unlock(GroupType.DocumentGroup, documentGroupIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToUnlockDocumentGroup, null);
            }
        }

        /// <summary>
        /// Forcibly removes a lock on the DocumentGroup identified in the given documentGroupIdentity.
        /// This should only be called when certain that no legitimate user is using the object.
        /// </summary>
        /// <param name="documentGroupIdentity">The document group to unlock.</param>
        public void ForceUnlockDocumentGroup(DocumentGroupIdentity documentGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            // Force unlock with no resource identity, as for classification groups.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, null);
            if (!locker.ForceUnlock(GroupType.DocumentGroup, documentGroupIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToForceUnlockDocumentGroup, null);
            }
        }

        /// <summary>
        /// Deletes the specified DocumentGroup from the database
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroupIdentity">Unique Identity of DocumentGroup to delete.</param>
        /// <param name="deletePreviousVersions">Indicates whether to delete previous version or not.</param>
        public void DeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity, bool deletePreviousVersions)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, documentGroupIdentity);

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                synchronizer.DeleteDocumentGroup(resourceIdentity, documentGroupIdentity, deletePreviousVersions);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToDeleteDocumentGroup, inner);
            }
        }

        /// <summary>
        /// Forcibly delete the DocumentGroup. Force parameter is always true. This means remove all associations to the DocumentGroup
        /// such as cross-references which map document types in this group to folder types.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentGroupIdentity">Unique Identity of DocumentGroup to delete.</param>
        public void ForceDeleteDocumentGroup(ResourceIdentity resourceIdentity, DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, documentGroupIdentity);

            try
            {
                Synchronizer synchronizer = new Synchronizer();
                synchronizer.ForceDeleteDocumentGroup(resourceIdentity, documentGroupIdentity);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToDeleteDocumentGroup, inner);
            }
        }

        /// <summary>
        /// Retrieves all the document type group summaries which respect the specified filter.
        /// </summary>
        /// <param name="filter">This is alway validated to be non null.  However, all of the filter properties themselves may be null.</param>
        /// <returns>A collection of document type group summaries. This is a subset of the DocumentTypeGroup properties.</returns>
        public DocumentGroupSummaryCollection GetDocumentGroups(DocumentGroupFilter filter)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetDocumentGroupSummaryCollection(search.GetSummaryCollection(GroupType.DocumentGroup, new GeneralFilter(filter)));
        }

        /// <summary>
        /// Retrieves all the document group summaries which respect the specified category.
        /// </summary>
        public DocumentGroupSummaryCollection GetDocumentGroups(CategoryIdentity categoryIdentity)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetDocumentGroupSummaryCollection(search.GetSummaryCollection(GroupType.DocumentGroup, GeneralFilter.CreateFilterForCategorySearch(categoryIdentity)));
        }

        /// <summary>
        /// Returns a list of all versions of DocumentGroup with the given name.
        /// </summary>
        /// <param name="documentGroupIdentity">Document group whose versions will be returned.</param>
        /// <returns>List of all the versions of that DocumentGroup.</returns>
        public VersionCollection GetDocumentGroupVersions(DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersions(null, documentGroupIdentity.Id);
            }
            catch (UserException e)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetDocumentGroupVersions, e, documentGroupIdentity.Name);
            }
        }

        /// <summary>
        /// Returns the latest version of the Document Group
        /// </summary>
        /// <param name="documentGroupIdentity">Identity of the Document Group.</param>
        /// <returns>Latest version of the Document Group</returns>
        public double GetDocumentGroupLatestVersion(DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentGroupId", documentGroupIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetLatestVersion(documentGroupIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithInner((ErrorCode)ErrorCode.FailedToGetDocumentGroupVersions, documentGroupIdentity.Name, inner);
            }
        }

        /// <summary>
        /// Returns a list of all versions of DocumentGroup with the given name.
        /// </summary>
        /// <param name="documentGroupIdentity">Document group whose versions will be returned.</param>
        /// <returns>VersionSummaryCollection of all the versions of that DocumentGroup.</returns>
        public VersionSummaryCollection GetDocumentGroupVersions2(DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersionSummaryCollectionFromDatabase(null, documentGroupIdentity.Id);
            }
            catch (UserException innerException)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetDocumentGroupVersions, innerException, documentGroupIdentity.Name);
            }
        }

        /// <summary>
        /// Creates a collection of all DocumentGroup identities which are in the recycle bin.
        /// </summary>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be considered for deletion if they are older than the oldest version
        /// which would be returned given the supplied values.</param>
        /// <returns>A collection of all the DocumentGroup identities which are in the recycle bin.</returns>
        public DocumentGroupIdentityCollection GetDocumentGroupsToDelete(short maxNumberOfVersionsToRetain)
        {
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetDocumentGroupIdentityCollection(search.GetGroupsToDelete(maxNumberOfVersionsToRetain, GroupType.DocumentGroup));
        }

        /// <summary>
        /// Returns the first version of the given DocumentGroup identity which is old enough to be in the Recycle Bin.
        /// </summary>
        /// <param name="documentGroupIdentity">The identity of the DocumentGroup.</param>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be returned if they are older than the oldest version
        /// which would be returned given this value.</param>
        /// <returns>DocumentGroup identity which is in the Recycle Bin, will be null if required version isn't found.</returns>
        public DocumentGroupIdentity GetDocumentGroupToDelete(DocumentGroupIdentity documentGroupIdentity, short maxNumberOfVersionsToRetain)
        {
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();

            // The summaries are reversed and the first one is taken, so the last entry returned by
            // the search is the candidate.
            List<CaptureObjectSummary> groupToDeleteWithVersions = search.GetGroupToDeleteWithVersions(documentGroupIdentity.Id, maxNumberOfVersionsToRetain, GroupType.DocumentGroup).Reverse().ToList();
            CaptureObjectSummary groupToDelete = groupToDeleteWithVersions.FirstOrDefault();

            if (groupToDelete == null)
            {
                return null;
            }
            else
            {
                // Deletion candidates are protected if any classification group links to this
                // version or a lower one.
                if (IsReferencedByClassificationGroup(groupToDelete))
                {
                    // This document group is referenced and cannot be deleted
                    // Return a new identity based on the name and version
                    return new DocumentGroupIdentity { Name = groupToDeleteWithVersions[0].Name, Version = groupToDeleteWithVersions[0].Version };
                }
                else
                {
                    // This document group is not referenced and can be deleted
                    return Converter.GetDocumentGroupIdentity(groupToDelete);
                }
            }
        }

        /// <summary>
        /// True when at least one classification group links to this document group version or an
        /// earlier one. Version 0 checks every version.
        /// </summary>
        private bool IsReferencedByClassificationGroup(CaptureObjectSummary id)
        {
            DocumentGroupIdentity groupIds = Converter.GetDocumentGroupIdentity(id);
            return RelatedClassificationGroups(groupIds).Any();
        }

        /// <summary>
        /// Loads the specified DocumentGroup from the database.
        /// </summary>
        /// <param name="documentGroupIdentity">Document group to be loaded.</param>
        /// <returns>The document group which has been loaded.</returns>
        public DocumentGroup GetDocumentGroup(DocumentGroupIdentity documentGroupIdentity)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentGroupIdentity.Id", documentGroupIdentity.Id);

            // Same version mapping as for classification groups.
            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(documentGroupIdentity.Version);
            return DocumentGroupLoad.Load(documentGroupIdentity, requestedVersion);
        }


        /// <summary>
        /// Sets the ID for the On-Premises folder in Galtarix Cloud tenant in the mapping table for the specified document group
        /// </summary>
        /// <param name="documentGroupIdentity">Identity of the document group for which the mapping is defined</param>
        /// <param name="onlineLearningFolderId">ID of the On-Premises folder in Galtarix Cloud tenant</param>
        public void SetOnlineLearningFolderId(DocumentGroupIdentity documentGroupIdentity, String onlineLearningFolderId)
        {
            documentGroupIdentity = UniqueIdentityResolver.GetDocumentGroupIdentity(documentGroupIdentity);

            using (Log.StartNewActivity("Set online learning folder for document group {0}/{1:F3} to {2}",
                documentGroupIdentity.Id, documentGroupIdentity.Version, onlineLearningFolderId))
            {
                OnlineLearningStore dataStore = new OnlineLearningStore();
                dataStore.UpdateOnlineLearningMapping(
                    Converter.GetProjectIdentity(documentGroupIdentity), onlineLearningFolderId);
            }
        }

        /// <summary>
        /// Get the list of Online Folder Ids.  The TenantManager requires the list of id's that
        /// have been configured for use.
        /// </summary>
        public List<string> GetOnlineLearningFolderIds()
        {
            using (Log.StartNewActivity("Get list of Online Folder Ids"))
            {
                OnlineLearningStore dataStore = new OnlineLearningStore();
                return dataStore.GetOnlineLearningFolderIds();
            }
        }

        /// <summary>
        /// Get the list of Document Group Ids which have online learning enabled
        /// </summary>
        public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled()
        {
            DocumentGroupDatabaseAccessor accessor = new DocumentGroupDatabaseAccessor();
            return accessor.GetOnlineLearningEnabledGroups();
        }


        /// <summary>
        /// Find the document group identity associated with the requested document type.
        /// </summary>
        /// <param name="documentTypeIdentity">The document type for which the documentgroup is required.</param>
        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity.Id", documentTypeIdentity.Id);

            DocumentGroupDatabaseAccessor accessor = new DocumentGroupDatabaseAccessor();
            return accessor.GetDocumentGroupIdentity(documentTypeIdentity);
        }

        /// <summary>
        /// Loads the unique document group identity
        /// </summary>
        /// <param name="documentGroupIdentity">Unique document group identity.</param>
        /// <returns>Returns the loaded document group identity.</returns>
        public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentGroupIdentity documentGroupIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentGroupIdentity.Name", documentGroupIdentity.Name);

            CaptureObjectSearch search = new CaptureObjectSearch();
            // A missing id for the name is reported with the FailedToGetDocumentGroupVersions
            // code.
            string docGroupId = search.GetGroupIdByName(GroupType.DocumentGroup, documentGroupIdentity.Name);
            if (string.IsNullOrEmpty(docGroupId))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetDocumentGroupVersions, null, documentGroupIdentity.Name);
            }

            return new DocumentGroupIdentity
            {
                Id = docGroupId,
                Name = documentGroupIdentity.Name
            };
        }

        /// <summary>
        /// Returns all of the FuzzyDatabases which are linked to the document
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity</param>
        /// <returns>The collection of all fuzzy databases of the document type identity</returns>
        public FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(DocumentTypeIdentity documentTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity.Id", documentTypeIdentity.Id);

            FuzzyDatabaseLoader databaseLoader = new FuzzyDatabaseLoader();
            return databaseLoader.LoadFuzzyDatabases(documentTypeIdentity);
        }

        /// <summary>
        /// Returns the Fuzzy Database identified by the file and folder types.  If this is not used by the document type, returns null;
        /// </summary>
        /// <param name="documentTypeIdentity">The document type identity</param>
        /// <param name="fuzzyDatabaseIdentity">The fuzzy database identity</param>
        /// <returns>The fuzzy database of the document type identity</returns>
        public FuzzyDatabase GetFuzzyDatabaseForDocumentType(DocumentTypeIdentity documentTypeIdentity, FuzzyDatabaseIdentity fuzzyDatabaseIdentity)
        {
            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentTypeIdentity.Id", documentTypeIdentity.Id);

            FuzzyDatabaseLoader databaseLoader = new FuzzyDatabaseLoader();
            return databaseLoader.LoadFuzzyDatabase(documentTypeIdentity, fuzzyDatabaseIdentity);
        }
        #endregion

        #region Capture Object
        /// <summary>
        /// Creates a classification group that represents a capture solution report that can be used for extracting data from documents and for creating a flat (row based) data output
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="categoryIdentity">Identity of the CaptureSolutions Category.</param>
        /// <param name="solutionName">Name of the CaptureSolution, used to name the classification group.</param>
        /// <returns></returns>
        public ClassificationGroupIdentity CreateCaptureSolutionClassificationGroup(ResourceIdentity resourceIdentity,
            CategoryIdentity categoryIdentity, string solutionName)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("solutionName", solutionName);

            try
            {
                Synchronizer synchronizer = new Synchronizer();

                using (Log.StartNewActivity("Start TransformationCommonRepository::CreateCaptureSolutionClassificationGroup"))
                {
                    return synchronizer.CreateCaptureSolutionClassificationGroup(resourceIdentity, categoryIdentity, solutionName);
                }
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToCreateCaptureSolutionGroup, inner);
            }
        }

        /// <summary>
        /// Checks to see if an ClassificationGroup or DocumentGroup has been created before.
        /// </summary>
        /// <param name="id">The id of capture object to check</param>
        /// <param name="version">The version to check for. </param>
        /// <returns></returns>
        public bool DoesCaptureObjectExist(string id, double version)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("id", id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.Exists(id, version);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToDetermineCaptureObjectExists, inner);
            }
        }

        /// <summary>
        /// Loads the specified DocumentType from the database.
        /// </summary>
        /// <param name="documentTypeIdentity">Document type to be loaded.</param>
        /// <returns>The document type which has been loaded.</returns>
        public DocumentType GetDocumentType(DocumentTypeIdentity documentTypeIdentity)
        {
            documentTypeIdentity = UniqueIdentityResolver.GetDocumentTypeIdentity(documentTypeIdentity);

            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            DocumentTypeAccessor accessor = new DocumentTypeAccessor();
            DocumentTypeIdentityCollection documentTypeIdentities = new DocumentTypeIdentityCollection { documentTypeIdentity };
            List<DocumentType> documentType = accessor.LoadDocumentTypes(documentTypeIdentities);
            // A single identity is loaded. An empty result is reported as no match rather than
            // returned as null.
            if (documentType.Count == 0)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToGetDocumentTypeNoMatchFound, null);
            }

            return documentType[0];
        }

        /// <summary>
        /// Loads the specified DocumentTypes from the database.
        /// </summary>
        /// <param name="documentTypeIdentityCollection">Document types to be loaded.</param>
        /// <returns>The document types which have been loaded..</returns>
        public DocumentTypeCollection GetSpecificDocumentTypes(DocumentTypeIdentityCollection documentTypeIdentityCollection)
        {
            // Null or empty input returns an empty collection without touching the database.
            if (documentTypeIdentityCollection == null || documentTypeIdentityCollection.Count == 0)
            {
                return new DocumentTypeCollection();
            }

            DocumentTypeIdentityCollection unofficialDocumentTypeIdentityCollection = new DocumentTypeIdentityCollection();
            unofficialDocumentTypeIdentityCollection.AddRange(documentTypeIdentityCollection.Select(d => UniqueIdentityResolver.GetDocumentTypeIdentity(d)));

            DocumentTypeAccessor accessor = new DocumentTypeAccessor();
            DocumentTypeCollection documentTypes = accessor.LoadDocumentTypes(unofficialDocumentTypeIdentityCollection);

            foreach (DocumentTypeIdentity docTypeId in unofficialDocumentTypeIdentityCollection)
            {
                // Matching is by id only. If any requested type is missing, the whole call fails
                // rather than returning a partial list.
                if (!documentTypes.Any(d => Compare.GuidsAreEqual(d.Identity.Id, docTypeId.Id)))
                {
                    // Version 0 is logged as "(MAX)" because it means the latest version. Other
                    // versions are logged with three decimals, for example 2.000.
                    string versionString = !Compare.VersionsAreEqual(docTypeId.Version, 0) ? docTypeId.Version.ToString("F3", CultureInfo.InvariantCulture) : "(MAX)";
                    Log.LogError("GetSpecificDocumentTypes could not find the document type {0} in version {1}", docTypeId.Id, versionString);
                    throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetDocumentTypeNoMatchFound, null);
                }
            }

            return documentTypes;
        }

        /// <summary>
        /// Returns the XML representation of the document type, except that it omits non-essential descriptive properties
        /// </summary>
        public string GetDocumentTypeAsXml(DocumentTypeIdentity documentTypeIdentity)
        {
            documentTypeIdentity = UniqueIdentityResolver.GetDocumentTypeIdentity(documentTypeIdentity);

            ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

            DocumentTypeAccessor accessor = new DocumentTypeAccessor();
            DocumentTypeIdentityCollection documentTypeIdentities = new DocumentTypeIdentityCollection { documentTypeIdentity };
            List<DocumentType> documentType = accessor.LoadDocumentTypes(documentTypeIdentities);
            // Same not-found rule as GetDocumentType.
            if (documentType.Count == 0)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToGetDocumentTypeNoMatchFound, null);
            }

            return XmlConverter.ConvertToXml(documentType[0]);
        }

        /// <summary>
        /// Retrieves the document type hierarchies that each document type belongs to.
        /// </summary>
        /// <param name="documentTypeIdentities">This is a list of all document types for which the hierarchies are to be returned.</param>
        /// <returns>These are the document type hierarchies that each document type belongs to.</returns>
        public DocumentTypeGroupCollection GetDocumentTypeGroups(DocumentTypeIdentityCollection documentTypeIdentities)
        {
            DocumentTypeAccessor accessor = new DocumentTypeAccessor();
            DocumentTypeGroupCollection documentTypeGroups;
            using (Log.StartNewActivity("Start TransformationCommonRepository::GetDocumentTypeGroups"))
            {
                documentTypeGroups = accessor.GetDocumentTypeGroups(documentTypeIdentities);
            }

            foreach (DocumentTypeIdentity documentTypeIdentity in documentTypeIdentities)
            {
                //if request is for latest - check id only
                if (Compare.VersionsAreEqual(documentTypeIdentity.Version, 0))
                {
                    if (documentTypeGroups.Any(d => Compare.GuidsAreEqual(d.DocumentType.Id, documentTypeIdentity.Id)))
                    {
                        continue;
                    }
                }
                else
                {
                    if (documentTypeGroups.Any(d => Compare.IdentitiesAreEqual(d.DocumentType, documentTypeIdentity)))
                    {
                        continue;
                    }
                }

                // The first document type not found stops the call with an error that names that
                // type.
                string errorMessage = "GetDocumentTypeGroups: could not find document type " + documentTypeIdentity.PrettyPrintInfo();
                throw ExceptionHandlerWrapper.CreateUserExceptionWithTraceComment((ErrorCode)ErrorCode.FailedToGetDocumentTypeGroups, errorMessage);
            }

            return documentTypeGroups;
        }

        /// <summary>
        /// Updates the various form details for the specified document type.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="documentTypeIdentity">This is the document type to update the forms for.</param>
        /// <param name="updatedForms">These are the values of the new forms.</param>
        /// <param name="checkAllLocks">If true, any lock on the object causes a failure, even one held by resourceIdentity;
        /// otherwise only a lock held by another resource does.</param>
        public void UpdateDocumentTypeForms(ResourceIdentity resourceIdentity, DocumentTypeIdentity documentTypeIdentity, CaptureForms updatedForms, bool checkAllLocks)
        {
            documentTypeIdentity = UniqueIdentityResolver.GetDocumentTypeIdentity(documentTypeIdentity);
            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(documentTypeIdentity.Version);

            DocumentGroupDatabaseAccessor documentGroupDatabaseAccessor = new DocumentGroupDatabaseAccessor();
            DocumentGroupIdentity documentGroupIdentity = documentGroupDatabaseAccessor.GetDocumentGroupIdentity(documentTypeIdentity);
            // The lock is read from the root document group shell, not from the document type
            // itself.
            DocumentGroup rootDocumentGroup = documentGroupDatabaseAccessor.LoadDocumentGroupShell(documentGroupIdentity, requestedVersion);
            // A lock by another resource always blocks the update. The caller's own lock blocks it
            // only when checkAllLocks is true.
            if (rootDocumentGroup.LockedBy != null)
            {
                //if we're saving the doc group we don't care about this resourceIdentity
                if (checkAllLocks || !Compare.GuidsAreEqual(resourceIdentity.Id, rootDocumentGroup.LockedBy.Id))
                    throw GetUserExceptionWithLockedInformationInCustomData((ErrorCode)ErrorCode.FailedToLockDocumentGroupInUse, rootDocumentGroup.LockedBy);
            }

            // The document type is loaded only after the lock check has passed.
            DocumentType documentType = GetDocumentType(documentTypeIdentity);
            DocumentTypeDatabaseWriter documentTypeDatabaseWriter = new DocumentTypeDatabaseWriter(rootDocumentGroup.Identity);
            documentTypeDatabaseWriter.UpdateDocumentTypeForms(documentType, updatedForms);
        }

        /// <summary>
        /// Loads the document type identities of the given document group
        /// </summary>
        /// <param name="documentGroupIdentity">Identity of the document group</param>
        public DocumentTypeIdentityCollection GetDocumentTypeIdentities(DocumentGroupIdentity documentGroupIdentity)
        {
            using (Log.StartNewActivity("TransformationCommonRepository::GetDocumentTypeIdentities"))
            {
                DocumentTypeAccessor accessor = new DocumentTypeAccessor();
                return accessor.GetDocumentTypeIdentities(documentGroupIdentity);
            }
        }

        #region FolderType

        /// <summary>
        /// Saves the specified folder type and all its document folder types into the database.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="folderType">The folder type to save.</param>
        /// <param name="status">The new status for this folder type.</param>
        public void SaveFolderType(ResourceIdentity resourceIdentity, FolderType folderType, CaptureItemStatus status)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateForNotNull("folderType", folderType);
            Log.LogInfo("Saving folder type {0}", folderType.PrettyPrintInfo());

            try
            {
                FolderTypeValidator.Validate(folderType);
            }
            catch (InvalidObjectException invalidObjectException)
            {
                // Validation errors are wrapped so the caller always receives a save failure code.
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToSaveFolderType, invalidObjectException);                
            }

            CaptureObjectStatus objStatus = new CaptureObjectStatus();
            // The duplicate-name check uses the folder type as supplied, before a new id is
            // generated for it.
            if (objStatus.NameExists(Converter.GetProjectIdentity(folderType.Identity), folderType.Category.Id, GroupType.FolderType))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToSaveFolderTypeNameAlreadyExists, null);
            }

            CaptureObjectSummary SummaryStatus = null;

            //Save as 
            if (string.IsNullOrEmpty(folderType.Identity.Id))
            {
                folderType.Identity.Id = BinaryConverter.GenerateGuid(); 
                folderType.Identity.Version = 0;
            }
            else
            {
                //get latest version information.
                SummaryStatus = new CaptureObjectSearch().GetLatestSummary(folderType.Identity.Id, false);
            }

            bool isNewVersion;
            // Nothing stored yet, so the object is inserted starting from version 0.
            if (SummaryStatus == null)
            {
                isNewVersion = true;
                folderType.Identity.Version = 0;
                folderType.Status = status;
            }
            else
            {
                // A released latest version cannot be edited in place. Saving creates a new
                // version. Otherwise the existing unreleased version is updated.
                isNewVersion = SummaryStatus.Status == CaptureItemStatus.Released;
                folderType.Identity.Version = SummaryStatus.Version;
                folderType.Status = status;

                // Verify if the folder type is locked by another user
                // NOTE - this behavior differs from classification and document groups in which we check for GUID being null
                // In the latest case, the object cannot be locked and we cannot proceed
                // In the other cases, we assume that the object is locked but cannot find this out
                if (SummaryStatus.LockedByUser != null)
                {
                    //This is TA 65675 - Lock folder type from one user: 
                    //If the other user is not the same as who is trying to save (aka locked object is locked by yourself),
                    //then we cannot save the object. 
                    if (!Compare.GuidsAreEqual(SummaryStatus.LockedByUser.Id, resourceIdentity.Id))
                    {
                        throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToLockFolderTypeInUse, null);
                    }

                    //And by the way, if the object is locked by a workbench, we won't allow it to be saved.
                    if (SummaryStatus.LockedByModule != TransConfModule.RestApi)
                    {
                        // A lock by the same user but through another module is still rejected.
                        throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToSaveFolderTypeInUseByWorkbench, null);
                    }

                    // Before a new version is inserted over a released one, the caller's own lock
                    // on the folder type is released.
                    if (isNewVersion)
                    {
                        UnlockFolderType(resourceIdentity, folderType.Identity);
                    }
                }
            }

            // Must run after the version is chosen above, since the next version is computed from
            // it and the status.
            folderType = PrepareFolderType(resourceIdentity, folderType);

            try
            {
                FolderTypeSaver folderTypeSaver = new FolderTypeSaver(folderType, true);
                if (isNewVersion)
                {
                    folderTypeSaver.Insert();
                }
                else
                {
                    folderTypeSaver.Update();
                }
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToSaveFolderTypeInDatabase, inner);
            }
        }

        /// <summary>
        /// Locks the Identified FolderType to make sure that editing cannot be performed by another resource.
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="folderTypeIdentity">The specific folder type to lock.</param>
        public void LockFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, folderTypeIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            if (!locker.Lock(GroupType.FolderType, folderTypeIdentity.Id, false))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToLockFolderType, null);
            }
        }

        /// <summary>
        /// Removes a lock on the FolderType identified in the given folderTypeIdentity
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="folderTypeIdentity">The specific folder type to lock.</param>
        public void UnlockFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, folderTypeIdentity);

            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, resourceIdentity);
            if (!locker.Unlock(GroupType.FolderType, folderTypeIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToUnlockFolderType, null);
            }
        }

        /// <summary>
        /// Forcibly removes a lock on the FolderType identified in the given folderTypeIdentity.
        /// This should only be called when certain that no legitimate user is using the object.
        /// </summary>
        /// <param name="folderTypeIdentity">The specific folder type to force unlock.</param>
        public void ForceUnlockFolderType(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            // Force unlock with no resource identity.
            CaptureObjectLocker locker = new CaptureObjectLocker(TransConfModule.RestApi, null);
            if (!locker.ForceUnlock(GroupType.FolderType, folderTypeIdentity.Id))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToForceUnlockFolderType, null);
            }
        }

        /// <summary>
        /// Deletes the specified FolderType from the database
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="rootFolderTypeIdentity">Unique Identity of Folder Type to delete.</param>
        /// <param name="deletePreviousVersions">Indicates whether to delete previous version or not.</param>
        public void DeleteFolderType(ResourceIdentity resourceIdentity, FolderTypeIdentity rootFolderTypeIdentity, bool 
            deletePreviousVersions)
        {
            rootFolderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(rootFolderTypeIdentity);
            ArgumentValidation.ValidateIdentityArguments(resourceIdentity, rootFolderTypeIdentity);

            try
            {
                FolderTypeDelete folderTypeDelete = new FolderTypeDelete(resourceIdentity);

                folderTypeDelete.Delete(rootFolderTypeIdentity, deletePreviousVersions);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToDeleteFolderType, inner);
            }
        }

        /// <summary>
        /// Retrieves all the folder type summaries which respect the specified filter.
        /// </summary>
        /// <param name="filter">This is alway validated to be non null.  However, all of the filter properties themselves may be null.</param>
        /// <returns>A collection of folder types.</returns>
        public FolderTypeSummaryCollection GetFolderTypes(FolderTypeFilter filter)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetFolderTypeSummaryCollection(search.GetSummaryCollection(GroupType.FolderType, new GeneralFilter(filter)));
        }

        /// <summary>
        /// Retrieves all the folder type summaries which respect the specified category.
        /// </summary>
        public FolderTypeSummaryCollection GetFolderTypes(CategoryIdentity categoryIdentity)
        {
            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetFolderTypeSummaryCollection(search.GetSummaryCollection(GroupType.FolderType, GeneralFilter.CreateFilterForCategorySearch(categoryIdentity)));
        }

        /// <summary>
        /// Returns a list of all versions of FolderType with the given name.
        /// </summary>
        /// <param name="folderTypeIdentity">Folder type whose versions will be returned.</param>
        /// <returns>Version list of the folder type object</returns>
        public VersionCollection GetFolderTypeVersions(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeIdentityId", folderTypeIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersions(null, folderTypeIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode) ErrorCode.FailedToGetFolderTypeVersions, inner);
            }
        }

        /// <summary>
        /// Returns the latest version of the Folder Type
        /// </summary>
        /// <param name="folderTypeIdentity">Identity of the Folder Type.</param>
        /// <returns>Latest version of the Folder Type</returns>
        public double GetFolderTypeLatestVersion(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetLatestVersion(folderTypeIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateParameterizedUserExceptionWithInner((ErrorCode) ErrorCode.FailedToGetFolderTypeVersions, folderTypeIdentity.Name, inner);
            }
        }

        /// <summary>
        /// Returns a list of all versions of FolderType with the given name.
        /// </summary>
        /// <param name="folderTypeIdentity">Folder type whose versions will be returned.</param>
        /// <returns>Version list of the folder type object</returns>
        public VersionSummaryCollection GetFolderTypeVersions2(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeIdentityId", folderTypeIdentity.Id);
            try
            {
                CaptureObjectStatus status = new CaptureObjectStatus();
                return status.GetVersionSummaryCollectionFromDatabase(null, folderTypeIdentity.Id);
            }
            catch (UserException inner)
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetFolderTypeVersions, inner);
            }
        }

        /// <summary>
        /// Loads the specified FolderType from the database.
        /// </summary>
        /// <param name="folderTypeIdentity">Folder Type to be loaded.</param>
        /// <returns>The loaded folder type</returns>
        public FolderType GetFolderType(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(folderTypeIdentity.Version);
            FolderTypeLoad loader = new FolderTypeLoad();

            return loader.LoadSpecificFolder(folderTypeIdentity, requestedVersion);
        }

        /// <summary>
        /// Returns the XML representation of the folder type, except that it omits non-essential descriptive properties
        /// </summary>
        public string GetFolderTypeAsXml(FolderTypeIdentity folderTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            // GetFolderType resolves the identity, and the loaded folder type is then serialized.
            return XmlConverter.ConvertToXml(GetFolderType(folderTypeIdentity));
        }

        /// <summary>
        /// Loads the specified FolderType from the database.
        /// </summary>
        /// <param name="folderTypeIdentity">Folder Type to be loaded.</param>
        /// <returns>The loaded folder type</returns>
        public FolderType GetRootFolderType(FolderTypeIdentity folderTypeIdentity)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

            RequestedVersion requestedVersion = Converter.GetTypeOfRequestedVersion(folderTypeIdentity.Version);

            FolderTypeLoad loader = new FolderTypeLoad();
            return loader.LoadRootFolder(folderTypeIdentity, requestedVersion);
        }

        /// <summary>
        /// Creates a collection of all FolderType identities which are in the recycle bin.
        /// </summary>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be considered for deletion if they are older than the oldest version
        /// which would be returned given the supplied values.</param>
        /// <returns>A collection of all the FolderType identities which are in the recycle bin.</returns>
        public FolderTypeIdentityCollection GetFolderTypesToDelete(short maxNumberOfVersionsToRetain)
        {
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();
            return Converter.GetFolderTypeIdentityCollection(search.GetGroupsToDelete(maxNumberOfVersionsToRetain, GroupType.FolderType));
        }

        /// <summary>
        /// Returns the first version of the given FolderType identity which is old enough to be in the Recycle Bin.
        /// </summary>
        /// <param name="folderType">The identity of the FolderType.</param>
        /// <param name="maxNumberOfVersionsToRetain">Versions will only be returned if they are older than the oldest version
        /// which would be returned given this value.</param>
        /// <returns>FolderType identity which is in the Recycle Bin, will be null if required version isn't found.</returns>
        public FolderTypeIdentity GetFolderTypeToDelete(FolderTypeIdentity folderType, short maxNumberOfVersionsToRetain)
        {
            ArgumentValidator.ValidateCountGreaterThanZero("maxNumberOfVersionsToRetain", maxNumberOfVersionsToRetain);

            CaptureObjectSearch search = new CaptureObjectSearch();
            CaptureObjectSummary groupToDelete = search.GetGroupToDelete(folderType.Id, maxNumberOfVersionsToRetain, GroupType.FolderType);

            // A null result means no version is old enough to be deleted.
            if (groupToDelete != null)
            {
                return Converter.GetFolderTypeIdentity(groupToDelete);
            }
            return null;
        }

        /// <summary>
        /// Updates the various form details for the specified folder type.  This calls the FolderTypeSaver.UpdateFolder with forceSave==true;
        /// </summary>
        /// <param name="resourceIdentity">This contains details about the user performing the action. This is used for auditing purposes.</param>
        /// <param name="folderTypeIdentity">This is the document type to update the forms for.</param>
        /// <param name="updatedForms">These are the values of the new forms.</param>
        /// <param name="checkAllLocks">If true, any lock on the object causes a failure, even one held by resourceIdentity;
        /// otherwise only a lock held by another resource does.</param>
        public void UpdateFolderTypeForms(ResourceIdentity resourceIdentity, FolderTypeIdentity folderTypeIdentity, CaptureForms updatedForms, bool checkAllLocks)
        {
            folderTypeIdentity = UniqueIdentityResolver.GetFolderTypeIdentity(folderTypeIdentity);

            FolderTypeLoad loader = new FolderTypeLoad();
            FolderType folderType = loader.LoadRootFolder(folderTypeIdentity, Converter.GetTypeOfRequestedVersion(folderTypeIdentity.Version));
            // Same lock rule as for document types, applied to the root folder type.
            if (folderType.LockedBy != null)
            {
                //if we are saving the root folder type, we don't care about this resourceIdentity...
                if (checkAllLocks || !Compare.GuidsAreEqual(resourceIdentity.Id, folderType.LockedBy.Id))
                    throw GetUserExceptionWithLockedInformationInCustomData((ErrorCode)ErrorCode.FailedToLockFolderTypeInUse, folderType.LockedBy);
            }

            FolderTypeSaver saver = new FolderTypeSaver(folderType, true);
            saver.UpdateFolderTypeForms(folderTypeIdentity, updatedForms);
        }

        /// <summary>
        /// Loads the unique folder type identity
        /// </summary>
        /// <param name="folderTypeIdentity">Unique folder type identity.</param>
        /// <returns>Returns the loaded folder type identity.</returns>
        public FolderTypeIdentity GetFolderTypeIdentity(FolderTypeIdentity folderTypeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", folderTypeIdentity.Name);

            CaptureObjectSearch search = new CaptureObjectSearch();
            // Lookup by name only. A missing id is reported as no match.
            string folderTypeId = search.GetGroupIdByName(GroupType.FolderType, folderTypeIdentity.Name);
            if (string.IsNullOrEmpty(folderTypeId))
            {
                throw ExceptionHandlerWrapper.CreateUserException((ErrorCode)ErrorCode.FailedToGetFolderTypeNoMatchFound, null, folderTypeIdentity.Name);
            }

            return new FolderTypeIdentity
            {
                Id = folderTypeId,
                Name = folderTypeIdentity.Name
            };
        }
        #endregion

        /// <summary>
        /// Set up some additional properties for the soon to be saved folder type.
        /// </summary>
        private FolderType PrepareFolderType(ResourceIdentity resourceIdentity, FolderType folderType)
        {
            // Version.GetNextVersion derives the saved version from the current version and the
            // chosen status.
            folderType.Identity.Version = Version.GetNextVersion(folderType.Identity.Version, folderType.Status);
            folderType.LastModifiedDate = SystemTime.Now;
            folderType.LastModifiedUser = resourceIdentity;
            folderType.LockedBy = resourceIdentity;
            folderType.LockedByModule = TransConfModule.RestApi;

            // A null description is stored as an empty string.
            if (folderType.Description == null)
            {
                folderType.Description = string.Empty;
            }

            foreach (FolderType childfolder in folderType.ChildFolderTypes)
            {
                childfolder.Identity.Version = folderType.Identity.Version;
                childfolder.Status = folderType.Status;
                childfolder.LastModifiedDate = folderType.LastModifiedDate;
                FolderTypeIdentity parentFolder = childfolder.ParentFolderType;
                // A new parent identity is built, keeping the parent's id and name but taking the
                // root's new version, so children point at the version being saved.
                childfolder.ParentFolderType = new FolderTypeIdentity { Id = parentFolder.Id, Version = folderType.Identity.Version, Name = parentFolder.Name };
                // Only the category id is copied to the children.
                childfolder.Category = new CategoryIdentity { Id = folderType.Category.Id };
            }

            return folderType;
        }
        #endregion

        #region Export
        /// <summary>
        /// Gets the specified Classificaion Group, Document Type, and Folder Type objects from the repository and sends them to the requestor.
        /// </summary>
        /// <param name="classificationGroupIdentityCollection">This is the collection of Classification Groups to export to the CaptureDataExport.</param>
        /// <param name="documentTypeIdentityCollection">This is the collection of DocumentTypes to export to the CaptureDataExport.</param>
        /// <param name="folderTypeIdentityCollection">This is a collection of FolderTypes to export to the CaptureDataExport.</param>
        /// <param name="pushDataStream">This is the callback function to send the blob data to the requestor.</param>
        /// <param name="detectVersionMismatch">Throw an exception when multi-level objects (Classification Groups, Document Groups, Folder Types) 
        /// contain references to mismatched versions of others.</param>
        /// <returns>A CaptureDataExport that contains the latest version of requested objects, or if identities are specifically requested, those objects.
        /// </returns>
        public CaptureDataExport Export(ClassificationGroupIdentityCollection classificationGroupIdentityCollection, DocumentTypeIdentityCollection documentTypeIdentityCollection,
            FolderTypeIdentityCollection folderTypeIdentityCollection,
            Action<ProjectIdentity, BlobType, Stream> pushDataStream, bool detectVersionMismatch)
        {
            return Export(classificationGroupIdentityCollection, documentTypeIdentityCollection, folderTypeIdentityCollection,
                pushDataStream, detectVersionMismatch, false, false);
        }

        /// <summary>
        /// Gets the specified Classificaion Group, Document Type, and Folder Type objects from the repository and sends them to the requestor.
        /// </summary>
        /// <param name="classificationGroupIdentityCollection">This is the collection of Classification Groups to export to the CaptureDataExport.</param>
        /// <param name="documentTypeIdentityCollection">This is the collection of DocumentTypes to export to the CaptureDataExport.</param>
        /// <param name="folderTypeIdentityCollection">This is a collection of FolderTypes to export to the CaptureDataExport.</param>
        /// <param name="pushDataStream">This is the callback function to send the blob data to the requestor.</param>
        /// <param name="detectVersionMismatch">Throw an exception when multi-level objects (Classification Groups, Document Groups, Folder Types) 
        /// contain references to mismatched versions of others.</param>
        /// <param name="allowSavedVersions">If true, then Version zero is treated as a valid, unsaved version of the object. Otherwise,
        /// Version zero means the highest version in the database.</param>
        /// <param name="excludeTrainingSets">We need not export training sets, (differentiated from sample sets),
        /// as these are an optional artifact intended for training and testing classifiers.</param>
        /// <returns>A CaptureDataExport that contains the latest version of requested objects, or if identities are specifically requested, those objects.
        /// </returns>
        public CaptureDataExport Export(ClassificationGroupIdentityCollection classificationGroupIdentityCollection, DocumentTypeIdentityCollection documentTypeIdentityCollection,
            FolderTypeIdentityCollection folderTypeIdentityCollection,
            Action<ProjectIdentity, BlobType, Stream> pushDataStream, 
            bool detectVersionMismatch, bool allowSavedVersions, bool excludeTrainingSets)
        {
            // Null collections become empty ones, so the exporter never receives null.
            folderTypeIdentityCollection = folderTypeIdentityCollection ?? new FolderTypeIdentityCollection();
            classificationGroupIdentityCollection = classificationGroupIdentityCollection ?? new ClassificationGroupIdentityCollection();
            documentTypeIdentityCollection = documentTypeIdentityCollection ?? new DocumentTypeIdentityCollection();

            // Unless saved versions are allowed, every requested version is reset to 0 (latest).
            // This mutates the caller's identity objects. Example: a request for 2.000 exports the
            // highest version instead.
            if (!allowSavedVersions)
            {
                folderTypeIdentityCollection.ForEach(f => f.Version = 0);
                classificationGroupIdentityCollection.ForEach(f => f.Version = 0);
                documentTypeIdentityCollection.ForEach(f => f.Version = 0);
            }

            TransConfExport exporter = new TransConfExport();
            exporter.SetPushExportDataBlob(pushDataStream);
            using (Log.StartNewActivity("Start TransformationCommonRepository::Export"))
            {
                return exporter.Export(classificationGroupIdentityCollection, documentTypeIdentityCollection,
                    folderTypeIdentityCollection, detectVersionMismatch, excludeTrainingSets);
            }
        }
        #endregion

        #region Import
        /// <summary>
        /// Imports the CaptureDataExport into the database.  All objects with Version = 0 (i.e. not yet saved) will have
        /// the highest version of that object set to be the 'unreleased' version and imported as such.  No objects will be saved as released.
        /// </summary>
        /// <param name="captureDataExport">The container for all of the data to import into the repository</param>
        public Collection<CaptureImportResult> Import(CaptureDataExport captureDataExport)
        {
            TransConfImport importer = new TransConfImport();
            using (Log.StartNewActivity("Start TransformationCommonRepository::Import"))
            {
                return importer.Import(captureDataExport);
            }
        }
        #endregion

        private static UserException GetUserExceptionWithLockedInformationInCustomData(ErrorCode errorCode, ResourceIdentity lockingUser)
        {
            // CustomData carries the locking user's id followed by their name, so callers can show
            // who holds the lock.
            UserException ex = ExceptionHandler.CreateUserException(errorCode, null);
            ex.CustomData = new[] { lockingUser.Id, lockingUser.Name };
            return ex;
        }

        /// <summary>
        /// Fills in missing ids on the group and its document types, and sets the root document
        /// type, before a document group is saved. This mutates the caller's object.
        /// </summary>
        private static void CreateMissingGuids(DocumentGroup documentGroup)
        {
            // Automatic population is switched off so that the ids assigned here are the ones that
            // get saved.
            documentGroup.Identity.AutomaticallyPopulate = false;
            if (string.IsNullOrEmpty((documentGroup.Identity.Id)))
            {
                documentGroup.Identity.Id = BinaryConverter.GenerateGuid();
            }

            foreach (DocumentType documentType in documentGroup.DocumentTypes)
            {
                // A document type without an identity gets an empty one, so the id check below
                // cannot fail on null.
                if (documentType.Identity == null)
                {
                    documentType.Identity = new DocumentTypeIdentity();
                }

                if (string.IsNullOrEmpty((documentType.Identity.Id)))
                {
                    documentType.Identity.Id = BinaryConverter.GenerateGuid();
                }

                // A document type with no parent becomes the root. If several have no parent, the
                // last one in the list wins. If every type has a parent, RootDocumentType is left
                // unchanged.
                if (documentType.ParentDocumentType == null)
                {
                    documentGroup.RootDocumentType = documentType.Identity;
                }
            }
        }

        /// <summary>
        /// A single logger is shared by all instances.
        /// </summary>
        private static readonly Logger Log = Logger.GetTransConfLogger();
    }
}
