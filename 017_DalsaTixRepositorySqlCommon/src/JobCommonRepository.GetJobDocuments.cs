/*
 * Reads job document sets, document field XML, document-set rules, job properties, worker group
 * and role memberships, job existence and archivable jobs from SQL Server. Every query goes
 * through a DatabaseAccessor built on either the main (live) or the archive connection string.
 * Binary id columns are turned into strings with BinaryConverter, and XML columns are deserialized
 * with XmlConverter. Several methods query the live tables first and fall back to the archive
 * tables (FINISHED_ prefix) only when the live query yields nothing. A DbException raised inside a
 * query's try block is rethrown as a system exception carrying the database-access-failed error
 * code.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.DocumentSet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using JobDocumentCollection = DalsaTix.Core.Model.Jobs.JobDocumentCollection;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// This class helps to perform different job related actions
    /// </summary>
    /// <seealso cref="T:DalsaTix.Core.Model.Interfaces.Repository.BaseRepository" />
    /// <seealso cref="T:DalsaTix.Core.Model.Interfaces.Repository.IJobRepository" />
    public partial class JobCommonRepository : BaseRepository, IJobRepository
    {
        #region IJobRepository Members

        #region GetJobDocumentCollection

        /// <summary>
        /// Gets the job document collection.
        /// </summary>
        /// <param name="jobIdentity">
        /// The job identity.
        /// </param>
        /// <param name="connectionType">
        /// Type of the connection.
        /// </param>
        /// <returns>
        /// Job Document Collection.
        /// </returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">
        /// </exception>
        /// <Status>
        /// <Started>12/05/2008 12:44:56</Started>
        /// <Completed>12/05/2008 13:33:12</Completed> 
        /// <Revised>???12/05/2008 13:33:12??? </Revised> 
        /// <!--The date and time the coding changes are completed-->
        /// <Tested>???12/05/2008 13:33:12???</Tested>
        /// </Status>
        public JobDocumentCollection GetJobDocumentCollection(JobIdentity jobIdentity, DatabaseConnectionType connectionType)
        {
            // The job id must be non-empty because it is converted to bytes for the binary @JobId
            // parameter below.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("JobIdentity id", jobIdentity.Id);

            // Created before the try block, so a job without documents yields an empty collection
            // rather than null.
            var jobDocuments = new JobDocumentCollection();

            try
            {
                string sqlCommand;
                string dbConnectionString;
                // Live reads JOB_DOCUMENT_SET on the main database; any other connection type
                // reads FINISHED_JOB_DOCUMENT_SET on the archive database. There is no fallback
                // between the two here: the caller chooses the source.
                if (connectionType == DatabaseConnectionType.Live)
                {
                    // The ORDER BY groups documents of one type together and sorts them by name
                    // within that type.
                    sqlCommand =
                        @"SELECT INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID
                        FROM JOB_DOCUMENT_SET
                        WHERE JOB_DOCUMENT_SET.JOB_ID = @JobId
                        ORDER BY DOCUMENT_TYPE_ID, DOCUMENT_NAME";
                    dbConnectionString = MainDBConnectionString;
                }
                else
                {
                    sqlCommand =
                        @"SELECT INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID
                        FROM FINISHED_JOB_DOCUMENT_SET
                        WHERE FINISHED_JOB_DOCUMENT_SET.JOB_ID = @JobId
                        ORDER BY DOCUMENT_TYPE_ID, DOCUMENT_NAME";
                    dbConnectionString = ArchiveDBConnectionString;
                }

                var db = new DatabaseAccessor(dbConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmd = db.GetSqlStringCommand(sqlCommand);
                // JOB_ID is a binary column, so the string id is converted to a byte array before
                // binding.
                db.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                // The using block disposes the reader even when converting a row throws part way
                // through the loop.
                using (DatabaseReader dr = db.ExecuteReader(cmd))
                {
                    while (dr.Read())
                    {
                        var jobDocument = new JobDocument();
                        // Columns are read by ordinal in SELECT order: 0 INSTANCE_ID, 1
                        // DOCUMENT_NAME, 3 DOCUMENT_TYPE_ID, 4 FIELDS, 5 URL, 6 DOCUMENT_ID.
                        jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        // The document name is stored as the Name of the identity's document-set
                        // doc-type identity, next to the type id set two lines below.
                        jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        var documentTypeId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                        jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Id = documentTypeId;

                        // FIELDS holds serialized XML; when it is null, Fields keeps whatever
                        // value a new JobDocument starts with. Unlike GetJobDocumentSetDocuments,
                        // the field values are not converted to their field types here.
                        if (!dr.IsDBNull(4))
                        {
                            var jobDocTypeFields = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                            jobDocument.Fields = (DocumentSetDocTypeFieldCollection)XmlConverter.ConvertFromXml(jobDocTypeFields, typeof(DocumentSetDocTypeFieldCollection));
                        }

                        if (!dr.IsDBNull(5))
                        {
                            // Only a non-null URL is read, and leading and trailing whitespace is
                            // trimmed from the stored text.
                            jobDocument.Url = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dr.IsDBNull(6))
                        {
                            // The binary document id is turned into a string, parsed as a Guid and
                            // re-emitted in "D" format, i.e. 32 hex digits in 8-4-4-4-12
                            // hyphenated groups. Guid.Parse throws FormatException on text it
                            // cannot parse, and that exception is not caught by the DbException
                            // handler.
                            var documentId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));
                            jobDocument.DocumentId = Guid.Parse(documentId).ToString("D", CultureInfo.InvariantCulture);
                        }

                        jobDocuments.Add(jobDocument);
                    }
                }
            }
            catch (DbException dbe)
            {
                // Only DbException is wrapped; cast, XML and format exceptions from row conversion
                // propagate unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }

            return jobDocuments;
        }

        #endregion

        #region GetJobDocumentSetDocuments

        /// <summary>
        /// Gets the job document set documents.
        /// </summary>
        /// <param name="jobIdentity">
        /// The job identity.
        /// </param>
        /// <returns>
        /// Document Set Document Type Collection.
        /// </returns>
        /// <exception cref="T:DalsaTix.Core.Model.Enumerations.SystemException">
        /// </exception>
        /// <Status>
        /// <Started>12/09/2008 18:27:15</Started>
        /// <Completed>12/09/2008 19:37:20</Completed> 
        /// <Revised>???12/09/2008 19:37:20???</Revised> 
        /// 
        /// <!--The date and time the coding changes are completed-->
        /// <Tested>???12/09/2008 19:37:20???</Tested>
        /// </Status>
        public JobDocumentSetDocTypeCollection GetJobDocumentSetDocuments(JobIdentity jobIdentity)
        {
            // Only null is checked here; an empty Id is not rejected before conversion, unlike
            // GetJobDocumentCollection.
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);
            // The result groups documents by type, with one JobDocumentSetDocType per distinct
            // DOCUMENT_TYPE_ID, each holding that type's documents in name order.
            var jobDocTypes = new JobDocumentSetDocTypeCollection();

            try
            {
                var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sb = new StringBuilder();

                // The live table is always queried first; the archive is consulted only if this
                // returns no rows.
                sb.Append(@"SELECT INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID
                            FROM JOB_DOCUMENT_SET
                            WHERE JOB_DOCUMENT_SET.JOB_ID = @JobId
                            ORDER BY DOCUMENT_TYPE_ID, DOCUMENT_NAME");
                DatabaseCommand cmd = db.GetSqlStringCommand(sb.ToString());
                db.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                // Set once any live row is read; it decides whether the archive query runs.
                var found = false;

                using (DatabaseReader dr = db.ExecuteReader(cmd))
                {
                    // Because rows arrive ordered by DOCUMENT_TYPE_ID, each type forms one
                    // contiguous run, so a new group starts only when the id changes. For example,
                    // type ids A, A, B give two groups: A with two documents and B with one.
                    string previousDocTypeId = null;

                    JobDocumentSetDocType jobDocType = null;
                    DocumentSetDocType docType = null;
                    //Reading the Job Document Set
                    while (dr.Read())
                    {
                        var docTypeId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));

                        // The null check starts the first group on the first row, which guarantees
                        // jobDocType is set before any document is added.
                        if (previousDocTypeId == null || previousDocTypeId != docTypeId)
                        {
                            // The doc type carries only its Id; its name and other details are not
                            // loaded by this query.
                            docType = new DocumentSetDocType { DocumentSetDocTypeIdentity = new DocumentSetDocTypeIdentity { Id = docTypeId } };
                            jobDocType = new JobDocumentSetDocType { DocumentSetDocType = docType };
                            jobDocTypes.Add(jobDocType);
                            previousDocTypeId = docTypeId;
                        }
                        var jobDocument = new JobDocument();
                        jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                        if (!dr.IsDBNull(4))
                        {
                            var docTypeFields = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                            jobDocument.Fields = (DocumentSetDocTypeFieldCollection)XmlConverter.ConvertFromXml(docTypeFields, typeof(DocumentSetDocTypeFieldCollection));

                            //Convert each field value to correct data type
                            jobDocument.Fields.ConvertFieldValuesBasedOnFieldType();
                        }

                        if (!dr.IsDBNull(5))
                        {
                            jobDocument.Url = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!dr.IsDBNull(6))
                        {
                            var documentId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));
                            jobDocument.DocumentId = Guid.Parse(documentId).ToString("D", CultureInfo.InvariantCulture);
                        }

                        // The document joins the group of the current run, which is the last group
                        // created.
                        jobDocType.Documents.Add(jobDocument);

                        // Mark we found a job document set.
                        found = true;
                    }
                }

                // The archive is read only when the live query returned zero rows, so live and
                // archived documents are never mixed in one result.
                if (!found)
                {
                    // No job document set is found in live db, so fetch from archived db.
                    // Get the document set data from Archive database
                    var atDb = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                    // A fresh builder and command replace the live ones; the grouping logic below
                    // repeats the live loop with its own local state.
                    sb = new StringBuilder();
                    sb.Append(@"SELECT INSTANCE_ID, DOCUMENT_NAME, JOB_ID, DOCUMENT_TYPE_ID, FIELDS, URL, DOCUMENT_ID
                            FROM FINISHED_JOB_DOCUMENT_SET
                            WHERE FINISHED_JOB_DOCUMENT_SET.JOB_ID = @JobId
                            ORDER BY DOCUMENT_TYPE_ID, DOCUMENT_NAME");
                    cmd = atDb.GetSqlStringCommand(sb.ToString());
                    atDb.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader dr = atDb.ExecuteReader(cmd))
                    {
                        string previousDocTypeId = null;

                        JobDocumentSetDocType jobDocType = null;
                        DocumentSetDocType docType = null;
                        //Reading the Job Document Set
                        while (dr.Read())
                        {
                            // The same change-of-type test as the live loop starts a new group on
                            // the first row and on each new DOCUMENT_TYPE_ID.
                            var docTypeId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                            if (previousDocTypeId == null || previousDocTypeId != docTypeId)
                            {
                                docType = new DocumentSetDocType { DocumentSetDocTypeIdentity = new DocumentSetDocTypeIdentity { Id = docTypeId } };
                                jobDocType = new JobDocumentSetDocType { DocumentSetDocType = docType };
                                jobDocTypes.Add(jobDocType);
                                previousDocTypeId = docTypeId;
                            }
                            var jobDocument = new JobDocument();
                            jobDocument.JobDocumentIdentity.InstanceId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                            jobDocument.JobDocumentIdentity.DocumentSetDocTypeIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                            if (!dr.IsDBNull(4))
                            {
                                var docTypeFields = Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture);
                                jobDocument.Fields = (DocumentSetDocTypeFieldCollection)XmlConverter.ConvertFromXml(docTypeFields, typeof(DocumentSetDocTypeFieldCollection));

                                //Convert each field value to correct data type
                                jobDocument.Fields.ConvertFieldValuesBasedOnFieldType();
                            }

                            if (!dr.IsDBNull(5))
                            {
                                jobDocument.Url = Convert.ToString(dr.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            }

                            if (!dr.IsDBNull(6))
                            {
                                var documentId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(6));
                                jobDocument.DocumentId = Guid.Parse(documentId).ToString("D", CultureInfo.InvariantCulture);
                            }

                            // No found flag is kept here; if the archive is also empty, the method
                            // returns the empty collection.
                            jobDocType.Documents.Add(jobDocument);
                        }
                    }
                }
            }
            catch (DbException dbe)
            {
                // Database failures from either the live or the archive query surface as the same
                // system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }

            return jobDocTypes;
        }
        #endregion

        #region GetJobDocumentFields

        /// <summary>
        /// Gets the job document fields.
        /// </summary>
        /// <param name="jobDocumentIdentity">
        /// The job document identity.
        /// </param>
        /// <returns>
        /// Document Set Document Type Field Collection.
        /// </returns>
        /// <exception cref="T:DalsaTix.Core.Model.Enumerations.SystemException">
        /// </exception>
        /// <Status>
        /// <Started>12/09/2008 16:24:42</Started>
        /// <Completed>12/09/2008 16:47:34</Completed> 
        /// <Revised>???12/09/2008 16:47:34???</Revised> 
        /// 
        /// <!--The date and time the coding changes are completed-->
        /// <Tested>???12/09/2008 16:47:34???</Tested>
        /// </Status>
        public DocumentSetDocTypeFieldCollection GetJobDocumentFields(JobDocumentIdentity jobDocumentIdentity)
        {
            // Only a null identity is rejected; the InstanceId is bound as a binary parameter
            // without an emptiness check.
            ArgumentValidator.ValidateForNotNull("jobDocumentIdentity", jobDocumentIdentity);
            // This empty collection is returned when no row matches or FIELDS is null.
            var docTypeFieldCollection = new DocumentSetDocTypeFieldCollection();

            try
            {
                // Only the live JOB_DOCUMENT_SET table is queried; there is no archive fallback in
                // this method.
                string selectSql = @"SELECT FIELDS 
                          FROM JOB_DOCUMENT_SET 
                          WHERE INSTANCE_ID = @InstanceId";

                var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                DatabaseCommand cmd = db.GetSqlStringCommand(selectSql);

                db.AddInParameter(cmd, "@InstanceId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobDocumentIdentity.InstanceId));

                using (DatabaseReader dr = db.ExecuteReader(cmd))
                {
                    // Only the first matching row is read, and a null FIELDS column leaves the
                    // empty default in place.
                    if (dr.Read() && !dr.IsDBNull(0))
                    {
                        // The deserialized collection replaces the default; its field values are
                        // returned as deserialized, without the type conversion done in
                        // GetJobDocumentSetDocuments.
                        docTypeFieldCollection = (DocumentSetDocTypeFieldCollection)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(DocumentSetDocTypeFieldCollection));
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }

            return docTypeFieldCollection;
        }
        #endregion

        #region GetJobDocumentSetStatus
        /// <summary>
        /// Gets the job document set status.
        /// </summary>
        /// <param name="jobIdentity">
        /// The job identity.
        /// </param>
        /// <returns>
        /// A <see cref="T:JobDocumentSetStatus"/>.
        /// </returns>
        /// <exception cref="SystemException">
        /// </exception>
        /// <Status>
        /// <Started>12/06/2008 11:21:51</Started>
        /// <Completed>12/06/2008 11:21:51</Completed>
        /// <Revised>12/06/2008 11:21:51</Revised>
        /// </Status>
        public JobDocumentSetStatus GetJobDocumentSetStatus(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

            // This default status is returned when the job exists in neither database or its rules
            // column is null.
            var jobDocumentSetStatus = new JobDocumentSetStatus();

            try
            {
                var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                var sb = new StringBuilder();
                sb.Append("SELECT DOCUMENT_SET_RULES FROM JOB WHERE JOB_ID = @JobId");
                DatabaseCommand cmd = db.GetSqlStringCommand(sb.ToString());
                db.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                // found becomes true whenever the live JOB row exists, even if DOCUMENT_SET_RULES
                // is null. Such a job therefore returns the default status and never reaches the
                // archive.
                var found = false;
                using (DatabaseReader dr = db.ExecuteReader(cmd))
                {
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            jobDocumentSetStatus = (JobDocumentSetStatus)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(JobDocumentSetStatus));
                        }
                        found = true;
                    }
                }

                if (!found)
                {
                    // The archive keeps finished jobs in FINISHED_JOB, which carries the same
                    // DOCUMENT_SET_RULES column.
                    var atDb = new DatabaseAccessor(ArchiveDBConnectionString, DatabaseType.SqlServer);
                    // Currently archived DB has different name
                    sb = new StringBuilder();
                    sb.Append("SELECT DOCUMENT_SET_RULES FROM FINISHED_JOB WHERE JOB_ID = @JobId");
                    cmd = atDb.GetSqlStringCommand(sb.ToString());
                    atDb.AddInParameter(cmd, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                    using (DatabaseReader dr = atDb.ExecuteReader(cmd))
                    {
                        // A missing archive row or a null rules value leaves the default status
                        // unchanged.
                        if (dr.Read())
                        {
                            if (!dr.IsDBNull(0))
                            {
                                jobDocumentSetStatus = (JobDocumentSetStatus)XmlConverter.ConvertFromXml(Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(JobDocumentSetStatus));
                            }
                        }
                    }
                }

            }
            catch (DbException dbe)
            {
                // DbException from either database becomes a system exception with the
                // database-access-failed code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }

            return jobDocumentSetStatus;
        }
        #endregion

        #region GetJobVariablesAndMilestones

        /// <summary>
        /// Gets the job properties.
        /// </summary>
        /// <param name="jobIdentity">The job identity.</param>
        /// <param name="jobPropertiesFilter">The job properties filter.</param>
        /// <param name="callerResourceId">The caller resource identifier</param>
        /// <returns>
        /// A <see cref="T:DalsaTix.Core.Model.JobProperties"/>.
        /// </returns>
        /// <exception cref="T:DalsaTix.Core.Model.Enumerations.SystemException"></exception>
        /// <remarks>
        /// This method returns the job properties when JobPropertiesFilter is GetVariables = true and GetMilestones = true
        /// </remarks>
        /// <Status>
        /// <Started>05/02/2007</Started>
        /// <Completed>05/02/2007</Completed> 
        /// <Tested> ???05/02/2007??? </Tested>
        /// 
        /// <!--The date and time the coding changes are completed-->
        /// </Status>
        public JobProperties GetJobProperties(JobIdentity jobIdentity, JobPropertiesFilter jobPropertiesFilter, ResourceIdentity callerResourceId)
        {
            // All three arguments must be non-null even when the filter requests no section that
            // uses them.
            ArgumentValidator.ValidateForNotNull("JobIdentity", jobIdentity);
            ArgumentValidator.ValidateForNotNull("jobPropertiesFilter", jobPropertiesFilter);
            ArgumentValidator.ValidateForNotNull("callerResourceId", callerResourceId);

            // Each section is filled only when its filter flag is set; unrequested members keep
            // their JobProperties defaults.
            var jobProperties = new JobProperties();

            // The internal summary supplies the job type, the associated case id, and the process
            // id and version.
            if (jobPropertiesFilter.GetJobInternalProperties)
            {
                JobSummary jobSummary = GetJobInternalProperties(jobIdentity);
                jobProperties.JobType = jobSummary.JobType;
                jobProperties.AssociatedCase = new CaseIdentity();
                jobProperties.AssociatedCase.CaseId = jobSummary.AssociatedCaseId;
                jobProperties.ProcessIdentity = new ProcessIdentity();
                jobProperties.ProcessIdentity.Id = jobSummary.ProcessId;
                jobProperties.ProcessIdentity.Version = jobSummary.ProcessVersion;
            }

            if (jobPropertiesFilter.GetVariables)
            {
                //Get the variables based on the particular job id 
                var variableIdentities = new VariableIdentityCollection();
                var variableIdentity = new VariableIdentity();
                variableIdentity.OwnerId = jobIdentity.Id;
                variableIdentity.Version = 0;
                variableIdentities.Add(variableIdentity);

                // Variables are looked up by owner id equal to the job id with version 0. The
                // process identity passed in is the one set above only when internal properties
                // were requested; otherwise it is JobProperties' default.
                jobProperties.Variables = variableRepository.GetVariables(variableIdentities, jobProperties.ProcessIdentity, null, false);

                // Both a null and an empty result trigger the historical lookup, which uses the
                // archived-completed connection type.
                if (jobProperties.Variables == null || jobProperties.Variables.Count == 0)
                {
                    var jobFilter = new JobFilter();
                    jobFilter.Id = jobIdentity.Id;
                    jobFilter.DatabaseConnectionType = DatabaseConnectionType.CONSTANT_ARCHIVED_COMPLETED;
                    jobProperties.Variables = variableRepository.GetHistoricalVariables(jobFilter);
                }
            }

            if (jobPropertiesFilter.GetMilestones)
            {
                // The first call passes true and its fallback passes false. The fallback runs only
                // when the result is null; an empty milestone collection does not trigger it,
                // unlike the variables check above.
                jobProperties.Milestones = InternalExtractMilestones(jobIdentity.Id, true, callerResourceId.Id, false);
                if (jobProperties.Milestones == null)
                {
                    //Looks for Milestones in Archive Database
                    jobProperties.Milestones = InternalExtractMilestones(jobIdentity.Id, false, callerResourceId.Id, false);
                }
            }

            return jobProperties;
        }

        #endregion

        #region GetAssociatedGroupsAndJobRoles

        /// <summary>
        /// This method gets groups that contain the selected worker and job roles for the selected worker.
        /// </summary>
        /// <param name="resourceIdentity">The Worker Identity</param>
        /// <param name="jobIdentity">The Job Identity</param>
        /// <returns>Resources List</returns>
        /// <Status>
        /// <Started>8th May 2008</Started>
        /// <Completed>8th May 2008</Completed> 
        ///  ‘<Revised>May 14th 2008 </Revised> <!--The date and time the coding changes were entered-->
        /// <Tested> ????DateTime???? </Tested>
        /// </Status>
        public ResourceSummaryCollection GetAssociatedGroupsAndJobRoles(ResourceIdentity resourceIdentity, JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("Resource Identity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            ArgumentValidator.ValidateForNotNull("Job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("jobIdentity Id", jobIdentity.Id);

            // Returns resources that are either groups of the formatted types containing the
            // worker, or dynamic roles on the job whose membership includes the worker. Because
            // the union sits inside IN, a resource found by both branches still appears once,
            // ordered by RESOURCE_NAME.
            string sqlString = @"SELECT RESOURCE_ID, RESOURCE_NAME FROM AW_RESOURCE WHERE RESOURCE_ID IN
                        (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID  = @ResourceId
                        AND RESOURCE_TYPE IN ({0}) UNION ALL SELECT DYNAMIC_ROLE_ID
                        FROM JOB_ROLES INNER JOIN GROUP_MEMBERS  ON JOB_ROLES.DYNAMIC_ROLE_ID = GROUP_MEMBERS.GROUP_RESOURCE_ID
                        WHERE MEMBER_RESOURCE_ID  = @ResourceId AND
                        JOB_ID = @JobId) ORDER BY RESOURCE_NAME ";

            var resourceSqlGenerator = new ResourceSqlGenerator();
            // The type list is formatted into the SQL text at {0} rather than bound as a
            // parameter; its content comes from ResourceSqlGenerator.
            string groupOfWorkersFilter = resourceSqlGenerator.GetStringForGroupOfWorkersAndRoleTypes();
            sqlString = string.Format(CultureInfo.InvariantCulture, sqlString, groupOfWorkersFilter);

            var resourcesList = new ResourceSummaryCollection();
            // The accessor and command are created outside the try block, so exceptions raised
            // while building them are not wrapped.
            var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

            DatabaseCommand cmdGetGroups = db.GetSqlStringCommand(sqlString);
            try
            {
                db.AddInParameter(cmdGetGroups, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                string jobIdentityId = string.Empty;
                // A non-empty SubJobId takes precedence over Id when matching JOB_ROLES.JOB_ID.
                if (!string.IsNullOrEmpty(jobIdentity.SubJobId))
                {
                    jobIdentityId = jobIdentity.SubJobId;
                }
                else
                {
                    jobIdentityId = jobIdentity.Id;
                }
                db.AddInParameter(cmdGetGroups, "@JobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentityId));

                using (DatabaseReader dr = db.ExecuteReader(cmdGetGroups))
                {
                    while (dr.Read())
                    {
                        var resourceSummary = new ResourceSummary();
                        resourceSummary.Identity = new ResourceIdentity();
                        // A null id or name becomes an empty string, and the name has trailing
                        // whitespace removed.
                        resourceSummary.Identity.Id = dr.IsDBNull(0) ? string.Empty : BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        resourceSummary.Identity.Name = dr.IsDBNull(1) ? string.Empty : Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture).TrimEnd();
                        resourcesList.Add(resourceSummary);
                    }
                }
            }
            catch (DbException dbe)
            {
                // Both DbException and UserException are rethrown as system exceptions carrying
                // the same database-access-failed code.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }
            catch (UserException ue)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, ue);
            }

            return resourcesList;
        }

        #endregion

        #region IsJobIdExistsInLiveDB
        /// <summary>
        /// Is the job identity exists in live database
        /// </summary>
        /// <param name="jobIdentity">The Job Identity</param>
        /// <returns>Job Exists in Live Database or not</returns>
        /// <exception cref="T:DalsaTix.Core.Model.Enumerations.SystemException">
        /// </exception>
        /// <Status>
        /// <Started>3/7/2012 12:23:29</Started>
        /// <Completed>12/01/2008 11:16:47</Completed> 
        ///  ‘<Revised>3/7/2012 13:23:29</Revised> <!--The date and time the coding changes were entered-->
        ///  ‘<Revised> 5/8/2012 </Revised> <!--The date and time the coding changes were entered-->
        /// <Tested>???12/05/2010 13:55:00???</Tested>
        /// </Status>
        public bool IsJobIdExistsInLiveDB(JobIdentity jobIdentity)
        {
            ArgumentValidator.ValidateForNotNull("job Identity", jobIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("job Id", jobIdentity.Id);
            try
            {
                // Only the presence of a row matters, and only the live JOB table is checked;
                // archived jobs yield false.
                string sqlGetJob = "SELECT 1 FROM JOB WHERE JOB_ID = @jobId";
                var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmdGetGroups = db.GetSqlStringCommand(sqlGetJob);
                db.AddInParameter(cmdGetGroups, "@jobId", DbType.Binary, BinaryConverter.ConvertStringToByte(jobIdentity.Id));

                using (DatabaseReader dr = db.ExecuteReader(cmdGetGroups))
                {
                    // Any returned row means the job exists, and the reader is disposed on both
                    // return paths.
                    if (dr.Read())
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (DbException dbe)
            {
                // A database failure raises a system exception instead of returning false.
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }
        }
        #endregion

        #region GetJobsToArchive
        /// <summary>
        /// Get the jobs which are in Completed or Terminated status
        /// </summary>
        /// <returns>JobCollection</returns>
        /// <exception cref="T:DalsaTix.Core.Model.Enumerations.SystemException">
        /// </exception>
        /// <Status>
        /// <Started>5/9/2013 11:23:29</Started>
        /// <Completed>12/01/2012 11:16:47</Completed> 
        ///  ‘<Revised>5/9/2013 13:23:29</Revised> <!--The date and time the coding changes were entered-->
        /// <Tested>???12/05/2010 13:55:00???</Tested>
        /// </Status>
        public JobCollection GetJobsToArchive()
        {
            var jobCollection = new JobCollection();
            try
            {
                // Selects jobs that are Completed or Terminated, are business-process or case
                // jobs, and run in Normal test/debug mode. WITH (NOLOCK) reads without taking
                // shared locks, so rows from uncommitted transactions can appear in the result.
                string sql = "SELECT JOB_ID, TYPE, JOB_STATUS FROM JOB J WITH (NOLOCK) "
                    + "WHERE JOB_STATUS IN (@JobStatusCompleted, @JobStatusTerminated) AND TYPE IN (@BusinessProcessType, @CaseDefType) "
                    + "AND TEST_DEBUG_MODE = @TestDebugMode";

                var db = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand cmdGetGroups = db.GetSqlStringCommand(sql);
                // Enum values are bound as Int16 so they compare directly with the numeric status,
                // type and mode columns.
                db.AddInParameter(cmdGetGroups, "@JobStatusCompleted", DbType.Int16, (Int16)JobStatus.Completed);
                db.AddInParameter(cmdGetGroups, "@JobStatusTerminated", DbType.Int16, (Int16)JobStatus.Terminated);
                db.AddInParameter(cmdGetGroups, "@BusinessProcessType", DbType.Int16, (Int16)JobType.BUSINESSPROCESS);
                db.AddInParameter(cmdGetGroups, "@CaseDefType", DbType.Int16, (Int16)JobType.CASE);
                db.AddInParameter(cmdGetGroups, "@TestDebugMode", DbType.Int16, (Int16)TestDebugMode.Normal);

                using (DatabaseReader dr = db.ExecuteReader(cmdGetGroups))
                {
                    while (dr.Read())
                    {
                        var job = new Job();
                        job.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        // The numeric columns are cast back to the enums; a number with no named
                        // enum member is still cast without error.
                        job.JobType = (JobType)Convert.ToInt16(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        job.Status = (JobStatus)Convert.ToInt16(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        jobCollection.Add(job);
                    }
                }
            }
            catch (DbException dbe)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.CONSTANT_DATABASE_ACCESS_FAILED, dbe);
            }

            // An empty collection is returned when no job qualifies.
            return jobCollection;
        }
        #endregion
        #endregion
    }
}
