/*
 * Finds which business rules, process maps, custom services and knowledge-base field processes are
 * associated with a given process map, and loads a map's triggers and process names, by running
 * parameterized SQL against the main database. Each query opens its own DatabaseAccessor on
 * MainDBConnectionString, binds process ids as binary values converted from their string form by
 * BinaryConverter, and reads rows through a DatabaseReader that a using block disposes.
 * Association lookups fill a ProcessAssociationCollection, either through GetAssociationForMap or
 * by building ProcessAssociation objects directly. Knowledge-base field lookups all go through
 * GetAllKBFieldProcesses, which resolves each referenced id to its name and highest version with
 * GetProcessNameAndVersion. Several methods rethrow DbException as a system exception with
 * ErrorCode.SQL_EXCEPTION, while others let it propagate unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Core.Model.Interfaces;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
    /// Repository layer component to do CRUD operations on Map Entity.
	/// </summary>	
    public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
    {
        /// <summary>
        /// Collects the business rules a map evaluates. It reads the parameter mapping XML of the
        /// map's .NET activity calls to the three business rule evaluate methods for the exact id
        /// and version, extracts each referenced rule id, and maps it to its owning business rule
        /// process through InternalProcessRuleUsedBy. Digital assistant rule associations are then
        /// appended to the same collection. A null processIdentity fails validation before any
        /// query runs.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
        private ProcessAssociationCollection GetAssociatedBusinessRulesUsedBy(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessAssociationCollection processAssociationCollection = new ProcessAssociationCollection();
            try
            {
                DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

                string strSqlCmd = @"SELECT  DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML
                                                        ,DOTNET_ACTIVITY_DETAIL.METHOD_NAME
                               FROM DOTNET_ACTIVITY_DETAIL
                               WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'TaldeRo.Sdk.BusinessRuleService' AND 
                                (DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule2' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule3' )
                                AND DOTNET_ACTIVITY_DETAIL.PROCESS_ID = @BusinessRule 
                               AND DOTNET_ACTIVITY_DETAIL.VERSION = @Version";

                DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);

                byte[] businessRule = BinaryConverter.ConvertStringToByte(processIdentity.Id);
                dbAccess.AddInParameter(dbCmd, "@BusinessRule", DbType.Binary, businessRule);
                // Only activity rows stored with exactly this version are read, because the query
                // matches VERSION by equality.
                dbAccess.AddInParameter(dbCmd, "@Version", DbType.Decimal, processIdentity.Version);

                using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
                {
                    while (resultDataReader.Read())
                    {
                        // Column ordinals follow the SELECT order: 0 is the mapping XML and 1 is
                        // the method name. The method name is read first because it decides which
                        // XML format is parsed.
                        string methodName = Convert.ToString(resultDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // A row with a null mapping XML is skipped and adds no association.
                        if (!resultDataReader.IsDBNull(0))
                        {
                            string paramMappingXml = Convert.ToString(resultDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            
                            // These two method variants store the rule identity in a param element
                            // whose name attribute is BusinessRuleIdentity; the id is the value
                            // attribute of that element's first child node.
                            if (methodName == "EvaluateBusinessRule" || methodName == "EvaluateBusinessRule2")
                            {
                                if (!(string.IsNullOrEmpty(paramMappingXml)))
                                {
                                    // GetElementsByTagName searches the whole document, so param
                                    // elements at any depth are examined.
                                    XmlNodeList xmlNodeLst = XmlHelper.GetXmlDocument(paramMappingXml, null).GetElementsByTagName("param");
                                    if (xmlNodeLst != null)
                                    {
                                        foreach (XmlNode xmlNode in xmlNodeLst)
                                        {
                                            // The name comparison ignores case, so
                                            // "businessruleidentity" also matches.
                                            if (string.Compare(xmlNode.Attributes["name"].Value, "BusinessRuleIdentity", StringComparison.OrdinalIgnoreCase) == 0)
                                            {
                                                XmlNode xmlValueAttribute = xmlNode.ChildNodes[0].Attributes["value"];
                                                // Each matching param triggers its own lookup, so an
                                                // activity that references several rules can add
                                                // several associations.
                                                InternalProcessRuleUsedBy(processIdentity, xmlValueAttribute.Value, processAssociationCollection);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //EvaluateBusinessRule3                               
                                parameters param = null;
                                // The query admits only three method names, so this branch handles
                                // EvaluateBusinessRule3, whose mapping is deserialized into the
                                // parameters type instead of being scanned as raw XML.
                                XmlSerializer xmlSerializer = new XmlSerializer(typeof(parameters));
                                using (StringReader stringReader = new StringReader(paramMappingXml))
                                using (XmlTextReader reader = new XmlTextReader(stringReader))
                                {
                                    // A null XmlResolver stops the reader from fetching external
                                    // entities or DTDs while the mapping is deserialized.
                                    reader.XmlResolver = null;
                                    param = (parameters)xmlSerializer.Deserialize(reader);
                                }

                                // The casts to List<Parameter> and List<Member> make List.Find
                                // available; the parameter name must match
                                // evaluateBusinessRuleData exactly, including case.
                                Parameter rootMemberArray = ((List<Parameter>)param.param).Find(x => x.Name == "evaluateBusinessRuleData");

                                // The method proceeds only when the parameter exists and has at
                                // least one member; otherwise this row contributes nothing.
                                if (rootMemberArray != null && ((List<Member>)rootMemberArray.Member).Count > 0)
                                {
                                    Member ruleInpuMember = ((List<Member>)rootMemberArray.Member).Find(ruleInputs => ruleInputs.Name == "BusinessRuleIdentity");

                                    if (ruleInpuMember != null)
                                    {
                                        // The rule id is taken from the Value of the first
                                        // sub-member of the BusinessRuleIdentity member.
                                        InternalProcessRuleUsedBy(processIdentity, ((List<Member>)ruleInpuMember.SubMember)[0].Value, processAssociationCollection);
                                    }
                                }


                            }
                            
                        }

                        

                    }
                }

                // This runs after the reader is disposed and adds its results to the collection
                // already built from the activity rows.
                GetDigitalAssistantRulesUsedByMap(processIdentity, processAssociationCollection);
                return processAssociationCollection;
            }
            catch (DbException sqlException)
            {
                // Only database errors are wrapped here, including those raised inside
                // InternalProcessRuleUsedBy. XML parsing or cast errors propagate as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
        }
        /// <summary>
        /// Resolves a rule's unique id, given in string form, to the process ids that own it in
        /// BUSINESS_RULE. It adds one BusinessRule association per process id not already in the
        /// collection. It has no catch of its own and relies on the caller to wrap DbException.
        /// </summary>
        private void InternalProcessRuleUsedBy(ProcessIdentity processIdentity, string ruleId, ProcessAssociationCollection processAssociations)
        {
            DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
            string strSqlCmd = @"SELECT DISTINCT PROCESS_ID FROM BUSINESS_RULE WHERE UNIQUE_ID = @uniqueId";
            DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
            dbAccess.AddInParameter(dbCmd, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleId));
            using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
            {
                while (resultDataReader.Read())
                {
                    // Rows with a null PROCESS_ID are ignored.
                    if (!resultDataReader.IsDBNull(0))
                    {
                        string processId = BinaryConverter.ConvertByteToString((byte[])resultDataReader.GetColumnValue(0));

                        // The association is built before the duplicate check, so
                        // GetAssociationForMap runs even for ids that end up being skipped.
                        ProcessAssociation association = GetAssociationForMap(processIdentity, processId, AssociatedType.BusinessRule);

                        // Duplicates are detected by exact string comparison of
                        // AssociatedProcess.Id. For example, one rule referenced from two
                        // activities still yields a single association.
                        if (!processAssociations.Any(item => item.AssociatedProcess.Id == processId))
                        {
                            processAssociations.Add(association);                            
                        }                        
                    }
                }
            }
        }
        /// <summary>
        /// Turns each identity returned by GetProcessReferenceAssociations for this map's id, with
        /// reference type KBIndexFieldLink, into a KBIndexFieldLink association built by
        /// GetAssociationForMap. No DbException wrapping happens here.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsKBIndexField(DalsaTix.Core.Model.Processes.ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessAssociationCollection processAssociationCollection = new ProcessAssociationCollection();
            foreach (ProcessIdentity item in this.GetProcessReferenceAssociations(processIdentity.Id, ProcessReferenceType.KBIndexFieldLink))
            {
                ProcessAssociation association = this.GetAssociationForMap(processIdentity, item.Id, AssociatedType.KBIndexFieldLink);
                processAssociationCollection.Add(association);
            }
            return processAssociationCollection;
        }
        /// <summary>
        /// Lists the knowledge-base field processes this map references at its exact id and
        /// version, and wraps each one as a KBIndexFieldLink association.
        /// </summary>
        private ProcessAssociationCollection GetKBFieldProcessUsedInProcess(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ProcessAssociationCollection processAssociationCollection = new ProcessAssociationCollection();
            try
            {
                foreach (ProcessIdentity item in this.GetAllKBFieldProcesses(processIdentity))
                {
                    ProcessAssociation association = new ProcessAssociation();
                    association.AssociationType = AssociatedType.KBIndexFieldLink;
                    // AssociatedBy and AssociatedProcess are assigned the same ProcessIdentity
                    // instance, so a later change through either property shows in both.
                    association.AssociatedBy = association.AssociatedProcess = new ProcessIdentity
                    {
                        Id = item.Id,
                        Name = item.Name,
                        Version = item.Version
                    };
                    processAssociationCollection.Add(association);
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
            return processAssociationCollection;
        }

        /// <summary>
        /// Adds to mapList the knowledge-base field processes that the given map references. The
        /// map id must be non-null and non-empty, and mapList must be non-null.
        /// </summary>
        private void GetAllKBFieldProcessAssociatedWithMap(ProcessIdentity processIdentity, ProcessIdentityCollection mapList, BusinessRuleIdentityCollection businessRuleIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateForNotNull("mapsList", mapList);            
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);
            try
            {
                // A version of 0 stands for "unspecified" and is replaced with the latest released
                // version before the lookup. This changes the caller's processIdentity object; for
                // example, Version 0 with latest released version 3 becomes 3.
                if (processIdentity.Version == 0)
                {
                    ProcessVersion latestVersion = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Released, false);
                    processIdentity.Version = latestVersion.LatestVersion;
                }                
                foreach (ProcessIdentity item in this.GetAllKBFieldProcesses(processIdentity))
                {
                    // Entries already in mapList and entries with an empty id are skipped, so
                    // repeated calls with the same list do not add the same process twice.
                    if (mapList.FindProcessIdentity(item) == null && !string.IsNullOrEmpty(item.Id))
                    {
                        mapList.AddUnique(item);
                    }
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
        }
        /// <summary>
        /// Reads the KBIndexFieldLink rows of PROCESS_REFERENCE for the exact process id and
        /// version, and resolves each referenced id with GetProcessNameAndVersion. A reference
        /// whose name comes back empty, for example because no BUSINESS_PROCESS row exists, is
        /// dropped. Each result carries the referenced process's highest version, because the
        /// reference row supplies only the id.
        /// </summary>
        private ProcessIdentityCollection GetAllKBFieldProcesses(ProcessIdentity processIdentity)
        {
            ProcessIdentityCollection processIdentitie = new ProcessIdentityCollection();
            DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
            string strSqlCmd = @"SELECT REFERENCE_ID FROM PROCESS_REFERENCE 
                             WHERE PROCESS_ID = @processId AND VERSION = @version
                            AND REFERENCE_TYPE = @RefType";
            DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
            dbAccess.AddInParameter(dbCmd, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccess.AddInParameter(dbCmd, "@version", DbType.Double, processIdentity.Version);
            // The enum value is bound as a 16-bit integer to match REFERENCE_TYPE.
            dbAccess.AddInParameter(dbCmd, "@RefType", DbType.Int16, ProcessReferenceType.KBIndexFieldLink);
            using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
            {
                while (resultDataReader.Read())
                {
                    ProcessIdentity identity = new ProcessIdentity();
                    // The binary REFERENCE_ID is converted back to string form, so it can be
                    // compared with other identities and passed to the name lookup.
                    identity.Id = BinaryConverter.ConvertByteToString((byte[])resultDataReader.GetColumnValue(0));
                    if (!string.IsNullOrEmpty(identity.Id))
                    {
                        // Each reference row costs one extra query to fetch the name and highest
                        // version.
                        var details = GetProcessNameAndVersion(identity.Id);
                        if (!string.IsNullOrEmpty(details.Item1))
                        {
                            ProcessIdentity kbIdentity = new ProcessIdentity();
                            kbIdentity.Id = identity.Id;
                            kbIdentity.Name = details.Item1;
                            kbIdentity.Version = details.Item2;
                            // AddUnique keeps the returned collection free of repeated identities
                            // when the same reference appears in several rows.
                            processIdentitie.AddUnique(kbIdentity);
                        }
                    }
                }
            }
            return processIdentitie;
        }

        /// <summary>
        /// GetAssociatedCustomServicesUsedBy
        /// </summary>
        private ProcessAssociationCollection GetAssociatedCustomServicesUsedBy(ProcessIdentity processIdentity)
        {            
            // Builds one CustomService association for each custom service that
            // customActivityTypeRepository reports as used in this process. The service's identity
            // fills both AssociatedBy and AssociatedProcess. There is no null check and no
            // DbException wrapping here.
            ProcessAssociationCollection processAssociationCollection = new ProcessAssociationCollection();
            foreach (CustomService item in customActivityTypeRepository.GetCustomServicesUsedInProcess(processIdentity))
            {
                ProcessAssociation association = new ProcessAssociation();
                association.AssociationType = AssociatedType.CustomService;
                association.AssociatedBy = association.AssociatedProcess = new ProcessIdentity
                {
                    Id = item.Identity.Id,
                    Name = item.Identity.Name,
                    Version = item.Identity.Version
                };
                processAssociationCollection.Add(association);
            }
            return processAssociationCollection;
        }
        /// <summary>
        /// Finds processes that name this map as the exception map in three escalation tables:
        /// activity due-date, milestone and process-level escalations. Only process versions whose
        /// status is Released or Ongoing count. Results are appended in that order with the
        /// matching association types and are not de-duplicated across tables, so one process can
        /// appear up to three times.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsTrigger(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            ProcessAssociationCollection processAssociationCollection = new ProcessAssociationCollection();
            DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
            // The join on both PROCESS_ID and VERSION limits matches to escalations of versions
            // with an accepted status. DISTINCT collapses several matching versions or escalations
            // of the same process into one row.
            string strSqlCmd = @"SELECT DISTINCT ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID FROM BUSINESS_PROCESS,ACTIVITY_DUEDATE_ESCALATIONS WHERE
							ACTIVITY_DUEDATE_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = ACTIVITY_DUEDATE_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=ACTIVITY_DUEDATE_ESCALATIONS.VERSION  AND
							(BUSINESS_PROCESS.STATUS = @ReleasedStatus OR BUSINESS_PROCESS.STATUS = @OngoingStatus)";

            DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);

            dbAccess.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccess.AddInParameter(dbCmd, "@ReleasedStatus", DbType.Int32, ProcessStatusType.Released);
            dbAccess.AddInParameter(dbCmd, "@OngoingStatus", DbType.Int32, ProcessStatusType.Ongoing);
            processAssociationCollection.AddRange(ExtractProcessMaps(processIdentity, dbAccess, dbCmd, AssociatedType.AsDuedateEscalationException));

            strSqlCmd = @"SELECT DISTINCT MILESTONES_ESCALATIONS.PROCESS_ID FROM BUSINESS_PROCESS,MILESTONES_ESCALATIONS WHERE
							MILESTONES_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = MILESTONES_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=MILESTONES_ESCALATIONS.VERSION  AND
							(BUSINESS_PROCESS.STATUS = @ReleasedStatus OR BUSINESS_PROCESS.STATUS = @OngoingStatus)";

            // A new command is created for each query because the previous command already holds
            // parameters with the same names; the accessor itself is reused.
            dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
            dbAccess.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccess.AddInParameter(dbCmd, "@ReleasedStatus", DbType.Int32, ProcessStatusType.Released);
            dbAccess.AddInParameter(dbCmd, "@OngoingStatus", DbType.Int32, ProcessStatusType.Ongoing);
            processAssociationCollection.AddRange(ExtractProcessMaps(processIdentity, dbAccess, dbCmd, AssociatedType.AsMilestoneEscalationException));

            strSqlCmd = @"SELECT DISTINCT BP_ESCALATIONS.PROCESS_ID FROM BUSINESS_PROCESS,BP_ESCALATIONS WHERE
							BP_ESCALATIONS.EXCEPTION_MAP_ID = @ProcessID AND
							BUSINESS_PROCESS.PROCESS_ID = BP_ESCALATIONS.PROCESS_ID AND
							BUSINESS_PROCESS.VERSION=BP_ESCALATIONS.VERSION  AND
							(BUSINESS_PROCESS.STATUS = @ReleasedStatus OR BUSINESS_PROCESS.STATUS = @OngoingStatus)";

            dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
            dbAccess.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
            dbAccess.AddInParameter(dbCmd, "@ReleasedStatus", DbType.Int32, ProcessStatusType.Released);
            dbAccess.AddInParameter(dbCmd, "@OngoingStatus", DbType.Int32, ProcessStatusType.Ongoing);
            processAssociationCollection.AddRange(ExtractProcessMaps(processIdentity, dbAccess, dbCmd, AssociatedType.AsTargetEscalationException));

            return processAssociationCollection;
        }
        /// <summary>
        /// Finds processes whose COMPLETION_EVENT_MAP_ID is this map's id, in any version and any
        /// status. DISTINCT yields one row per process.
        /// </summary>
        private ProcessAssociationCollection GetMapsUsingProcessMapAsCaseCompletion(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);

            string strSqlCmd = @"SELECT DISTINCT PROCESS_ID FROM BUSINESS_PROCESS WHERE
							 BUSINESS_PROCESS.COMPLETION_EVENT_MAP_ID = @ProcessID";

            DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);

            dbAccess.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

            return ExtractProcessMaps(processIdentity, dbAccess, dbCmd, AssociatedType.AsCaseCompletionMap);
        }

        /// <summary>
        /// Loads a process version's escalation triggers in two passes. The first pass reads every
        /// BP_ESCALATIONS row for the exact id and version, ordered by type and then tolerance,
        /// into a temporary list. The second pass, which runs only after that reader is closed,
        /// fills in each exception map's name with GetProcessName, one query per trigger that has
        /// an exception map.
        /// </summary>
        private TriggerCollection GetProcessTriggers(ProcessData processData)
        {
            ArgumentValidator.ValidateForNotNull("processData", processData);

            TriggerCollection processTriggerListTemp = new TriggerCollection();
            TriggerCollection processTriggerList = new TriggerCollection();
            try
            {

                //First fetch all the triggers for the process
                DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                string strSqlCmd = @"SELECT BP_ESCALATIONS.ESCALATION_ID, BP_ESCALATIONS.TYPE, 
							BP_ESCALATIONS.TOLERANCE, BP_ESCALATIONS.EXCEPTION_MAP_ID, BP_ESCALATIONS.ALERT_TASK_DATA
							FROM BP_ESCALATIONS     
                    		WHERE BP_ESCALATIONS.PROCESS_ID = @ProcessID AND BP_ESCALATIONS.VERSION = @Version
							ORDER BY BP_ESCALATIONS.TYPE, BP_ESCALATIONS.TOLERANCE";

                DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);

                byte[] processId = BinaryConverter.ConvertStringToByte(processData.Identity.Id);
                dbAccess.AddInParameter(dbCmd, "@ProcessID", DbType.Binary, processId);
                dbAccess.AddInParameter(dbCmd, "@Version", DbType.Decimal, processData.Identity.Version);

                using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
                {

                    while (resultDataReader.Read())
                    {
                        //Initialise a new trigger
                        Trigger trigger = new Trigger();
                        trigger.Identity = new TriggerIdentity();
                        // The escalation id is converted to Int16, so a stored value outside that
                        // range raises OverflowException.
                        trigger.Identity.Id = Convert.ToInt16((resultDataReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                        trigger.TriggerType = (TriggerType)Convert.ToInt16((resultDataReader.GetColumnValue(1)), CultureInfo.InvariantCulture);
                        // The TOLERANCE column feeds both properties. For example, a stored 3600
                        // sets Tolerance to 3600 and TargetDuration to
                        // Duration.ConvertFromSeconds(3600).
                        trigger.TargetDuration = Duration.ConvertFromSeconds(
                            Convert.ToInt32((resultDataReader.GetColumnValue(2)), CultureInfo.InvariantCulture));
                        trigger.Tolerance = Convert.ToInt32((resultDataReader.GetColumnValue(2)), CultureInfo.InvariantCulture);

                        // ExceptionMap stays null when no exception map id is stored; only the id
                        // is set here and the name is added in the second pass.
                        if (!resultDataReader.IsDBNull(3))
                        {
                            trigger.ExceptionMap = new ProcessIdentity();
                            trigger.ExceptionMap.Id = BinaryConverter.ConvertByteToString((byte[])resultDataReader.GetColumnValue(3));
                        }

                        // Alert task XML is deserialized only when the column is non-null and not
                        // blank; otherwise AlertTaskDetails keeps its default.
                        if ((!resultDataReader.IsDBNull(4)) && (!string.IsNullOrWhiteSpace(Convert.ToString(resultDataReader.GetColumnValue(4), CultureInfo.InvariantCulture))))
                        {
                            trigger.AlertTaskDetails = (AlertTaskDetails)XmlConverter.ConvertFromXml(Convert.ToString(resultDataReader.GetColumnValue(4), CultureInfo.InvariantCulture), typeof(AlertTaskDetails));
                        }


                        ((List<Trigger>)processTriggerListTemp).Add(trigger);

                    }
                }
                //Now get the process name for each process in the temporary list.
                foreach (Trigger trigger in (List<Trigger>)processTriggerListTemp)
                {
                    Trigger modifiedTrigger = new Trigger();
                    modifiedTrigger = trigger;
                    if (trigger.ExceptionMap != null)
                    {
                        // The name comes from the exception map's highest version, whatever
                        // version the escalation row refers to.
                        modifiedTrigger.ExceptionMap.Name = GetProcessName(trigger.ExceptionMap.Id);
                    }

                    ((List<Trigger>)processTriggerList).Add(modifiedTrigger);

                }

            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
            return processTriggerList;
        }
        /// <summary>
        /// Returns only the name of the process
        /// </summary>
        public string GetProcessName(string processId)
        {
            // Returns the PROCESS_NAME of the highest VERSION of the given process, or an empty
            // string when no row matches or the name is null. If several rows share the highest
            // version, the last row read wins.
            ArgumentValidator.ValidateForNotNull("processId", processId);

            string strSqlCmd = string.Empty;
            string processName = string.Empty;
            try
            {
                DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                strSqlCmd = @"SELECT PROCESS_NAME	FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";

                DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
                dbAccess.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
                {

                    while (resultDataReader.Read())
                    {
                        if (!resultDataReader.IsDBNull(0))
                        {
                            processName = Convert.ToString(resultDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
            return processName;
        }
        /// <summary>
        /// Returns the name and version
        /// </summary>
        public (string, double) GetProcessNameAndVersion(string processId)
        {
              // Returns the name and highest version of the given process from one query, reading
              // only the first row. It yields ("", 0) when no row matches; the name and the
              // version are null-checked separately, so either can keep its default. For example,
              // a process with versions 1 and 2.5 returns the version 2.5 name with 2.5.
              ArgumentValidator.ValidateForNotNull("processId", processId);

            string strSqlCmd = string.Empty;
            string processName = string.Empty;
            double processVersion = 0;
            try
            {
                DatabaseAccessor dbAccess = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Database);
                strSqlCmd = @"SELECT PROCESS_NAME, VERSION FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)";

                DatabaseCommand dbCmd = dbAccess.GetSqlStringCommand(strSqlCmd);
                dbAccess.AddInParameter(dbCmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                using (DatabaseReader resultDataReader = dbAccess.ExecuteReader(dbCmd))
                {
                    if (resultDataReader.Read())
                    {
                        if (!resultDataReader.IsDBNull(0))
                        {
                            processName = Convert.ToString(resultDataReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                        if (!resultDataReader.IsDBNull(1))
                        {
                            // The stored version is converted to double with the invariant
                            // culture, so the result does not depend on the locale's decimal
                            // separator.
                            processVersion = Convert.ToDouble(resultDataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        }
                    }                   
                }
            }
            catch (DbException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SQL_EXCEPTION, sqlException);
            }
            return (processName, processVersion);
        }

    }
}
