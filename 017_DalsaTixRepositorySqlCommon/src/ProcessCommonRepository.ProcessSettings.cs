/*
 * Reads process and skin settings from the client database and builds map control XML, keeping a
 * per-language copy in CACHED_MAP_DATA. RetrieveCachedMapControlXml works out a cache key, which
 * is the skin id with its highest stored version when a skin is given and otherwise the process id
 * with the requested or latest pending version. It then reads the cached row and, when the row is
 * missing or stale, calls GenerateCachedXmlForMap, which builds the process model, serializes it
 * and stores it under the same key. The settings readers follow one pattern: they validate the
 * argument, open a new DatabaseAccessor, pass ids as binary, resolve a version of zero or less to
 * the latest pending one and rethrow DbException as a RepositoryInterfaceException system
 * exception. GetProcessVariableDisplayProperties combines display properties from the process
 * settings, from an optional case process and from data model fields.
 */
#region
namespace DalsaTix.Repository.SqlCommon
{
	#region Assembly References

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;

	using Agility.Common.Validation;
	using DalsaTix.Common.Database;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Common.Xml;
	using DalsaTix.Core.Localization;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.CaseProcesses;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Server;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.States;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Integration.Common.Utilities;
	using Common = DalsaTix.Common.ErrorHandling;
	
	using Microsoft.Data.SqlClient;
	#endregion

	#region Import Namespaces

	#endregion

	public partial class ProcessCommonRepository : BaseRepository, IProcessRepository
	{
		#region Implementation of IProcessRepository

		///<summary>
		/// Method to Retrieve the cached map xml from map data.
		///</summary>
		///<param name="processId"></param>
		///<param name="skinId"></param>
		///<param name="version"></param>
		///<param name="debugMode"></param>
		///<returns>the cached maps xml</returns>
        public string RetrieveCachedMapControlXml(string processId, string skinId, double version, bool debugMode)
        {
            // Only processId is checked; an empty or null skinId is allowed and selects the path
            // keyed by process id.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            string cachedControlXml = string.Empty;
            // skinversion stays 0 unless a skin row is found. cachedProcessId and cachedVersion
            // start as the process's values and are replaced by the skin's, so with a skin the
            // cache is keyed by the skin.
            double skinversion = 0;
            string cachedProcessId = processId; double cachedVersion = version; bool regenerate = false;

            try
            {
                // Retrieve process data from local cache
                string sqlScript = string.Empty;

                // retrieve the skin version
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Client);

                // With a skin, the version argument is not used for the cache lookup; the highest
                // stored skin version is used instead.
                if (!string.IsNullOrEmpty(skinId))
                {
                    sqlScript = "SELECT MAX(VERSION) FROM PROCESS_SKIN WHERE SKIN_ID = @SkinId";
                           
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(sqlScript);
                    databaseAccessor.AddInParameter(databaseCommand, "@SkinId", DbType.Binary, BinaryConverter.ConvertStringToByte(skinId));
                    using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                    {
                        // MAX over no matching rows still returns one row holding NULL, so the
                        // IsDBNull test is what detects an unknown skin and raises
                        // ProcessSkinVersionNotFound.
                        if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                        {
                            // Read with the invariant culture so the numeric value converts the
                            // same way on every server locale.
                            cachedVersion = Convert.ToDouble(databaseReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                            cachedProcessId = skinId;
                            skinversion = cachedVersion;
                        }
                        else
                            throw Common.ExceptionHandler.CreateUserException(ErrorCode.ProcessSkinVersionNotFound, null);
                    }
                }
                //
                // Skin Versioning - Check for skin exists
                //
                if (version == 0)
                {
                    // A version of 0 means the latest pending map version. Without a skin the
                    // cache key follows it; for example, version 0 with latest pending 3.0 looks
                    // up version 3.0. With a skin, only `version` changes, and it is later used
                    // for the staleness check and regeneration.
                    ProcessIdentity processIdentity = new ProcessIdentity();
                    processIdentity.Id = processId;

                    version = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Pending).LatestVersion;
                    if (string.IsNullOrEmpty(skinId))
                        cachedVersion = version;
                }

                // The current culture name is part of the key, so each language keeps its own
                // cached XML for the same process and version.
                sqlScript = @"SELECT CACHED_MAPCONTROL_XML FROM CACHED_MAP_DATA WHERE PROCESS_ID  = @ProcessId
						AND VERSION = @Version AND Language = @Language";

                // A fresh accessor is created for the cache query rather than reusing the skin
                // query's accessor.
                databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Client);
                DatabaseCommand dbCommand_1 = databaseAccessor.GetSqlStringCommand(sqlScript.ToString());

                databaseAccessor.AddInParameter(dbCommand_1, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(cachedProcessId));
                // The key version goes in as Decimal; it is either the skin's maximum version or
                // the resolved process version.
                databaseAccessor.AddInParameter(dbCommand_1, "@Version", DbType.Decimal, cachedVersion);
                databaseAccessor.AddInParameter(dbCommand_1, "@Language", DbType.String, LocalisationHelper.GetCurrentCulture().Name);

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand_1))
                {
                    // Only the first matching row is considered.
                    if (dataReader.Read())
                    {
                        // The cached XML is read here only to decide whether it is stale; the
                        // value that gets returned is read again further down.
                        string cachedControlXmlInDB = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);


                        // if the map version doesn't exists within the cached, the re-generate it
                        if (!CheckIfMapVersionExists(cachedControlXmlInDB, processId, version, debugMode))
                        {
                            // When CheckIfMapVersionExists rejects the cached XML, the cached row
                            // for the process id and resolved version is deleted before it is
                            // rebuilt.
                            regenerate = true;
                            this.DeleteCachedMapData(new ProcessIdentity { Id = processId, Version = version });
                        }
                        else
                        {
                            regenerate = false;
                        }
                    }
                    else
                    {
                        // No cached row for this key, language and version, so the XML must be
                        // built.
                        regenerate = true;
                    }


                    // Regeneration also stores the new XML, so the next call with the same key and
                    // culture finds it in the cache.
                    if (regenerate)
                        cachedControlXml = GenerateCachedXmlForMap(new ProcessIdentity { Id = processId, Version = version }, skinId, skinversion, debugMode);
                    else
                    {
                        // Still inside the reader's using block, so the first row's column is
                        // still readable.
                        cachedControlXml = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
                        cachedProcessId = skinId;
                    }
                }
            }
            catch (DbException exception)
            {
                // Only database errors are wrapped; the user exception for a missing skin version
                // passes out unchanged.
                throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
            }

            return cachedControlXml;
        }

		///<summary>
		///</summary>
		///<param name="processIdentity">Identity of the process</param>
		///<param name="skinId">skin Id</param>
		///<param name="skinVersion"></param>
		///<param name="debugTestMode">Boolean variable specifying model is in debugging mode or not</param>
		///<returns>Cached xml with map controls</returns>
		public string GenerateCachedXmlForMap(ProcessIdentity processIdentity, string skinId, double skinVersion, bool debugTestMode)
		{
			 // The try covers the whole build, so a DbException from any repository call made here
			 // surfaces as a RepositoryInterfaceException.
			 try
		    {
				// A null identity fails here with the validator's own exception, which this catch
				// does not rewrap.
				ArgumentValidator.ValidateForNotNull("processidenity", processIdentity);
				Process process = new Process(processIdentity);
				
				// After the load, the identity ids and versions on both Data and ProcessSummary
				// are overwritten with the requested ones, so the XML always carries the caller's
				// process id and version.
				process.Data = GetMapSTTXSettingsAndDuration(processIdentity, skinId, true);
				process.Data.Identity.Id = processIdentity.Id;
			    process.Data.Identity.Version = processIdentity.Version;
			    process.Data.ProcessSummary.Identity.Id = processIdentity.Id;
			    process.Data.ProcessSummary.Identity.Version = processIdentity.Version;
				// Nodes are loaded through a SkinIdentity built from skinId and skinVersion, which
				// are empty and 0 when no skin is given.
				process.Nodes.LoadFromRepository(new SkinIdentity(skinId, skinVersion));
				process.Data.Roles = this.GetProcessRoles(processIdentity);
				
				string mapXml;

				// Debug mode builds a fuller model: the variables used in the map, scoped
				// variables, states and events, including those of an associated case.
				if (debugTestMode)
				{
                    // Must be created before AddNodeVariables, which fills it by reference.
                    process.VariablesUsedInMap = new VariableCollection();
					//to capture the variables that are used in the map for populating input and/or output variables of the map in debug scenario
					AddNodeVariables(ref process);

                    // In debug mode the variable collection is replaced by one built from the
                    // ProcessSummary before loading; the non-debug branch loads into the existing
                    // collection.
                    process.Variables = new VariableCollection(process.ProcessSummary);
                    process.Variables.LoadFromRepository();
					LocalizationHelper.LocalizeProcess(process);

					CaseIdentity caseIdentity;
					// caseIdentity is an output of the scoping step. When it is null, no case is
					// associated and both the case states and the case events below are skipped.
					SetVariablesScope(ref process, debugTestMode, out caseIdentity);

                    // Passed by ref to both GetProcessStates calls, so entries collected for the
                    // process and for the case share one collection.
                    StringCollection variableDataFieldProcessId = new StringCollection();

                    process.Data.States = this.GetProcessStates(process.ProcessSummary, ref variableDataFieldProcessId);

                    // debugTestMode is already true inside this branch, so in effect only Test
                    // processes pull in case states. They are read through a summary built from
                    // the case id and version, typed as Case.
                    if (debugTestMode && process.ProcessSummary.ProcessType == ProcessType.Test)
                    {
                        if (caseIdentity != null)
                        {
                            ProcessSummary sum = new ProcessSummary();
                            sum.Identity = new ProcessIdentity();
                            sum.Identity.Id = caseIdentity.CaseId;
                            sum.Identity.Version = caseIdentity.Version;
                            sum.ProcessType = ProcessType.Case;
                            process.Data.States.AddRange(this.GetProcessStates(sum, ref variableDataFieldProcessId));
                        }
                    }

					// Events for the map itself are read with the flag false; case events are read
					// with the flag true and with no version set on the case identity.
					process.Data.Events = this.GetProcessEvents(processIdentity, false);

                    if (caseIdentity != null)
                    {
                        ProcessIdentity pi = new ProcessIdentity() { Id = caseIdentity.CaseId };
                        process.Data.Events.AddRange(this.GetProcessEvents(pi, true));
                    }
				}
				else
				{
					// Outside debug mode only the variables are loaded and localized; states,
					// events and map variables are left as loaded above.
					process.Variables.LoadFromRepository();
					LocalizationHelper.LocalizeProcess(process);
				}
				
				// The XML is built from the model after all branches, so debug and normal maps go
				// through the same serializer.
				mapXml = process.ConvertToBasicXml();

                // Stored under the same key that RetrieveCachedMapControlXml reads: the process id
                // and version without a skin, otherwise the skin id and skin version. For example,
                // skin S at version 2 is stored as (S, 2).
                if (string.IsNullOrEmpty(skinId))
                    StoreCachedMapControlXml(processIdentity.Id, processIdentity.Version, mapXml);
                else
                    StoreCachedMapControlXml(skinId, skinVersion, mapXml);

                return mapXml;

			}
			 catch (DbException exception)
		    {
			    throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
		    }
		}

		/// <summary>
		/// Returns the Process Sampling data from Process_Sampling Table for given ProcessIdentity.
		/// </summary>
		/// <param name="processIdentity"> Process id which has sampling details. </param>
		/// <returns>Returns ProcessSamplingModel model.</returns>
		public ProcessSampling ReadProcessSamplingData(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			// Created up front, so a process with no sampling row gets an object with default
			// counts rather than null.
			ProcessSampling processSampling = new ProcessSampling();
			DatabaseAccessor databaseAccessor;
			try
			{
				databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);
				string sqlScript = "SELECT NUMBER_ASSESSED,NUMBER_SELECTED FROM PROCESS_SAMPLING WHERE PROCESS_ID=@Process_Id";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Every row is read and each one overwrites the counts, so if there are
					// several rows the last one wins.
					while (dataReader.Read())
					{
						processSampling.NumberAssessed = Convert.ToInt64(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
						processSampling.NumberSelected = Convert.ToInt64(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				// Database failures are rewrapped below; conversion failures from the column
				// values are not caught here.
				return processSampling;
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
		}

		/// <summary>
		/// Returns the Process Sampling data from Process_Checking Table for given ProcessIdentity.
		/// </summary>
		/// <param name="processIdentity"> Process id which has checking details. </param>
		/// <param name="resourceIdentity">Resource Identity to which process is assigned.</param>
		/// <returns>Returns ProcessCheckingModel model.</returns>
		public ProcessChecking ReadProcessCheckingData(ProcessIdentity processIdentity, ResourceIdentity resourceIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			// As with sampling, a missing process and resource pair yields an object with default
			// counts.
			ProcessChecking processChecking = new ProcessChecking();
			DatabaseAccessor databaseAccessor;
			try
			{
				databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);
				// Rows are matched on both ids, so the counts are kept per process per assigned
				// resource.
				string sqlScript = "SELECT NUMBER_ASSESSED,NUMBER_SELECTED FROM PROCESS_CHECKING WHERE PROCESS_ID=@Process_Id AND RESOURCE_ID = @Resource_Id";

				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@Process_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				databaseAccessor.AddInParameter(dbCommand, "@Resource_Id", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// If more than one row matches, the last row's counts are returned.
					while (dataReader.Read())
					{
						processChecking.NumberAssessed = Convert.ToInt64(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture);
						processChecking.NumberSelected = Convert.ToInt64(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
					}
				}
				return processChecking;
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
		}

		///<summary>
		/// Get the latest process Name for the given processIdentity
		///</summary>
		///<param name="processIdentity">processIdentity</param>
		///<returns>Latest process Name for the given processIdentity</returns>
		public string GetLatestProcessNameForID(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

			try
			{
				bool isSkin;
				string caseProcessId;
				// Changes the caller's object: Version becomes the latest pending version of the
				// process or skin, and Name is filled in below. isSkin chooses which table holds
				// the name.
				processIdentity.Version = this.GetLatestVersionForProcessOrSkin(processIdentity,
						ProcessStatusType.Pending, false, out isSkin, out caseProcessId);
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);

				string sqlScript = string.Empty;

				//
				// Skin Versioning - Check for skin
				//
				if (isSkin)
				{
					// Skin names live in PROCESS_SKIN, keyed by skin id, so the process id is used
					// as a skin id here.
					sqlScript = "SELECT NAME FROM PROCESS_SKIN WHERE SKIN_ID = @ProcessId AND VERSION = @Version";
				}
				else
				{
					sqlScript = @"SELECT PROCESS_NAME FROM BUSINESS_PROCESS WHERE PROCESS_ID = @ProcessId AND VERSION = @Version";
				}
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
				// The resolved version is sent as Double here, whereas the other queries in this
				// class send Decimal.
				databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Double, processIdentity.Version);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					if (dataReader.Read())
					{
						// Trimmed because the stored name may carry padding.
						processIdentity.Name = Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim();
					}
					else
						throw Common.ExceptionHandler.CreateSystemException(Common.ErrorCode.ProcessNotFound);
				}
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
			return processIdentity.Name;
		}

		/// <summary>
		/// Gets the Process Capture Settings
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <returns>Process Capture Settings</returns>
		public ProcessCaptureSettings GetProcessCaptureSettings(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			string sqlScript = string.Empty;
			ProcessCaptureSettings processCaptureSettings = null;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);

				sqlScript = @"SELECT SETTINGS_XML	FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// A version of zero or less is resolved to the latest pending version and written
				// back into the caller's processIdentity, so the caller sees the version that was
				// used.
				if (processIdentity.Version <= 0)
				{
					ProcessVersion processVersionModel = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Pending);
					processIdentity.Version = processVersionModel.LatestVersion;
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}
				else
				{
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// With no row, the loop never runs and null is returned; a row with NULL
					// settings raises ProcessCaptureSettingsNotFound instead.
					while (dataReader.Read())
					{
						if (!dataReader.IsDBNull(0))
						{
							// The whole settings document is deserialized, but only its capture
							// section is kept.
							BusinessProcessSettings businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture), typeof(BusinessProcessSettings));
							processCaptureSettings = businessProcessSettings.CaptureProcessSettings;
						}
						else
						{
							throw Common.ExceptionHandler.CreateUserException(Common.ErrorCode.ProcessCaptureSettingsNotFound);
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
			return processCaptureSettings;
		}

		/// <summary>
		/// Gets the Process Settings.
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <returns>Business Process Settings</returns>
		public BusinessProcessSettings GetProcessSettings(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull ("processIdentity", processIdentity);

			string sqlScript = string.Empty;
			BusinessProcessSettings processSettings = null;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);

				sqlScript = @"SELECT SETTINGS_XML	FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// Same version rule as the capture settings: zero or less becomes the latest
				// pending version and is written back to processIdentity.
				if (processIdentity.Version <= 0)
				{
					ProcessVersion processVersionModel = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Pending);
					processIdentity.Version = processVersionModel.LatestVersion;
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}
				else
				{
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// No matching row returns null; a NULL SETTINGS_XML raises
					// ProcessVersionNotFound. Callers that dereference the result therefore rely
					// on the row existing.
					while (dataReader.Read())
					{
						if (!dataReader.IsDBNull(0))
						{
							processSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture), typeof(BusinessProcessSettings));
						}
						else
						{
							throw Common.ExceptionHandler.CreateUserException(Common.ErrorCode.ProcessVersionNotFound);
						}
					}
				}
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
			return processSettings;
		}

		///<summary>
		/// Gets the Process Additional Settings - includes both BusinessProcessSettings and CategoryId of process
		///</summary>
		///<param name="processIdentity">Process Identity</param>
		///<returns>Business Process Settings and CategoryId of process</returns>
		public ProcessAdditionalSettings GetProcessAdditionalSettings(ProcessIdentity processIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			string sqlScript = string.Empty;
			BusinessProcessSettings processSettings = null;
			ProcessAdditionalSettings processAdditionalSettings = new ProcessAdditionalSettings();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Client);

				sqlScript = @"SELECT SETTINGS_XML, CATEGORY_ID	FROM BUSINESS_PROCESS 
				WHERE PROCESS_ID = @ProcessID AND VERSION = @Version";
				DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(sqlScript);

				databaseAccessor.AddInParameter(dbCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));

				// Same version resolution, which also updates the caller's processIdentity.
				if (processIdentity.Version <= 0)
				{
					ProcessVersion processVersionModel = this.GetLatestMapVersion(processIdentity, ProcessStatusType.Pending);
					processIdentity.Version = processVersionModel.LatestVersion;
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}
				else
				{
					databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, processIdentity.Version);
				}

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(dbCommand))
				{
					// Unlike GetProcessSettings, a missing row raises ProcessVersionNotFound,
					// while a row with NULL settings simply leaves BusinessProcessSettings unset.
					if (dataReader.Read())
					{
						if (!dataReader.IsDBNull(0))
						{
							processSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(Convert.ToString(dataReader.GetColumnValue(0), System.Globalization.CultureInfo.InvariantCulture), typeof(BusinessProcessSettings));
							processAdditionalSettings.BusinessProcessSettings = processSettings;
						}

						if (!dataReader.IsDBNull(1))
						{
							// The binary CATEGORY_ID is turned back into the string id form used
							// elsewhere; if it is NULL, CategoryId keeps its default.
							processAdditionalSettings.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
						}
					}
					else
					{
						throw Common.ExceptionHandler.CreateUserException(Common.ErrorCode.ProcessVersionNotFound);
					}
				}
			}
			catch (DbException exception)
			{
				throw Common.ExceptionHandler.CreateSystemException(ErrorCode.RepositoryInterfaceException, exception);
			}
			return processAdditionalSettings;
		}

		/// <summary>
		/// Gets the process variable display properties
		/// </summary>
		/// <param name="processIdentity">Process Identity</param>
		/// <param name="inputOutputVariables">Input and output variables</param>
		/// <param name="caseProcessIdentity">Case Processidentity</param>
		/// <returns>Process variable display properties</returns>
		public VariableDisplayPropertiesCollection GetProcessVariableDisplayProperties(ProcessIdentity processIdentity, InputOutputVariables inputOutputVariables, ProcessIdentity caseProcessIdentity)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
			ArgumentValidator.ValidateForNotNull("inputOutputVariables", inputOutputVariables);

			VariableDisplayPropertiesCollection variableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
			VariableDisplayPropertiesCollection processVarDisplayProperties = new VariableDisplayPropertiesCollection();
			VariableDisplayPropertiesCollection casevarDisplayPropertites = new VariableDisplayPropertiesCollection();
			// Shared by the input and output passes, so a data model used by both is fetched only
			// once.
			DataModelCollection dataModelColl = new DataModelCollection();
			// Reads the settings for the process's stored or latest pending version; the result is
			// dereferenced at once, so the process row must exist.
			BusinessProcessSettings processSettings = GetProcessSettings(processIdentity);
			processVarDisplayProperties = processSettings.VariableDisplayPropertiesCollection;

			// Case display properties are loaded only for a non-empty case id. They serve as a
			// fallback for variables not covered by the process.
			if (caseProcessIdentity != null && !string.IsNullOrEmpty(caseProcessIdentity.Id))
			{
				processSettings = GetProcessSettings(caseProcessIdentity);
				casevarDisplayPropertites.AddRange(processSettings.VariableDisplayPropertiesCollection);
			}

			// Inputs are added before outputs. A variable that appears in both lists can therefore
			// appear twice in the result.
			if (inputOutputVariables.InputVariables.Count > 0)
			{
				variableDisplayPropertiesCollection.AddRange(this.getVariableDisplayProperties(inputOutputVariables.InputVariables, dataModelColl, processVarDisplayProperties, casevarDisplayPropertites));
			}

			if (inputOutputVariables.OutputVariables.Count > 0)
			{
				variableDisplayPropertiesCollection.AddRange(this.getVariableDisplayProperties(inputOutputVariables.OutputVariables, dataModelColl, processVarDisplayProperties, casevarDisplayPropertites));
			}

			return variableDisplayPropertiesCollection;
		}

		/// <summary>
		/// Gets the process variable display properties
		/// </summary>
		/// <param name="variables">variables</param>
		/// <param name="dataModels">data models already loaded</param>
		/// <param name="processVariableDisplayProperties">process variable display properties</param>
		/// <param name="caseVariableDisplayProperties">case variable display properties</param>
		/// <returns>variable display properties</returns>
        private VariableDisplayPropertiesCollection getVariableDisplayProperties(VariableCollection variables, DataModelCollection dataModels,
            VariableDisplayPropertiesCollection processVariableDisplayProperties, VariableDisplayPropertiesCollection caseVariableDisplayProperties)
		{
			VariableDisplayPropertiesCollection variableDisplayPropertiesCollection = new VariableDisplayPropertiesCollection();
			// The data model repository is created per call; it is used only for models not
			// already in the shared collection.
			IDataModelRepository dataModelRepository = RepositoryFactory.CreateDataModelRepository();
			 DataObjectProcessor dataObjectProcessor = new DataObjectProcessor();

			foreach (Variable inputOutputVariable in variables)
			{
				// Variables bound to a data model take their display properties from the model
				// field rather than from the process settings.
				if (inputOutputVariable.DataModelIdentity != null && !string.IsNullOrEmpty(inputOutputVariable.DataModelIdentity.Id))
				{

					string varId = inputOutputVariable.Identity.Id;
					// The field id is the text after the last underscore of the variable id; for
					// example, "V_7_F12" gives "F12". With no underscore, LastIndexOf returns -1
					// and the whole id is used.
					string fieldId = varId.Substring(varId.LastIndexOf("_") + 1);

					// dataModels is the caller's collection; models fetched here are added to it
					// so later variables and the second pass reuse them.
					DataModel currentDataModel = dataModels.Find(item => item.Identity.Id == inputOutputVariable.DataModelIdentity.Id);

                    if (currentDataModel == null)
                    {
                        currentDataModel = dataModelRepository.GetDataModel(inputOutputVariable.DataModelIdentity);
                        dataModels.Add(currentDataModel);
                    }

                    DataModelField dmField = dataObjectProcessor.GetModelFieldById(currentDataModel.Data.Fields, fieldId);
					if (dmField.FieldDisplayProperties != null)
					{
						// The field's display properties object is modified in place and added as
						// is, so it is the same object held in the cached data model.
						dmField.FieldDisplayProperties.VariableIdentity.Id = inputOutputVariable.Identity.Id;
						dmField.FieldDisplayProperties.LabelText = dmField.Identity.DisplayName;
						variableDisplayPropertiesCollection.Add(dmField.FieldDisplayProperties);
					}
				}
				else
				{
					// Variables without a model are added only once per call. The process's own
					// display properties win, and the case's are used only when the process has no
					// entry.
					if (variableDisplayPropertiesCollection.Find(item => item.VariableIdentity.Id == inputOutputVariable.Identity.Id) == null)
					{
						VariableDisplayProperties varDispPros = processVariableDisplayProperties.Find(item => item.VariableIdentity.Id == inputOutputVariable.Identity.Id);
						if (varDispPros != null)
							variableDisplayPropertiesCollection.Add(varDispPros);
						else
						{
							varDispPros = caseVariableDisplayProperties.Find(item => item.VariableIdentity.Id == inputOutputVariable.Identity.Id);
							if (varDispPros != null)
								variableDisplayPropertiesCollection.Add(varDispPros);
						}
					}

				}
			}
			return variableDisplayPropertiesCollection;
		}
		#endregion
	}
}
#endregion
