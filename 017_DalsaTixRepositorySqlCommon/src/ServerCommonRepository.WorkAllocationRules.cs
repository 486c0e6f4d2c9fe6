/*
 * Reads work allocation rules, web service records, notes, the resource entity definition, entity
 * summaries and definition usage from the databases, and maps each row into model objects. Each
 * method that queries creates its own DatabaseAccessor and builds SQL text with named
 * placeholders. It then adds parameters under exactly those names, reads rows through a
 * DatabaseReader inside a using block, and converts binary id columns to strings with
 * BinaryConverter. Any DbException is rethrown as a system exception with the database error code.
 * Several methods depend on other members of this partial class, and GetNotes also depends on
 * ResourceCommonRepository for resource names.
 */
#pragma warning disable 1591
namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using SQLEReferencedDataRepository = DalsaTix.Repository.SqlCommon.ResourceCommonRepository;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Xml.Serialization;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Model.Server;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Categories;

    public partial class ServerCommonRepository : BaseRepository, IServerRepository
    {
		/// <summary>
        /// Get the Work Allocation Rules based on RuleId
        /// </summary>
        /// <param name="workAllocationRuleIdCollection">List of RuleId</param>
        /// <returns>WorkAllocationRuleEntityCollection</returns>
        public WorkAllocationRuleEntityCollection GetWorkAllocationRules(StringCollection workAllocationRuleIdCollection)
        {
            // A null collection is rejected before any work. An empty one returns an empty result
            // at once, because an IN list with no items would not be valid SQL.
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdCollection", workAllocationRuleIdCollection);

            WorkAllocationRuleEntityCollection entityCollection = new WorkAllocationRuleEntityCollection();
            if (workAllocationRuleIdCollection.Count == 0)
            {
                return entityCollection;
            }
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                // Builds one placeholder name per id, using the list's current count as the
                // suffix, so three ids give "@RuleId0, @RuleId1, @RuleId2". Names stay unique even
                // when the same id appears twice.
                List<string> ruleIdParameters = new List<string>();
                foreach (string ruleId in workAllocationRuleIdCollection)
                {
                    ruleIdParameters.Add("@RuleId" + ruleIdParameters.Count.ToString(CultureInfo.InvariantCulture));
                }
                // The placeholder list is joined straight into the IN clause, so the SQL holds
                // only parameter names and never the id values themselves. The LEFT OUTER JOIN
                // keeps rules whose last modifying resource has no AW_RESOURCE row.
                string query = @"SELECT RULE_ID,
                                WAR.CATEGORY_ID,
                                WAR.RULE_NAME,
                                WAR.RULE_DESCRIPTION,
                                WAR.RULE_DATA,
                                WAR.LAST_MODIFIED_DATE,
                                WAR.LAST_MODIFIED_RESOURCE,
                                AW_RESOURCE.RESOURCE_NAME 
                        FROM WORK_ALLOCATION_RULE WAR LEFT OUTER JOIN AW_RESOURCE 
                             ON WAR.LAST_MODIFIED_RESOURCE = AW_RESOURCE.RESOURCE_ID
                        WHERE WAR.RULE_ID IN (" + string.Join(", ", ruleIdParameters) + @")
                       ORDER BY RULE_NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // Walks the same collection a second time in the same order. This keeps
                // ruleIdIndex aligned with the placeholder built for each id in the first loop.
                // Reordering either loop would bind ids to the wrong names only if the orders
                // differed, so both must enumerate the collection identically.
                int ruleIdIndex = 0;
                foreach (string ruleId in workAllocationRuleIdCollection)
                {
                    // Ids arrive as strings but RULE_ID is compared as binary, so each one is
                    // converted to bytes before binding. Duplicate ids bind twice, but the IN
                    // clause still returns each matching rule once.
                    databaseAccessor.AddInParameter(databaseCommand, ruleIdParameters[ruleIdIndex], DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));
                    ruleIdIndex++;
                }
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())   // Read all the records
                    {
                        WorkAllocationRuleEntity entity = new WorkAllocationRuleEntity();

                        // Columns are read by ordinal and must follow the SELECT list order: 0 id,
                        // 1 category, 2 name, 3 description, 4 rule data, 5 date, 6 resource id, 7
                        // resource name. Changing the SELECT order without changing these indexes
                        // would mismap fields or fail the byte[] casts.
                        entity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entity.CategoryID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        entity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();

                        // RULE_DESCRIPTION may be NULL. In that case Description is left as the
                        // new entity set it.
                        if (!reader.IsDBNull(3))
                        {
                            entity.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        }
                        // RULE_DATA holds XML that XmlConverter turns back into a
                        // WorkAllocationRuleDataCollection. The result is cast, so XML of another
                        // shape fails here rather than later.
                        entity.RuleData = (WorkAllocationRuleDataCollection)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim(), typeof(WorkAllocationRuleDataCollection));

                        entity.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        entity.LastModifiedResourceId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));

                        // A NULL here comes from the outer join finding no resource with that id.
                        // The placeholder "Unknown" is then shown instead of leaving the name
                        // empty.
                        if (!reader.IsDBNull(7))
                        {
                            entity.LastModifiedResourceName = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            entity.LastModifiedResourceName = "Unknown";
                        }
                        entityCollection.Add(entity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only database exceptions are wrapped. Conversion or XML errors from the row
                // mapping pass out unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return entityCollection;
        }

		/// <summary>
        /// Get the Work Allocation Rules based on CategoryId
        /// </summary>
        /// <param name="categoryId">Category Id</param>
        /// <returns> WorkAllocationRuleSummaryCollection</returns>
        public WorkAllocationRuleSummaryCollection GetWorkAllocationRulesForCategory(string categoryId)
        {
            // The category id must be present, because it is converted to bytes and bound as the
            // only filter.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("categoryId", categoryId);

            WorkAllocationRuleSummaryCollection entityCollection = new WorkAllocationRuleSummaryCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                // Same join as GetWorkAllocationRules, but this one returns lighter summary
                // objects for one category, sorted by rule name. Here the column order is id,
                // name, category, description, date, resource id, resource name.
                string query = @"SELECT WAR.RULE_ID, WAR.RULE_NAME ,WAR.CATEGORY_ID, WAR.RULE_DESCRIPTION, WAR.LAST_MODIFIED_DATE,WAR.LAST_MODIFIED_RESOURCE,
                         AW_RESOURCE.RESOURCE_NAME FROM WORK_ALLOCATION_RULE WAR LEFT OUTER JOIN AW_RESOURCE
                           ON WAR.LAST_MODIFIED_RESOURCE = AW_RESOURCE.RESOURCE_ID 
                        WHERE WAR.CATEGORY_ID =@categoryId ORDER BY WAR.RULE_NAME";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@categoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(categoryId));

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())   // Read all the records
                    {
                        WorkAllocationRuleSummary entity = new WorkAllocationRuleSummary();
                        // The summary's nested Identity, Category and LastModifiedResource objects
                        // are written into directly, so they must already exist on a new
                        // WorkAllocationRuleSummary.
                        entity.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entity.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        entity.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));

                        entity.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        entity.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        entity.LastModifiedResource.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                        // A missing AW_RESOURCE row for the modifier yields NULL from the outer
                        // join, and "Unknown" is stored instead.
                        if (!reader.IsDBNull(6))
                        {
                            entity.LastModifiedResource.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            entity.LastModifiedResource.Name = "Unknown";
                        }
                        entityCollection.Add(entity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return entityCollection;
        }

		/// <summary>
        /// Get the Work Allocation Rule identity based on name
        /// </summary>
        /// <param name="workAllocationRuleIdentity">Work Allocation Rule Name</param>
        /// <returns> Work Allocation Rule Identity</returns>
        public WorkAllocationRuleIdentity GetWorkAllocationRuleIdentity(WorkAllocationRuleIdentity workAllocationRuleIdentity)
        {
            // Both the identity object and its Name must be supplied, because the name is the only
            // lookup key.
            ArgumentValidator.ValidateForNotNull("workAllocationRuleIdentity", workAllocationRuleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("workAllocationRuleName", workAllocationRuleIdentity.Name);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                // Rule names are matched exactly as a string parameter. Only RULE_ID is needed,
                // because the caller's object already carries the name.
                string query = @"SELECT RULE_ID FROM WORK_ALLOCATION_RULE WHERE RULE_NAME = @RuleName";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(databaseCommand, "@RuleName", DbType.String, workAllocationRuleIdentity.Name);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first returned row is used. If several rules shared a name,
                    // whichever row the database returns first supplies the Id.
                    if (reader.Read())
                    {
                        workAllocationRuleIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                    else
                    {
                        // A name with no matching rule raises a specific error. This error is not
                        // a DbException, so the catch below does not rewrap it.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BIMR_WorkAllocationRuleNameDoesNotMatchAnyName, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            // Returns the same object the caller passed in, now with its Id filled.
            return workAllocationRuleIdentity;
        }

		/// <summary>
        /// Get the web service identity based on name
        /// </summary>
        /// <param name="webServiceIdentity">Web service identity holding the name</param>
        /// <returns> WebServiceIdentity</returns>
        public WebServiceIdentity GetWebServiceIdentity(WebServiceIdentity webServiceIdentity, bool raiseError = true)
        {
            // Name is only checked for null, not for emptiness. An empty name is sent to the query
            // as is.
            ArgumentValidator.ValidateForNotNull("webServiceIdentity", webServiceIdentity);
            ArgumentValidator.ValidateForNotNull("webServiceName", webServiceIdentity.Name);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                string query = @"SELECT WEBSERVICE_ID, LATEST_PROXY_DLL FROM WEBSERVICE WHERE NAME = @WebServiceName";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);

                databaseAccessor.AddInParameter(databaseCommand, "@WebServiceName", DbType.String, webServiceIdentity.Name);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        webServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));

                        // LATEST_PROXY_DLL is optional. When it is NULL, LatestProxyDllName keeps
                        // whatever value the caller's object already had.
                        if (!reader.IsDBNull(1))
                        {
                            webServiceIdentity.LatestProxyDllName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                    }
                    else if (raiseError)
                    {
                        // Thrown only when raiseError is true. With raiseError false, an unmatched
                        // name returns the caller's object with Id untouched, so callers must
                        // inspect Id to detect the miss.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BIMR_WebServiceNameDoesNotMatchAnyName);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return webServiceIdentity;
        }

		/// <summary>
        /// Get notes
        /// </summary>
        /// <param name="ownerId">ownerId</param>
        /// <param name="noteFilter">NoteFilter</param>
        /// <returns> NoteCollection</returns>
        public NoteCollection GetNotes(string ownerId, NoteFilter noteFilter)
        {
            // One instance serves every row, and each row calls it to resolve owner and creator
            // names.
            SQLEReferencedDataRepository sqleReferencedDataRepository = new SQLEReferencedDataRepository();
            NoteCollection collection = new NoteCollection();
            // These flags record which optional clauses were appended to the SQL. The parameter
            // section below adds exactly the matching parameters, because every placeholder in the
            // text needs a bound value.
            bool filterByStatus = false;
            bool filterByFromDate = false;
            bool filterByDateRange = false;

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                string query = @"SELECT ID, OWNER_ID, CREATOR_ID,NOTE_TYPE_ID, NOTE,SUBJECT, STATUS,CREATION_DATE, LAST_MODIFIED_DATE
                        FROM NOTE
                        WHERE OWNER_ID = @OwnerId";

                int parameterCount = 1;
                if (noteFilter != null)
                {
                    // Only Read or Unread produce a status clause. Any other NoteStatus value
                    // returns notes of every status.
                    if (noteFilter.NoteStatus == NoteStatus.Read || noteFilter.NoteStatus == NoteStatus.Unread)
                    {
                        filterByStatus = true;
                        parameterCount++;
                        query += " AND STATUS = @Status";
                    }

                    // From and To together give a date range, and From alone gives a lower bound.
                    // A To without a From adds no date condition at all.
                    if (noteFilter.From.HasValue && noteFilter.To.HasValue)
                    {
                        filterByDateRange = true;
                        parameterCount += 2;
                        query += " AND (CREATION_DATE >= @FromDate AND CREATION_DATE < @ToDate)";
                    }
                    else if (noteFilter.From.HasValue)
                    {
                        filterByFromDate = true;
                        parameterCount++;
                        query += " AND CREATION_DATE >= @FromDate";
                    }
                }

                // The sort clause is appended last, so it follows whichever filters were added;
                // newest notes come first.
                query += " ORDER BY CREATION_DATE DESC";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // ownerId is not validated before conversion. Every query, filtered or not, needs
                // this parameter because @OwnerId is always in the WHERE clause.
                databaseAccessor.AddInParameter(databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));

                if (noteFilter != null)
                {
                    if (filterByStatus)
                    {
                        // The status enum is bound as Int16, the same width the reader uses when
                        // converting STATUS back on each row.
                        databaseAccessor.AddInParameter(databaseCommand, "@Status", DbType.Int16, (Int16)noteFilter.NoteStatus);
                    }

                    if (filterByDateRange)
                    {
                        // Truncating From to its date makes the lower bound midnight of that day,
                        // so a time part in the filter never drops earlier notes from the same
                        // day.
                        databaseAccessor.AddInParameter(databaseCommand, "@FromDate", DbType.DateTime, noteFilter.From.Value.Date);
                        // The upper bound is midnight after the To day, compared with <. For
                        // example, From 3 Mar 10:15 and To 5 Mar 08:00 give the bounds 3 Mar 00:00
                        // and 6 Mar 00:00. Every note created on 5 Mar is included, but not one
                        // stamped exactly 6 Mar 00:00.
                        databaseAccessor.AddInParameter(databaseCommand, "@ToDate", DbType.DateTime, noteFilter.To.Value.Date.AddDays(1));
                    }

                    if (filterByFromDate)
                    {
                        // Lower bound only, also moved to midnight. For example, From 3 Mar 10:15
                        // returns every note created on or after 3 Mar 00:00.
                        databaseAccessor.AddInParameter(databaseCommand, "@FromDate", DbType.DateTime, noteFilter.From.Value.Date);
                    }
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader != null)
                    {
                        while (reader.Read())   // Read all the records                                
                        {
                            Note note = new Note();

                            // Columns follow the SELECT order: 0 id, 1 owner, 2 creator, 3 type, 4
                            // text, 5 subject, 6 status, 7 creation date, 8 last modified date.
                            note.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                            note.OwnerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                            // Each row triggers separate name lookups for owner and creator, plus
                            // a note type lookup below. The cost grows with the number of notes
                            // returned.
                            note.OwnerName = sqleReferencedDataRepository.GetResourceNameUsingId(note.OwnerId);
                            note.CreatorId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                            string creatorName = sqleReferencedDataRepository.GetResourceNameUsingId(note.CreatorId);
                            if (creatorName.Length == 0)
                            {
                               // Note creator may already have been deleted so we need to replicate the old text.
                               creatorName = "User Deleted";
                            }
                            note.CreatorName = creatorName;
                            note.TypeId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            // The note type is resolved from its id through another member of this
                            // class, and only its Description is copied onto the note.
                            NoteType noteType = GetNoteTypeFromId(note.TypeId);
                            note.NoteTypeDescription = noteType.Description;                            
                            note.Text = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            note.Subject = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                            note.Status = Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                            // Only Read and Unread map to an icon. A note with any other stored
                            // status keeps its StatusImageUrl unset.
                            if (note.Status == (short)NoteStatus.Unread)
                            {
                                note.StatusImageUrl = "Mail-unread.gif";
                            }
                            if(note.Status == (short)NoteStatus.Read)
                            {
                                note.StatusImageUrl = "Mail-read.gif";
                            }

                            // Display text comes from the enum's description, after casting the
                            // stored short back to NoteStatus.
                            note.StatusDisplayText = EnumDescriptor.GetDescription((NoteStatus)note.Status);
                            
                            note.CreationDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            note.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

                            collection.Add(note);
                        }
                    }
                }
                // No matching notes gives null rather than an empty collection, so callers must
                // check for null before iterating.
                if (collection.Count > 0)
                {
                    return collection;
                }
                else
                {
                    return null;
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
        }

		/// <summary>
        /// Get the WebService from the Database
        /// </summary>
        /// <param name="webServiceId">Web Service Id</param>
        /// <param name="webServiceName"> Web Service name</param>
        /// <returns> WebService</returns>
        public WebService GetWebService(string webServiceId, string webServiceName)
        {
            // Created up front and filled from the first row; its WebServiceIdentity is written
            // into directly, so that object must already exist.
            WebService webService = new WebService();

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                string query = @"SELECT WEBSERVICE_ID,  NAME, CATEGORY_ID, URL, LATEST_PROXY_DLL, SETTINGS_XML  
							   FROM WEBSERVICE WHERE ";

                // A non-empty id takes priority, and the name is used only when the id is null or
                // empty. For example, passing both an id and a name searches by id alone.
                if (!String.IsNullOrEmpty(webServiceId))
                {
                    query += " WEBSERVICE_ID = @WebServiceID ";
                }
                else
                {
                    query += " NAME = @WebServiceName ";
                }

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                // The same test is repeated so that the bound parameter matches the clause chosen
                // above. Both branches must stay in step.
                if (!String.IsNullOrEmpty(webServiceId))
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@WebServiceID", DbType.Binary, BinaryConverter.ConvertStringToByte(webServiceId));
                }
                else
                {
                    // webServiceName is not validated. A null or empty name is bound as is and
                    // then leads to the not-found error if no row matches.
                    databaseAccessor.AddInParameter(databaseCommand, "@WebServiceName", DbType.String, webServiceName);
                }

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        webService.WebServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        webService.WebServiceIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        webService.CategoryIdentity = new CategoryIdentity();
                        webService.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                        // URL is parsed into a Uri. A stored value that is not an absolute URI
                        // makes the Uri constructor throw, which the DbException handler does not
                        // catch.
                        webService.Url = new Uri(Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture));

                        // Proxy DLL name and settings XML are both optional. Each is left at its
                        // default when its column is NULL.
                        if (!reader.IsDBNull(4))
                        {
                            webService.ProxyDllName = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        }

                        if (!reader.IsDBNull(5))
                        {
                            webService.WebServiceSettings = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                        }
                    }
                    else
                    {
                        // The same not-found error code is raised whether the lookup was by id or
                        // by name.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.BIMR_WebServiceNameDoesNotMatchAnyName);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return webService;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SPPEntityDefinition GetResourceEntityDef()
        {
            // Stays null when no row matches, and null is what the method then returns.
            SPPEntityDefinition entityDefinition = null;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
                // Reads the entity definition row filtered on ENTITY_TYPE = 1.
                // LAST_MODIFIED_BY_USER is selected but not mapped.
                string query = @"SELECT ENTITY_DEFINITION.ID,
                                ENTITY_DEFINITION.CATEGORY_ID, 
                                ENTITY_DEFINITION.NAME,
                                ENTITY_DEFINITION.DESCRIPTION, 
                                ENTITY_DEFINITION.ENTITY_DATA, 
                                ENTITY_DEFINITION.AUDIT_LOG_FLAG,
                                ENTITY_DEFINITION.EVENT_PROCESS_ID,
                                ENTITY_DEFINITION.LAST_MODIFIED_DATE, 
                                ENTITY_DEFINITION.LAST_MODIFIED_BY_USER
                            FROM ENTITY_DEFINITION
                            WHERE ENTITY_TYPE=1 ";

                // Holds the ENTITY_DATA text, which is later handed to GetEntity once the reader
                // is closed.
                string entityId = string.Empty;

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first matching row is mapped, even if several definitions have this
                    // entity type.
                    if (reader.Read())
                    {
                        entityDefinition = new SPPEntityDefinition();
                        entityDefinition.Identity.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entityDefinition.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(1));
                        entityDefinition.Identity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(3))
                        {
                            entityDefinition.Description = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        }
                        if (!reader.IsDBNull(4))
                        {
                            entityId = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        }
                        // Set to true to match the ENTITY_TYPE filter in the query rather than
                        // read from a column.
                        entityDefinition.EntityType = true;
                        entityDefinition.AuditLog = Convert.ToBoolean(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        if (!reader.IsDBNull(6))
                        {
                            entityDefinition.EventProcess.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                        }
                        entityDefinition.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                    }
                }

                // The follow-up lookups run after the reader has been disposed, so each one issues
                // its own queries.
                if (entityDefinition != null)
                {
                    // The process name and HasInstances are looked up only when an event process
                    // id was stored. Without one, HasInstances keeps its default.
                    if (entityDefinition.EventProcess != null && !(String.IsNullOrEmpty(entityDefinition.EventProcess.Id)))
                    {
                        entityDefinition.EventProcess.Name = GetBusinessProcessName(entityDefinition.EventProcess.Id);
                        entityDefinition.HasInstances = DoesEntityDefintionHaveInstances(entityDefinition.Identity);
                    }
                    // The entity is loaded only when ENTITY_DATA was non-NULL and non-empty, and
                    // lookups are expanded on the loaded entity.
                    if (!String.IsNullOrEmpty(entityId))
                    {
                        entityDefinition.Entity = GetEntity(entityId);

                        // Always expand lookup regardless of data format requested
                        ExpandLookup(entityDefinition.Entity, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return entityDefinition;
        }

        /// <summary>
        /// Counts EVENT_PROCESS_DATA rows whose FORM_FIELD_ID equals the given field id. The result
        /// is true when that count is above zero.
        /// </summary>
        public bool ProcessDataFieldUsedInEvent(string dataFieldId)
        {
            bool isWorkQueueDefinitionInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);
              
                string query = @"SELECT COUNT(*) FROM EVENT_PROCESS_DATA 
                        WHERE FORM_FIELD_ID = @DataFieldId";


                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@DataFieldId", DbType.Binary, BinaryConverter.ConvertStringToByte(dataFieldId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    if (reader.Read())
                    {
                        // COUNT(*) always yields one row, so Read succeeds. A count of 0 leaves
                        // the result false.
                        if (Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture) > 0)
                        {
                            isWorkQueueDefinitionInUse = true;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return isWorkQueueDefinitionInUse;
        }

        /// <summary>
        /// Lists every entity definition with id, name and type, sorted by name. No rows gives an
        /// empty collection, not null.
        /// </summary>
        public EntitySummaryCollection GetEntitySummaries()
        {
            EntitySummaryCollection entities = new EntitySummaryCollection();
            try
            {
                // Uses the process intelligence connection string, unlike the other methods here,
                // which use the main database.
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.ProcessIntelligenceDBConnectionString, DatabaseType.SQLEVERYWHERE);
                // WITH (NOLOCK) reads without taking shared locks, so the list may include rows
                // from uncommitted transactions.
                string query = @"SELECT ID, NAME, ENTITY_TYPE 
							FROM PI_ENTITY_DEFINITION WITH (NOLOCK)
                            ORDER BY NAME ASC";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        EntitySummary entity = new EntitySummary();
                        entity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        entity.EntityType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                        entities.Add(entity);
                    }
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return entities;
        }

        /// <summary>
        /// Finds every business process whose DEFINITION_ID matches. It returns true as soon as one
        /// of them uses the work queue definition in either of two checked versions.
        /// </summary>
        public bool IsWorkQueueDefinitionInUse(string definitionId)
        {
            bool isWorkQueueDefinitionInUse = false;
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SQLEVERYWHERE);

                List<string> businessProcessList = new List<string>();

                // CATEGORY.NAME is selected but only column 0, the process id, is read. The join
                // still limits results to processes whose category row exists.
                string query = @"SELECT DISTINCT BUSINESS_PROCESS.PROCESS_ID, CATEGORY.NAME FROM BUSINESS_PROCESS, CATEGORY 
						WHERE BUSINESS_PROCESS.CATEGORY_ID = CATEGORY.CATEGORY_ID AND BUSINESS_PROCESS.DEFINITION_ID = @DefinitionId";

                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@DefinitionId", DbType.Binary, BinaryConverter.ConvertStringToByte(definitionId));
                using (DatabaseReader reader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    while (reader.Read())
                    {
                        businessProcessList.Add(BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0)));
                    }
                }
                // For each process, the version returned for version type 0 is checked first, then
                // the personal current version only if the first check is false. The loop stops at
                // the first true result. For example, with processes A and B, where A fails both
                // checks and B's first check succeeds, the method returns true without checking
                // B's personal version.
                if (businessProcessList.Count > 0)
                {
                    foreach (string id in businessProcessList)
                    {
                        ProcessIdentity processIdentity = new ProcessIdentity();
                        processIdentity.Id = id;
                        double max = GetProcessMaxVersion(processIdentity, 0);
                        // The result is overwritten on every iteration. Because the loop breaks on
                        // true, the final value is true only if some process matched, and false
                        // when none did or no process was found.
                        isWorkQueueDefinitionInUse = WorkQueueDefinitionInUse(id, max, definitionId);
                        if (!isWorkQueueDefinitionInUse)
                        {
                             double personal = GetProcessMaxVersion(processIdentity, ProcessVersionType.PersonalCurrent);
                             isWorkQueueDefinitionInUse = WorkQueueDefinitionInUse(id, personal, definitionId);
                        }
                        if (isWorkQueueDefinitionInUse)
                        {
                            break;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.BIBM_DatabaseError, dbException);
            }
            return isWorkQueueDefinitionInUse;
        }

    }
}
