/*
 * Reads process and skin metadata from the main SQL Server database for the process repository.
 * Each public method builds its own DatabaseAccessor on MainDBConnectionString, binds its query
 * parameters (string ids become bytes through BinaryConverter), maps the columns by ordinal into
 * model objects, and wraps any DbException as a DatabaseError system exception while letting
 * not-found user exceptions pass through. GetProcessDetails fills three caller-supplied objects
 * and calls other repository lookups for roles, skin rules and case-fragment work queues.
 * GetSkinPropertyData relies on GetLatestActiveVersionForSkin to pick the version it reads. The
 * identity lookups resolve a name plus an optional version into an id and a concrete version.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.VirtualFolders;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using AgilityUtilities = DalsaTix.Common.Utilities;

#pragma warning disable 1591

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Public Functions

		/// <summary>
		/// GetProcessDetails - Returns with process details
		/// </summary>
		/// <param name="processIdentity"></param>
		/// <param name="processSummary"></param>
		/// <param name="processData"></param>
		/// <param name="milestoneSummary"></param>
		[SuppressMessage( "Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Need to refactor" )]
		public void GetProcessDetails( ProcessIdentity processIdentity, ProcessSummary processSummary, ProcessData processData, DalsaTix.Core.Model.Milestones.MilestoneSummary milestoneSummary )
		{
			// The identity must carry a non-empty Id, and its Version is used as given. The three
			// output objects must already exist because the method fills them in place and returns
			// nothing.
			ArgumentValidator.ValidateForNotNull( "processIdentity", processIdentity );
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "processIdentity.Id", processIdentity.Id );
            ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
            ArgumentValidator.ValidateForNotNull("processData", processData);
            ArgumentValidator.ValidateForNotNull("milestoneSummary", milestoneSummary);
			try
			{
				// A new accessor is built for each call against the main database, so no
				// connection state is shared between calls.
				DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.SqlServer );

                // Columns are read back by ordinal, so the order of this list is the contract for
                // every GetColumnValue index below; DEFINITION_ID appears at ordinals 18 and 35
                // and both are read. The validity window is inclusive and a NULL bound counts as
                // open: with VALID_FROM at 09:00 and VALID_TO NULL, a call at 09:00 matches and
                // one at 08:59 does not.
                string sqlText = @"SELECT BP1.PROCESS_ID, BP1.PROCESS_NAME, BP1.EXPECTED_COST, BP1.TARGET_DURATION_IN_SECONDS, 
                        BP1.STRAIGHT_THROUGH, BP1.PROCESS_TYPE,MILESTONE, MILESTONE_SCOPE, BP1.CATEGORY_ID, BP1.LOCKED_BY, 
                        BP1.ARCHIVE_FINISHED_JOBS, BP1.DYNAMIC_BUDGET, BP1.BUDGET, BP1.SLA_STATUS2_THRES_IN_SECS, BP1.SLA_STATUS3_THRES_IN_SECS, BP1.SLA_STATUS4_THRES_IN_SECS, BP1.SLA_STATUS5_THRES_IN_SECS, BP1.PRIORITY, BP1.DEFINITION_ID, 
                        BP1.ASSOCIATED_CASE_PROCESS_ID, BP1.SUPPORTS_SKINNING, BP1.PROCESS_OWNER_ID, POOLID, HAS_FLOATING_ROLES, HAS_MILESTONES, HAS_MILESTONE_ESCALATIONS, HAS_BUDGET_ESCALATIONS, HAS_DURATION_ESCALATIONS,FINISH_TIME_VARID,MILESTONE,
                        VALID_FROM,VALID_TO, BP1.FOLDER_STRUCTURE, BP1.CNJ_FORM_ID, BP1.CNJ_FORM_NAME, BP1.DEFINITION_ID, CAPTURE_ENABLED, BP1.SETTINGS_XML
                        FROM BUSINESS_PROCESS BP1
                        WHERE BP1.VERSION = @Version AND BP1.PROCESS_ID = @ProcessId
                        AND (BP1.VALID_FROM <= @CurrentDateTime OR BP1.VALID_FROM IS NULL) AND
			            (BP1.VALID_TO >= @CurrentDateTime OR BP1.VALID_TO IS NULL)";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlText);
                // The string id is converted to bytes because PROCESS_ID is compared as a binary
                // parameter, and the version is bound as a decimal.
                dbAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, AgilityUtilities.BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
                // DateTime.Now is the local time of the machine running this code, so the validity
                // dates are compared in that time at the moment of the call.
                dbAccessor.AddInParameter(dbCommand, "@CurrentDateTime", DbType.DateTime, DateTime.Now);
                using (DatabaseReader oReader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first matching row is used. When nothing matches (wrong id, wrong
                    // version or outside the validity window), the else branch raises
                    // ProcessNotFound.
                    if (oReader.Read())
                    {
                        processSummary.Identity = new ProcessIdentity();

                        processSummary.Identity.Id = processIdentity.Id;
                        processSummary.Identity.Version = processIdentity.Version;
                        // Ordinals 2–5, 10, 13–17, 20, 22 and 24–27 are converted without a NULL
                        // check. Convert on DBNull throws InvalidCastException, which the
                        // DbException handler does not catch, so those columns must hold values.
                        processSummary.Identity.Name = oReader.GetColumnValue(1).ToString().Trim();
                        processSummary.ExpectedCost = Convert.ToDouble(oReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // TARGET_DURATION_IN_SECONDS is read as whole seconds and handed to
                        // Duration.ConvertFromSeconds. Later branches attach a milestone and a
                        // dynamic variable to this same duration object.
                        processSummary.ExpectedDuration = Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(oReader.GetColumnValue(3), CultureInfo.InvariantCulture));
                        processSummary.Synchronous = Convert.ToBoolean(oReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        processSummary.ProcessType = (Core.Model.Enumerations.ProcessType)Convert.ToInt16(oReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // DBNull.ToString() yields an empty string, so this test treats both NULL
                        // and blank MILESTONE as no milestone. When a milestone is set, its name
                        // goes into the caller's milestoneSummary, whose Identity must already be
                        // non-null, and into a new MilestoneSummary on the expected duration.
                        if (!string.IsNullOrEmpty(oReader.GetColumnValue(6).ToString()))
                        {
                            milestoneSummary.Identity.Name = oReader.GetColumnValue(6).ToString().Trim();
                            milestoneSummary.Scope = Convert.ToInt16(oReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                            processSummary.ExpectedDuration.Milestone = new Core.Model.Milestones.MilestoneSummary();
                            processSummary.ExpectedDuration.Milestone.Identity.Name = Convert.ToString(oReader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();                            
                        }

                        // CATEGORY_ID uses the same empty-string test. A non-null value is cast
                        // straight to byte[] and converted back to its string id form.
                        if (!string.IsNullOrEmpty(oReader.GetColumnValue(8).ToString()))
                        {
                            processSummary.Category = new Core.Model.Categories.CategoryIdentity();
                            processSummary.Category.Id = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(8));
                        }

                        processSummary.ArchiveFinishedJob = Convert.ToInt16(oReader.GetColumnValue(10), CultureInfo.InvariantCulture);
                        // A Budget is always created, and it ends up either dynamic or fixed,
                        // never both.
                        processSummary.Budget = new Budget();
                        // When DYNAMIC_BUDGET holds a variable id, the budget points at that
                        // variable and BUDGET is not read. Example: DYNAMIC_BUDGET NULL and BUDGET
                        // 1500 gives Value 1500 and no DynamicVariable.
                        if (!oReader.IsDBNull(11))
                        {
                            processSummary.Budget.DynamicVariable = new DalsaTix.Core.Model.Variables.VariableIdentity();
                            processSummary.Budget.DynamicVariable.Id = Convert.ToString(oReader.GetColumnValue(11), CultureInfo.InvariantCulture).Trim();
                        }
                        else
                        {
                            // BUDGET must be non-null on this path, or the conversion throws
                            // InvalidCastException.
                            processSummary.Budget.Value = Convert.ToDouble(oReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }

                        // The four SLA threshold columns hold seconds and are converted the same
                        // way as the target duration. Thresholds are filled for statuses 2 to 5
                        // only.
                        processSummary.Rag = new Core.Model.Processes.RagStatus();
                        processSummary.Rag.SlaStatus2Threshold = Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(oReader.GetColumnValue(13), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus3Threshold = Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(oReader.GetColumnValue(14), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus4Threshold = Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(oReader.GetColumnValue(15), CultureInfo.InvariantCulture));
                        processSummary.Rag.SlaStatus5Threshold = Core.Model.Targets.Duration.ConvertFromSeconds(Convert.ToInt32(oReader.GetColumnValue(16), CultureInfo.InvariantCulture));

                        processSummary.Priority = Convert.ToInt16(oReader.GetColumnValue(17), CultureInfo.InvariantCulture);

                        // For binary columns, Convert.ToString of a non-null byte array gives the
                        // type name, never an empty string. This check therefore acts as a NULL
                        // test before the byte[] cast.
                        if (!string.IsNullOrEmpty(Convert.ToString(oReader.GetColumnValue(18), CultureInfo.InvariantCulture)))
                        {
                            processSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                            processSummary.WorkQueueDefinition.Id = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(18));
                        }
                        if (!string.IsNullOrEmpty(Convert.ToString(oReader.GetColumnValue(19), CultureInfo.InvariantCulture)))
                        {
                            processSummary.AssociatedCase = new Core.Model.CaseProcesses.CaseIdentity();
                            processSummary.AssociatedCase.CaseId = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(19));
                        }
                        // PROCESS_OWNER_ID is optional, and OwnerId is left untouched when it is
                        // NULL.
                        if (!string.IsNullOrEmpty(Convert.ToString(oReader.GetColumnValue(21), CultureInfo.InvariantCulture)))
                        {
                            processSummary.OwnerId = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(21));
                        }

                        // ThreadPool must already be non-null on the supplied processData, because
                        // only its Id is assigned here.
                        processData.SupportsSkinning = Convert.ToBoolean(oReader.GetColumnValue(20), CultureInfo.InvariantCulture);
                        processData.ThreadPool.Id = Convert.ToInt16(oReader.GetColumnValue(22), CultureInfo.InvariantCulture);
                        
                        // The four flags are copied as stored and are set on processData only.
                        processData.HasMilestones = Convert.ToBoolean(oReader.GetColumnValue(24),CultureInfo.InvariantCulture);
                        processData.HasMilestoneTriggers = Convert.ToBoolean(oReader.GetColumnValue(25),CultureInfo.InvariantCulture);
                        processData.HasBudgetTriggers = Convert.ToBoolean(oReader.GetColumnValue(26), CultureInfo.InvariantCulture);
                        processData.HasDurationTriggers = Convert.ToBoolean(oReader.GetColumnValue(27), CultureInfo.InvariantCulture);
                        // FINISH_TIME_VARID, when present, attaches a variable id to the expected
                        // duration alongside the fixed seconds already read.
                        if (!oReader.IsDBNull(28))
                        {
                            processSummary.ExpectedDuration.DynamicVariable = new DalsaTix.Core.Model.Variables.VariableIdentity();
                            processSummary.ExpectedDuration.DynamicVariable.Id = Convert.ToString(oReader.GetColumnValue(28), CultureInfo.InvariantCulture).Trim();
                        }
                        // NULL validity dates are written as null, so a reused processData does
                        // not keep dates from an earlier call.
                        if(!oReader.IsDBNull(30))
                        {
                            processData.ValidFrom = Convert.ToDateTime(oReader.GetColumnValue(30), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            processData.ValidFrom = null;
                        }
                        if(!oReader.IsDBNull(31))
                        {
                            processData.ValidTo = Convert.ToDateTime(oReader.GetColumnValue(31), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            processData.ValidTo = null;
                        }
						// The folder structure string is stored on the summary and also on
						// processData.VirtualFolder. That VirtualFolder is created only if the
						// caller did not supply one.
						if (!oReader.IsDBNull(32))
						{
							processSummary.FolderStructure = Convert.ToString(oReader.GetColumnValue(32), CultureInfo.InvariantCulture).Trim();
							if (processData.VirtualFolder == null)
							{
							   processData.VirtualFolder = new VirtualFolder();
							}
							processData.VirtualFolder.VirtualFolders = processSummary.FolderStructure;
						}
						
                        // get roles in model
                        processData.Roles = GetRolesForMap( processIdentity.Id, (int)RoleMap.Type.Swimlane, false, string.Empty );

                        // Roles come from GetRolesForMap for the swimlane map type. A non-empty
                        // result sets HasFloatingRoles, while a null or empty result leaves the
                        // flag as it was.
                        if ( processData.Roles != null && processData.Roles.Count > 0 )
                        {
                            processData.HasFloatingRoles = true;
                        }

                        // The skin rules assembly id is looked up with a further query only for
                        // skinnable processes. Only then is SupportsSkinning copied to the
                        // summary; otherwise the summary keeps its current value.
                        if ( processData.SupportsSkinning )
                        {
                            processData.SkinRulesAssemblyId = GetProcessSkinRulesAssemblyId( processIdentity.Id );		
							processSummary.SupportsSkinning = processData.SupportsSkinning;
                        }
						
						// The synchronous flag, read from STRAIGHT_THROUGH, is mirrored from the
						// summary so both objects agree.
						processData.Synchronous = processSummary.Synchronous;

                        // CNJ_FORM_ID and CNJ_FORM_NAME are handled independently: either one
                        // alone creates the FormIdentity, and the name branch reuses the identity
                        // created by the id branch. Example: id NULL and name "Intake" gives a
                        // FormIdentity with only Name set.
                        if (!oReader.IsDBNull(33))
                        {
                            processData.CnjFormIdentity = new FormIdentity
                            {
                                Id = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(33))
                            };
                        }

                        if (!oReader.IsDBNull(34))
                        {
                            if(processData.CnjFormIdentity == null)
                            {
                                processData.CnjFormIdentity = new FormIdentity();
                            }

                            processData.CnjFormIdentity.Name = Convert.ToString(oReader.GetColumnValue(34), CultureInfo.InvariantCulture).Trim();
                        }

                        // Ordinal 35 is DEFINITION_ID read a second time. When it is non-null, it
                        // replaces the work queue definition built from ordinal 18 with one
                        // holding the same id.
                        if (!oReader.IsDBNull(35))
                        {
                            processSummary.WorkQueueDefinition = new WorkQueueDefinitionIdentity();
                            processSummary.WorkQueueDefinition.Id = AgilityUtilities.BinaryConverter.ConvertByteToString((byte[])oReader.GetColumnValue(35));
                        }

                        if (!oReader.IsDBNull(36))
                        {
                            processSummary.CaptureEnabled = Convert.ToBoolean(oReader.GetColumnValue(36), CultureInfo.InvariantCulture);
                        }

                        // SETTINGS_XML is deserialised into BusinessProcessSettings through
                        // XmlConverter. A NULL column leaves Settings unchanged.
                        if (!oReader.IsDBNull(37))
                        {
                            string xmlString = Convert.ToString(oReader.GetColumnValue(37), CultureInfo.InvariantCulture);

                            processData.Settings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(xmlString, typeof(BusinessProcessSettings));
                        }

                    }
                    else
                    {
                        // This user exception is not a DbException, so it passes through the catch
                        // below without being wrapped.
                        throw ExceptionHandler.CreateUserException(ErrorCode.ProcessNotFound, null);
                    }

                    // For case fragments, GetworkQueueDefinitionForCaseFragment runs after all
                    // columns are mapped and while this reader is still open.
                    if(processSummary.ProcessType == Core.Model.Enumerations.ProcessType.CaseFragment)
                    {
                        GetworkQueueDefinitionForCaseFragment(processSummary);
                    }
                }
			}
			catch ( DbException dbException )
			{
				// Only database driver errors are wrapped as a DatabaseError system exception;
				// conversion errors and user exceptions leave the method unchanged.
				throw ExceptionHandler.CreateSystemException( ErrorCode.DatabaseError, dbException );
			}
		}

		/// <summary>
		/// Gets the .Net activity details, for synchronous invocation from BPEL engine
		/// </summary>
		/// <param name="processId">processId</param>
		/// <param name="version">version of process</param>
		/// <param name="nodeId">nodeid of activity</param>
		/// <returns>.Net activity details</returns>
		public DotNetActivity GetDotNetInfo( string processId, double version, short nodeId )
		{
			// The process id must be non-empty, and version and node id go through
			// ArgumentValidator's negative-number check before any database work.
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "process id", processId );
			ArgumentValidator.ValidateNumberForNegative( "version ", version );
			ArgumentValidator.ValidateNumberForNegative( "node id ", nodeId );
			
			string sqlText = string.Empty;
			// This stays null when no DOTNET_ACTIVITY_DETAIL row matches, and callers then receive
			// null.
			DotNetActivity returnDotNetActivity = null;

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.SqlServer );
				

				sqlText = @"SELECT ASSEMBLY_LOAD_TYPE , ASSEMBLY_NAME, CLASS_NAME, METHOD_NAME, 
							   DUPLICATE_METHOD_NO, NO_OF_PARAMS, ASSEMBLY_ID, PARAMS_MAPPING_XML, ASSEMBLY_DOTNET_VERSION
							   FROM DOTNET_ACTIVITY_DETAIL WHERE PROCESS_ID = @ProcessId and NODE_ID = @NodeId and 
							   VERSION = @Version";
				
				DatabaseCommand dbAccessCommand = dbAccessor.GetSqlStringCommand( sqlText );
				dbAccessor.AddInParameter( dbAccessCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte( processId ) );
				// Version is bound as DbType.Double here, unlike the decimal binding used by the
				// other queries in this file.
				dbAccessor.AddInParameter( dbAccessCommand, "@Version", DbType.Double, version );
				dbAccessor.AddInParameter( dbAccessCommand, "@NodeId", DbType.Int16, nodeId );

				using ( DatabaseReader oReader = dbAccessor.ExecuteReader( dbAccessCommand ) )
				{
					// Each row replaces the previous object, so when several rows match, the last
					// row read is returned.
					while ( oReader.Read() )
					{
						returnDotNetActivity = new DotNetActivity();
						// These columns are converted with CurrentCulture and without NULL checks.
						// A NULL in an Int16 column throws InvalidCastException, while a NULL
						// string column becomes an empty string.
						returnDotNetActivity.AssemblyLoadType = Convert.ToInt16( oReader.GetColumnValue( 0 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.AssemblyName = Convert.ToString( oReader.GetColumnValue( 1 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.ClassName = Convert.ToString( oReader.GetColumnValue( 2 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.MethodName = Convert.ToString( oReader.GetColumnValue( 3 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.DuplicateMethodNo = Convert.ToInt16( oReader.GetColumnValue( 4 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.NumberOfParameters = Convert.ToInt16( oReader.GetColumnValue( 5 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.AssemblyId = Convert.ToString( oReader.GetColumnValue( 6 ), CultureInfo.CurrentCulture );
						returnDotNetActivity.ParamsMappingXML = Convert.ToString( oReader.GetColumnValue( 7 ), CultureInfo.CurrentCulture );
						
						// ASSEMBLY_DOTNET_VERSION is optional, and AssemblyDotNetVersion is not
						// assigned when it is NULL.
						if (!oReader.IsDBNull( 8 ))
						{
							returnDotNetActivity.AssemblyDotNetVersion = Convert.ToDecimal( oReader.GetColumnValue( 8 ), CultureInfo.InvariantCulture );
						}

						
					}
				}
			}
			catch ( DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DatabaseError, dbException );
			}

			// The result is null for no match, and otherwise it is the object built from the last
			// row.
			return returnDotNetActivity;
		}

        /// <summary>
        /// GetSkinPropertyData - Gets Skin Property Data
        /// </summary>
        /// <param name="skinId">skin identifier</param>
        /// <returns>Skin Property</returns>
        public SkinPropertyData GetSkinPropertyData( string skinId )
        {
            // The result stays null both for a null or empty skinId and when no row exists at the
            // chosen version.
            SkinPropertyData returnSkinPropertyData = null;

            try
            {
                // There is no argument validation here; a null or empty id skips the database and
                // returns null.
                if ( !string.IsNullOrEmpty( skinId ) )
                {
                    // The version used is the highest one currently inside its validity window. If
                    // there is none, GetLatestActiveVersionForSkin throws
                    // ActiveSkinVersionNotFound, which is not a DbException and so leaves this
                    // method as it is.
                    double version = this.GetLatestActiveVersionForSkin( skinId );

                    DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.SqlServer );
                    string sqlText = @"SELECT NAME, PROCESS_PROPERTY_DATA FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId AND VERSION = @Version";

                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand( sqlText );
                    dbAccessor.AddInParameter( dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte( skinId ) );
                    dbAccessor.AddInParameter( dbCommand, "@Version", DbType.Decimal, version );

                    using ( DatabaseReader oReader = dbAccessor.ExecuteReader( dbCommand ) )
                    {
                        if ( oReader.Read() )
                        {
                            returnSkinPropertyData = new SkinPropertyData();
                            returnSkinPropertyData.ProcessName = Convert.ToString( oReader.GetColumnValue( 0 ), CultureInfo.CurrentCulture );
                            // PROCESS_PROPERTY_DATA holds XML that XmlConverter turns into a
                            // SkinPropertyDataEntity, and NAME becomes ProcessName.
                            returnSkinPropertyData.SkinPropertyDataEntity = (SkinPropertyDataEntity)XmlConverter.ConvertFromXml( Convert.ToString( oReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture ), typeof( SkinPropertyDataEntity ) );
                        }
                    }
                }
            }
            catch ( DbException dbException )
            {
                throw ExceptionHandler.CreateSystemException( ErrorCode.DatabaseError, dbException );
            }

            // A non-null result always carries both the name and the deserialised property data
            // from the same row.
            return returnSkinPropertyData;
        }

        /// <summary>
        /// Returns the latest version for a skin.
        /// </summary>
        /// <param name="skinIdentity">The skin identifier.</param>
        /// <returns>The <c>Double</c> representing the version number of the skin.</returns>
        public double GetLatestVersionForSkin(SkinIdentity skinIdentity)
        {
            ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);
            // Only Id is required; the identity's Name and Version are not used.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinIdentity", skinIdentity.Id);

            // Zero serves as the not-found marker and is checked after the query.
            double latestVersion = 0.0;

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // MAX over no rows still returns one row holding NULL, hence the IsDBNull test.
                // NOLOCK reads without waiting for locks and can see uncommitted rows. Validity
                // dates are not considered, so an expired or future version can be the result.
                strSQL = @"SELECT MAX(VERSION) FROM PROCESS_SKIN WITH (NOLOCK)
								WHERE SKIN_ID = @SkinId";

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(strSQL);
                dbAccessor.AddInParameter(dbCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinIdentity.Id));
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    if (reader.Read() && (!reader.IsDBNull(0)))
                    {
                        latestVersion = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // A missing skin and a stored maximum of zero or less both end as SkinNotFound.
                // Example: versions 1.0 and 2.5 return 2.5, while no rows gives NULL, leaves 0.0
                // and throws.
                if (latestVersion <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SkinNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // Any value returned here is greater than zero.
            return latestVersion;
        }

        /// <summary>
        /// Returns the latest active version for a skin.
        /// </summary>
        /// <param name="skinId">The Skin Id to get the latest version for.</param>
        public double GetLatestActiveVersionForSkin(string skinId)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("skinId", skinId);
            double latestVersion = 0.0;

            try
            {
                string strSQL = string.Empty;
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // A version counts as active when the current time lies inside its inclusive
                // VALID_FROM/VALID_TO range, with NULL bounds open. Example: version 1 with no
                // dates and version 2 valid from next month gives 1 today. If version 1 had also
                // expired yesterday, MAX would be NULL and ActiveSkinVersionNotFound would be
                // raised.
                strSQL = @"SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @skinId AND
                       (VALID_FROM IS NULL OR VALID_FROM <= @currentDateTime) AND
                       (VALID_TO IS NULL OR @currentDateTime <= VALID_TO)";

                DatabaseCommand oDBCommand = dbAccessor.GetSqlStringCommand(strSQL);
                dbAccessor.AddInParameter(oDBCommand, "@skinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                // This uses the local machine time, as GetProcessDetails does.
                dbAccessor.AddInParameter(oDBCommand, "@currentDateTime", DbType.DateTime, System.DateTime.Now);
                using (DatabaseReader oReader = dbAccessor.ExecuteReader(oDBCommand))
                {
                    if (oReader.Read() && (!oReader.IsDBNull(0)))
                    {
                        latestVersion = Convert.ToDouble(oReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // An empty result and a non-positive stored version are treated alike and throw
                // ActiveSkinVersionNotFound.
                if (latestVersion <= 0)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.ActiveSkinVersionNotFound, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            return latestVersion;
        }


		

        /// <summary>
		/// Gets ProcessIdentity for given process name with the latest/specific version
		/// </summary>
        /// <param name="processIdentity">BusinessProcess identifier</param>
		/// <returns>Process Identity</returns>
		public ProcessIdentity GetProcessIdentity( ProcessIdentity processIdentity )
		{
			// validation on process name
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// Only Name is required; the incoming Id is ignored and is overwritten on success.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessName", processIdentity.Name);

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.SqlServer );
				string sqlText = string.Empty;
				// A positive version asks for that exact version, and zero or a negative value
				// asks for the newest one. Example: with versions 1.0 and 2.0 stored, Version 0
				// resolves to 2.0, Version 1.0 resolves to 1.0, and Version 3.0 throws
				// ProcessNotFound.
				bool isVersionSpecificRequest = processIdentity.Version > 0;
				if ( isVersionSpecificRequest )
				{
					sqlText = @"SELECT PROCESS_ID, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_NAME = @ProcessName AND VERSION = @Version";
				}
				else
				{
					// The subquery picks the highest VERSION for the name, and the outer query
					// returns that row's id and version. Validity dates are not considered.
					sqlText = @"SELECT PROCESS_ID, VERSION FROM BUSINESS_PROCESS WHERE PROCESS_NAME = @ProcessName AND VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_NAME = @ProcessName)";
				}

				DatabaseCommand oDBCommand = dbAccessor.GetSqlStringCommand( sqlText );
				dbAccessor.AddInParameter( oDBCommand, "@ProcessName", DbType.String, processIdentity.Name );
				// @Version is bound only in the version-specific branch, because the
				// latest-version query does not reference it.
				if ( isVersionSpecificRequest )
				{
					dbAccessor.AddInParameter( oDBCommand, "@Version", DbType.Decimal, processIdentity.Version );
				}

				using ( DatabaseReader oReader = dbAccessor.ExecuteReader( oDBCommand ) )
				{
					// If several rows share the name and version, only the first one read is used.
					if ( oReader.Read() )
					{
						// The caller's object is updated in place and the same instance is
						// returned.
						processIdentity.Id = BinaryConverter.ConvertByteToString( (byte[])oReader.GetColumnValue( 0 ) );
						processIdentity.Version = Convert.ToDouble( oReader.GetColumnValue( 1 ), CultureInfo.InvariantCulture );
					}
					else
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.ProcessNotFound, null );
					}
				}
			}
			catch ( DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DatabaseError, dbException );
			}

            return processIdentity;
        }

        /// <summary>
		/// Gets SkinIdentity for given skin name with the latest/specific version
		/// </summary>
        /// <param name="skinIdentity">Skin identifier</param>
		/// <returns>Skin Identity</returns>
		public SkinIdentity GetSkinIdentity( SkinIdentity skinIdentity )
		{
			// validation on skin name
			ArgumentValidator.ValidateForNotNull( "skinIdentity", skinIdentity );
			// This follows the same lookup as GetProcessIdentity, but against PROCESS_SKIN keyed
			// by NAME.
			ArgumentValidator.ValidateStringForNotNullOrEmpty( "SkinName", skinIdentity.Name );

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor( this.MainDBConnectionString, DatabaseType.SqlServer );
				string sqlText = string.Empty;
				// A positive version means an exact match, and zero or a negative value resolves
				// to the highest version stored for the name, regardless of validity dates.
				bool isVersionSpecificRequest = skinIdentity.Version > 0;
				if ( isVersionSpecificRequest )
				{
					sqlText = @"SELECT SKIN_ID, VERSION FROM PROCESS_SKIN WHERE NAME = @SkinName AND VERSION = @Version";
				}
				else
				{
					sqlText = @"SELECT SKIN_ID, VERSION FROM PROCESS_SKIN WHERE NAME = @SkinName AND VERSION = (SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE NAME = @SkinName)";
				}

				DatabaseCommand oDBCommand = dbAccessor.GetSqlStringCommand( sqlText );
				dbAccessor.AddInParameter( oDBCommand, "@SkinName", DbType.String, skinIdentity.Name );
				// As in the process lookup, @Version exists only in the exact-version query.
				if ( isVersionSpecificRequest )
				{
					dbAccessor.AddInParameter( oDBCommand, "@Version", DbType.Decimal, skinIdentity.Version );
				}

				using ( DatabaseReader oReader = dbAccessor.ExecuteReader( oDBCommand ) )
				{
					// No matching row raises SkinNotFound, which passes through the DbException
					// handler unwrapped.
					if ( oReader.Read() )
					{
						// Id and Version on the supplied instance are overwritten, and the same
						// object is returned to the caller.
						skinIdentity.Id = BinaryConverter.ConvertByteToString( (byte[])oReader.GetColumnValue( 0 ) );
                        skinIdentity.Version = Convert.ToDouble(oReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
					else
					{
						throw ExceptionHandler.CreateUserException( ErrorCode.SkinNotFound, null );
					}
				}
			}
			catch ( DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException( ErrorCode.DatabaseError, dbException );
			}

			return skinIdentity;
        }
        #endregion Public Functions
    }
}
#pragma warning restore
