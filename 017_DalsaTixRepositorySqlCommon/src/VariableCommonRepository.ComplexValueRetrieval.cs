#region Using Directives
using System;
using System.Runtime.Remoting.Messaging;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Common;
#endregion

#region VariableRepository
namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// VariableCommonRepository class to retrieve variable values.
	/// </summary>
	public partial class VariableCommonRepository : BaseRepository, IVariableRepository
	{
		/// <summary>
		/// Fetches the variable value from memory, the database or XML variables.
		/// </summary>
		/// <param name="variableInfo"></param>
		/// <param name="variableCategory"></param>
		/// <param name="dataFormat"></param>
		/// <param name="processName"></param>
		/// <param name="validateExistingValue"></param>
		/// <param name="ownerProcessIdentity"></param>
		/// <param name="inMemoryVars"></param>
		/// <returns>Return Fetch Variable.</returns>
		[SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required..." )]
		private VariableSummary GetValueForVariable( RetrieveVariableValue variableInfo, ref VariableCategory variableCategory, DataFormat dataFormat, string processName, bool validateExistingValue = true, ProcessIdentity ownerProcessIdentity = null, JobVariableCollection inMemoryVars = null )
		{
			// The simple variable's id, owner and version are copied first so the DOCSET_ fallback
			// and the XML search still see the original identity even if
			// variableInfo.SimpleVariable is altered during the search.
			VariableIdentity simpleVariableIdentity = new VariableIdentity( );
			if ( variableInfo.SimpleVariable != null )
			{
				simpleVariableIdentity.Id = variableInfo.SimpleVariable.Identity.Id;
				simpleVariableIdentity.OwnerId = variableInfo.SimpleVariable.Identity.OwnerId;
				simpleVariableIdentity.Version = variableInfo.SimpleVariable.Identity.Version;
			}
			VariableSummary variableValues = null;
		
			// Automation acts as the not-found marker: the category leaves Automation only when a
			// value is found, and the abort check at the end tests for it.
			variableCategory = VariableCategory.Automation;

			//Description: Save in case of abort on error.
			bool tempAbortOnError = variableInfo.AbortOnError;
			// The flag is cleared so the searches below run with AbortOnError false;
			// InternalGetXmlExpressionVariableValue, for example, throws only when it is set. The
			// saved value is restored at the end, so only the final outcome can raise AT096204.
			variableInfo.AbortOnError = false;

			variableValues = SearchVariableInMemory( variableInfo );
			bool serverFound = false;
			if ( variableValues == null )
			{
				// Try to find the variable in the given context.
				variableValues = SearchSimpleVariableInDB( variableInfo, dataFormat, processName, validateExistingValue, false, simpleVariableIdentity, false, ownerProcessIdentity, ref serverFound, inMemoryVars );
			}

			// When nothing was found and the id begins with DOCSET_ in any letter case (for
			// example "docset_Invoice"), an empty summary carrying a fresh copy of the original
			// identity is returned, so such variables count as found with no value instead of
			// failing.
			if ( variableValues == null
				   && simpleVariableIdentity.Id.StartsWith( "DOCSET_", StringComparison.OrdinalIgnoreCase ) )
			{
				variableInfo.SimpleVariable.Identity = new VariableIdentity( );
				variableInfo.SimpleVariable.Identity.OwnerId = simpleVariableIdentity.OwnerId;
				variableInfo.SimpleVariable.Identity.Version = simpleVariableIdentity.Version;
				variableInfo.SimpleVariable.Identity.Id = simpleVariableIdentity.Id;
				variableValues = new VariableSummary( );
				variableValues.Identity = variableInfo.SimpleVariable.Identity;
			}

			// The XML/XmlExpression search runs only when no in-memory job variable collection was
			// supplied; with inMemoryVars set, a miss in the earlier steps stays null.
			if ( variableValues == null && inMemoryVars == null)
			{
				// Just find a XML/XmlExpression variable
				variableValues = InternalGetXmlAndXmlExpressionVariable( variableInfo, variableCategory , simpleVariableIdentity );
			}
		  

			// A found value turns the category to Process unless it is Reference; Automation is
			// left only when every search returned null.
			if ( variableValues != null )
			{
				if ( variableCategory == VariableCategory.Reference )
				{
					variableCategory = VariableCategory.Reference;
				}
				else
				{
					variableCategory = VariableCategory.Process;
				}
			}
			variableInfo.AbortOnError = tempAbortOnError;
			// Throw an exception only when variable is still not found.
			if ( variableCategory == VariableCategory.Automation )
			{
				// With AbortOnError set by the caller and nothing found, a user exception with
				// code AT096204 is thrown; with it cleared, null is returned.
				if ( variableInfo.AbortOnError )
				{
					throw ExceptionHandler.CreateUserException( ErrorCode.AT096204, null );
				}
			}
			
			return variableValues;
		}

		
		/// <summary>
		/// Will Call InternalGetVariableValue to Fetch Variable Value.
		/// </summary>
		/// <param name="variableInfo"></param>
		/// <param name="dataFormat"></param>
		/// <returns>Return Fetch Variable.</returns>
		[SuppressMessage( "Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "TO DO NEED TO BE REVIVEWED" )]
		private VariableSummary GetEntityVariableValue( RetrieveVariableValue variableInfo, DataFormat dataFormat )
		{
			// Resolves an entity field value: the identity id is split by EntityFieldProcessing
			// into a data field id, instance id and entity field id, the data field's value is
			// fetched, and the matching instance field's value and type replace it.
			VariableSummary variableValues = null;
			string oldValue = string.Empty;
			string caseReferencedEntity = string.Empty;
			string referencedFieldName = string.Empty;
			bool isDataFieldVar = true;
			// dataFieldId starts as the raw identity id and is rewritten through the ref arguments
			// of the EntityFieldProcessing helpers.
			string dataFieldId = variableInfo.SimpleVariable.Identity.Id;
			short instanceId = 0;
			string entityFieldId = string.Empty;

			// Without an owner id nothing is looked up and null is returned.
			if ( ( variableInfo.SimpleVariable.Identity != null && !string.IsNullOrEmpty( variableInfo.SimpleVariable.Identity.OwnerId ) ) )
			{
				if ( !string.IsNullOrEmpty( variableInfo.SimpleVariable.Identity.Id ) )
				{
					// The second helper receives dataFieldId and instanceId as left by the first,
					// so the two calls must stay in this order.
					EntityFieldProcessing.ProcessPotentialDataFieldID( ref oldValue, ref dataFieldId, ref instanceId, ref caseReferencedEntity, ref referencedFieldName, ref isDataFieldVar );
					EntityFieldProcessing.ProcessPotentialFieldID( ref dataFieldId, ref instanceId, ref entityFieldId );
				}
				if ( !string.IsNullOrEmpty( dataFieldId ) )
				{
					// The parsed data field id replaces the identity id so the value lookup
					// searches for the data field rather than the compound id; an empty result
					// keeps the original id.
					variableInfo.SimpleVariable.Identity.Id = dataFieldId;
				}

				// The fetched value is taken as the referenced entity and passed, with the stored
				// old value, to ProcessPotentialDataFieldValue before the entity field is
				// resolved.
				variableValues = InternalGetVariableValue( variableInfo, dataFormat, string.Empty, true, true, false, null, false, null );
				caseReferencedEntity = variableValues.Value.ToString( );
				bool autoAbortOnError = true;
				EntityFieldProcessing.ProcessPotentialDataFieldValue( ref dataFieldId, ref caseReferencedEntity, ref oldValue, variableInfo.SimpleVariable.Value,
																		 ref autoAbortOnError );

				DataFieldEntity dataFieldEntity = new DataFieldEntity( );
				InstanceFieldCollection instanceFieldCollection = new InstanceFieldCollection( );

				EntityFieldProcessing.ProcessEntityField( entityFieldId, ref dataFieldId, ref caseReferencedEntity, ref instanceId, dataFieldEntity, instanceFieldCollection );

				// The loop does not stop at a match, so when several instance fields carry the
				// entity field id the last one wins; with no match the value from
				// InternalGetVariableValue is returned.
				foreach ( InstanceField iField in instanceFieldCollection )
				{
					if ( entityFieldId == iField.FieldId )
					{
						variableValues = new VariableSummary( );
						variableValues.VariableType = ( VariableType ) iField.VarType;
						variableValues.Value = iField.Value;
					}
				}
			}
			return variableValues;
		}

		/// <summary>
		/// Reads one XML expression definition from XML_EXPRESSION, keyed by the owner, version and
		/// id in variableInfo.XmlExpressionVariable.Identity, and returns whether a row was found.
		/// </summary>
		private bool InternalGetXmlExpressionVariableValue( RetrieveVariableValue variableInfo )
		{
			DatabaseAccessor databaseAccessor = new DatabaseAccessor( MainDBConnectionString, DatabaseType.Agility );
			bool variableFound = false;

			string query = @" SELECT EXPRESSION_TYPE, VAR_ID,RESULT_FORMAT,USE_SCHEMA,SCHEMA_VAR_ID,XML_EXPRESSION,
                         NAMESPACE,SCHEMA_TEXT, EXPRESSION_ID FROM XML_EXPRESSION WHERE OWNER_ID = @OwnerId AND VERSION = @Version 	AND EXPRESSION_ID = @ExpressionId";

			DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand( query );
			// OWNER_ID is compared as binary, so the string owner id is converted to bytes with
			// BinaryConverter.
			databaseAccessor.AddInParameter( databaseCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte( variableInfo.XmlExpressionVariable.Identity.OwnerId ) );
			databaseAccessor.AddInParameter( databaseCommand, "@Version", DbType.Decimal, variableInfo.XmlExpressionVariable.Identity.Version );
			databaseAccessor.AddInParameter( databaseCommand, "@ExpressionId", DbType.String, variableInfo.XmlExpressionVariable.Identity.Id );

			using ( DatabaseReader databaseReader = databaseAccessor.ExecuteReader( databaseCommand ) )
			{
				// Only the first row is read; any further matching rows are ignored.
				if ( databaseReader.Read( ) )
				{
					variableFound = true;
					ReadXmlExpressionValue( variableInfo, databaseReader );
				}
				else
				{
					// A miss throws AT096202 only when AbortOnError is set; otherwise false is
					// returned so callers such as InternalGetXmlExpVariableValue can try the next
					// owner.
					if ( variableInfo.AbortOnError )
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.AT096202, null );
					}
				}
			}

			// Display names are resolved after the using block has closed the reader, because that
			// step runs further database lookups through GetValueForVariable.
			if ( variableFound )
			{
				PopulateXmlExpressionVariableDisplayNamesAndValues( variableInfo, variableInfo.ProcessSummary != null ? variableInfo.ProcessSummary.Identity.Name : string.Empty );
			}
			return variableFound;
		}

		/// <summary>
		/// Column indexes 0 to 8 follow the column order of the SELECT in
		/// InternalGetXmlExpressionVariableValue; changing that query means changing these indexes.
		/// Columns 0, 1, 2, 3 and 5 are read without a null check, while NULL in columns 4, 6, 7 or
		/// 8 leaves the existing value in place.
		/// </summary>
		private void ReadXmlExpressionValue( RetrieveVariableValue variableInfo, DatabaseReader databaseReader )
		{
			variableInfo.XmlExpressionVariable.Expression.ExpressionType = Convert.ToInt16( databaseReader.GetColumnValue( 0 ), CultureInfo.InvariantCulture );
			variableInfo.XmlExpressionVariable.Expression.SourceVariable.Id = Convert.ToString( databaseReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ).Trim( );
			variableInfo.XmlExpressionVariable.ReturnType = ( XmlExpressionVarReturnType ) Convert.ToInt16( databaseReader.GetColumnValue( 2 ), CultureInfo.InvariantCulture );
			// USE_SCHEMA is stored as a number and converted through Int16, so 0 gives false and
			// any other value gives true.
			variableInfo.XmlExpressionVariable.Expression.UseSchema = Convert.ToBoolean( Convert.ToInt16( databaseReader.GetColumnValue( 3 ), CultureInfo.InvariantCulture ) );

			if ( !databaseReader.IsDBNull( 4 ) )
			{
				variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Id = Convert.ToString( databaseReader.GetColumnValue( 4 ), CultureInfo.InvariantCulture ).Trim( );
			}

			variableInfo.XmlExpressionVariable.Expression.ExpressionText = Convert.ToString( databaseReader.GetColumnValue( 5 ), CultureInfo.InvariantCulture ).Trim( );

			if ( !databaseReader.IsDBNull( 6 ) )
			{
				variableInfo.XmlExpressionVariable.Expression.NamespaceBindings = Convert.ToString( databaseReader.GetColumnValue( 6 ), CultureInfo.InvariantCulture ).Trim( );
			}

			if ( !databaseReader.IsDBNull( 7 ) )
			{
				variableInfo.XmlExpressionVariable.Expression.SchemaText = Convert.ToString( databaseReader.GetColumnValue( 7 ), CultureInfo.InvariantCulture ).Trim( );
			}

			if ( !databaseReader.IsDBNull( 8 ) )
			{
				// The trimmed stored EXPRESSION_ID replaces the identity id that was used as the
				// query key.
				variableInfo.XmlExpressionVariable.Identity.Id = Convert.ToString( databaseReader.GetColumnValue( 8 ), CultureInfo.InvariantCulture ).Trim( );
			}
		}

		/// <summary>
		/// Resolves the expression's source variable and, when a schema is used, its schema
		/// variable, filling their display names, then evaluates the expression or only converts
		/// its type. variableInfo.SimpleVariable is replaced here, so callers must not rely on it
		/// afterwards.
		/// </summary>
		private void PopulateXmlExpressionVariableDisplayNamesAndValues( RetrieveVariableValue variableInfo, string processName )
		{
			VariableCategory variableCategory = VariableCategory.Automation;
			VariableSummary sourceVariableValues = null;
			VariableSummary schemaVariableValues = null;


			// Owner and version are read before SimpleVariable is replaced below, and are reused
			// for both the source and schema lookups.
			string ownerID = variableInfo.SimpleVariable.Identity.OwnerId;

			double version = variableInfo.SimpleVariable.Identity.Version;
			variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = version;
			variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = ownerID;

			// The new SimpleVariable's identity is pointed at the source variable, so
			// GetValueForVariable searches for the source id under the owner and version set just
			// above.
			variableInfo.SimpleVariable = new Variable( );
			variableInfo.SimpleVariable.Identity = variableInfo.XmlExpressionVariable.Expression.SourceVariable;
			variableInfo.SimpleVariable.Identity.Id = variableInfo.XmlExpressionVariable.Expression.SourceVariable.Id;

			// The lookup uses text format and may itself raise AT096204 when AbortOnError is set
			// and the source variable is found nowhere.
			sourceVariableValues = GetValueForVariable( variableInfo, ref variableCategory, DataFormat.Text, processName );
			if ( sourceVariableValues != null )
			{
				variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName = sourceVariableValues.Identity.DisplayName;
			}
			// Display name fallback: first the found summary, then GetVariableDisplayName under
			// the current owner and version, then under the server id with version 0. For example,
			// a source defined only at server level ends with OwnerId equal to
			// GlobalSettings.ServerId and Version 0.
			if ( !string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SourceVariable.Id ) && string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName ) )
			{
				variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName = GetVariableDisplayName( variableInfo.XmlExpressionVariable.Expression.SourceVariable );
				if ( string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName ) )
				{
					variableInfo.XmlExpressionVariable.Expression.SourceVariable.Version = 0;
					variableInfo.XmlExpressionVariable.Expression.SourceVariable.OwnerId = GlobalSettings.ServerId;
					variableInfo.XmlExpressionVariable.Expression.SourceVariable.DisplayName = GetVariableDisplayName( variableInfo.XmlExpressionVariable.Expression.SourceVariable );
				}
			}

			// The schema variable is resolved only when UseSchema is true and a schema variable id
			// was stored.
			if ( variableInfo.XmlExpressionVariable.Expression.UseSchema && !string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Id ) )
			{
				variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = version;
				variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = ownerID;
				variableInfo.SimpleVariable.Identity = variableInfo.XmlExpressionVariable.Expression.SchemaVariable;
				variableInfo.SimpleVariable.Identity.Id = variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Id;

				schemaVariableValues = GetValueForVariable( variableInfo, ref variableCategory, DataFormat.Text, processName );

				if ( schemaVariableValues != null )
				{
					// A found schema variable's value replaces the SchemaText read from the
					// XML_EXPRESSION row.
					variableInfo.XmlExpressionVariable.Expression.SchemaText = schemaVariableValues.Value.ToString( );
					variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName = schemaVariableValues.Identity.DisplayName;
				}
				// Schema display name fallback: first the expression's own owner and version, then
				// the server id with version 0.
				if ( string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName ) )
				{
					variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = variableInfo.XmlExpressionVariable.Identity.Version;
					variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = variableInfo.XmlExpressionVariable.Identity.OwnerId;
					variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName = GetVariableDisplayName( variableInfo.XmlExpressionVariable.Expression.SchemaVariable );
					if ( string.IsNullOrEmpty( variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName ) )
					{
						variableInfo.XmlExpressionVariable.Expression.SchemaVariable.Version = 0;
						variableInfo.XmlExpressionVariable.Expression.SchemaVariable.OwnerId = GlobalSettings.ServerId;
						variableInfo.XmlExpressionVariable.Expression.SchemaVariable.DisplayName = GetVariableDisplayName( variableInfo.XmlExpressionVariable.Expression.SchemaVariable );
					}
				}
			}

			// The expression is evaluated only when a source value was found and evaluation was
			// requested; otherwise its value is only converted to the stored return type.
			if ( sourceVariableValues != null && variableInfo.EvaluateXmlExpression )
			{
				variableInfo.XmlExpressionVariable.EvaluateXmlExpression( sourceVariableValues );
			}
			else
			{
				variableInfo.XmlExpressionVariable.ConvertVariableType( variableInfo.XmlExpressionVariable.ReturnType );
			}
		}

		/// <summary>
		/// Tries up to three owners in turn: the identity already set (skipped when only
		/// server-level variables are wanted), the server id with version 0, then the process and
		/// version of the job for the associated case. Each attempt overwrites
		/// XmlExpressionVariable.Identity, so after a miss it holds the last owner tried.
		/// </summary>
		private bool InternalGetXmlExpVariableValue( RetrieveVariableValue variableInfo )
		{
			bool variableFound = false;

			if ( !variableInfo.GetServerLevelVariableOnly )
			{
				variableFound = InternalGetXmlExpressionVariableValue( variableInfo );
			}

			// For example, with GetServerLevelVariableOnly true and a server id present, the
			// server-level row is the first and possibly only one queried.
			if ( !variableFound && !string.IsNullOrEmpty( variableInfo.ServerId ) )
			{
				variableInfo.XmlExpressionVariable.Identity.OwnerId = variableInfo.ServerId;
				variableInfo.XmlExpressionVariable.Identity.Version = 0;
				variableFound = InternalGetXmlExpressionVariableValue( variableInfo );
			}

			if ( !variableFound && variableInfo.ProcessSummary != null
				&& variableInfo.ProcessSummary.AssociatedCase != null && !string.IsNullOrEmpty( variableInfo.ProcessSummary.AssociatedCase.CaseId ) )
			{
				IJobRepository jobRepository = RepositoryFactory.CreateJobRepository( );
				JobIdentity jobIdentity = new JobIdentity( );
				jobIdentity.Id = variableInfo.ProcessSummary.AssociatedCase.CaseId;
				JobFilter jobFilter = jobRepository.GetProcessIdStatusAndVersionForJob( jobIdentity );

				// When the job is not found, the third attempt repeats the query with whatever
				// owner and version the previous step left.
				if ( jobFilter != null )
				{
					variableInfo.XmlExpressionVariable.Identity.OwnerId = jobFilter.Process.Id;
					variableInfo.XmlExpressionVariable.Identity.Version = jobFilter.Process.Version;
				}
				variableFound = InternalGetXmlExpressionVariableValue( variableInfo );
			}

			return variableFound;
		}

		/// <summary>
		/// A null or empty collection is left as is; otherwise each variable's value is replaced in
		/// place according to its type.
		/// </summary>
		private void RetrieveValuesForCustomDataType( JobFilter jobFilter, VariableCollection variableCollection )
		{
			if ( variableCollection != null && variableCollection.Count > 0 )
			{
				foreach ( Variable variable in variableCollection )
				{
					RetrieveValueForCustomDataType( jobFilter, variable );
				}
			}
		}
		/// <summary>
		/// To construct complex arrays.
		/// </summary>
		private void GetValuesForComplexVariableMembers( RetrieveVariableValue variableInfo )
		{
			// Fills every cell mapped to a variable id with that variable's value, type and
			// display name. Sources in order: the job variable list when UseJobVariableList is
			// set, then BindColumnsForVariableValues under the complex variable's owner, the
			// cell's own owner, the server id with version 0 and the process, and finally the XML
			// expression search.
			if ( variableInfo.ComplexVariable != null )
			{
				foreach ( ComplexVariableRow complexRow in variableInfo.ComplexVariable.ComplexValue.Rows )
				{
					foreach ( ComplexVariableCell complexCell in complexRow.Cells )
					{
						if ( complexCell.MappedVariable != null && !string.IsNullOrEmpty( complexCell.MappedVariable.Id ) )
						{
							// One identity is reused for all database attempts; only its owner and
							// version change between them.
							VariableIdentity identity = new VariableIdentity( );
							identity.Id = complexCell.MappedVariable.Id;
							JobVariable jobVariable = null;

							if ( variableInfo.UseJobVariableList )
							{
								// A job variable found in the list is used as is, and the database
								// is not consulted for this cell.
								jobVariable = variableInfo.JobVariableCollection.FindJobVariable( complexCell.MappedVariable.Id );

								if ( jobVariable != null )
								{
									complexCell.ExplicitValue = jobVariable.Value;
									complexCell.VariableType = jobVariable.VariableType;
									complexCell.MappedVariable.DisplayName = jobVariable.DisplayName;
									complexCell.MappedVariable.Name = complexCell.MappedVariable.DisplayName;
								}
							}
							VariableSummary mappedVariableValue = null;

							// Each database attempt below runs only when the previous one returned
							// null and its owner is set.
							if ( !variableInfo.UseJobVariableList || jobVariable == null )
							{
								if ( mappedVariableValue == null && variableInfo.ComplexVariable.Identity.OwnerId != null )
								{
									identity.OwnerId = variableInfo.ComplexVariable.Identity.OwnerId;
									identity.Version = variableInfo.ComplexVariable.Identity.Version;
									mappedVariableValue = BindColumnsForVariableValues( identity );
								}
								if ( mappedVariableValue == null && complexCell.MappedVariable.OwnerId != null )
								{
									identity.OwnerId = complexCell.MappedVariable.OwnerId;
									identity.Version = complexCell.MappedVariable.Version;
									mappedVariableValue = BindColumnsForVariableValues( identity );
								}

								if ( mappedVariableValue == null && variableInfo.ServerId != null )
								{
									identity.OwnerId = variableInfo.ServerId;
									identity.Version = 0;
									mappedVariableValue = BindColumnsForVariableValues( identity );
								}
								if ( mappedVariableValue == null && variableInfo.ProcessSummary.Identity != null && variableInfo.ProcessSummary.Identity.Id != null )
								{
									identity.OwnerId = variableInfo.ProcessSummary.Identity.Id;
									identity.Version = variableInfo.ProcessSummary.Identity.Version;
									mappedVariableValue = BindColumnsForVariableValues( identity );
								}

								// A miss, or a value whose type is XmlExpression, triggers XML
								// expression resolution under the process owner. This replaces
								// variableInfo.XmlExpressionVariable and SimpleVariable for every
								// such cell, so they hold the last cell's state afterwards.
								if ( mappedVariableValue == null || ( mappedVariableValue != null && mappedVariableValue.VariableType == VariableType.XmlExpression ) )
								{
									variableInfo.XmlExpressionVariable = new XmlExpressionVariable( );
									variableInfo.XmlExpressionVariable.Expression = new XmlExpression( );
									variableInfo.XmlExpressionVariable.Identity = new VariableIdentity( );
									variableInfo.XmlExpressionVariable.Identity.OwnerId = variableInfo.ProcessSummary.Identity.Id;
									variableInfo.XmlExpressionVariable.Identity.Version = variableInfo.ProcessSummary.Identity.Version;

									variableInfo.XmlExpressionVariable.Identity.Id = complexCell.MappedVariable.Id;

									variableInfo.SimpleVariable = new Variable( );
									variableInfo.SimpleVariable.Identity.OwnerId = variableInfo.ProcessSummary.Identity.Id;
									variableInfo.SimpleVariable.Identity.Version = variableInfo.ProcessSummary.Identity.Version;

									if ( InternalGetXmlExpVariableValue( variableInfo ) )
									{
										if ( mappedVariableValue == null )
										{
											mappedVariableValue = new VariableSummary( );
										}
										// Only a successful XML resolution overwrites the value;
										// on failure a found XmlExpression summary keeps its
										// stored value.
										mappedVariableValue.Value = variableInfo.XmlExpressionVariable.Value;
										mappedVariableValue.VariableType = variableInfo.XmlExpressionVariable.VariableType;
									}
								}
								// A cell whose variable is found nowhere keeps its previous
								// explicit value, type and names.
								if ( mappedVariableValue != null )
								{
									complexCell.ExplicitValue = mappedVariableValue.Value;
									complexCell.VariableType = mappedVariableValue.VariableType;
									complexCell.MappedVariable.DisplayName = mappedVariableValue.Identity.DisplayName;
									complexCell.MappedVariable.Name = complexCell.MappedVariable.DisplayName;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Expands a job variable's value according to its type; a null variable or null value is
		/// ignored, and types other than those handled below are left unchanged.
		/// </summary>
		private void RetrieveValueForCustomDataType( JobFilter jobFilter, Variable variable )
		{
			if ( variable != null && variable.Value != null )
			{
				if ( variable.VariableType == VariableType.Complex )
				{
					// For a complex value, a request is built with the job id as owner and the
					// job's process id and version, the array is constructed, and the built
					// ComplexValue becomes the variable's value.
					RetrieveVariableValue variableInfo = new RetrieveVariableValue( );
					variableInfo.ComplexVariable = new ComplexVariable( );
					variableInfo.ComplexVariable.Identity = new VariableIdentity( );
					variableInfo.ComplexVariable.Identity.OwnerId = jobFilter.Id;
					variableInfo.ComplexVariable.Identity.Id = variable.Identity.Id;
					variableInfo.ComplexVariable.Value = variable.Value;
					variableInfo.ProcessSummary = new ProcessSummary( );
					variableInfo.ProcessSummary.Identity.Version = jobFilter.Process.Version;
					variableInfo.ProcessSummary.Identity.Id = jobFilter.Process.Id;
					ConstructComplexVariableArray( variableInfo );
					variable.Value = variableInfo.ComplexVariable.ComplexValue;
				}
				else if ( variable.VariableType == VariableType.Xml )
				{
					// For XML, the value is passed to VariableValidator.IsValidXml and is not
					// changed here.
					VariableValidator.IsValidXml( variable.Value.ToString( ) );
				}
				else if ( variable.VariableType == VariableType.XmlExpression )
				{
					RetrieveVariableValue variableInfo = new RetrieveVariableValue( );
					variableInfo.ProcessSummary = new ProcessSummary( );
					variableInfo.ProcessSummary.Identity.Version = jobFilter.Process.Version;
					variableInfo.ProcessSummary.Identity.Id = jobFilter.Process.Id;

					variableInfo.XmlExpressionVariable = new XmlExpressionVariable( );
					variableInfo.XmlExpressionVariable.Expression = new XmlExpression( );
					variableInfo.XmlExpressionVariable.Identity = new VariableIdentity( );
					variableInfo.XmlExpressionVariable.Identity.Id = variable.Identity.Id;
					// The XML expression is first looked up under the job id, while SimpleVariable
					// carries the process id and version that
					// PopulateXmlExpressionVariableDisplayNamesAndValues uses for the source and
					// schema lookups.
					variableInfo.XmlExpressionVariable.Identity.OwnerId = jobFilter.Id;

					variableInfo.SimpleVariable = new Variable( );
					variableInfo.SimpleVariable.Identity.OwnerId = jobFilter.Process.Id;
					variableInfo.SimpleVariable.Identity.Version = jobFilter.Process.Version;

					// When no owner yields the expression, the variable keeps its current value.
					if ( InternalGetXmlExpVariableValue( variableInfo ) )
					{
						variable.Value = variableInfo.XmlExpressionVariable.Value;
					}
				}
				else if ( variable.VariableType == VariableType.ProcessCaptureVar || variable.VariableType == VariableType.GlobalCaptureVar )
				{
					short returnXML = 0;
					VariableSummary captureValue = new VariableSummary( ) { Value = variable.Value };

					// GlobalCaptureVar maps to the global capture type; otherwise the type here is
					// ProcessCaptureVar and maps to the process capture type.
					CaptureVariableType varType = VariableType.GlobalCaptureVar == variable.VariableType
													  ? CaptureVariableType.GlobalCaptureVar
													  : CaptureVariableType.ProcessCaptureVar;

					// The current value is wrapped in a summary passed by ref, and the Value of
					// whatever summary the processor leaves becomes the variable's new value.
					CaptureVariableProcessor.ProcessCaptureVariable( varType, ref returnXML, ref captureValue );

					variable.Value = captureValue.Value;
				}
			}
		}


		/// <summary>
		/// Gets the Skin variables associated with the Case.
		/// </summary>
		/// <param name="caseId"></param>
		/// <returns></returns>
		private VariableSummaryCollection GetAssociatedCaseSkinVariables(string caseId)
		{
			// Returns the VARIABLE rows of the given owner whose VERSION equals the floor of that
			// owner's highest version, each as a simple summary. For example, with versions 2.0,
			// 3.0 and 3.1 the maximum 3.1 floors to 3, so only rows at version 3 are returned.
			VariableSummaryCollection SkinVariableCollection = new VariableSummaryCollection();
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Agility);
				const string query =
					@"SELECT VAR_ID, VAR_TYPE, VAR_VALUE, DISPLAY_NAME,CATEGORY_ID, VERSION
                        FROM VARIABLE
                        WHERE OWNER_ID = @TemplateID
                        AND VERSION =FLOOR((SELECT MAX(VERSION) FROM VARIABLE WHERE OWNER_ID = @TemplateId))";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(query);
				// The case id is converted to bytes because OWNER_ID is compared as binary.
				databaseAccessor.AddInParameter(command, "@TemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(caseId));

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						VariableSummary varSummary = new VariableSummary();
						varSummary.VariableBaseType = VariableBaseType.Simple;
						if (!reader.IsDBNull(0))
						{
							varSummary.Identity.Id = reader.GetColumnValue(0).ToString().Trim();
							// VAR_ID is used as both the id and the name of the summary.
							varSummary.Identity.Name = reader.GetColumnValue(0).ToString().Trim();
						}

						if (!reader.IsDBNull(1))
						{
							varSummary.SimpleVariableType = (SimpleVariableType)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						}
						
						if (!reader.IsDBNull(2))
						{
							varSummary.Value = reader.GetColumnValue(2);
						}
						
						else
						{
							// If the variable value is Empty return  the default value.
							varSummary.Value = VariableConverter.GetDefaultValueForStringVariable((short)varSummary.SimpleVariableType, varSummary.Value);
						}
						if (!reader.IsDBNull(3))
						{
							varSummary.Identity.DisplayName = reader.GetColumnValue(3).ToString().Trim();
						}
						if (!reader.IsDBNull(4))
						{
							// CATEGORY_ID is read as a byte array and converted back to its string
							// form.
							varSummary.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
						}

						if (!reader.IsDBNull(5))
						{
							varSummary.Identity.Version = Convert.ToDouble(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}

						SkinVariableCollection.Add(varSummary);
					}
				}

			}
			catch ( DbException sqlEx )
			{
				// Database errors are wrapped in a system exception with code AT096203; other
				// exceptions pass through unchanged, and an owner with no rows gives an empty
				// collection.
				throw ExceptionHandler.CreateSystemException( ErrorCode.AT096203, sqlEx );
			}

			return SkinVariableCollection;
		}
	}
}
#endregion
