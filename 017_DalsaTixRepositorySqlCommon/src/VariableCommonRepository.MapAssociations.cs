/*
 * Collects the places where one variable is used across stored business processes, and prepares
 * the inputs for looking up a variable's value. Each of the Get...Association methods runs SQL
 * against the main database, matches rows to the variable id, turns them into VariableAssociation
 * entries tagged with a Usage and a process name, and appends them to a collection the caller
 * passes in, so several of them can fill one collection in turn. A DbException raised in any of
 * them is rethrown as a system exception with the database access error code.
 * InitializeVariableInfo turns a VariableFilter into a RetrieveVariableValue, and
 * ProcessXmlExpression uses such an object to fetch an XML expression variable and summarize it.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Resources;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Variables;
using Agility.Common;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Validations;
using System.Xml.Schema;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Common repository class for Variable entity.
    /// </summary>
    public partial class VariableCommonRepository : BaseRepository, IVariableRepository
    {
        #region Private Methods

        /// <summary>
        /// Processes the XmlExpression part of Post condition rules
        /// </summary>
        /// <param name="variableInfo">All the information about the variables</param>
        /// <returns>VariableSummary containing the attributes of the variable: Identity/Category/Display Name/
        /// Dynamic/VariableType/Value, or null when the value could not be retrieved</returns>
        private VariableSummary ProcessXmlExpression(RetrieveVariableValue variableInfo)
        {
            // The result stays null unless every piece of the value was retrieved, so callers must
            // handle a null summary.
            VariableSummary xmlExpVariableSummary = null;
            // A fresh XmlExpressionVariable replaces any earlier one on variableInfo, so the
            // object passed in is modified as a side effect and later reads of it see this
            // variable.
            variableInfo.XmlExpressionVariable = new XmlExpressionVariable();
            variableInfo.XmlExpressionVariable.Identity = new VariableIdentity();
            // Ownership is chosen here: with a process identity the expression belongs to that
            // process and takes its version; otherwise it belongs to the server and keeps the
            // simple variable's own version. In both cases the id comes from the simple variable,
            // so SimpleVariable and its Identity must be set.
            if (variableInfo.ProcessSummary != null && variableInfo.ProcessSummary.Identity != null)
            {
                variableInfo.XmlExpressionVariable.Identity.OwnerId = variableInfo.ProcessSummary.Identity.Id;
                variableInfo.XmlExpressionVariable.Identity.Version = variableInfo.ProcessSummary.Identity.Version;
                variableInfo.XmlExpressionVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id;
            }
            else
            {
                variableInfo.XmlExpressionVariable.Identity.OwnerId = variableInfo.ServerId;
                variableInfo.XmlExpressionVariable.Identity.Version = variableInfo.SimpleVariable.Identity.Version;
                variableInfo.XmlExpressionVariable.Identity.Id = variableInfo.SimpleVariable.Identity.Id;
            }
            
            // InternalGetXmlExpVariableValue works on variableInfo and reports through its return
            // value whether everything was found; only then is a summary built from the expression
            // variable's fields.
            bool allInformationRetrieved = InternalGetXmlExpVariableValue(variableInfo);
            if (allInformationRetrieved)
            {
                xmlExpVariableSummary = new VariableSummary();
                xmlExpVariableSummary.Identity = variableInfo.XmlExpressionVariable.Identity;
                xmlExpVariableSummary.Identity.Id = variableInfo.XmlExpressionVariable.Identity.Id;
                xmlExpVariableSummary.Category = variableInfo.XmlExpressionVariable.Category;
                // The display name is looked up from the identity through GetVariableDisplayName
                // rather than copied from the expression variable.
                xmlExpVariableSummary.Identity.DisplayName = GetVariableDisplayName(variableInfo.XmlExpressionVariable.Identity);
                xmlExpVariableSummary.Dynamic = variableInfo.XmlExpressionVariable.Dynamic;
                xmlExpVariableSummary.VariableType = variableInfo.XmlExpressionVariable.VariableType;
                xmlExpVariableSummary.Value = variableInfo.XmlExpressionVariable.Value;
            }
            return xmlExpVariableSummary;
        }

        /// <summary>
        /// Initializes the Variable Info
        /// </summary>
        /// <param name="variableFilter">Variable Filter object</param>
        /// <returns>Variable information to retrieve the value with.</returns>
        private RetrieveVariableValue InitializeVariableInfo(VariableFilter variableFilter)
        {
            // Each part of the filter that passes its CheckFor... test is copied into a new
            // RetrieveVariableValue; parts that fail their test keep the defaults of
            // RetrieveVariableValue.
            RetrieveVariableValue variableInfo = new RetrieveVariableValue();
            variableInfo.SimpleVariable = new Variable();

            // The default-owner case takes the full identity (id, owner and version) from the
            // filter's VariableIdentity; the job case instead takes the owner from the job
            // identity with version 0 and sets no id. When neither check passes, SimpleVariable
            // keeps its default identity.
            if (variableFilter.CheckForDefaultOwnerId())
            {
                variableInfo.SimpleVariable.Identity = new VariableIdentity();
                variableInfo.SimpleVariable.Identity.Id = variableFilter.VariableIdentity.Id;
                variableInfo.SimpleVariable.Identity.OwnerId = variableFilter.VariableIdentity.OwnerId;
                variableInfo.SimpleVariable.Identity.Version = variableFilter.VariableIdentity.Version;
            }
            else if (variableFilter.CheckForJobOwnerId())
            {
                variableInfo.SimpleVariable.Identity.OwnerId = variableFilter.JobIdentity.Id;
                variableInfo.SimpleVariable.Identity.Version = 0;
            }

            // A new ProcessSummary is always created; its AssociatedCase receives the filter's
            // case id and version only when the case check passes, and is set to null otherwise.
            variableInfo.ProcessSummary = new ProcessSummary();
            if (variableFilter.CheckForCaseOwnerId())
            {
                variableInfo.ProcessSummary.AssociatedCase.CaseId = variableFilter.AssociatedCase.CaseId;
                variableInfo.ProcessSummary.AssociatedCase.Version = variableFilter.AssociatedCase.Version;
            }
            else
            {
                variableInfo.ProcessSummary.AssociatedCase = null;
            }

            // The process identity is copied whether or not it is set; ProcessXmlExpression treats
            // a null Identity here as a server-owned lookup.
            variableInfo.ProcessSummary.Identity = variableFilter.ProcessIdentity;
            
            if (variableFilter.CheckForServerOwnerId())
            {
                // ServerId is only assigned when the server check passes, and it is the value
                // ProcessXmlExpression uses as owner when no process identity is present.
                variableInfo.ServerId = variableFilter.ServerId;
            }

            // The job variable list is used only when the flag is set and the collection holds at
            // least one item; a null or empty collection leaves UseJobVariableList at its default.
            if (variableFilter.UseJobVariableCollection && variableFilter.JobVariableCollection != null && variableFilter.JobVariableCollection.Count > 0)
            {
                variableInfo.UseJobVariableList = true;
                variableInfo.JobVariableCollection = variableFilter.JobVariableCollection;
            }

            if (variableFilter.CheckForCategoryId())
                variableInfo.CategoryId = variableFilter.CategoryId;

            // The archive search flag and the three initialize flags are copied unchanged.
            variableInfo.CheckInArchiveDB = variableFilter.SearchInArchiveData;

            variableInfo.InitializeChecklistVariableValue = variableFilter.InitializeChecklistVariableValue;
            variableInfo.InitializeDataObjectVariableValue = variableFilter.InitializeDataObjectVariableValue;
            variableInfo.InitializeCaptureVariableValue = variableFilter.InitializeCaptureVariableValue;
            // JSON expression evaluation is always switched off for lookups built here.
            variableInfo.EvaluateJsonExpression = false;
            
            return variableInfo;
        }

        /// <summary>
        /// Retrieves map associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="mapAssociations">Map Associations</param>
        private void GetMapDynamicFinishTimeAndActivityNotificationAssociation(string varId, VariableAssociationCollection mapAssociations)
        {
            // Only the collection is checked; varId is passed to the query as given.
            ArgumentValidator.ValidateForNotNull("mapAssociations", mapAssociations);
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // The WHERE clause finds processes where the variable fills any of four roles:
                // done-time input, mail subject, mail body or mail URL. DISTINCT drops duplicate
                // rows, but the C# checks below still decide which of the roles match.
                string commandText = @"SELECT DISTINCT FINISH_TIME_VARID,
                EMAIL_SUBJECT_VAR_ID,
                EMAIL_CONTENT_VAR_ID,
                EMAIL_URL_VAR_ID, PROCESS_NAME 
                FROM  BUSINESS_PROCESS 
                WHERE ((EMAIL_SUBJECT_VAR_ID = @varId) OR 
                (EMAIL_CONTENT_VAR_ID = @varId) OR 
                (EMAIL_URL_VAR_ID = @varId) OR 
				(FINISH_TIME_VARID = @varId))";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                // One parameter is bound, so the same value is compared against all four columns.
                dbAccessor.AddInParameter(dbCmd, "@varId", DbType.String, varId);

                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    // Only the first row returned is examined, so associations come from that row
                    // alone even when several processes match.
                    if (dataReader.Read())
                    {
                        // Each column is converted with the invariant culture and trimmed before
                        // the exact, case-sensitive comparison with varId below.
                        string finishTimeVarId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string sndMessageSubjectVarId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string sndMessageBodyVarId = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string sndMessageURLVarId = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        string processName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        // The four checks are independent, so one row can add up to four
                        // associations; for example a variable used both as finish time and as
                        // mail subject adds a ProcessDoneTimeMapInput and a MailSubject entry,
                        // each named after the process.
                        if (!string.IsNullOrEmpty(finishTimeVarId) && varId == finishTimeVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.variable;
                            newAssociation.Identity.Id = finishTimeVarId;
                            newAssociation.Usage = Usage.ProcessDoneTimeMapInput;
                            newAssociation.ParentVariable.Name = "N/A";
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }

                        if (!string.IsNullOrEmpty(sndMessageSubjectVarId) && varId == sndMessageSubjectVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            // The mail associations record the matched id in Identity.Name, while
                            // the finish-time association stores it in Identity.Id.
                            newAssociation.Identity.Name = sndMessageSubjectVarId;
                            newAssociation.Usage = Usage.MailSubject;
                            newAssociation.ParentVariable.Name = "N/A";
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }
                        if (!string.IsNullOrEmpty(sndMessageBodyVarId) && varId == sndMessageBodyVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.Identity.Name = sndMessageBodyVarId;
                            newAssociation.Usage = Usage.MailBody;
                            newAssociation.ParentVariable.Name = "N/A";
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }
                        if (!string.IsNullOrEmpty(sndMessageURLVarId) && varId == sndMessageURLVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.Identity.Name = sndMessageURLVarId;
                            newAssociation.Usage = Usage.MailUrl;
                            newAssociation.ParentVariable.Name = "N/A";
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here; other exception types pass through unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Retrieves Map Initialisation Associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="mapAssociations">Map Associations</param>
        private void GetMapInitialisationAssociation(string varId, VariableAssociationCollection mapAssociations)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Rows for node 0 are matched to their process by both process id and version, so
                // each process version in which the variable appears at node 0 gives a row with
                // its INPUT_OUTPUT flag and process name.
                string commandText = @"SELECT DISTINCT INPUT_OUTPUT, PROCESS_NAME FROM ACTIVITY_VARIABLE, BUSINESS_PROCESS WHERE  NODE_ID = 0 AND
					        VAR_ID = @varId AND ACTIVITY_VARIABLE.PROCESS_ID = BUSINESS_PROCESS.PROCESS_ID 
					        AND ACTIVITY_VARIABLE.VERSION = BUSINESS_PROCESS.VERSION";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCmd, "@varId", DbType.String, varId);
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    // As with the finish-time lookup, only the first row is read, so at most one
                    // MapInitialization association is added per call.
                    if (dataReader.Read())
                    {
                        // The flag is read as a 16-bit integer, so a stored value outside the
                        // Int16 range makes Convert throw OverflowException, which the DbException
                        // handler does not catch.
                        int inputOutputFlag = Convert.ToInt16(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        // Any positive flag counts: 0 adds nothing, while 1 or 2 adds one
                        // association named after the process in that row.
                        if (inputOutputFlag > 0)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.Identity.Id = varId;
                            newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.variable;
                            newAssociation.Usage = Usage.MapInitialization;
                            newAssociation.ParentVariable.Name = "N/A";
                            newAssociation.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                            mapAssociations.Add(newAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Retrieves complex variable associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="mapAssociations">Associations to the variable</param>
        private void GetComplexVarAssociation(string varId, VariableAssociationCollection mapAssociations)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Finds every variable that lists varId as a member, keeping only rows whose owner
                // id and version match a business process; VAR_ID here is the containing variable.
                string commandText = @"SELECT DISTINCT VAR_ID, PROCESS_NAME FROM VARIABLE_MEMBERS, BUSINESS_PROCESS
						    WHERE MEM_VAR_ID = @varId AND VARIABLE_MEMBERS.OWNER_ID = BUSINESS_PROCESS.PROCESS_ID AND
						    VARIABLE_MEMBERS.VERSION = BUSINESS_PROCESS.VERSION";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCmd, "@varId", DbType.String, varId);
                // Rows are gathered fully before associations are built, so the reader is closed
                // by the time the loop below runs.
                VariableIdentityCollection ownerIDs = new VariableIdentityCollection();
                System.Collections.Generic.List<string> processNames = new System.Collections.Generic.List<string>();
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        VariableIdentity ownerID = new VariableIdentity();
                        ownerID.Id = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        // The process name of each row is kept alongside its owner id, so every
                        // association below carries the name from its own row.
                        processNames.Add(Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim());
                        ownerIDs.Add(ownerID);
                    }
                }
                // ownerIndex advances for every owner, even ones skipped for an empty id, so
                // ownerIDs and processNames stay aligned by position; for example with owners "A",
                // "" and "B" the third name still pairs with "B".
                int ownerIndex = 0;
                foreach (VariableIdentity ownerID in ownerIDs)
                {
                    string processName = processNames[ownerIndex++];
                    if (!string.IsNullOrEmpty(ownerID.Id))
                    {
                        VariableAssociation newAssociation = new VariableAssociation();
                        newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.variable;
                        newAssociation.Usage = Usage.ComplexVariableMember;
                        newAssociation.Id = varId;
                        // ParentVariable is replaced by the owner identity, which carries only the
                        // id read from the row, while the association's own Id is the member
                        // variable.
                        newAssociation.ParentVariable = ownerID;
                        newAssociation.Name = processName;
                        mapAssociations.Add(newAssociation);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Retrieves Map Score Rule Associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="mapAssociations">Map Associations</param>
        private void GetMapScoreRuleAssociations(string varId, VariableAssociationCollection mapAssociations)
        {
            PredictiveModelEntity predictiveModelEntity;
            // Candidates are gathered here first, so they can be checked against their processes
            // after the reader is closed.
            VariableAssociationCollection collAssociations = new VariableAssociationCollection();
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // The subquery keeps only the highest VERSION of each process, and only processes
                // with a stored score rule; no variable filter is applied, so every such process
                // is read and the match on varId happens in C#.
                string commandText = @"SELECT PROCESS_ID, PROCESS_NAME, SCORE_RULE FROM BUSINESS_PROCESS BP1 
                               WHERE BP1.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS where PROCESS_ID = BP1.PROCESS_ID) 
                               AND SCORE_RULE IS NOT NULL ";

                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // The process id column is binary and is turned into a string by
                        // BinaryConverter, while the score rule column holds XML that is
                        // deserialized into a PredictiveModelEntity.
                        string processId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        string processName = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        predictiveModelEntity = (PredictiveModelEntity)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim(), typeof(PredictiveModelEntity));
                        // Processes whose score rule has no ScoreRules or no rule inputs are
                        // skipped.
                        if (predictiveModelEntity.ScoreRules != null && predictiveModelEntity.ScoreRules.RuleData.RuleInputs.Count > 0)
                        {
                            foreach (RuleInput ruleInput in predictiveModelEntity.ScoreRules.RuleData.RuleInputs)
                            {
                                // Each rule input whose Id equals varId adds one candidate through
                                // AddUniqueVariableAssociation, so what counts as a repeat is
                                // decided by that collection method.
                                if (ruleInput.Id == varId)
                                {
                                    VariableAssociation newAssociation = new VariableAssociation();
                                    newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.variable;
                                    newAssociation.Identity.Id = varId;
                                    newAssociation.Usage = Usage.ScoreRuleInput;
                                    // Unlike the other lookups, the parent name is a localized
                                    // resource string, and Id holds the process id so the
                                    // existence check below knows which process to look in.
                                    newAssociation.ParentVariable.Name = Strings.GetString(StringName.ForProcess);
                                    newAssociation.Name = processName;
                                    newAssociation.Id = processId;
                                    collAssociations.AddUniqueVariableAssociation(newAssociation);
                                }
                            }
                        }
                    }
                }
                // A candidate reaches the caller's collection only if DoesVariableExistsInProcess
                // confirms the variable for that process id, and it is added there through the
                // unique add as well.
                foreach (VariableAssociation variableAssociation in collAssociations)
                {
                    if (DoesVariableExistsInProcess(variableAssociation.Id, variableAssociation.Identity))
                    {
                        mapAssociations.AddUniqueVariableAssociation(variableAssociation);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Retrieves XMLExpression Variable Associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="mapAssociations">Map Associations</param>
        private void GetXMLExpressionVarAssociation(string varId, VariableAssociationCollection mapAssociations)
        {
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // Matches XML expressions whose expression variable or schema variable is varId,
                // joined to the process with the same owner id and version.
                string commandText = @"SELECT DISTINCT EXPRESSION_ID,VAR_ID, SCHEMA_VAR_ID, PROCESS_NAME from XML_EXPRESSION, BUSINESS_PROCESS
					where  ((VAR_ID= @varId) OR (SCHEMA_VAR_ID = @varId)) AND XML_EXPRESSION.OWNER_ID = 
					BUSINESS_PROCESS.PROCESS_ID AND XML_EXPRESSION.VERSION = BUSINESS_PROCESS.VERSION";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCmd, "@varId", DbType.String, varId);
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    while (dataReader.Read())
                    {
                        // The first column, EXPRESSION_ID, is read into processId and becomes the
                        // ParentVariable.Id of each association from this row.
                        string processId = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        string expVarId = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        string schemaVarId = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        string processName = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                        // A row is ignored when its first column is empty; otherwise the two
                        // checks are independent, so an expression that uses the same variable as
                        // both expression and schema variable adds one XmlExpressionMemberVar and
                        // one XmlExpressionSchemaVar entry.
                        if (!string.IsNullOrEmpty(processId) && !string.IsNullOrEmpty(expVarId) && varId == expVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.Usage = Usage.XmlExpressionMemberVar;
                            newAssociation.Identity.Id = varId;
                            newAssociation.ParentVariable.Id = processId;
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }
                        if (!string.IsNullOrEmpty(processId) && !string.IsNullOrEmpty(schemaVarId) && varId == schemaVarId)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.variable;
                            newAssociation.Usage = Usage.XmlExpressionSchemaVar;
                            newAssociation.Identity.Id = varId;
                            newAssociation.ParentVariable.Id = processId;
                            newAssociation.Name = processName;
                            mapAssociations.Add(newAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Retrieves node dynamic due date associations
        /// </summary>
        /// <param name="varId">Variable ID</param>
        /// <param name="nodeAssociations">Associations to the variable</param>
        private void GetNodeDynamicDueDateAssociation(string varId, VariableAssociationCollection nodeAssociations)
        {
            // Both arguments are validated up front; the collection is reported under the name
            // "mapAssociations".
            ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
            ArgumentValidator.ValidateForNotNull("mapAssociations", nodeAssociations);
            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, Common.Database.DatabaseType.SqlServer);
                // The {oj ...} block is the ODBC escape for an outer join: every node of the
                // process version is kept even without a matching ACTIVITY row, and then the
                // activity columns are null.
                string commandText = @"SELECT DISTINCT DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID,
							BP_NODE.COMBINED_ACTIVITY_TYPE, BP_NODE.EMBEDDED_ITEM,
							ACTIVITY.ACTIVITY_TYPE, ACTIVITY.ACTIVITY_NAME, 
							ACTIVITY.NODE_ID, BUSINESS_PROCESS.PROCESS_NAME FROM DYN_DUEDATE_ACTIVITY_VARIABLE, BUSINESS_PROCESS,
							{oj BP_NODE LEFT OUTER JOIN ACTIVITY ON
							(BP_NODE.PROCESS_ID = ACTIVITY.PROCESS_ID AND
							 BP_NODE.VERSION = ACTIVITY.VERSION AND
							 BP_NODE.NODE_ID = ACTIVITY.NODE_ID)} 
							 WHERE DYN_DUEDATE_ACTIVITY_VARIABLE.PROCESS_ID= BP_NODE.PROCESS_ID AND 
							 DYN_DUEDATE_ACTIVITY_VARIABLE.VERSION= BP_NODE.VERSION AND 
							 DYN_DUEDATE_ACTIVITY_VARIABLE.NODE_ID= BP_NODE.NODE_ID AND 
							 DYN_DUEDATE_ACTIVITY_VARIABLE.VAR_ID = @varId AND BUSINESS_PROCESS.PROCESS_ID = BP_NODE.PROCESS_ID AND 
							 BUSINESS_PROCESS.VERSION = BP_NODE.VERSION";
                DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(commandText);
                dbAccessor.AddInParameter(dbCmd, "@varId", DbType.String, varId);
                using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
                {
                    // Every matching row is read here, unlike the lookups that stop after the
                    // first row.
                    while (dataReader.Read())
                    {
                        // Column values are taken by position in the SELECT order: variable id,
                        // combined activity type, embedded item, activity type, activity name,
                        // node id and process name.
                        string VAR_ID = Convert.ToString(dataReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
                        int COMBINED_ACTIVITY_TYPE = Convert.ToInt32(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        string EMBEDDED_ITEM = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        short ACTIVITY_TYPE = Convert.ToInt16(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        string ACTIVITY_NAME = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                        short NODE_ID = Convert.ToInt16(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        string PROCESS_NAME = Convert.ToString(dataReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();

                        // The query already filters on varId, so this check mostly drops rows
                        // whose variable id is empty.
                        if (!string.IsNullOrEmpty(VAR_ID) && varId == VAR_ID)
                        {
                            VariableAssociation newAssociation = new VariableAssociation();
                            // Associations here are of node type and carry the node id plus a node
                            // type and name filled by AddActivityTypeAndName from either the
                            // activity or the embedded item.
                            newAssociation.AssociationType = DalsaTix.Core.Model.Enumerations.AssociationType.node;
                            newAssociation.Usage = Usage.ProcessDoneTimeMapInput;
                            AddActivityTypeAndName(newAssociation, COMBINED_ACTIVITY_TYPE, ACTIVITY_TYPE, EMBEDDED_ITEM, ACTIVITY_NAME);
                            newAssociation.NodeIdentity.Id = NODE_ID;
                            newAssociation.Name = PROCESS_NAME;
                            nodeAssociations.Add(newAssociation);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseAccessException, dbException);
            }
        }

        /// <summary>
        /// Adds Activity Type And Name
        /// </summary>
        /// <param name="associations">Variable associations</param>
        /// <param name="combinedActivityType">Combined Activity Type</param>
        /// <param name="activityType">Activity Type</param>
        /// <param name="embeddedItem">Embedded Item</param>
        /// <param name="activityName">Name of the Activity</param>
        /// <returns>True or False based on Activity</returns>
        private bool AddActivityTypeAndName(VariableAssociation associations, int combinedActivityType,
                                                                short activityType, string embeddedItem,
                                                                string activityName)
        {
            // The result is true only when one of the two branches sets the node's type and name;
            // both strings must be non-null since their Length is read.
            bool nodeActivityTypeAdded = false;

            // When the activity name is empty but an embedded item exists, the node is described
            // by the combined activity type and the embedded item; for example name "" and item
            // "Review" gives NodeIdentity.Name "Review".
            if (activityName.Length <= 0 && embeddedItem.Length > 0)
            {
                // The stored number is cast to LiveActivityType, mapped to an activity type and
                // then to a node type; the other branch does the same with the plain activity
                // type.
                associations.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)combinedActivityType));
                associations.NodeIdentity.Name = embeddedItem;
                nodeActivityTypeAdded = true;
            }
            else if (activityName.Length > 0)
            {
                // A non-empty activity name wins even when an embedded item is present; with both
                // strings empty nothing is set and false is returned.
                associations.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(Enums.GetActivityTypeFromLiveActivityType((LiveActivityType)activityType));
                associations.NodeIdentity.Name = activityName;
                nodeActivityTypeAdded = true;
            }
            return nodeActivityTypeAdded;
        }

        #endregion Private Methods
    }
}
