/*
 * Reads group membership, capture ACL entries, name and email clashes, active session counts,
 * retention expiry and passcode data for resources, using parameterized SQL against the main
 * database. Each query gets a new DatabaseAccessor built from MainDBConnectionString and
 * DatabaseType. It binds its parameters and reads rows into a fresh collection or scalar, and
 * nothing is kept between calls. Resource ids arrive as strings, are turned into binary parameters
 * with BinaryConverter, and are converted back to strings when read. ServerSettings supplies the
 * email-uniqueness switch and the retention periods. Most methods rewrap DbException as a system
 * exception; GetAssociatedGroups, GetDirectAssociatedGroups and GetExistingResourceIds let it
 * through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Security;
using StringCollection = System.Collections.Specialized.StringCollection;


// ReSharper disable RedundantStringFormatCall

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class to access Resource DAL
    /// </summary>
    public partial class ResourceCommonRepository : BaseRepository, IResourceRepository
    {
        /// <summary>
        /// Returns the list of all Groups in which the input memberId is part of
        /// </summary>
        /// <param name="memberResourceId">memberResourceId </param>
        /// <returns>WorkerGroupResourceMemberCollection</returns>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public WorkerGroupResourceMemberCollection GetAssociatedGroupsDetails(string memberResourceId)
        {
            // Only a null check is made here, while the sibling lookups also refuse empty ids
            // through ValidateStringForNotNullOrEmpty.
            ArgumentValidator.ValidateForNotNull("groupResourceId", memberResourceId);
            WorkerGroupResourceMemberCollection workerGroupMemberCollection = new WorkerGroupResourceMemberCollection();
            try
            {
                //SQL statement to get the details of groups to which the memberResourceId is auto/directly associated to
                string sqlStatement = "SELECT GROUP_RESOURCE_ID,RESOURCE_TYPE FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE MEMBER_RESOURCE_ID=\r\n" +
                                      "                               @GroupResourceId and RESOURCE_TYPE <> @ResourceType";
                // WITH (NOLOCK) reads uncommitted data, so the rows may include changes from
                // transactions that have not yet committed or that later roll back.
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);

                // The parameter is named @GroupResourceId but carries the member id, and the SQL
                // compares it with MEMBER_RESOURCE_ID, so each row is a group this member belongs
                // to.
                daFramework.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(memberResourceId));
                // The <> test drops every row whose RESOURCE_TYPE is 0 and keeps rows of all other
                // types.
                daFramework.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)0); //0 everyone Resource Type

                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        WorkerGroupResourceMember workerGroupMemberObj = new WorkerGroupResourceMember();
                        // Column 0 is GROUP_RESOURCE_ID, so the binary group id becomes
                        // ParentGroupId; MemberResourceId is left unset by this method.
                        workerGroupMemberObj.ParentGroupId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        workerGroupMemberObj.ResourceType = Convert.ToInt16(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        workerGroupMemberCollection.Add(workerGroupMemberObj);
                    }
                }
                // When the member belongs to no matching group, an empty collection is returned
                // rather than null.
                return workerGroupMemberCollection;
            }
            catch (DbException ex)
            {
                // Database failures are wrapped with GENERAL_EXCEPTION_CODE, so callers see one
                // system exception type instead of provider-specific errors.
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }
        }

        /// <summary>
        /// Returns the list of all Groups in which the input memberId is part of
        /// </summary>
        /// <returns>ResourceAcl Collection</returns>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public ResourceAclCollection GetCaptureACLInfo()
        {
            ResourceAclCollection resourceAclCollection = new ResourceAclCollection();

            /*
             * Added query for all the resource supporting Capture ACLS
             */
            string sqlStatement = "SELECT ACCESS_CONTROL_ENTRY.RESOURCE_ID,\r\n" +
                                  "\t\t\t\t\t\t          AW_RESOURCE.RESOURCE_NAME,\r\n" +
                                  "                                  AW_RESOURCE.RESOURCE_TYPE,\r\n" +
                                  "                                  ACCESS_CONTROL_ENTRY.ACCESS_PERMISSION,\r\n" +
                                  "                                  ACCESS_CONTROL_ENTRY.ACL_TYPE\r\n" +
                                  "\t\t\t\t\t\t  FROM ACCESS_CONTROL_ENTRY , AW_RESOURCE\r\n" +
                                  "                          WHERE  ACL_TYPE IN (@DeleteDocuments, @MaintainDocumentAnnotation, @RejectDocumentsPages, @OverrideProblems, @OnlineLearning, @ChangeDocumentClass, @OtherBatchEditingOperations,\r\n" +
                                  "                                 @AllowAddFolderCmd, @DeletePages, @DeleteFolders, @AllowSplitOnBackPage, @SplitDocument, @RejectPages, @RotatePages, @CreateDocumentsAndPages, @ModifyDocument, @ConfirmFields, @MergeDocument, @MaskImageAndRedact, @WebCaptureMaskImageAndRedact)\r\n" +
                                  "\t\t\t\t\t\t         AND AW_RESOURCE.RESOURCE_ID = ACCESS_CONTROL_ENTRY.RESOURCE_ID";
            try
            {
                // The comma join with the RESOURCE_ID condition is an inner join, so an access
                // control entry without a matching AW_RESOURCE row is left out.
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);
                // The IN list names placeholders that the command does not hold yet, so
                // BuildCaptureACLTypes is called on this same command before it runs; a renamed
                // placeholder must be changed in both places.
                BuildCaptureACLTypes(daFramework, dbCommand);

                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ResourceAcl resourceAcl = new ResourceAcl();
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // A NULL name becomes an empty string, and trailing spaces are trimmed
                        // from stored names.
                        resourceIdentity.Name = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                        resourceIdentity.ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        resourceAcl.ResourceIdentity = resourceIdentity;
                        // ACCESS_PERMISSION and ACL_TYPE are read as Int16 and cast straight to
                        // enums, so a stored number with no named enum member still comes through
                        // as a value of that enum.
                        resourceAcl.PermissionType = (PermissionType)Convert.ToInt16(dataReader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                        resourceAcl.AclType = (AclType)Convert.ToInt16(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                        resourceAclCollection.Add(resourceAcl);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }

            // Each ResourceAcl pairs one access control entry with its resource's id, name and
            // type, so a resource with several capture ACL types appears once for each entry.
            return resourceAclCollection;
        }

        /// <summary>
        /// Returns the Direct memebers of the group based on input groupResourceId
        /// </summary>
        /// <param name="groupResourceId">groupResourceId</param>
        /// <returns>WorkerGroupResourceMemberCollection</returns>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public WorkerGroupResourceMemberCollection GetDirectGroupMembers(string groupResourceId)
        {
            // Null and empty group ids are both refused before any database work.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupResourceId", groupResourceId);
            WorkerGroupResourceMemberCollection workerGroupMemberCollection = new WorkerGroupResourceMemberCollection();
            try
            {
                // Requiring SOURCE_RESOURCE_ID to equal the group id keeps only the rows whose
                // source is the group itself, which is what the summary calls direct members.
                string sqlStatement = "SELECT MEMBER_RESOURCE_ID,INTERNAL,RESOURCE_TYPE FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK) WHERE\r\n" +
                                      "\t\t\t\t\t\t     GROUP_RESOURCE_ID = @GroupResourceId and SOURCE_RESOURCE_ID =@GroupResourceId";

                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);
                daFramework.AddInParameter(dbCommand, "@GroupResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupResourceId));
                daFramework.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)0); //0 everyone Resource Type

                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        WorkerGroupResourceMember workerGroupMemberObj = new WorkerGroupResourceMember();
                        workerGroupMemberObj.MemberResourceId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // INTERNAL goes through Convert.ToBoolean: a bit value passes as is, a
                        // numeric 0 gives false and any other number gives true.
                        workerGroupMemberObj.Internal = Convert.ToBoolean(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        workerGroupMemberObj.ResourceType = Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                        // ParentGroupId is copied from the input string instead of being read back
                        // from the database, so it keeps the caller's spelling of the id.
                        workerGroupMemberObj.ParentGroupId = groupResourceId;
                        workerGroupMemberCollection.Add(workerGroupMemberObj);
                    }
                }
                return workerGroupMemberCollection;
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }
        }

        /// <summary>
        /// Returns the new Groups to which this resource should get associated to, 
        /// </summary>
        /// <param name="groupId">Resource which needs to be excluded from search</param>
        /// <returns>StringCollection</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="groupId"/> is <see langword="null" />.</exception>
        /// <exception cref="ArgumentException">value is null or empty.</exception>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public StringCollection GetAssociatedGroups(string groupId)
        {
            // Null and empty ids are rejected here; the string comparison below relies on groupId
            // being non-null.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("groupId", groupId);
            StringCollection resourceIdCollection = new StringCollection();
            // For this fixed id, which is the same literal bound as @EveryoneGroupId in
            // GetDirectAssociatedGroups, no query runs and an empty collection is returned. The !=
            // is an ordinal, case-sensitive comparison, so the same id in lower case still runs
            // the query.
            if (groupId != "7DF43CCDF24611D2804B00104B71BD15")
            {
                //Get the list of groups to which the resourceId is directly associated to
                //using the GROUP_MEMBERS_DESIGN view
                string sqlStatement = " SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS_DESIGN WITH (NOLOCK)\r\n" +
                                      "\t\t\t\t\t        WHERE MEMBER_RESOURCE_ID = @ResourceId and RESOURCE_TYPE = @ResourceType";
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);


                // groupId is matched against MEMBER_RESOURCE_ID, so this finds the groups that
                // contain groupId, limited to rows whose RESOURCE_TYPE equals ResourceType.Group.
                daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(groupId));
                daFramework.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)ResourceType.Group); //3 Group Resource Type
                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        // Only the group ids are collected, as strings. The SQL has no DISTINCT,
                        // so a group that appears in several view rows is added once per row.
                        resourceIdCollection.Add(BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0)));
                    }
                }
            }
            // Database errors are not rewrapped in this method and reach the caller as thrown.
            return resourceIdCollection;
        }

        /// <summary>
        /// Returns the direct groups the resource is associated to 
        /// </summary>
        /// <param name="sessionId">Session Id.</param>
        /// <param name="resourceId">Resource Id.</param>
        /// <returns>ResourceIdentityCollection.</returns>
        public ResourceIdentityCollection GetDirectAssociatedGroups(string sessionId, string resourceId)
        {
            // Only resourceId is validated; sessionId takes no part in the query.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // DISTINCT collapses repeated rows. GROUP_RESOURCE_ID = SOURCE_RESOURCE_ID keeps only
            // direct associations. The join to AW_RESOURCE supplies each group's name and type and
            // drops groups that have no AW_RESOURCE row.
            string strSQL = "SELECT DISTINCT GROUP_RESOURCE_ID, RESOURCE_NAME, AW_RESOURCE.RESOURCE_TYPE FROM AW_RESOURCE, GROUP_MEMBERS_DESIGN\r\n" +
                            "                            WHERE AW_RESOURCE.RESOURCE_ID = GROUP_MEMBERS_DESIGN.GROUP_RESOURCE_ID\r\n" +
                            "\t                                AND MEMBER_RESOURCE_ID = @ResourceId\r\n" +
                            "                                    AND GROUP_RESOURCE_ID = SOURCE_RESOURCE_ID\r\n" +
                            "\t                                AND GROUP_RESOURCE_ID <> @EveryoneGroupId";
            ResourceIdentityCollection groups = new ResourceIdentityCollection();
            DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
            DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(strSQL);
            daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
            // The fixed id goes through the same BinaryConverter as the input id, so both are
            // compared as binary values against GROUP_RESOURCE_ID.
            daFramework.AddInParameter(dbCommand, "@EveryoneGroupId", DbType.Binary, BinaryConverter.ConvertStringToByte("7DF43CCDF24611D2804B00104B71BD15"));
            using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
            {
                while (dataReader.Read())
                {
                    ResourceIdentity resourceItentity = new ResourceIdentity();
                    // A NULL group id gives an empty string instead of failing on the byte[] cast.
                    resourceItentity.Id = dataReader.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                    resourceItentity.Name = dataReader.IsDBNull(1) ? string.Empty : Convert.ToString(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture).TrimEnd();
                    resourceItentity.ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                    groups.Add(resourceItentity);
                }
            }
            // DbException is not caught here, so callers receive the raw provider exception.
            return groups;
        }

        /// <summary>
        /// Get the existing Id from database if the resource name already exist in database.
        /// </summary>
        /// <param name="resources">
        /// The resources.
        /// </param>
        /// <returns>
        /// List of ResourceIdentityCollection
        /// </returns>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public ResourceIdentityCollection GetExistingResourceIds(ResourceIdentityCollection resources)
        {
            // A null collection is refused; an empty one skips the loop and returns an empty
            // collection.
            ArgumentValidator.ValidateForNotNull("resources", resources);
            ResourceIdentityCollection existingResources = new ResourceIdentityCollection();
            // Exactly one entry is added for each input resource, in input order, so results line
            // up with inputs by position. For example, an input of a user and a group gives two
            // entries, and the group's entry has a null Id.
            foreach (ResourceIdentity resource in resources)
            {
                string sqlSTatement = string.Empty;
                DatabaseAccessor daFramework = null;
                DatabaseCommand dbCommand = null;
                // A new accessor is built for every resource, so each lookup runs as its own
                // independent command.
                daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                ResourceIdentity existingResourceId = new ResourceIdentity();
                bool executeStatement = true;
                // Users are matched by NT_NAME in NT_RESOURCE, and the resource's own id is
                // excluded so that it never matches itself.
                if (resource.ResourceType == ResourceType.User)
                {
                    sqlSTatement = "SELECT NT_RESOURCE.RESOURCE_ID\r\n" +
                                         "\t\t\t\t\t\t\t\tFROM NT_RESOURCE\r\n" +
                                         "\t\t\t\t\t\t\t\tWHERE NT_RESOURCE.NT_NAME = @ntName AND\r\n" +
                                         "\t\t\t\t\t\t\t\tNT_RESOURCE.RESOURCE_ID <> @resourceId";

                    dbCommand = daFramework.GetSqlStringCommand(sqlSTatement);
                    daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    daFramework.AddInParameter(dbCommand, "@ntName", DbType.String, resource.Name);
                }
                else if (resource.ResourceType != ResourceType.Group)
                {
                    sqlSTatement = "SELECT AW_RESOURCE.RESOURCE_ID\r\n" +
                                         "\t\t\t\t\t\t\t\tFROM AW_RESOURCE\r\n" +
                                         "\t\t\t\t\t\t\t\tWHERE AW_RESOURCE.RESOURCE_NAME = @name AND\r\n" +
                                         "\t\t\t\t\t\t\t\tAW_RESOURCE.RESOURCE_ID <> @ResourceId AND\r\n" +
                                         "\t\t\t\t\t\t\t\tAW_RESOURCE.RESOURCE_TYPE = @ResourceType";
                    dbCommand = daFramework.GetSqlStringCommand(sqlSTatement);
                    daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                    daFramework.AddInParameter(dbCommand, "@name", DbType.String, resource.Name);
                    daFramework.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, (short)resource.ResourceType);
                }
                else
                {
                    // Groups are never looked up. They get an entry carrying their name and a null
                    // Id, the same shape as "no clash found".
                    existingResourceId.Name = resource.Name;
                    existingResourceId.Id = null;
                    executeStatement = false;
                    existingResources.Add(existingResourceId);
                }

                if (executeStatement)
                {
                    using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                    {
                        // Only the first matching row is used; any further resources with the same
                        // name are ignored.
                        if (dataReader.Read())
                        {
                            existingResourceId.Name = resource.Name;
                            existingResourceId.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        }
                        else
                        {
                            existingResourceId.Name = resource.Name;
                            // A null Id tells the caller that no other resource already uses this
                            // name.
                            existingResourceId.Id = null;
                        }

                        existingResources.Add(existingResourceId);
                    }
                }
            }

            return existingResources;
        }

        /// <summary>
        ///  Returns the count of active user sessions
        /// </summary>
        /// <param name="resourceId">resource id</param>
        /// <param name="logOnProtocolCollection">LogOnProtocolCollection.</param>
        /// <returns>active user sessions count</returns>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public int GetActiveUserSessionCount(string resourceId, LogOnProtocolCollection logOnProtocolCollection)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            ArgumentValidator.ValidateForNotNull("logOnProtocolCollection", logOnProtocolCollection);
            int retercode = 0;
            try
            {
                // The LOGON_PROTOCOL list is written into the SQL text from
                // GetCommaSeparatedEnumValues instead of being bound as parameters, so only
                // sessions whose protocol is in that collection are counted.
                string sqlStatement = "SELECT Count(RESOURCE_ID) As SessionCount\r\n" +
                                      "                                FROM AW_LOGGEDON_USER WHERE RESOURCE_ID = @ResourceId AND LOGON_PROTOCOL IN (" + logOnProtocolCollection.GetCommaSeparatedEnumValues() + ")";
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);

                daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    // COUNT returns one row even when nothing matches, so a resource with no
                    // sessions yields 0; retercode also stays 0 if no row is read.
                    if (dataReader.Read())
                    {
                        retercode = Convert.ToInt32(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }

            return retercode;
        }

        /// <summary>
        /// Validates the resource with email 
        /// </summary>
        /// <param name="email">email.</param>
        /// <param name="resourceId">Resource Id</param>
        /// <returns>bool value</returns>
        /// <exception cref="ArgumentException">
        /// resourceId is <see langword="null"/> or empty.
        /// </exception>
        /// <exception cref="ResourceValidationException">ResourceValidationException</exception>
        public bool CanResourceBeAddedOrUpdatedWithSameEmail(string email, string resourceId)
        {
            // resourceId is validated before the email checks, so an empty id throws even when the
            // email is empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
            // An empty or null email is always allowed and needs no database round trip.
            if (string.IsNullOrEmpty(email))
            {
                return true;
            }

            //currently Enforce unique email is configurable
            if (!ServerSettings.ServerEntity.EnforceUniqueEmailForResources)
            {
                //If the server settings doesnt needs this validation then
                //just return the result as true so that the caller method
                //can proceed to the domain level validation
                return true;
            }

            //true by default
            bool result = true;

            try
            {
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                // The resource's own row is excluded, so updating a resource with its current
                // address finds 0 matches and stays allowed.
                string statement = "SELECT COUNT(DISTINCT RESOURCE_ID) FROM AW_RESOURCE WHERE RESOURCE_ID <> @ResourceId AND EMAIL_ADDRESS = @Email"; //Users E-Mail Address
                {
                    DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(statement);
                    daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                    daFramework.AddInParameter(dbCommand, "@Email", DbType.String, email);
                    object returnValue = daFramework.ExecuteScalar(dbCommand);

                    // If one other resource already holds the address, the count is 1 and the
                    // result becomes false. A scalar that is not an int leaves the result true.
                    if (returnValue is int count && count >= 1)
                    {
                        result = false;
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }

            return result;

        }

        /// <summary>
        /// Get the resources which has expired.
        /// </summary>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="currentDateTime">The current date time.</param>
        /// <returns>The resources which needs to be deleted permanently.</returns>
        public ResourceIdentityCollection GetResourcesToDelete(ResourceType resourceType, DateTime currentDateTime)
        {
            ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();
            // The settings are read once per call and supply both retention periods.
            RetentionPolicyServerSettings retentionPolicyServerSettings = ServerSettings.ServerEntity.RetentionPolicyServerSettings;
            DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
            try
            {
                RetentionPolicyDuration duration = null;
                // ExternalUser uses the external period, and every other resource type falls back
                // to the internal user period.
                if (resourceType == ResourceType.ExternalUser)
                {
                    duration = retentionPolicyServerSettings.ExternalUserRetentionPeriod;
                }
                else
                {
                    duration = retentionPolicyServerSettings.InternalUserRetentionPeriod;
                }

                // RetentionPolicyHelper derives the cutoff from currentDateTime and the chosen
                // duration; resources whose END_DATE is earlier than the cutoff are selected.
                DateTime retentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, duration);

                // A NULL END_DATE never satisfies the < comparison, so resources without an end
                // date are never returned.
                string strSQL = "SELECT RESOURCE_ID FROM AW_RESOURCE  WITH (NOLOCK)\r\n" +
                                "                               WHERE END_DATE < @RetentionDate and RESOURCE_TYPE = @RESOURCE_TYPE";
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(strSQL);
                daFramework.AddInParameter(dbCommand, "@RetentionDate", DbType.DateTime, retentionDate);
                // The type filter limits results to the requested type, whichever retention period
                // was picked above.
                daFramework.AddInParameter(dbCommand, "@RESOURCE_TYPE", DbType.Int16, Convert.ToInt16(resourceType, System.Globalization.CultureInfo.InvariantCulture));
                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    while (dataReader.Read())
                    {
                        ResourceIdentity resourceIdentity = new ResourceIdentity();
                        // Only Id is filled in; name and type stay at their defaults in the
                        // returned identities.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        resourceIdentities.Add(resourceIdentity);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }
            finally
            {
                daFramework = null;
            }

            return resourceIdentities;
        }

        /// <summary>
        /// This function checks the Resources with the email and based on the input flag exclude the groups
        /// and verify if the multiple resources has been found with same email
        /// </summary>
        /// <param name="emailId">Email id.</param>
        /// <param name="excludeGroupResources">if set to <c>true</c> [exclude group resources].</param>
        /// <returns>Boolean</returns>
        public bool CheckIfMultipleResourcesExistWithSameEmail(string emailId, bool excludeGroupResources)
        {
            bool resourceAlreadyExists = false;

            // An empty or null email returns false without querying.
            if (string.IsNullOrEmpty(emailId))
            {
                return resourceAlreadyExists;
            }

            try
            {
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                string statement = "SELECT COUNT(DISTINCT RESOURCE_ID) FROM AW_RESOURCE WHERE EMAIL_ADDRESS = @Email"; //Users E-Mail Address
                // The extra filter text and its parameter are added under the same flag. The two
                // if blocks must stay in step, or the command will reference an unbound
                // @ResourceType or carry a parameter the SQL never uses.
                if (excludeGroupResources)
                {
                    statement += " AND RESOURCE_TYPE <> @ResourceType";
                }

                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(statement);

                daFramework.AddInParameter(dbCommand, "@Email", DbType.String, emailId);
                if (excludeGroupResources)
                {
                    // The enum member itself is passed as the value, with DbType.Int16 telling the
                    // accessor how to send it.
                    daFramework.AddInParameter(dbCommand, "@ResourceType", DbType.Int16, ResourceType.Group);
                }

                object returnValue = daFramework.ExecuteScalar(dbCommand);

                // No resource is excluded from the count. One holder gives 1 and false; two
                // holders give 2 and true.
                if (returnValue is int count && count > 1)
                {
                    resourceAlreadyExists = true;
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }

            return resourceAlreadyExists;
        }

        /// <summary>
        /// Gets the passcode details.
        /// </summary>
        /// <param name="resource">Resource.</param>
        /// <returns>Passcode details for the resource.</returns>
        public PasscodeSummary GetPasscodeDetails(ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull(nameof(resource), resource);
            // Beyond a non-null resource, its Id must be non-empty because it is converted into
            // the binary key below.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resource.Id);
            PasscodeSummary passcodeSummary = new PasscodeSummary();
            try
            {
                string sqlStatement = "SELECT PASSCODE, PASSCODE_SENT_DATETIME FROM AW_RESOURCE WHERE RESOURCE_ID = @ResourceId";
                DatabaseAccessor daFramework = new DatabaseAccessor(MainDBConnectionString, DatabaseType);
                DatabaseCommand dbCommand = daFramework.GetSqlStringCommand(sqlStatement);

                daFramework.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // When no row matches, the loop never runs and a default PasscodeSummary is
                // returned rather than null.
                using (DatabaseReader dataReader = daFramework.ExecuteReader(dbCommand))
                {
                    // If several rows match, each one overwrites the summary, so the values from
                    // the last row read are returned.
                    while (dataReader.Read())
                    {
                        // The passcode is trimmed on both ends, so padding stored in the column
                        // does not reach callers.
                        passcodeSummary.Passcode = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        passcodeSummary.PasscodeSentDateTime = Convert.ToDateTime(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException ex)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.GENERAL_EXCEPTION_CODE, ex);
            }

            return passcodeSummary;
        }
    }
}
