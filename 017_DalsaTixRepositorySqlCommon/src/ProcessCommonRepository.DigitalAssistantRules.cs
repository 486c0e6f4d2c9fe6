/*
 * Finds the processes linked to a business process or business rule by reading tables in the
 * application database and returning them as process associations. For rules,
 * GetMapsWithBusinessRule scans the parameter mapping XML of rule evaluation activities for the
 * rule's unique id. It then passes its accessor and result collection to
 * GetMapsWithDigitalAssistantRule, which adds maps that reference the rule as a digital assistant.
 * Other methods list the digital assistant rules a map uses, or append their latest published
 * versions to a where clause. The escalation, exception and job variable node readers can recurse
 * through GetAllAssociatedProcesses, sharing one processedMaps collection so that a map already
 * visited is not expanded again.
 */
#region Using Directives

#region System Namespaces

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Xml;

#endregion

#region Core Namespaces

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Integration.Common.Xml;

#endregion

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// <see cref="ProcessCommonRepository"/> contains the methods that are used to get, insert, modify and delete Business Process and Activity information.
	/// </summary>
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		/// <summary>
		/// Returns the maps that call the rule process given by processIdentity, first through
		/// evaluation activities and then through digital assistant references. At most one
		/// association is kept per associated process id. Only a DbException is turned into a
		/// DatabaseError system exception; XML and deserialization errors pass through unchanged.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Ok")]
		private ProcessAssociationCollection GetMapsWithBusinessRule(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);

			var processAssociations = new ProcessAssociationCollection();
			try
			{
				// This accessor is also handed to GetMapsWithDigitalAssistantRule, so both lookups
				// run against the same connection string.
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDB);

				// The comma join pairs every BUSINESS_RULE row of the rule process with every
				// matching activity row, so the rule is matched in the XML below rather than in
				// SQL. For example, 2 rule rows and 3 activity rows give 6 rows, each carrying one
				// UNIQUE_ID.
				const string SqlStatement = @"SELECT  BUSINESS_RULE.UNIQUE_ID,
			                 DOTNET_ACTIVITY_DETAIL.PROCESS_ID,  DOTNET_ACTIVITY_DETAIL.PARAMS_MAPPING_XML,   BUSINESS_PROCESS.PROCESS_NAME
                            ,DOTNET_ACTIVITY_DETAIL.METHOD_NAME
			                FROM BUSINESS_RULE,BUSINESS_PROCESS							                  
                            JOIN DOTNET_ACTIVITY_DETAIL
                            ON BUSINESS_PROCESS.PROCESS_ID = DOTNET_ACTIVITY_DETAIL.PROCESS_ID
	                        AND BUSINESS_PROCESS.VERSION = DOTNET_ACTIVITY_DETAIL.VERSION
                            WHERE DOTNET_ACTIVITY_DETAIL.CLASS_NAME = 'TaldeRo.Sdk.BusinessRuleService' AND 
                             (DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule2' OR DOTNET_ACTIVITY_DETAIL.METHOD_NAME = 'EvaluateBusinessRule3' ) 
                            AND BUSINESS_RULE.PROCESS_ID = @BusinessRule";

				var databaseCommand = databaseAccessor.GetSqlStringCommand(SqlStatement);
				// Process ids are stored as binary, so the string id is converted to bytes for the
				// parameter; results are converted back with ConvertByteToString.
				databaseAccessor.AddInParameter(databaseCommand, "@BusinessRule", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (dataReader.Read())
					{
						// Column 1 is the activity's process id; rows without one are skipped
						// before any byte[] cast is attempted.
						if (!dataReader.IsDBNull(1))
						{
							var processBusinessRuleUniqueID = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
							var processId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
							// Column order is 0 unique id, 1 process id, 2 mapping XML, 3 process
							// name (not read here), 4 method name.
							var methodName = Convert.ToString(dataReader.GetColumnValue(4), CultureInfo.InvariantCulture);
							var mappingXML = Convert.ToString(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
							// A missing or empty mapping holds no rule id to match, so the row
							// adds nothing.
							if (!string.IsNullOrEmpty(mappingXML))
							{
								// The query returns EvaluateBusinessRule, EvaluateBusinessRule2 and
								// EvaluateBusinessRule3 rows. The first two use the flat param/value
								// layout here; every other row goes through the serialized
								// parameters layout.
								if (methodName == "EvaluateBusinessRule" || methodName == "EvaluateBusinessRule2")
								{
									// Get the XML document based upon the string retrieved from the database
									var document = XmlHelper.GetXmlDocument(mappingXML, null);

									// In the flat layout each param element is expected to carry a
									// name attribute, and its first child a value attribute that
									// holds the rule id.
									var elements = document.GetElementsByTagName("param");

									if (elements != null)
									{
										foreach (XmlNode node in elements)
										{
											// Both comparisons ignore case, so an id whose letter
											// case differs from the converted string still
											// matches.
											if (string.Compare(node.Attributes["name"].Value, "BusinessRuleIdentity", StringComparison.OrdinalIgnoreCase) == 0 &&
												string.Compare(node.ChildNodes[0].Attributes["value"].Value, processBusinessRuleUniqueID, StringComparison.OrdinalIgnoreCase) == 0)
											{
												// The association is built before the duplicate
												// check, so GetAssociationForMap runs for every
												// matching param even when its result is then
												// dropped.
												var association = this.GetAssociationForMap(processIdentity, processId, AssociatedType.BusinessRule);

												// Deduplication is by associated process id: a map
												// that calls the rule from several activities or
												// versions yields one association.
												if (!processAssociations.Any(item => item.AssociatedProcess.Id == processId))
												{
													processAssociations.Add(association);
												}
											}
										}
									}
								}
								else
								{
									// The serialized layout is deserialized into the parameters
									// type, and the rule id is then looked up by member name
									// instead of by XML tag.
									parameters dtparams = null;

									var ser = new XmlSerializer(typeof(parameters));

									// Get method parameter for EvaluateBusinessRule function from config data of BusinessRuleType activity
									using (StringReader reader = new StringReader(mappingXML))
									{
										using (XmlTextReader xmlTextReader = new XmlTextReader(reader))
										{
											// With DTD processing prohibited, a mapping that
											// contains a DTD fails to deserialize instead of
											// having its DTD processed.
											xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
											dtparams = (parameters)ser.Deserialize(xmlTextReader);
										}
									}

									// Get data specific to the method parameter named evaluateBusinessRuleData
									Parameter param = dtparams.param.Find(x => x.Name == "evaluateBusinessRuleData");

									// Check if such parameter does not exists, corresponding to the function call
									if (param != null && param.Member.Count > 0)
									{
										// Parameteres passed (TraceLog excluded).
										Member rulesInputMembers = param.Member.Find(ruleInputs => ruleInputs.Name == "BusinessRuleIdentity");

										// Match with the rule id passed
										if (rulesInputMembers != null && string.Compare(rulesInputMembers.SubMember[0].Value, processBusinessRuleUniqueID, StringComparison.OrdinalIgnoreCase) == 0)
										{
											var association = this.GetAssociationForMap(processIdentity, processId, AssociatedType.BusinessRule);

											if (!processAssociations.Any(item => item.AssociatedProcess.Id == processId))
											{
												processAssociations.Add(association);
											}
										}
									}
								}
							}
						}
					}
				}

				// Runs after the activity reader is disposed and adds to the same collection, so
				// its duplicate check also covers maps already found in the XML.
				GetMapsWithDigitalAssistantRule(processIdentity, processAssociations, databaseAccessor, databaseCommand);

				return processAssociations;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}

		/// <summary>
		/// For each UNIQUE_ID of the rule process, adds every map that GetProcessReferences reports
		/// as referencing it as a digital assistant. These are tagged as BusinessRule associations,
		/// like the XML matches.
		/// </summary>
		private void GetMapsWithDigitalAssistantRule(ProcessIdentity processIdentity, ProcessAssociationCollection processAssociations, DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
		{
			const string SqlStatement = @"SELECT DISTINCT UNIQUE_ID 
                        FROM BUSINESS_RULE 
                        WHERE PROCESS_ID = @ProcessId";

			// The command passed in is replaced here; none of its text or parameters is used.
			databaseCommand = databaseAccessor.GetSqlStringCommand(SqlStatement);

			databaseAccessor.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

			string businessRuleUniqueId = null;

			using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				// Every UNIQUE_ID row is used. A map with no BUSINESS_RULE row adds
				// nothing.
				while (dataReader.Read())
				{
					businessRuleUniqueId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

					// The reference type is passed as its int value; each returned identity's Id
					// becomes the associated process id.
					foreach (var referencedProcessIdentity in GetProcessReferences(businessRuleUniqueId, (int)ProcessReferenceType.DigitalAssistant))
					{
						var association = this.GetAssociationForMap(processIdentity, referencedProcessIdentity.Id, AssociatedType.BusinessRule);

						// The same id check as the caller's, so a map found both through XML and
						// as a digital assistant appears only once.
						if (!processAssociations.Any(item => item.AssociatedProcess.Id == referencedProcessIdentity.Id))
						{
							processAssociations.Add(association);
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends a condition to the where clause for the latest published version of each digital assistant rule used in the process.
		/// </summary>
		private void AddDigitalAssistantRulesUsedInProcess(ProcessIdentity processIdentity, ref string whereClause, DatabaseAccessor databaseAccessor, ref bool atleastOneRuleFound)
		{
			// Each rule id the map references as a digital assistant contributes one term to the
			// clause.
			var digitalAssistantRulesUsedInProcess = GetDigitalAssistantRulesUsedByMap(processIdentity);
			foreach (var ruleidentity in digitalAssistantRulesUsedInProcess)
			{
				double latestVersion;
				// The term uses whatever version InternalGetRulesLatestVersion returns through
				// latestVersion for the Published status.
				InternalGetRulesLatestVersion(ruleidentity.Id, ProcessStatusType.Published, out latestVersion);
				// atleastOneRuleFound is passed by ref so several callers can build one clause:
				// WHERE is written once and later terms are joined with OR. For example, with the
				// flag false and two rules, " WHERE UNIQUE_ID = a AND VERSION = 2 OR UNIQUE_ID = b
				// AND VERSION = 1" is appended. An empty rule list leaves both the clause and the
				// flag unchanged.
				if (atleastOneRuleFound)
				{
					whereClause += " OR ";
				}
				else
				{
					whereClause += " WHERE ";
				}

				// Values are written into the SQL text: FormatGuid renders the id in the
				// accessor's literal form, and the invariant culture formats the version with a
				// dot as decimal separator.
				whereClause += string.Format(CultureInfo.InvariantCulture, "UNIQUE_ID = {0} AND VERSION = {1}", databaseAccessor.FormatGuid(ruleidentity.Id), latestVersion);
				atleastOneRuleFound = true;
			}
		}

		/// <summary>
		/// Returns the ids of the rules the map references as digital assistants, read from column
		/// 0 of the reference query; duplicates are not filtered here.
		/// </summary>
		private BusinessRuleIdentityCollection GetDigitalAssistantRulesUsedByMap(ProcessIdentity processIdentity)
		{
			var rules = new BusinessRuleIdentityCollection();

			// Stored Procedure to get all the rules used in process.
			DatabaseCommand databaseCommand = null;

			// GetReferenceUsedInProcess sets databaseCommand through ref and returns the accessor.
			// C# evaluates the receiver before the arguments, so ExecuteReader receives the
			// command that was just set and not null.
			using (var dataReader = GetReferenceUsedInProcess(processIdentity, ProcessReferenceType.DigitalAssistant, true, ref databaseCommand).ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					var ruleIdentityid = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					var ruleRefIdentity = new BusinessRuleIdentity { Id = ruleIdentityid };
					rules.Add(ruleRefIdentity);
				}
			}

			return rules;
		}

		/// <summary>
		/// Assumption is that the Processe is not null and that the referenced item(2nd argument) will be added only if the referenced item is the rule and it is a digital rule
		/// </summary>
		private void GetDigitalAssistantRulesUsedByMap(ProcessIdentity processIdentity, ProcessAssociationCollection processAssociations)
		{
			// Stored Procedure to get all the rules used in process.
			DatabaseCommand databaseCommand = null;

			var databaseAccessor = GetReferenceUsedInProcess(processIdentity, ProcessReferenceType.DigitalAssistant, true, ref databaseCommand);
			using (var dataReader = databaseAccessor.ExecuteReader(databaseCommand))
			{
				while (dataReader.Read())
				{
					var ruleIdentityid = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
					var sqlCommandText = "SELECT DISTINCT PROCESS_ID FROM BUSINESS_RULE WHERE UNIQUE_ID = @uniqueId";
					// databaseCommand is reused for the per-rule lookup; the outer reader was
					// already created from the earlier command and keeps running.
					databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
					databaseAccessor.AddInParameter(databaseCommand, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(ruleIdentityid));
					using (var ruleReader = databaseAccessor.ExecuteReader(databaseCommand))
					{
						//Add to the association
						if (ruleReader.Read() && !ruleReader.IsDBNull(0))
						{
							var processId = BinaryConverter.ConvertByteToString((byte[])ruleReader.GetColumnValue(0));
							var association = GetAssociationForMap(processIdentity, processId, AssociatedType.ReferencedDigitalAssistantRule);
							if (!processAssociations.Any(item => item.AssociatedProcess.Id == processId))
							{
								processAssociations.Add(association);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects escalation maps for this exact process version from three tables, tagging each
		/// with its own association type. Associations are not deduplicated, so a map listed by two
		/// tables appears twice.
		/// </summary>
		private ProcessAssociationCollection GetAssociatedEscalationProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
		{
			ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
			ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

			var processAssociations = new ProcessAssociationCollection();
			var escalationAssociations = new ProcessAssociationCollection();
			try
			{
				/* 	We'll get the following Associations:
					* 1). Milestone Escalations
					* 2). Business Process Escalations
					* 3). Job/Task Due Date Escalations
				*/

				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDB);

				// 1.) Milestone Escalations
				var sqlCommandText = @"SELECT EXCEPTION_MAP_ID FROM MILESTONES_ESCALATIONS WHERE 
							MILESTONES_ESCALATIONS.PROCESS_ID = @ProcessID AND 
							MILESTONES_ESCALATIONS.VERSION = @Version";

				var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The version is bound as Decimal and compared for equality, so only rows of this
				// exact version match.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						if (!databaseReader.IsDBNull(0))
						{
							var associatedProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
							var association = this.GetAssociationForMap(processIdentity, associatedProcessId, AssociatedType.EscalationProcess);
							escalationAssociations.Add(association);
						}
					}
				}

				// 2.) Business Process Escalations
				sqlCommandText = @"SELECT EXCEPTION_MAP_ID FROM BP_ESCALATIONS WHERE 
							BP_ESCALATIONS.PROCESS_ID = @ProcessID AND 
							BP_ESCALATIONS.VERSION = @Version";

				databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						if (!databaseReader.IsDBNull(0))
						{
							var associatedProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
							var association = this.GetAssociationForMap(processIdentity, associatedProcessId, AssociatedType.BpEscalationProcess);
							escalationAssociations.Add(association);
						}
					}
				}

				// 3.) Job/Task Due Date Escalations
				sqlCommandText = @"SELECT EXCEPTION_MAP_ID FROM ACTIVITY_DUEDATE_ESCALATIONS WHERE 
							PROCESS_ID = @ProcessID AND 
							VERSION = @Version";

				databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						if (!databaseReader.IsDBNull(0))
						{
							var associatedProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
							var association = this.GetAssociationForMap(processIdentity, associatedProcessId, AssociatedType.ActivityEscalationProcess);
							escalationAssociations.Add(association);
						}
					}
				}

				// The direct associations come first in the result, followed by any found through
				// recursion.
				processAssociations.AddRange(escalationAssociations);

				// Recurse to find all associations 
				if (recurse)
				{
					foreach (var association in escalationAssociations)
					{
						// The identity for recursion copies Id and Name from the association and
						// sets Version to 0.
						var associatedProcess = new ProcessIdentity();
						associatedProcess.Id = association.AssociatedProcess.Id;
						associatedProcess.Name = association.AssociatedProcess.Name;
						associatedProcess.Version = 0;

						// The check and the Add happen before the recursive call, and the same
						// processedMaps instance is passed down. A cycle such as A to B to A
						// therefore stops once A is in the collection.
						if (!this.IsMapAlreadyProcessed(associatedProcess, processedMaps))
						{
							processedMaps.Add(associatedProcess);
							processAssociations.AddRange(this.GetAllAssociatedProcesses(associatedProcess, recurse, processedMaps));
						}
					}
				}

				return processAssociations;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}

		/// <summary>
		/// Collects the exception processes linked to this process version and tags each as Timeout
		/// or ExceptionProcess by its exception code, then recurses like the escalation lookup.
		/// </summary>
		private ProcessAssociationCollection GetAssociatedExceptionProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
		{
			ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
			ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

			var processAssociations = new ProcessAssociationCollection();
			var exceptionAssociations = new ProcessAssociationCollection();
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDB);
				var sqlCommandText = @"SELECT EXCEPTION_PROCESS_ID, EXCEPTION_CODE FROM BUSINESS_PROCESS_EXCEPTION WHERE 
							PROCESS_ID = @ProcessID AND 
							VERSION = @Version";

				var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						if (!databaseReader.IsDBNull(0))
						{
							// A UserException whose message equals the ProcessNotFound text is
							// replaced with a ProcessNotFoundForMap user exception with no inner
							// exception; any other UserException is rethrown with its stack
							// intact.
							try
							{
								var associatedProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
								var exceptionType = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

								var associationType = AssociatedType.NotDefined;
								// Trim lets a code padded with trailing spaces still match; every
								// other code, including an empty one, gives ExceptionProcess.
								if (exceptionType.Trim() == "EXP0024")
								{
									// Task Timeout.
									associationType = AssociatedType.Timeout;
								}
								else
								{
									associationType = AssociatedType.ExceptionProcess;
								}

								var association = this.GetAssociationForMap(processIdentity, associatedProcessId, associationType);
								exceptionAssociations.Add(association);
							}
							catch (UserException e)
							{
								// The error is recognised by comparing message text, so it depends
								// on ErrorStrings returning the same string that was used to raise
								// it.
								if (e.Message == ErrorStrings.GetErrorString(ErrorCode.ProcessNotFound))
								{
									throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotFoundForMap, null);
								}

								throw;
							}
						}
					}
				}

				processAssociations.AddRange(exceptionAssociations);

				// Recurse to find all associations 
				if (recurse)
				{
					foreach (var association in exceptionAssociations)
					{
						var associatedProcess = new ProcessIdentity();
						associatedProcess.Id = association.AssociatedProcess.Id;
						associatedProcess.Name = association.AssociatedProcess.Name;
						associatedProcess.Version = 0;

						if (!this.IsMapAlreadyProcessed(associatedProcess, processedMaps))
						{
							processedMaps.Add(associatedProcess);
							processAssociations.AddRange(this.GetAllAssociatedProcesses(associatedProcess, recurse, processedMaps));
						}
					}
				}

				return processAssociations;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}

		/// <summary>
		/// Collects the maps named in BPMAP_ID of the job variable node details for this exact
		/// version as NodeProperty associations, then recurses with the shared processedMaps
		/// collection.
		/// </summary>
		private ProcessAssociationCollection GetAssociatedJobVariableNodeProcesses(ProcessIdentity processIdentity, bool recurse, ProcessIdentityCollection processedMaps)
		{
			ArgumentValidator.ValidateForNotNull(nameof(processIdentity), processIdentity);
			ArgumentValidator.ValidateForNotNull("ProcessedMaps", processedMaps);

			var processAssociations = new ProcessAssociationCollection();
			var jobVariableNodeAssociations = new ProcessAssociationCollection();
			try
			{
				var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.ApplicationDB);
				var sqlCommandText = @"SELECT BPMAP_ID FROM JOB_VARIABLE_NODE_DETAILS WHERE 
							PROCESS_ID = @ProcessID AND 
							VERSION = @Version";

				var databaseCommand = databaseAccessor.GetSqlStringCommand(sqlCommandText);
				databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, processIdentity.Version);

				using (var databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
				{
					while (databaseReader.Read())
					{
						if (!databaseReader.IsDBNull(0))
						{
							var associatedProcessId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
							var association = this.GetAssociationForMap(processIdentity, associatedProcessId, AssociatedType.NodeProperty);
							jobVariableNodeAssociations.Add(association);
						}
					}
				}

				processAssociations.AddRange(jobVariableNodeAssociations);

				// Recurse to find all associations 
				if (recurse)
				{
					foreach (var association in jobVariableNodeAssociations)
					{
						var associatedProcess = new ProcessIdentity();
						associatedProcess.Id = association.AssociatedProcess.Id;
						associatedProcess.Name = association.AssociatedProcess.Name;
						associatedProcess.Version = 0;

						if (!this.IsMapAlreadyProcessed(associatedProcess, processedMaps))
						{
							processedMaps.Add(associatedProcess);
							processAssociations.AddRange(this.GetAllAssociatedProcesses(associatedProcess, recurse, processedMaps));
						}
					}
				}

				return processAssociations;
			}
			catch (DbException e)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
			}
		}
	}
}
