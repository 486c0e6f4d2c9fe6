/*
 * Gathers every server variable and XML expression variable that one process map version refers
 * to, and finds the classification group a skin applies at a node.
 * GetServerVariablesAssociatedWithMap first settles the map version, then builds one SELECT text
 * after another, each joining VARIABLE or XML_EXPRESSION to a table that refers to variables. It
 * hands each text to a helper together with the caller's id lists and collections, so every query
 * adds to the same caller-owned state. Condition texts, duration and budget settings and the
 * classification group are read last. GetSkinOverrideClassificationGroup reads the latest
 * node-skin data and falls back to the latest process-skin data only when the node does not
 * override the group.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.BusinessRules;
using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;
using System.ServiceModel;
using DalsaTix.Integration.Common;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// The Common Process Repository Class that has the common data access routines when using the Common Data for all providers.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        #region G

        /// <summary>
        /// Gets the ServerVariables Associated with the specified Map.
        /// </summary>
        /// <param name="processIdentity">The process Identity.</param>
        /// <param name="getCategories">Flag to indicate whether to get categories.</param>
        /// <param name="categoryIds">The category IDs.</param>
        /// <param name="categories">The categories.</param>
        /// <param name="dataGroupIds">The data group ids.</param>
        /// <param name="dataGroupingCollection">The data grouping collection.</param>
        /// <param name="serverVariableIds">The server variable ids.</param>
        /// <param name="serverVariableCollection">The server variable collection.</param>
        /// <param name="serverXmlExpressionVarIds">The server XML variable ids.</param>
        /// <param name="serverXmlExpressionVariables">The server XML variable collection.</param>
        public void GetServerVariablesAssociatedWithMap(ProcessIdentity processIdentity, bool getCategories, StringCollection categoryIds, CategoryCollection categories, StringCollection dataGroupIds, GroupingCollection dataGroupingCollection, StringCollection serverVariableIds, VariableCollection serverVariableCollection, StringCollection serverXmlExpressionVarIds, XmlExpressionVariableCollection serverXmlExpressionVariables)
        {
            // processIdentity must be non-null and carry a non-empty Id before any database work
            // starts. The validator reports the Id failure under the name "processId".
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

            // The outer try only turns a DbException into a system exception. Any other exception,
            // such as a UserException other than NoMapFound, passes to the caller unchanged.
            try
            {
                // In this method the accessor is used only to format GUIDs as SQL literal text.
                // The helper methods below run the queries.
                var connManager = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                try
                {
                    // A Version of 0 means no version was given, so the latest published version
                    // is looked up and written back into the caller's processIdentity. Every later
                    // query then filters on that version, and the caller sees the change.
                    if (processIdentity.Version == 0)
                    {
                        ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Published, false);
                        processIdentity.Version = processVersion.LatestVersion;
                    }
                }
                catch (UserException e)
                {
                    // When no published map exists, the latest checked-in version is used instead.
                    // This second lookup is not caught, so if it also fails, its exception reaches
                    // the caller.
                    if (e.ErrorCode == ErrorCode.NoMapFound)
                    {
                        // try again with checked-in version
                        ProcessVersion processVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.CheckedIn, false);
                        processIdentity.Version = processVersion.LatestVersion;
                    }
                    else
                    {
                        // A bare throw rethrows any other user error with its original stack
                        // trace.
                        throw;
                    }
                }

                // Both ids are formatted once and then placed straight into every query text below
                // as {0} (server) and {1} (process). The version goes in as {2}, formatted with
                // the invariant culture.
                string strProcessId = connManager.FormatGuid(processIdentity.Id);
                string strServerId = connManager.FormatGuid(GlobalSettings.ServerId);
                // One builder is shared by every query in this method. It is cleared before each
                // new text so that the texts never run together.
                var whereClauseStringBuilder = new StringBuilder();

                // NOTE: Uses Full Table name instead of UID.VARIABLE because IN Clause loop through to get data in chunks
                // and calls this query for each chunk of data.

                string selectStatement = string.Format(CultureInfo.InvariantCulture, "SELECT VARIABLE.VAR_ID, VARIABLE.VAR_TYPE,VARIABLE.DYNAMIC, VARIABLE.CATEGORY_ID,VARIABLE.ENTITY_ID,VARIABLE.DISPLAY_NAME, VARIABLE.VAR_VALUE, VARIABLE.IS_SECURE  FROM VARIABLE,");

                // Cases 0 to 14 each give one query. Each joins VARIABLE to a table that refers to
                // variables and keeps only variables whose OWNER_ID is this server, for this
                // process and version. To add a source, raise the bound and add a case. An index
                // with no case would pass an empty text to the helper.
                for (int i = 0; i < 15; i++)
                {
                    // Without this Clear, each query would be appended to the previous one and
                    // form invalid SQL.
                    whereClauseStringBuilder.Clear();

                    switch (i)
                    {
                        case 0:
                            // Only ACTIVITY_VARIABLE rows with NODE_ID above zero count here.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_VARIABLE WHERE NODE_ID > 0 AND VARIABLE.VAR_ID = ACTIVITY_VARIABLE.VAR_ID AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_VARIABLE.PROCESS_ID = {1} AND ACTIVITY_VARIABLE.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 1:
                            // New-job init rows point at variables through VARIABLE_ID rather than
                            // VAR_ID.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_NEW_JOB_INIT WHERE VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_INIT.VARIABLE_ID AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_NEW_JOB_INIT.PROCESS_ID = {1} AND ACTIVITY_NEW_JOB_INIT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 2:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_NEW_JOB_OUTPUT WHERE VARIABLE.VAR_ID = ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID = {1} AND ACTIVITY_NEW_JOB_OUTPUT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 3:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " DYN_RES_ACTIVITY_VARIABLE WHERE VARIABLE.VAR_ID = DYN_RES_ACTIVITY_VARIABLE.VAR_ID AND VARIABLE.OWNER_ID = {0} AND DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = {1} AND DYN_RES_ACTIVITY_VARIABLE.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 4:
                            // VARIABLE_MEMBERS has no PROCESS_ID column in this query. The process
                            // id is matched against its OWNER_ID, and member variables are joined
                            // on MEM_VAR_ID.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " VARIABLE_MEMBERS WHERE VARIABLE.VAR_ID = VARIABLE_MEMBERS.MEM_VAR_ID AND VARIABLE.OWNER_ID = {0} AND VARIABLE_MEMBERS.OWNER_ID = {1} AND VARIABLE_MEMBERS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 5:
                            // A variable matches if it is the subject, contents or URL variable of
                            // an email activity. With the OR join, each matching ACTIVITY_EMAIL
                            // row returns the variable once.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_EMAIL WHERE ( VARIABLE.VAR_ID = ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID or VARIABLE.VAR_ID = ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID or VARIABLE.VAR_ID = ACTIVITY_EMAIL.EMAIL_URL_VAR_ID ) AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_EMAIL.PROCESS_ID = {1} AND ACTIVITY_EMAIL.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 6:
                            // The same three email links are read at map level from
                            // BUSINESS_PROCESS. Case 9 and case 13 read other BUSINESS_PROCESS
                            // columns.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " BUSINESS_PROCESS WHERE ( VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_SUBJECT_VAR_ID or  VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_CONTENT_VAR_ID or VARIABLE.VAR_ID = BUSINESS_PROCESS.EMAIL_URL_VAR_ID ) AND VARIABLE.OWNER_ID = {0} AND BUSINESS_PROCESS.PROCESS_ID = {1} AND BUSINESS_PROCESS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 7:
                            // An XML activity can refer to a variable as its value, its XML or its
                            // schema.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " XML_ACTIVITY_DETAILS WHERE (VARIABLE.VAR_ID = XML_ACTIVITY_DETAILS.VALUE_VAR_ID OR VARIABLE.VAR_ID = XML_ACTIVITY_DETAILS.XML_VAR_ID OR VARIABLE.VAR_ID = XML_ACTIVITY_DETAILS.SCHEMA_VAR_ID ) AND VARIABLE.OWNER_ID = {0} AND XML_ACTIVITY_DETAILS.PROCESS_ID = {1} AND XML_ACTIVITY_DETAILS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 8:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY WHERE VARIABLE.VAR_ID = ACTIVITY.SUSPEND_REASON_VARID AND VARIABLE.OWNER_ID = {0} AND ACTIVITY.PROCESS_ID = {1} AND ACTIVITY.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 9:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " BUSINESS_PROCESS WHERE ( VARIABLE.VAR_ID = BUSINESS_PROCESS.DYNAMIC_BUDGET) AND VARIABLE.OWNER_ID = {0} AND BUSINESS_PROCESS.PROCESS_ID = {1} AND BUSINESS_PROCESS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 10:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_RULE_INPUT WHERE VARIABLE.VAR_ID = ACTIVITY_RULE_INPUT.RULE_INPUT_ID AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_RULE_INPUT.PROCESS_ID = {1} AND ACTIVITY_RULE_INPUT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 11:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " STATE_CREATEJOB_INIT WHERE VARIABLE.VAR_ID = STATE_CREATEJOB_INIT.VARIABLE_ID AND VARIABLE.OWNER_ID = {0} AND STATE_CREATEJOB_INIT.PROCESS_ID = {1} AND STATE_CREATEJOB_INIT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 12:
                            // Only references of the ProcessVersionPropertyLookupReferenceName
                            // type are kept. The enum is cast to short so that it is formatted as
                            // a number in the SQL text.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " PROCESS_REFERENCE WHERE VARIABLE.VAR_ID = PROCESS_REFERENCE.REFERENCE_NAME AND VARIABLE.OWNER_ID = {0} AND PROCESS_REFERENCE.PROCESS_ID = {1} AND PROCESS_REFERENCE.VERSION = {2} AND PROCESS_REFERENCE.REFERENCE_TYPE = {3}", strServerId, strProcessId, processIdentity.Version, (short)  ProcessReferenceType.ProcessVersionPropertyLookupReferenceName);
                            break;
                        case 13:
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " BUSINESS_PROCESS WHERE VARIABLE.VAR_ID = BUSINESS_PROCESS.FINISH_TIME_VARID AND VARIABLE.OWNER_ID = {0} AND BUSINESS_PROCESS.PROCESS_ID = {1} AND BUSINESS_PROCESS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                        case 14: // New Job Started Activity
                            // Like case 0, only rows with NODE_ID above zero count. Any of the
                            // three variable columns of a new-job activity can match.
                            whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, selectStatement + " ACTIVITY_NEW_JOB WHERE NODE_ID > 0 AND (VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.PROCESS_ID_VAR_ID OR VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.PROCESS_NAME_VAR_ID OR VARIABLE.VAR_ID = ACTIVITY_NEW_JOB.VAR_ID) AND VARIABLE.OWNER_ID = {0} AND ACTIVITY_NEW_JOB.PROCESS_ID = {1} AND ACTIVITY_NEW_JOB.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                            break;
                    }
                    // The helper receives each text with the caller's category, grouping and
                    // variable lists and the process name. A variable reached by several queries
                    // is therefore offered to the helper more than once.
                    this.GetServerVariablesForMap(whereClauseStringBuilder.ToString(), getCategories, categoryIds, categories, dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection, processIdentity.Name);
                }

                // The builder is cleared again before the XML expression queries that follow.
                whereClauseStringBuilder.Clear();

                int associatedBrCount = this.GetBusinessRulesAssociatedWithMap(processIdentity).Count;

                //Get Xml Expression Variables Associated With the Map
                // NOTE: Uses Full Table name instead of UID.VARIABLE because IN Clause loop through to get data in chunks
                // and calls this query for each chunk of data.
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID, XML_EXPRESSION.SCHEMA_VAR_ID, XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA, XML_EXPRESSION.EXPRESSION_ID,  VARIABLE.CATEGORY_ID, XML_EXPRESSION.NAMESPACE,  XML_EXPRESSION.SCHEMA_TEXT, XML_EXPRESSION.XML_EXPRESSION  FROM XML_EXPRESSION, ACTIVITY_VARIABLE, VARIABLE  WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_VARIABLE.VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND  ACTIVITY_VARIABLE.PROCESS_ID = {1} AND ACTIVITY_VARIABLE.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // The six XML expression queries all select the same nine columns in the same
                // order and go to the same handler. A change to the column list must therefore be
                // made in every one of them. Each query joins XML_EXPRESSION to VARIABLE, which
                // supplies CATEGORY_ID, and matches EXPRESSION_ID against a referencing table.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID,  XML_EXPRESSION.SCHEMA_VAR_ID,  XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA, XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID, XML_EXPRESSION.NAMESPACE, XML_EXPRESSION.SCHEMA_TEXT, XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION, ACTIVITY_NEW_JOB_INIT,VARIABLE WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_NEW_JOB_INIT.VARIABLE_ID AND XML_EXPRESSION.OWNER_ID = {0} AND ACTIVITY_NEW_JOB_INIT.PROCESS_ID = {1} AND ACTIVITY_NEW_JOB_INIT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This covers expressions used by new-job init rows, matched on VARIABLE_ID.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID,  XML_EXPRESSION.SCHEMA_VAR_ID, XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA, XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID, XML_EXPRESSION.NAMESPACE, XML_EXPRESSION.SCHEMA_TEXT, XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION, ACTIVITY_NEW_JOB_OUTPUT,VARIABLE WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_NEW_JOB_OUTPUT.VARIABLE_ID AND XML_EXPRESSION.OWNER_ID = {0} AND ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID = {1} AND ACTIVITY_NEW_JOB_OUTPUT.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This covers expressions used by new-job output rows.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID, XML_EXPRESSION.SCHEMA_VAR_ID, XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA, XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID, XML_EXPRESSION.NAMESPACE, XML_EXPRESSION.SCHEMA_TEXT, XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION, DYN_RES_ACTIVITY_VARIABLE ,VARIABLE WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = DYN_RES_ACTIVITY_VARIABLE.VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND DYN_RES_ACTIVITY_VARIABLE.PROCESS_ID = {1} AND DYN_RES_ACTIVITY_VARIABLE.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This covers expressions used by dynamic resource activity variables.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID, XML_EXPRESSION.SCHEMA_VAR_ID,  XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA,  XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID,  XML_EXPRESSION.NAMESPACE,  XML_EXPRESSION.SCHEMA_TEXT,  XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION,VARIABLE, VARIABLE_MEMBERS WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = VARIABLE_MEMBERS.MEM_VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND VARIABLE_MEMBERS.OWNER_ID = {1} AND VARIABLE_MEMBERS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // As in case 4, VARIABLE_MEMBERS is filtered by OWNER_ID set to the process id,
                // not by a PROCESS_ID column.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID, XML_EXPRESSION.SCHEMA_VAR_ID,  XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA,  XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID,  XML_EXPRESSION.NAMESPACE, XML_EXPRESSION.SCHEMA_TEXT,  XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION,VARIABLE,  ACTIVITY_EMAIL WHERE (XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_EMAIL.EMAIL_SUBJECT_VAR_ID or XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_EMAIL.EMAIL_CONTENTS_VAR_ID or XML_EXPRESSION.EXPRESSION_ID = ACTIVITY_EMAIL.EMAIL_URL_VAR_ID ) AND XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND  ACTIVITY_EMAIL.PROCESS_ID = {1} AND ACTIVITY_EMAIL.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // An expression counts if it is the subject, contents or URL of an email activity.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.VAR_ID, XML_EXPRESSION.SCHEMA_VAR_ID, XML_EXPRESSION.RESULT_FORMAT, XML_EXPRESSION.USE_SCHEMA, XML_EXPRESSION.EXPRESSION_ID, VARIABLE.CATEGORY_ID, XML_EXPRESSION.NAMESPACE, XML_EXPRESSION.SCHEMA_TEXT, XML_EXPRESSION.XML_EXPRESSION FROM XML_EXPRESSION,VARIABLE, BUSINESS_PROCESS WHERE (XML_EXPRESSION.EXPRESSION_ID = BUSINESS_PROCESS.EMAIL_SUBJECT_VAR_ID or XML_EXPRESSION.EXPRESSION_ID = BUSINESS_PROCESS.EMAIL_CONTENT_VAR_ID or XML_EXPRESSION.EXPRESSION_ID = BUSINESS_PROCESS.EMAIL_URL_VAR_ID ) AND XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND BUSINESS_PROCESS.PROCESS_ID = {1} AND BUSINESS_PROCESS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This covers map-level email expressions from BUSINESS_PROCESS.
                this.GetXMLExpServerVariablesForMap(whereClauseStringBuilder.ToString(), serverXmlExpressionVarIds, serverXmlExpressionVariables);

                // NOTE: Uses Full Table name instead of UID.ACTIVITY_INFO because IN Clause loop through to get data in chunks
                // and calls this query for each chunk of data.
                // get server variables from exit conditions
                whereClauseStringBuilder.Clear();
                // The server id is passed as {0}, but this text has no {0}. Exit conditions are
                // therefore filtered only by process and version, and the server id reaches the
                // handler as its first argument instead.
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT ACTIVITY_INFO.EXIT_CONDITION FROM ACTIVITY_INFO WHERE ACTIVITY_INFO.EXIT_CONDITION IS NOT NULL AND ACTIVITY_INFO.PROCESS_ID = {1} AND ACTIVITY_INFO.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This handler also receives the XML expression id list and collection, not only
                // the server variable ones.
                this.GetServerVariablesFromExitConditions(strServerId, whereClauseStringBuilder.ToString(), getCategories, categoryIds, categories, dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection, serverXmlExpressionVarIds, serverXmlExpressionVariables, processIdentity.Name);

                whereClauseStringBuilder.Clear();
                // Branching-rule condition texts go through the same handler as exit conditions.
                // Like the query above, this one has no {0} placeholder.
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT NODE_BRANCHING_RULES.CONDITION_TEXT FROM NODE_BRANCHING_RULES WHERE NODE_BRANCHING_RULES.CONDITION_TEXT IS NOT NULL AND NODE_BRANCHING_RULES.PROCESS_ID = {1} AND NODE_BRANCHING_RULES.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                this.GetServerVariablesFromExitConditions(strServerId, whereClauseStringBuilder.ToString(), getCategories, categoryIds, categories, dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection, serverXmlExpressionVarIds, serverXmlExpressionVariables, processIdentity.Name);

                // get server variable id's from the BR Fuzzy Logic xml
                whereClauseStringBuilder.Clear();
                whereClauseStringBuilder.AppendFormat(CultureInfo.InvariantCulture, "SELECT XML_EXPRESSION.EXPRESSION_ID FROM XML_EXPRESSION, XML_ACTIVITY_DETAILS, VARIABLE  WHERE XML_EXPRESSION.VAR_ID=VARIABLE.VAR_ID AND XML_EXPRESSION.EXPRESSION_ID = XML_ACTIVITY_DETAILS.NODE_VAR_ID AND XML_EXPRESSION.OWNER_ID = {0} AND  XML_ACTIVITY_DETAILS.PROCESS_ID = {1} AND XML_ACTIVITY_DETAILS.VERSION = {2}", strServerId, strProcessId, processIdentity.Version);
                // This query also returns one text column, which lets it share the exit-condition
                // handler. Here that column holds expression ids joined through
                // XML_ACTIVITY_DETAILS.NODE_VAR_ID.
                this.GetServerVariablesFromExitConditions(strServerId, whereClauseStringBuilder.ToString(), getCategories, categoryIds, categories, dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection, serverXmlExpressionVarIds, serverXmlExpressionVariables, processIdentity.Name);

                whereClauseStringBuilder.Clear();

                // Get the server variables corresponding to budget variables and duration defined in Map,Status and Stage objects
                this.GetDurationsBudgetTriggersAssociatedServerVariables(processIdentity, new VariableAssociationCollection(), serverVariableCollection, true, true);
                // Only the process identity and the server variable collection are passed here.
                // The category, grouping and XML expression collections are not touched by this
                // step.
                this.GetServerVariablesFromClassificationGroup(processIdentity, serverVariableCollection);
            }
            catch (DbException e)
            {
                // A DbException from any query above is wrapped as DatabaseOperationsFailed, with
                // the original exception passed along.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationsFailed, e);
            }

        }


        /// <summary>
        /// Returns the classification group that a skin sets for one node: a Category identity when
        /// a fixed group with an id is set and no variable id, a ServerVariable identity when a
        /// variable id is set, or null when neither applies. Node-skin data decides the result when
        /// its level is NodeOverride. In every other case, including when no node row exists, the
        /// latest process-skin data is checked, and only when its ClassificationGroupModified flag
        /// is set. For example, a node row at NodeOverride with ClassificationGroupVarId "V" yields
        /// ServerVariable "V", and the process skin is never read.
        /// </summary>
        public MappedItemIdentity GetSkinOverrideClassificationGroup(ProcessIdentity processIdentity, short nodeId, string skinId)
        {
            // This stays null unless one of the two reads below sets it.
            MappedItemIdentity actionClassificationGroup = null;
            try
            {
                var connManager = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // The level starts as NotSet so that a missing node-skin row still leads to the
                // process-skin fallback.
                ClassificationGroupLevel level = ClassificationGroupLevel.NotSet;
                string queryString;

                // The subquery takes the highest VERSION for this skin and this node, so each node
                // is read at its own latest version.
                queryString = @"SELECT NODE_PROPERTY_DATA FROM NODE_SKIN WHERE SKIN_ID = @SkinId AND VERSION = 
                      (SELECT MAX(VERSION) FROM NODE_SKIN WHERE SKIN_ID = @SkinId AND NODE_ID = @NodeId) AND NODE_ID = @NodeId";

                var dbCommand = connManager.GetSqlStringCommand(queryString);

                // The skin id string is converted to bytes for the binary SKIN_ID column. Unlike
                // the first method, this query uses parameters instead of formatted literals.
                connManager.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                connManager.AddInParameter(dbCommand, "@NodeId", DbType.Int16, nodeId);
                using (DatabaseReader reader = connManager.ExecuteReader(dbCommand))
                {
                    // Only the first returned row is read.
                    if (reader.Read())
                    {
                        // NODE_PROPERTY_DATA holds XML that is deserialized into a SkinNodeEntity,
                        // and its level decides whether the fallback runs.
                        var skinNodeData = (SkinNodeEntity)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SkinNodeEntity));
                        level = skinNodeData.ClassificationGroupLevel;

                        if (level == ClassificationGroupLevel.NodeOverride)
                        {
                            // A variable id takes precedence. A fixed category is returned only
                            // when the variable id is empty and the group object exists with a
                            // non-empty Id. For example, a VarId of "" and a group Id of "G" give
                            // Category "G", while a VarId of "V" gives ServerVariable "V" whatever
                            // the group holds.
                            if (string.IsNullOrEmpty(skinNodeData.ClassificationGroupVarId) && skinNodeData.ClassificationGroup != null && !string.IsNullOrEmpty(skinNodeData.ClassificationGroup.Id))
                            {
                                actionClassificationGroup = new MappedItemIdentity(MappedItemType.Category, skinNodeData.ClassificationGroup.Id);
                            }
                            else if (!string.IsNullOrEmpty(skinNodeData.ClassificationGroupVarId))
                            {
                                // If the level is NodeOverride but neither a group id nor a
                                // variable id is set, the result stays null and the process skin
                                // is not consulted.
                                actionClassificationGroup = new MappedItemIdentity(MappedItemType.ServerVariable, skinNodeData.ClassificationGroupVarId);
                            }
                        }
                    }
                }

                // The fallback runs for any level other than NodeOverride, including NotSet when
                // no node row was found.
                if (level != ClassificationGroupLevel.NodeOverride)
                {
                    // The process skin is read at its highest VERSION for this skin id, with no
                    // node filter.
                    queryString = @"SELECT PROCESS_PROPERTY_DATA FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = 
                      (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId)";

                    dbCommand = connManager.GetSqlStringCommand(queryString);

                    // The command is rebuilt, so only the skin id parameter is added here.
                    connManager.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    using (DatabaseReader reader = connManager.ExecuteReader(dbCommand))
                    {
                        if (reader.Read())
                        {
                            var skinData = (SkinPropertyDataEntity)
                                           XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof (SkinPropertyDataEntity));

                            // An unmodified process-skin group leaves the result null, even when a
                            // group or a variable id is stored.
                            if (skinData.ClassificationGroupModified)
                            {
                                // The same precedence applies as at node level: a non-empty
                                // variable id wins over the fixed group.
                                if (string.IsNullOrEmpty(skinData.ClassificationGroupVarId) && skinData.ClassificationGroup != null && !string.IsNullOrEmpty(skinData.ClassificationGroup.Id))
                                {
                                    actionClassificationGroup = new MappedItemIdentity(MappedItemType.Category, skinData.ClassificationGroup.Id);
                                }
                                else if (!string.IsNullOrEmpty(skinData.ClassificationGroupVarId))
                                {
                                    actionClassificationGroup = new MappedItemIdentity(MappedItemType.ServerVariable, skinData.ClassificationGroupVarId);
                                }
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // A database failure in either read is wrapped as DatabaseOperationsFailed.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationsFailed, e);
            }

            // A null return means neither skin level supplied a classification group for this
            // node.
            return actionClassificationGroup;
        }
        #endregion
    }
}
