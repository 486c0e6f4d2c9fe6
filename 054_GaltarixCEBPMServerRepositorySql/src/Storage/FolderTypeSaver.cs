/*
 * Writes a root folder type and its child membership list to storage through
 * FolderTypeDatabaseWriter. Insert writes a new root and every child membership. Update reads the
 * membership rows of the latest stored version, deletes memberships whose child is gone, updates
 * the root, and then inserts only children that were not members before. UpdateFolderTypeForms
 * replaces the forms of the root or of one direct child in memory and rewrites the root. Children
 * are matched by id alone, so a child whose version changed counts as neither new nor removed.
 */
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Interfaces.Repository;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    class FolderTypeSaver : BaseRepository
    {
        private readonly static Logger Log = Logger.GetTransConfLogger();

        /// <summary>
        /// UpdateFolderTypeForms changes this object in place before saving it.
        /// </summary>
        private readonly FolderType _rootFolderType;
        /// <summary>
        /// Passed unchanged to every writer this class creates.
        /// </summary>
        private readonly bool _createDefaultAccess;

        public FolderTypeSaver(FolderType rootFolderType, bool createDefaultAccess)
        {
            _rootFolderType = rootFolderType;
            _createDefaultAccess = createDefaultAccess;
        }

        public void Insert()
        {
            // The caller must set LastModifiedDate; the default DateTime.MinValue is rejected
            // before anything is written.
            if (_rootFolderType.LastModifiedDate == DateTime.MinValue)
            {
                throw new InvalidObjectException(ValidatorError.LastModifiedDateNotSet, "");
            }
            
            Log.LogInfo("Inserting folder type data for {0}.", _rootFolderType.PrettyPrintInfo());
            FolderTypeDatabaseWriter writer = new FolderTypeDatabaseWriter(_rootFolderType, _createDefaultAccess);

            // The root is written first, then a membership for each child.
            writer.InsertRootFolderType();
            writer.InsertFolderTypeMembers(_rootFolderType.ChildFolderTypes);
        }

        public void Update()
        {
            Log.LogInfo("Updating folder type data for {0}.", _rootFolderType.PrettyPrintInfo());
            // Read before any write, so the comparison is made against the stored memberships and
            // not against the result of this update.
            FolderTypeIdentityCollection oldFolderTypeMembers = GetPreviousFolderTypeMembers(_rootFolderType.Identity);
            FolderTypeDatabaseWriter writer = new FolderTypeDatabaseWriter(_rootFolderType, _createDefaultAccess);

            FolderTypeIdentityCollection removedMembers = GetRemovedMembers(_rootFolderType, oldFolderTypeMembers);
            writer.DeleteFolderTypeMembers(removedMembers);
            
            writer.UpdateRootFolderType();

            FolderTypeCollection newMembers = GetNewMembers(_rootFolderType, oldFolderTypeMembers);
            writer.InsertFolderTypeMembers(newMembers);
        }

        public void UpdateFolderTypeForms(FolderTypeIdentity folderTypeIdentity, CaptureForms updatedForms)
        {
            FolderType folderType;
            // The target is either the root itself or one of its direct children; deeper levels
            // are not searched.
            if (Compare.GuidsAreEqual(folderTypeIdentity.Id, _rootFolderType.Identity.Id))
            {
                folderType = _rootFolderType;
            }
            else
            {
                folderType = _rootFolderType.ChildFolderTypes.FirstOrDefault(x => Compare.GuidsAreEqual(x.Identity.Id, folderTypeIdentity.Id));
            }

            if (folderType == null)
            {
                // The root version is printed with three decimal places, for example 1.5 as 1.500.
                var message = $"The root folder type {_rootFolderType.Identity.Id}/{_rootFolderType.Identity.Version:F3} "+
                    $"does not have a subfolder type with id {folderTypeIdentity.Id}";
                
                Log.LogError(message);

                var exception = ExceptionHandler.CreateUserException(ErrorCode.FolderTypeDoesNotExistInDatabase);
                // The same message is attached as CustomData so the caller receives the detail.
                exception.CustomData = new[] { message };

                throw exception;
            }

            // Only the in-memory object changes here. The root rewrite below saves it in both
            // cases, because the writer is given the whole root, which holds its children.
            folderType.Forms = updatedForms;

            FolderTypeDatabaseWriter writer = new FolderTypeDatabaseWriter(_rootFolderType, _createDefaultAccess);
            writer.UpdateRootFolderType();
        }

        private FolderTypeIdentityCollection GetPreviousFolderTypeMembers(FolderTypeIdentity rootIdentity)
        {
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                // Selects the membership rows of the highest version recorded in
                // CAPTURE_FOLDER_TYPE for this id. The Version stored in each identity is that
                // root version, not the child's version.
                DatabaseCommand command = database.GetSqlStringCommand(
                    @"  
                            SELECT
                                [CHILD_FOLDER_TYPE_ID], [ROOT_FOLDER_TYPE_VERSION]
                            FROM [CAPTURE_FOLDER_TYPE_MEMBERS]
                            WHERE 
                                [ROOT_FOLDER_TYPE_ID] = @FolderId
                                AND [ROOT_FOLDER_TYPE_VERSION] = (SELECT MAX(VERSION) FROM CAPTURE_FOLDER_TYPE WHERE [ID] = @FolderId)");

                command.CommandTimeout = ApplicationSettings.CommandTimeoutForDatabaseInSeconds;
                database.AddInParameter(command, "@FolderId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(rootIdentity.Id));

                FolderTypeIdentityCollection foldertypeMembers = new FolderTypeIdentityCollection();

                using (DatabaseReader reader = database.ExecuteReader(command))
                {
                    // When no rows are returned the collection is empty, and Update then treats
                    // every current child as new and removes nothing.
                    while (reader.Read())
                    {
                        FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity() 
                        { Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0)), 
                            Version = Convert.ToDouble(reader.GetColumnValue(1)) };
                        foldertypeMembers.Add(folderTypeIdentity);
                    }
                }

                return foldertypeMembers;
            }
            catch (DbException exception)
            {
                throw ExceptionHandlerWrapper.CreateSystemException(ErrorCode.SqlCommandFailed, exception);
            }
        }

        /// <summary>
        /// A child is new when its id matches no previous member. For example, previous {A, B} and
        /// current {B, C} give {C}; an empty previous list returns every child.
        /// </summary>
        private FolderTypeCollection GetNewMembers(FolderType rootFolderType, IEnumerable<FolderTypeIdentity> previousMembers)
        {
            var newFolderTypes = rootFolderType.ChildFolderTypes.Where(
                child => !previousMembers.Any(previousMember => Compare.GuidsAreEqual(child.Identity.Id, previousMember.Id)));

            FolderTypeCollection newMembers = new FolderTypeCollection();
            newMembers.AddRange(newFolderTypes);

            return newMembers;
        }

        /// <summary>
        /// A previous member is removed when its id matches no current child. For example, previous
        /// {A, B} and current {B, C} give {A}.
        /// </summary>
        private FolderTypeIdentityCollection GetRemovedMembers(FolderType rootFolderType, IEnumerable<FolderTypeIdentity> previousMembers)
        {
             var removedMembers = previousMembers.Where(
                previousMember => !rootFolderType.ChildFolderTypes.Any(ft => Compare.GuidsAreEqual(ft.Identity.Id, previousMember.Id)));

            FolderTypeIdentityCollection removedMemberCollection = new FolderTypeIdentityCollection();
            removedMemberCollection.AddRange(removedMembers);

            return removedMemberCollection;
        }
    }
}
