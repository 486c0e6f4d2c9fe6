/*
 * Reads, for one process, the variables that its nodes refer to in several activity configuration
 * tables, and returns each one as a VariableAssociation whose Usage records the table and role it
 * came from. Every method follows the same path: it checks the process identity, opens a
 * DatabaseAccessor on the main connection string, binds the process id as a binary @ProcessID
 * parameter, runs one SQL query limited to the highest VERSION in BUSINESS_PROCESS, and turns rows
 * into associations. Each association carries the process's own Id and Name, a literal association
 * type, an empty variable name and display name, and a node identity typed from the activity type
 * column. The methods share no state, so they can be called in any order, and a DbException from
 * any of them is rethrown as a DatabaseError system exception.
 */
#region Name Space

using System;
using System.Data.SqlTypes;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;

// Common
using Agility.Common;
using Agility.Common.Validation;

// Server
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	#region NodeCommonRepository
	/// <summary>
	/// NodeCommonRepository Class
	/// </summary>
	public partial class NodeCommonRepository : BaseRepository, INodeRepository
	{

		#region Create Methods

		#region Variable Association

		/// <summary>
		/// Gets the Mapped Input Values of a Node for a given process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		public VariableAssociationCollection GetMappedInputValuesForNodes(ProcessIdentity processIdentity)
		{
			// This check sits outside the try block, so anything it throws reaches the caller as
			// is and is not passed through the DbException handler below.
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			// Created before the query runs, so a process with no matching rows yields an empty
			// collection rather than null.
			VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();
			try
			{

				// Joins the job-initialisation rows to ACTIVITY on NODE_ID and then also requires
				// equal PROCESS_ID and VERSION, so each row pairs only with the activity of the
				// same process and version. Both the row version and the BP_NODE node list are
				// pinned to the newest BUSINESS_PROCESS version, and the one @ProcessID parameter
				// is reused in all four places. INITIALISATION_VAR_ID is column 0 but is never
				// read below.
				string sqlText = @"SELECT INITIALISATION_VAR_ID, VARIABLE_ID,ACTIVITY_NAME,ACTIVITY_TYPE "+
					" FROM ACTIVITY_NEW_JOB_INIT INNER JOIN ACTIVITY ON ACTIVITY_NEW_JOB_INIT.NODE_ID=ACTIVITY.NODE_ID " +
					" WHERE ACTIVITY_NEW_JOB_INIT.PROCESS_ID =@ProcessID"+
					" AND ACTIVITY_NEW_JOB_INIT.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) " +
					" AND ACTIVITY_NEW_JOB_INIT.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID"+
					" AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) " +
					" AND ACTIVITY_NEW_JOB_INIT.PROCESS_ID=ACTIVITY.PROCESS_ID" +
					" AND ACTIVITY_NEW_JOB_INIT.VERSION=ACTIVITY.VERSION ";

				// A new accessor is built on every call, so no connection or command is shared
				// between these methods.
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				
				// PROCESS_ID is compared as binary data, so the string id is converted to bytes
				// before binding; a bad id shows up here, before the query runs.
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// The using block disposes the reader both after the last row and when a
				// conversion below throws part way through.
				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Rows whose VARIABLE_ID (column 1) is null are skipped, so a mapping
						// entry with no variable adds nothing to the result.
						if (!(reader.IsDBNull(1)))
						{
							// ACTIVITY_TYPE (column 3) is read as a 16-bit number and cast to the
							// enum; a number the enum does not name still casts without error and
							// is passed on to the node type lookup.
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							// The variable id is kept as text, taken from the same column the null
							// check above tested.
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							identity.Usage = Usage.ActivityInputSource;
							// The association's own Id and Name are the process's, not the
							// variable's; the variable is identified only through Identity.Id.
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							// The node type is not stored in these tables, so it is derived from
							// the activity type read above.
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							variableAssociationCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				// Only database errors are wrapped here; a failed number or string conversion
				// escapes as its own exception type.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			// Rows arrive in whatever order the server returns them, since the query has no ORDER
			// BY.
			return variableAssociationCollection;
		}


			/// <summary>
		/// Gets the Mapped Output Values of a Node for a given process.
		/// </summary>
		/// <param name="processIdentity">The process identity.</param>
		public VariableAssociationCollection GetMappedOutputValuesForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();
			try
			{

				// Same shape as the input query, but reads ACTIVITY_NEW_JOB_OUTPUT; OUTPUT_VAR_ID
				// is column 0 and is never read, while VARIABLE_ID is column 1.
				string sqlText = @"SELECT OUTPUT_VAR_ID, VARIABLE_ID,ACTIVITY_NAME,ACTIVITY_TYPE "+
					@" FROM ACTIVITY_NEW_JOB_OUTPUT INNER JOIN ACTIVITY ON ACTIVITY_NEW_JOB_OUTPUT.NODE_ID=ACTIVITY.NODE_ID " +
					@" WHERE ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID =@ProcessID"+
					@" AND ACTIVITY_NEW_JOB_OUTPUT.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) " +
					@" AND ACTIVITY_NEW_JOB_OUTPUT.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID"+
					@" AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) " +
					@" AND ACTIVITY_NEW_JOB_OUTPUT.PROCESS_ID=ACTIVITY.PROCESS_ID" +
					@" AND ACTIVITY_NEW_JOB_OUTPUT.VERSION=ACTIVITY.VERSION";


				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Output mappings with a null VARIABLE_ID are dropped, just as input
						// mappings are.
						if (!(reader.IsDBNull(1)))
						{
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							// This Usage value is the only field that differs from the
							// input-mapping result, so callers tell the two apart by Usage alone.
							identity.Usage = Usage.ActivityOutputSource;
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							variableAssociationCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return variableAssociationCollection;
		}


		/// <summary>
		/// GetPreconditionDetailsForNodes
		/// </summary>
		public VariableAssociationCollection GetPreconditionDetailsForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();
			try
			{

				// Only three columns are selected, so the indices shift down by one: the rule
				// input id is column 0, the activity name column 1 and the activity type column 2.
				// Here RULE_INPUT_ID itself is treated as the variable id.
				string sqlText = @"SELECT ARI.RULE_INPUT_ID,ACTIVITY_NAME,ACTIVITY_TYPE "+
					@" FROM ACTIVITY_RULE_INPUT ARI INNER JOIN ACTIVITY ON ARI.NODE_ID=ACTIVITY.NODE_ID " +
					@" WHERE ARI.PROCESS_ID =@ProcessID"+
					@" AND ARI.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) " +
					@" AND ARI.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID"+
					@" AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) " +
					@" AND ARI.PROCESS_ID=ACTIVITY.PROCESS_ID" +
					@" AND ARI.VERSION=ACTIVITY.VERSION";

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// A precondition row with a null RULE_INPUT_ID is skipped, since it names
						// no variable.
						if (!(reader.IsDBNull(0)))
						{
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							// Marks the variable as a rule input, which sets these associations
							// apart from the mapping methods above.
							identity.Usage = Usage.RuleInput;
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							variableAssociationCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return variableAssociationCollection;
		}

		/// <summary>
		/// GetXmlActivityDetailsForNodes
		/// </summary>
		public VariableAssociationCollection GetXmlActivityDetailsForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			VariableAssociationCollection variableAssociationCollection = new VariableAssociationCollection();
			try
			{

				// Of the ten columns only ACTION_ON (1), XML_VAR_ID (2), VALUE_VAR_ID (4),
				// SCHEMA_VAR_ID (7), the activity name (8) and the activity type (9) are read;
				// ACTION_TYPE, NODE_VAR_ID, EXPRESSION_TYPE and USE_SCHEMA are selected but
				// unused.
				string sqlText = @"SELECT ACTION_TYPE, ACTION_ON, XML_VAR_ID,NODE_VAR_ID, VALUE_VAR_ID, EXPRESSION_TYPE,
					USE_SCHEMA, SCHEMA_VAR_ID,ACTIVITY.ACTIVITY_NAME,ACTIVITY_TYPE FROM XML_ACTIVITY_DETAILS
					INNER JOIN ACTIVITY ON XML_ACTIVITY_DETAILS.NODE_ID=ACTIVITY.NODE_ID WHERE XML_ACTIVITY_DETAILS.PROCESS_ID =@ProcessID
					AND XML_ACTIVITY_DETAILS.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) 
					AND XML_ACTIVITY_DETAILS.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID =@ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) 
					AND XML_ACTIVITY_DETAILS.PROCESS_ID=ACTIVITY.PROCESS_ID
					AND XML_ACTIVITY_DETAILS.VERSION=ACTIVITY.VERSION ";
					
				
				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Unlike the other methods, there is no null check before building the
						// association here. Every XML detail row produces an entry, and its variable
						// id and usage come from whichever of the checks below match last.
						ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture));
						// Worked case: a row with VALUE_VAR_ID V, ACTION_ON 1, XML_VAR_ID X and
						// SCHEMA_VAR_ID S first gets V with XMLValueSource, then X with
						// XMLDocSource, and ends with S and XMLSchemaSource. If all three variable
						// columns are null, the entry is still added with Identity.Id and Usage at
						// whatever the constructors leave.
						VariableAssociation identity = new VariableAssociation();
						identity.AssociationType = AssociationType.Literal;
						identity.Identity = new VariableIdentity();
						identity.Identity.Name = string.Empty;
						identity.Identity.DisplayName = string.Empty;
						identity.Id = processIdentity.Id;
						identity.Name = processIdentity.Name;
						identity.NodeIdentity = new NodeIdentity();
						identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
						identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

						// The value variable applies only when ACTION_ON (column 1) is 0, 1 or 2,
						// which select the document, plain value or node usage. Any other
						// ACTION_ON leaves the variable id and usage untouched by this block.
						if (!(reader.IsDBNull(4)))
						{
							// ACTION_ON is converted again for each test and at most one of the
							// three can match; when VALUE_VAR_ID is null, ACTION_ON is never read
							// at all.
							if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) == 0)
							{
								identity.Identity.Id = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
								identity.Usage = Usage.XMLValueDocSource;
							}
							if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) == 1)
							{
								identity.Identity.Id = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
								identity.Usage = Usage.XMLValueSource;
							}
							if (Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture) == 2)
							{
								identity.Identity.Id = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
								identity.Usage = Usage.XMLValueNodeSource;
							}
						}
						// An XML document variable replaces any value variable set above, because
						// only one variable id and usage are kept per row.
						if (!(reader.IsDBNull(2)))
						{
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							identity.Usage = Usage.XMLDocSource;
						}
						// The schema variable is tested last, so when it is present it wins over
						// both the value variable and the document variable.
						if (!(reader.IsDBNull(7)))
						{
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
							identity.Usage = Usage.XMLSchemaSource;
						}
						// Added unconditionally, so the result holds exactly one entry per XML
						// detail row returned by the query.
						variableAssociationCollection.Add(identity);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}

			return variableAssociationCollection;
		}

		/// <summary>
		/// GetJobOwnerDetailsForNodes
		/// </summary>
		public VariableAssociationCollection GetJobOwnerDetailsForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// The collection is named for identities but holds associations; it is what the method
			// returns.
			VariableAssociationCollection variableIdentityCollection = new VariableAssociationCollection();

			try
			{
				// Reads ACTIVITY directly with no join, one row per activity of the newest
				// version. Its BP_NODE subquery is not limited by version, so a node listed in
				// BP_NODE under any version of the process qualifies. SERVER_ID is selected but
				// never read.
				string sqlText = @"SELECT JOB_OWNER_VARID,SERVER_ID,ACTIVITY_NAME,ACTIVITY_TYPE
					FROM ACTIVITY
					WHERE PROCESS_ID = @ProcessID
					AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) 
					AND NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID = @ProcessID)";

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Activities with a null JOB_OWNER_VARID are skipped, so only activities
						// naming an owner variable appear.
						if (!(reader.IsDBNull(0)))
						{
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							// Tags the variable as the job owner; the variable id comes from
							// JOB_OWNER_VARID (column 0).
							identity.Usage = Usage.JobOwner;
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
							variableIdentityCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return variableIdentityCollection;
		}

		/// <summary>
		/// GetBusinessEventDetailsForNodes
		/// </summary>
		public VariableAssociationCollection GetBusinessEventDetailsForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			VariableAssociationCollection variableIdentityCollection = new VariableAssociationCollection();

			try
			{
				// The inner join to EVENT_PROCESS_DATA through MAPPED_EVENT_PROCESS_ID means an
				// event node without data rows yields nothing. DISTINCT removes rows equal in all
				// three columns, so a variable used by several data rows of the same activity name
				// and type appears once.
				string sqlText = " SELECT DISTINCT VARIABLE_ID,ACTIVITY_NAME,ACTIVITY_TYPE FROM EVENT_PROCESS_NODE INNER JOIN" +
					" ACTIVITY ON EVENT_PROCESS_NODE.NODE_ID=ACTIVITY.NODE_ID INNER JOIN " +
					" EVENT_PROCESS_DATA on EVENT_PROCESS_NODE.ID = EVENT_PROCESS_DATA.MAPPED_EVENT_PROCESS_ID " +
					" WHERE EVENT_PROCESS_NODE.PROCESS_ID =@ProcessID" +
					" AND EVENT_PROCESS_NODE.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) AND EVENT_PROCESS_NODE.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID=@ProcessID" +
					" AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) AND EVENT_PROCESS_NODE.PROCESS_ID=ACTIVITY.PROCESS_ID" +
					" AND EVENT_PROCESS_NODE.VERSION=ACTIVITY.VERSION ";

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// A null VARIABLE_ID (column 0) is skipped, so only data rows that name a
						// variable become associations.
						if (!(reader.IsDBNull(0)))
						{
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							// Usage marks these as event detail inputs, set apart from the
							// state-identifier variables read by the next method from the same
							// event node table.
							identity.Usage = Usage.BusinessEventDetailInputSource;
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							variableIdentityCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return variableIdentityCollection;
		}

		/// <summary>
		/// GetStateIdBusinessEventDetailsForNodes
		/// </summary>
		public VariableAssociationCollection GetStateIdBusinessEventDetailsForNodes(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			VariableAssociationCollection variableIdentityCollection = new VariableAssociationCollection();

			try
			{
				// Unlike the detail query it does not join EVENT_PROCESS_DATA and has no DISTINCT,
				// so each event node paired with its activity gives one row even when two nodes
				// share a state variable.
				string sqlText = " SELECT STATE_IDENTIFIER_VAR_ID,ACTIVITY_NAME,ACTIVITY_TYPE FROM EVENT_PROCESS_NODE INNER JOIN" +
					" ACTIVITY ON EVENT_PROCESS_NODE.NODE_ID=ACTIVITY.NODE_ID" +
					" WHERE EVENT_PROCESS_NODE.PROCESS_ID =@ProcessID" +
					" AND EVENT_PROCESS_NODE.VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID) AND EVENT_PROCESS_NODE.NODE_ID IN (SELECT NODE_ID FROM BP_NODE WHERE PROCESS_ID=@ProcessID" +
					" AND VERSION =(SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=@ProcessID)) AND EVENT_PROCESS_NODE.PROCESS_ID=ACTIVITY.PROCESS_ID" +
					" AND EVENT_PROCESS_NODE.VERSION=ACTIVITY.VERSION ";

				DatabaseAccessor accessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer); 
				DatabaseCommand command = accessor.GetSqlStringCommand(sqlText);
				accessor.AddInParameter(command,	"@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				using (DatabaseReader reader = accessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Event nodes whose STATE_IDENTIFIER_VAR_ID is null are skipped.
						if (!(reader.IsDBNull(0)))
						{
							ActivityType activityType = (ActivityType)(Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture));
							VariableAssociation identity = new VariableAssociation();
							identity.AssociationType = AssociationType.Literal;
							identity.Identity = new VariableIdentity();
							identity.Identity.Name = string.Empty;
							identity.Identity.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
							identity.Identity.DisplayName = string.Empty;
							// The state-identifier variable is tagged with its own Usage, so
							// callers can keep it apart from the event detail variables.
							identity.Usage = Usage.BusinessEventStateIdInputSource;
							identity.Id = processIdentity.Id;
							identity.Name = processIdentity.Name;
							identity.NodeIdentity = new NodeIdentity();
							identity.NodeIdentity.NodeType = Enums.GetNodeTypeFromActivityType(activityType);
							identity.NodeIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
							variableIdentityCollection.Add(identity);
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return variableIdentityCollection;
		}


		#endregion

		

		#endregion

	}
	#endregion
}
