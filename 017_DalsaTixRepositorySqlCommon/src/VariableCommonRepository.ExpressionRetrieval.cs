/*
 * Reads XML expression variables and related rows from the XML_EXPRESSION, VARIABLE and
 * ACTIVITY_VARIABLE tables for the variable repository, mostly by filling in caller-supplied
 * RetrieveVariableValue objects rather than returning new ones. Each database method builds its
 * own DatabaseAccessor on MainDBConnectionString, binds owner ids as bytes converted from their
 * string form, and reads rows through a using-scoped reader. A single-expression lookup first
 * tries the process-specific version and falls back to the server-owned row at version 0. It then
 * stamps owner and version on the schema and source variables and can resolve their display names.
 * Other helpers search job variables and error codes in memory, trim a lone empty complex variable
 * row, walk a list of processes to find a variable, and build SQL parameter name lists; two
 * methods rewrap DbException as a system exception with UPDATE_DATABASE_FAILED.
 */
#region using

using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Rules;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentSet;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Implement the GetValue and SetValue methods
	/// </summary>
	public partial class VariableCommonRepository : BaseRepository, IVariableRepository
	{
		/// <summary>
		/// Internal the server variable association.
		/// </summary>
		/// <param name="varId">The var id.</param>
		/// <param name="serverVariableAssociations">The server variable associations.</param>
		/// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">Unable to update the data source because it is offline, an error has occurred on the server, or the server is too busy to complete the operation.</exception>
		private void InternalServerVariableAssociation(string varId, VariableAssociationCollection serverVariableAssociations)
		{
			// Both arguments are checked before any database work, so an empty varId fails here
			// instead of running queries that would match nothing.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("varId", varId);
			ArgumentValidator.ValidateForNotNull("serverVariableAssociations", serverVariableAssociations);

			try
			{
				// One accessor serves both queries below; the results of both are appended to the
				// caller's collection, which is never cleared first.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// Matches expressions whose source variable (VAR_ID) or schema variable
				// (SCHEMA_VAR_ID) is varId, limited to rows owned by the server; the single @VarId
				// parameter feeds both comparisons.
				string queryCmd = @"SELECT EXPRESSION_ID,VAR_ID FROM XML_EXPRESSION
					WHERE  ((VAR_ID= @VarId) OR (SCHEMA_VAR_ID= @VarId)) AND OWNER_ID= @OwnerId";
				DatabaseCommand queryDbCmd = dbAccessor.GetSqlStringCommand(queryCmd);
				dbAccessor.AddInParameter(queryDbCmd, "@VarId", DbType.String, varId);
				// OWNER_ID is a binary column, so the server id string is converted to bytes
				// before binding; the same conversion is used for every owner id in this file.
				dbAccessor.AddInParameter(queryDbCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

				using (DatabaseReader queryReader = dbAccessor.ExecuteReader(queryDbCmd))
				{
					while (queryReader.Read())
					{
						// Column 0 is EXPRESSION_ID and becomes the association Name; column 1 is
						// VAR_ID and becomes Identity.Id, so a row matched only through
						// SCHEMA_VAR_ID carries the expression's source variable id, not varId.
						string xmlExpressionName = Convert.ToString(queryReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
						string variableId = Convert.ToString(queryReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();

						// Each row yields a new association; nothing checks for duplicates, so an
						// expression already present in the collection is added again.
						VariableAssociation expressionVarAssciation = new VariableAssociation();
						expressionVarAssciation.AssociationType = AssociationType.Associated;
						expressionVarAssciation.Usage = Usage.DATA_MAPPING_XMLEXPRESSIONCONDITION;
						expressionVarAssciation.Identity.Id = variableId;
						expressionVarAssciation.Name = xmlExpressionName;

						serverVariableAssociations.Add(expressionVarAssciation);
					}
				}

				// Finds entity list variables whose stored value contains the XML fragment for
				// varId; for varId "Cust" the pattern built below is "%<Id>Cust</Id>%".
				queryCmd = @"SELECT VAR_ID FROM VARIABLE WHERE VAR_TYPE = @VariableType and VAR_VALUE like @Var_ID
                        AND OWNER_ID= @OwnerId ";
				queryDbCmd = dbAccessor.GetSqlStringCommand(queryCmd);
				string likeVariableName = string.Format(CultureInfo.InvariantCulture, "%<Id>{0}</Id>%", varId);
				// VariableType.EntityList is bound as an Int32 to match the integer VAR_TYPE
				// column.
				dbAccessor.AddInParameter(queryDbCmd, "@VariableType", DbType.Int32, VariableType.EntityList);
				dbAccessor.AddInParameter(queryDbCmd, "@Var_ID", DbType.String, likeVariableName);
				dbAccessor.AddInParameter(queryDbCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));

				using (DatabaseReader queryReader = dbAccessor.ExecuteReader(queryDbCmd))
				{
					while (queryReader.Read())
					{
						// Only Name is set on these associations; unlike the first loop,
						// Identity.Id is not assigned.
						string variableName = Convert.ToString(queryReader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();

						VariableAssociation expressionVarAssciation = new VariableAssociation();
						expressionVarAssciation.AssociationType = AssociationType.Associated;
						expressionVarAssciation.Usage = Usage.VARIABLE_DEFAULTVALUE;
						expressionVarAssciation.Name = variableName;
						serverVariableAssociations.Add(expressionVarAssciation);
					}
				}
			}
			catch (DbException e)
			{
				// Any DbException from either query is rewrapped; associations already added by
				// the first query stay in the caller's collection if the second query fails.
				throw ExceptionHandler.CreateSystemException(ErrorCode.UPDATE_DATABASE_FAILED, e);
			}
		}

		/// <summary>
		/// Gets the XML expression variable.
		/// </summary>
		/// <param name="variableInfo">The Variable Info.</param>
		/// <param name="popuplateDisplayNames">Popuplate Display Name</param>
		/// <returns>Xml Expression Variable</returns>
		/// <exception cref="T:DalsaTix.Common.ErrorHandling.UserException"></exception>
		private bool InternalGetXmlExpressionVariable(RetrieveVariableValue variableInfo, bool popuplateDisplayNames)
		{
			// Both the request and its XmlExpressionVariable must be present, since the lookups
			// below read the expression id and write results into that object.
			ArgumentValidator.ValidateForNotNull("Variable", variableInfo);
			ArgumentValidator.ValidateForNotNull("xmlExpressionVariable", variableInfo.XmlExpressionVariable);

            bool found = false;

			try
			{
				#region Retrieve xml expression variable value

				// A process-level lookup is tried only when the caller allows it and the process
				// is not the server itself; it passes the process's own version, which may be 0 to
				// mean latest.
				if (!variableInfo.GetServerLevelVariableOnly && variableInfo.ProcessSummary.Identity.Id != GlobalSettings.ServerId)
				{	
					found = GetXmlExpressionVariableByVersionAndId(variableInfo, variableInfo.ProcessSummary.Identity.Version, variableInfo.ProcessSummary.Identity.Id);
				}

				// couldn't retrieve variable value under a specific version. retrieve the latest
				// committed variable value
				if (!found)
				{
					// Fallback to the server-owned definition at version 0; the helper treats
					// version 0 with the server as owner as a literal version, not as latest.
					found = GetXmlExpressionVariableByVersionAndId(variableInfo, 0, GlobalSettings.ServerId);
				}

                if (found)
				{
                    // The owner and version stamps depend only on the request, not on which of the
                    // two lookups produced the row: a case process gives the schema variable the
                    // case id at version 0 and the source variable the process at its version, any
                    // other process gives both the process, and a server-level request gives both
                    // the server at version 0.
                    if (!variableInfo.GetServerLevelVariableOnly && variableInfo.ProcessSummary.Identity.Id != GlobalSettings.ServerId)
                    {
                        if (variableInfo.ProcessSummary.ProcessType == ProcessType.CaseProcess)
                        {
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = 0;
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = variableInfo.ProcessSummary.AssociatedCase.CaseId;

                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = variableInfo.ProcessSummary.Identity.Version;
                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = variableInfo.ProcessSummary.Identity.Id;
                        }
                        else
                        {
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = variableInfo.ProcessSummary.Identity.Version;
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = variableInfo.ProcessSummary.Identity.Id;

                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = variableInfo.ProcessSummary.Identity.Version;
                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = variableInfo.ProcessSummary.Identity.Id;
                        }
                    }
                    else
                    {
                        variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = 0;
                        variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = GlobalSettings.ServerId;

                        variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = 0;
                        variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = GlobalSettings.ServerId;
                    }

                    // Display names are resolved only when asked for and when the schema variable
                    // id was read from SCHEMA_VAR_ID; Name is copied from the first lookup before
                    // any retry.
                    if (popuplateDisplayNames && !string.IsNullOrEmpty(variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Id))
                    {
                        variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName = GetVariableDisplayName(variableInfo.XmlExpressionVariable.Expression.SchemaVariable);
                        variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Name = variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName;

                        // An empty display name triggers a second lookup with the schema variable
                        // moved to the server at version 0; those new owner and version values
                        // remain on the object, and Name is not updated from the retry.
                        if (String.IsNullOrEmpty(variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName))
                        {
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = 0;
                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = GlobalSettings.ServerId;

                            variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName = GetVariableDisplayName(variableInfo.XmlExpressionVariable.Expression.SchemaVariable);
                        }
                    }

                    // Same resolution and server-level retry for the source variable, whose id
                    // always comes from VAR_ID when the row was found.
                    if (popuplateDisplayNames && !string.IsNullOrEmpty(variableInfo.XmlExpressionVariable.Expression.SourceVariable.Id))
                    {
                        variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName = GetVariableDisplayName(variableInfo.XmlExpressionVariable.Expression.SourceVariable);
                        variableInfo.XmlExpressionVariable.Expression.SourceVariable.Name = variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName;

                        if (String.IsNullOrEmpty(variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName))
                        {
                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = 0;
                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = GlobalSettings.ServerId;

                            variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName = GetVariableDisplayName(variableInfo.XmlExpressionVariable.Expression.SourceVariable);
                        }
                    }

                    #endregion
                }
                else if (variableInfo.AbortOnError)
                {
                    // Only when AbortOnError is set does a missing expression throw
                    // VariableNotFound; otherwise the method returns false and the expression
                    // object may be left as it was.
                    throw ExceptionHandler.CreateUserException(ErrorCode.VariableNotFound, null);
                }
            }
            catch (DbException e)
            {
                // Database errors from either lookup or from display name resolution are rewrapped
                // with UPDATE_DATABASE_FAILED.
                throw ExceptionHandler.CreateSystemException(ErrorCode.UPDATE_DATABASE_FAILED, e);
            }

            return found;
        }

        /// <summary>
        /// Gets the XML expression variable by version and id.
        /// </summary>
        /// <param name="variableInfo">The variable info.</param>
        /// <param name="version">The version.</param>
        /// <param name="ownerId">The owner id.</param>
        /// <returns></returns>
        /// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">Gets an error from the Business Framework when attempting to access data.</exception>
        private bool GetXmlExpressionVariableByVersionAndId(RetrieveVariableValue variableInfo, double version, string ownerId)
		{
			// Reads one XML_EXPRESSION row into variableInfo.XmlExpressionVariable and reports
			// whether a row existed.
			bool found = false;

			string cmd = @"	SELECT VAR_ID, XML_EXPRESSION, EXPRESSION_TYPE, NAMESPACE, RESULT_FORMAT, USE_SCHEMA, SCHEMA_TEXT, 
								SCHEMA_VAR_ID FROM XML_EXPRESSION
								WHERE OWNER_ID = @PROCESSID AND VERSION = @VERSION 	AND EXPRESSION_ID = @EXPRESSIONID";

			//Retrieve variable value
			bool useProvidedVersion = true;
			// Version 0 for an owner other than the server means the newest version: the @VERSION
			// token is replaced in the SQL text by a MAX(VERSION) subquery that reuses @PROCESSID
			// and @EXPRESSIONID, so no @VERSION parameter is bound; for the server, version 0 is
			// matched literally.
			if (version == 0 && ownerId != GlobalSettings.ServerId)
			{
				cmd = cmd.Replace("@VERSION", @"(SELECT MAX(VERSION) FROM XML_EXPRESSION WHERE OWNER_ID = @PROCESSID AND EXPRESSION_ID = @EXPRESSIONID)");
				useProvidedVersion = false;
			}

			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(cmd);
			dbAccessor.AddInParameter(dbCmd, "@PROCESSID", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
			if (useProvidedVersion)
			{
				// The double version is bound as Decimal, matching the other version parameters in
				// this file.
				dbAccessor.AddInParameter(dbCmd, "@VERSION", DbType.Decimal, version);
			}
			dbAccessor.AddInParameter(dbCmd, "@EXPRESSIONID", DbType.String, variableInfo.XmlExpressionVariable.Identity.Id);

			using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCmd))
			{
				// Only the first matching row is read; any further rows are ignored.
				if (reader.Read())
				{
                    found = true;
					// Column indexes below follow the SELECT list: 0 VAR_ID, 1 XML_EXPRESSION, 2
					// EXPRESSION_TYPE, 3 NAMESPACE, 4 RESULT_FORMAT, 5 USE_SCHEMA, 6 SCHEMA_TEXT,
					// 7 SCHEMA_VAR_ID.
					variableInfo.XmlExpressionVariable.Expression.ExpressionId = variableInfo.XmlExpressionVariable.Identity.Id;
					variableInfo.XmlExpressionVariable.Expression.SourceVariable.Id = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture).Trim();
					variableInfo.XmlExpressionVariable.Expression.ExpressionText = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
					variableInfo.XmlExpressionVariable.Expression.ExpressionType = Convert.ToInt16(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

					// NAMESPACE, SCHEMA_TEXT and SCHEMA_VAR_ID are nullable; when they are NULL
					// the existing values on the expression are kept rather than cleared.
					if (!reader.IsDBNull(3))
					{
						variableInfo.XmlExpressionVariable.Expression.NamespaceBindings = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
					}

					// RESULT_FORMAT is stored as a small integer and cast straight to the return
					// type enum.
					variableInfo.XmlExpressionVariable.ReturnType = (XmlExpressionVarReturnType)Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
					// USE_SCHEMA is numeric; any non-zero value such as 1 becomes true, and 0
					// becomes false.
					variableInfo.XmlExpressionVariable.Expression.UseSchema = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture));

					if (!reader.IsDBNull(6))
					{
						variableInfo.XmlExpressionVariable.Expression.SchemaText = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
					}

					if (!reader.IsDBNull(7))
					{
						variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Id = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
					}
				}
			}

            return found;
		}

		/// <summary>
		/// Subs the categories string.
		/// </summary>
		/// <param name="category">The category.</param>
		/// <param name="subCategories">The sub categories.</param>
		/// <returns></returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "May need again")]
		private string SubCategoriesString(CategoryIdentity category, CategoryIdentityCollection subCategories)
		{
			// Builds a comma-separated list of parameter names numbered from 1: one for the
			// category and one per subcategory, so two subcategories give " @CategoryValue1,
			// @CategoryValue2,  @CategoryValue3"; null or empty subcategories give just "
			// @CategoryValue1". The category argument itself is not read, and the caller must bind
			// parameters with exactly these names.
			int i = 1;
			string paramValues = " @CategoryValue" + (i).ToString(CultureInfo.InvariantCulture);
			++i;

			if (subCategories != null && subCategories.Count > 0)
			{
				for (int j = 0; j < subCategories.Count; ++j)
				{
					paramValues = paramValues + ",  @CategoryValue" + (i).ToString(CultureInfo.InvariantCulture);
					++i;
				}
			}

			return paramValues;
		}

		/// <summary>
		/// Gets the XML expression variables value.
		/// </summary>
		/// <param name="ownerId">The owner id.</param>
		/// <param name="version">The version.</param>
		/// <param name="initVariable">The init variable.</param>
		/// <param name="processName">The process Name</param>
		/// <returns>XmlExpressionVariableCollection</returns>
		/// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">Gets an error from the Business Framework when attempting to access data.</exception>
		private XmlExpressionVariableCollection InternalGetXmlExpressionVariablesValue(string ownerId, double version, bool initVariable, string processName)
		{
			DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
			string cmd = String.Empty;
			XmlExpressionVariableCollection varCol = new XmlExpressionVariableCollection();

			// Without initVariable, every expression owned by ownerId at that version is returned.
			// With it, only expressions listed as process-level activity variables (NODE_ID = 0)
			// of the same owner and version are returned, joined on VAR_ID = EXPRESSION_ID and
			// ordered by VARIABLE_ORDER.
			if (!initVariable)
			{
				cmd = @" SELECT EXPRESSION_TYPE, VAR_ID,RESULT_FORMAT,USE_SCHEMA,SCHEMA_VAR_ID,XML_EXPRESSION,
                         NAMESPACE,SCHEMA_TEXT, EXPRESSION_ID FROM XML_EXPRESSION WHERE OWNER_ID = @OwnerId AND VERSION = @Version";
			}
			else
			{
				cmd = @"SELECT XML_EXPRESSION.EXPRESSION_TYPE, XML_EXPRESSION.VAR_ID, XML_EXPRESSION.RESULT_FORMAT,XML_EXPRESSION.USE_SCHEMA,
                        XML_EXPRESSION.SCHEMA_VAR_ID,XML_EXPRESSION.XML_EXPRESSION, XML_EXPRESSION.NAMESPACE,XML_EXPRESSION.SCHEMA_TEXT,
                        XML_EXPRESSION.EXPRESSION_ID FROM ACTIVITY_VARIABLE, XML_EXPRESSION   WHERE  PROCESS_ID = @OwnerId   AND 
                        ACTIVITY_VARIABLE.PROCESS_ID = XML_EXPRESSION.OWNER_ID  AND 
                        ACTIVITY_VARIABLE.NODE_ID = 0   AND ACTIVITY_VARIABLE.VERSION = @Version   AND 
                        ACTIVITY_VARIABLE.VERSION = XML_EXPRESSION.VERSION  AND 
                        ACTIVITY_VARIABLE.VAR_ID = XML_EXPRESSION.EXPRESSION_ID 
                        ORDER BY ACTIVITY_VARIABLE.VARIABLE_ORDER ASC";
			}

			DatabaseCommand dbCmd = dbAccessor.GetSqlStringCommand(cmd);
			dbAccessor.AddInParameter(dbCmd, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(ownerId));
			dbAccessor.AddInParameter(dbCmd, "@Version", DbType.Decimal, version);
			// One request object is reused for every row; its fields are reset each time and
			// XmlExpressionVariable is recreated, so each collection entry is a separate object.
			RetrieveVariableValue variableInfo = new RetrieveVariableValue();

			using (DatabaseReader dataReader = dbAccessor.ExecuteReader(dbCmd))
			{
				while (dataReader.Read())
				{
					variableInfo.XmlExpressionVariable = new XmlExpressionVariable();
					variableInfo.XmlExpressionVariable.Identity.OwnerId = ownerId;
					variableInfo.XmlExpressionVariable.Identity.Version = version;
					variableInfo.ServerId = GlobalSettings.ServerId;
					variableInfo.SimpleVariable = new Variable();
					variableInfo.SimpleVariable.Identity.OwnerId = ownerId;
					variableInfo.SimpleVariable.Identity.Version = version;
					variableInfo.ProcessSummary = new ProcessSummary();
					variableInfo.ProcessSummary.Identity.Id = ownerId;
					variableInfo.ProcessSummary.Identity.Version = version;

					// Rows for which XmlExpressionVariable is null after reading are left out of
					// the result.
					ReadXmlExpressionValue(variableInfo, dataReader);

					if (variableInfo.XmlExpressionVariable != null)
					{
						varCol.Add(variableInfo.XmlExpressionVariable);
					}
				}
			}

			// Display names and values are filled in a second pass, after the reader has been
			// disposed, each through a fresh request that points at the collected variable so the
			// changes land in the returned collection.
			foreach (XmlExpressionVariable xmlExpressionVar in varCol)
			{
				RetrieveVariableValue newVariable = new RetrieveVariableValue();
				newVariable.SimpleVariable = new Variable();
				newVariable.SimpleVariable.Identity.OwnerId = ownerId;
				newVariable.SimpleVariable.Identity.Version = version;
				newVariable.ProcessSummary = new ProcessSummary();
				newVariable.ProcessSummary.Identity.Id = ownerId;
				newVariable.ProcessSummary.Identity.Version = version;
				newVariable.XmlExpressionVariable = xmlExpressionVar;
				newVariable.ServerId = GlobalSettings.ServerId;

				PopulateXmlExpressionVariableDisplayNamesAndValues(newVariable, processName);
			}

			return varCol;
		}

		/// <summary>
		/// Internals the get variable summary for doc.
		/// </summary>
		/// <param name="identity">The variable Identity.</param>
		/// <returns>VariableSummary</returns>
		private VariableSummary InternalGetVariableSummaryForDoc(VariableIdentity identity)
		{
			try
			{
				// Fetches the value and type for document use; the second argument is passed as
				// true.
				return GetVariableValueAndType(identity, true);
			}
			catch (UserException userException)
			{
				// VariableNotFound is the expected case of a link with no matching data and yields
				// null; because the catch does not rethrow, any other UserException also ends in
				// null.
				if (userException.ErrorCode == ErrorCode.VariableNotFound)
				{
					// The link is not associated with a key in the XML data
					return null;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the entity attribute details for doc.
		/// </summary>
		/// <param name="variable">The variable.</param>
		private void GetEntityAttributeDetailsForDoc(Variable variable)
		{
			// The variable's value must be entity XML; its DefinitionID selects the entity
			// definition loaded below through the server repository in Identity format.
			EntityVariableValue entityVariable = (EntityVariableValue)XmlConverter.ConvertFromXml(Convert.ToString(variable.Value, CultureInfo.InvariantCulture), typeof(EntityVariableValue));

			SPPEntityDefinitionIdentity entityDefinitionID = new SPPEntityDefinitionIdentity();
			entityDefinitionID.ID = entityVariable.DefinitionID;
			SPPEntityDefinition entityDefinition = new SPPEntityDefinition();

			entityDefinition = RepositoryFactory.CreateServerRepository().GetEntityDefinition(entityDefinitionID, DataFormat.Identity, null);

			// Each level down to the sections list is null-checked, so a missing definition leaves
			// the variable id unchanged.
			if (entityDefinition != null && entityDefinition.Entity != null && entityDefinition.Entity.Sections != null && entityDefinition.Entity.Sections.Sections != null)
			{
				foreach (SectionEntity section in entityDefinition.Entity.Sections.Sections)
				{
					foreach (SectionColumnEntity sectionColumn in section.Columns)
					{
						foreach (SectionFieldEntity fields in sectionColumn.Fields)
						{
							// The id is expected as "prefix_fieldId"; when the second segment
							// equals a field's ProcessDataFieldID it is rewritten as prefix plus
							// field name, so "Order_42" with field 42 named "Total" becomes
							// "Order_Total", and segments after the second are dropped.
							string[] variables = variable.Identity.Id.Split('_');
							if (variables.Length > 1 && variables[1] == fields.ProcessDataFieldID)
							{
								variable.Identity.Id = variables[0] +"_"+ fields.Name;
								// This break leaves only the field loop; the column and section
								// loops continue and split the already rewritten id again.
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Constructs the complex variable array.
		/// </summary>
		/// <param name="variableInfo">The variable Info.</param>
		/// <returns>result</returns>
		/// <exception cref="T:DalsaTix.Common.ErrorHandling.SystemException">Gets an error from the Business Framework when attempting to access data.</exception>
		private bool ConstructComplexVariableArray(RetrieveVariableValue variableInfo)
		{
			// Returns true on every path shown; the result carries no failure information.
			bool result = true;
			string complexVarValue = string.Empty;
			// Only a string value counts; any other value type is treated as an empty value.
			if (variableInfo.ComplexVariable.Value != null && variableInfo.ComplexVariable.Value is string)
			{
				complexVarValue = ((string)variableInfo.ComplexVariable.Value).Trim();
			}

			// Nothing happens unless RetrieveComplexVariable is set. An empty value loads the
			// complex variable through GetComplexVariable, while XML text replaces ComplexVariable
			// with the object parsed from that text.
			if (variableInfo.RetrieveComplexVariable)
			{
				if (string.IsNullOrEmpty(complexVarValue))
				{
					GetComplexVariable(variableInfo, false);
					return result;
				}
				else
				{
					variableInfo.ComplexVariable = variableInfo.ComplexVariable.GetValuesForComplexVariableMembersFromXml(complexVarValue);
				}
			}
			return result;
		}

		/// <summary>
		/// Handles the document set properties.
		/// </summary>
		/// <param name="variableCollection">The variable collection.</param>
		/// <param name="variableFilter">The variable filter.</param>
		/// <param name="jobLocked">Whether the job is locked.</param>
		/// <returns>ProcessIdentity</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed for us")]
		private ProcessIdentity HandleDocumentSetProperties(VariableCollection variableCollection, VariableFilter variableFilter, bool jobLocked)
		{
			// Variables for populating the retrieve variable info.
			RetrieveVariableValue retrieveVariableInfo = InitializeVariableInfo(variableFilter);
			// A default identity is returned when there is no process identity to write document
			// set values against.
			ProcessIdentity newProcessIdentity = new ProcessIdentity();

			DocumentSetProcessor processor = new DocumentSetProcessor();

			// ProcessSummary must already be set by InitializeVariableInfo; only its Identity is
			// null-checked.
			if (retrieveVariableInfo.ProcessSummary.Identity != null)
			{
				newProcessIdentity = processor.SetDocumentSetFieldValues(variableCollection, retrieveVariableInfo, jobLocked);
			}

			return newProcessIdentity;
		}

		/// <summary>
		/// Initializes the JSON source variable info.
		/// </summary>
		/// <param name="variableIdentity">The variable id.</param>
		/// <param name="processIdentity">The process id.</param>
		/// <param name="ownerId">The packet of the variable.</param>
		/// <param name="version">The version.</param>
		/// <returns>Json Source Retrieve Variable Value.</returns>
		private RetrieveVariableValue InitializeJsonSourceVariableInfo(VariableIdentity variableIdentity, ProcessIdentity processIdentity,
				string ownerId, double version)
		{
			// Builds a request for a JSON expression lookup with AbortOnError off, so lookups that
			// honour that flag, like InternalGetXmlExpressionVariable here, report a missing
			// variable instead of throwing.
			RetrieveVariableValue variableInfo = new RetrieveVariableValue();

			variableInfo.SimpleVariable = new Variable();
			variableInfo.SimpleVariable.Identity = new VariableIdentity();
			variableInfo.SimpleVariable.Identity.Id = variableIdentity.Id;
			variableInfo.SimpleVariable.Identity.OwnerId = ownerId;
			variableInfo.SimpleVariable.Identity.Version = version;
			variableInfo.ProcessSummary = new ProcessSummary();
			variableInfo.ProcessSummary.Identity = processIdentity;
			variableInfo.ServerId = GlobalSettings.ServerId;
			variableInfo.RetrieveJsonExpression = true;
			variableInfo.AbortOnError = false;

			return variableInfo;
		}

		/// <summary>
		/// Initializes a new instance of the VariableAssociation class.
		/// </summary>
		/// <param name="processIdentity">The identity of the process.</param>
		/// <returns></returns>
		private VariableAssociation InitializeVariableAssociation(ProcessIdentity processIdentity)
		{
			// Creates a Data association named after the process, with Id and Name taken from it
			// and an empty display name.
			VariableAssociation varAssociation = new VariableAssociation();
			varAssociation.AssociationType = AssociationType.Data;
			varAssociation.Identity = new VariableIdentity();
			varAssociation.Identity.DisplayName = string.Empty;
			varAssociation.Id = processIdentity.Id;
			varAssociation.Name = processIdentity.Name;
			return varAssociation;
		}

		/// <summary>
		/// Finds the process assertion variable if any.
		/// </summary>
		/// <param name="variableSummary">The variable summary.</param>
		/// <param name="processes">The processes.</param>
		/// <param name="dataOwnerId">The data owner id.</param>
		/// <param name="variableInfo">The variable info.</param>
		/// <param name="variableCategory">The variable category.</param>
		/// <exception cref="T:Agility.Common.Validation.ArgumentValidationException">
		/// <para><paramref name="variableInfo"/> is a null reference (<b>Nothing</b> in Visual Basic).</para>
		/// or
		/// <para><paramref name="variableCategory"/> is a null reference (<b>Nothing</b> in Visual Basic).</para>
		/// or
		/// <para><paramref name="processes"/> is a null reference (<b>Nothing</b> in Visual Basic).</para>
		/// or
		/// <para><paramref name="variableSummary"/> is a null reference (<b>Nothing</b> in Visual Basic).</para>
		/// </exception>
		private VariableSummary FindProcessAssertionVariable(VariableSummary variableSummary,
			ProcessIdentityCollection processes, string dataOwnerId,
			RetrieveVariableValue variableInfo, VariableCategory variableCategory)
		{
			ArgumentValidator.ValidateForNotNull("variableSummary", variableSummary);
			ArgumentValidator.ValidateForNotNull("processes", processes);
			ArgumentValidator.ValidateForNotNull("variableInfo", variableInfo);
			ArgumentValidator.ValidateForNotNull("variableCategory", variableCategory);

			// The data owner is searched first, then each process in the given order.
			ProcessIdentityCollection processesToSearch = new ProcessIdentityCollection();
			processesToSearch.Add(new ProcessIdentity{Id = dataOwnerId});

			if (processes != null)
			{
				processesToSearch.AddRange(processes);
			}

			foreach (ProcessIdentity processIdentity in processesToSearch)
			{
				try
				{
					// The shared request is changed on each attempt, so after the call its
					// SimpleVariable holds the owner and version of the last process tried.
					variableInfo.SimpleVariable.Identity.OwnerId = processIdentity.Id;
					// The process name and version are looked up per process through a new
					// ProcessCommonRepository and used for the value lookup.
					var (processName, processVersion) = new ProcessCommonRepository().GetProcessNameAndVersion(processIdentity.Id);
					variableInfo.SimpleVariable.Identity.Version = processVersion;
					// The first successful lookup ends the search; VariableNotFound moves on to
					// the next process, and any other UserException propagates.
					variableSummary = GetValueForVariable(variableInfo, ref variableCategory, DataFormat.Identity, processName, true, null, null);
					break;
				}
				catch (UserException userException)
				{
					if (userException.ErrorCode != ErrorCode.VariableNotFound)
					{
						throw;
					}
				}
			}

			// If no process holds the variable, the summary passed in is returned unchanged.
			return variableSummary;
		}
		
		/// <summary>
		/// Removes the default empty complex variable value.
		/// </summary>
		/// <param name="variableInfo">The variable info.</param>
		private void RemoveDefaultEmptyComplexVariableValue(RetrieveVariableValue variableInfo)
		{
			// to make sure the optional complex variable always returns empty complex variable values instead of a empty complex variable row,
			// we need to remove empty complex variable row
			if (variableInfo.ComplexVariable != null && variableInfo.ComplexVariable.ComplexValue.Rows.Count == 1)
			{
				// Only a collection with exactly one row is checked; with two or more rows nothing
				// is removed, even if they are empty.
				bool remove = true;

				foreach (ComplexVariableCell simpleMemberVariable in variableInfo.ComplexVariable.ComplexValue.Rows[0].Cells)
				{
					// A cell counts as filled when it has an explicit value or a mapped variable
					// id; cells with a null ExplicitValue must have a non-null MappedVariable.
					if (simpleMemberVariable.ExplicitValue != null || simpleMemberVariable.MappedVariable.Id != null)
					{
						remove = false;
						break;
					}
				}

				if (remove)
				{
					// The lone row is removed only when every cell was unfilled, leaving a complex
					// variable with zero rows.
					variableInfo.ComplexVariable.ComplexValue.Rows.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// Searches the variable in memory.
		/// </summary>
		/// <param name="variableInfo">The variable info.</param>
		/// <returns>A VariableSummary object</returns>
		private VariableSummary SearchVariableInMemory(RetrieveVariableValue variableInfo)
		{
			VariableSummary variableSummary = null;
			// The job variable list is consulted only when the request enables it and supplies a
			// collection; the match is by the simple variable's id.
			if (variableInfo.UseJobVariableList && variableInfo.JobVariableCollection != null)
			{
				JobVariable jobVariable = variableInfo.JobVariableCollection.FindJobVariable(variableInfo.SimpleVariable.Identity.Id);

				// JobCriticalData entries are ignored here and fall through to the error code
				// check as if not found.
				if (jobVariable != null && jobVariable.VariableType != VariableType.JobCriticalData)
				{
					// A summary built from a job variable carries only value and type; no Identity
					// is set, unlike the error code branch.
					variableSummary = new VariableSummary(); 
					variableSummary.Value = jobVariable.Value;
					variableSummary.VariableType = jobVariable.VariableType;
				}
			}
			if (variableSummary == null)
			{
				// Check for the error code system variable.
				if (RuleFormatter.IsErrorCode(variableInfo.SimpleVariable.Identity.Id))
				{
					// An error code name resolves to its error code id as a String variable that
					// keeps the request's identity.
					variableSummary = new VariableSummary();
					variableSummary.Identity = variableInfo.SimpleVariable.Identity;
					variableSummary.Value = RuleFormatter.GetErrorCodeId(variableInfo.SimpleVariable.Identity.Id);
					variableSummary.VariableType = VariableType.String;
				}
			}
			// Null means neither source matched, leaving the caller to look elsewhere.
			return variableSummary;
		}
	}
}
