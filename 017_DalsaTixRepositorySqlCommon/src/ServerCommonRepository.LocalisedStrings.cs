/*
 * Reads localisation, retention-policy, server-settings and package-artifact data from the main
 * SQL Server database and maps the rows into model collections. Each method builds its own
 * DatabaseAccessor from MainDBConnectionString, composes the SQL text (sometimes in pieces chosen
 * by the filter), binds parameters, and reads the rows in a using block so the reader is disposed.
 * Most methods catch DbException and rethrow it through ExceptionHandler as a DatabaseError system
 * exception. GetLocalisedStrings merges base strings with locale-specific overrides. When an owner
 * has no stored localisation, it calls generator methods for some owners and then re-queries
 * itself. GetLocalisedStringsCollection repeats that lookup for each identity.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.RetentionPolicy;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Localization;
using DalsaTix.Integration.Model;
using DalsaTix.Integration.Common.Xml;

#endregion

// This is to suppress the compiler warning about using CA rule that is not available in this version of compiler;
// CA1506 is only available in later versions if we need to review in the future this comment can be removed but the
// suppress message needs to be updated from CA1506 to the corresponding rule id.
#pragma warning disable 1692

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Repository that has common scheme definition across all databases.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability",
		"CA1506: Avoid excessive class coupling", Scope = "class", 
		Justification = "No need to avoid excessive class coupling" )]
	public partial class ServerCommonRepository : BaseRepository, IServerRepository
	{
		/// <summary>
		/// Retrieves the localised text for the specified <see cref="TextCodeCollection"/> of <see cref="TextCode"/>s.
		/// </summary>
		/// <param name="textCodes">The <see cref="TextCodeCollection"/> to get localised text for.</param>
		/// <param name="language">The language to get the localised text for.</param>
		/// <returns>Returns <see langword="true"/> if text codes were localised using the <paramref name="language"/> specified. 
		/// Otherwise <see langword="false"/> is returned.</returns>
		public bool GetAndUpdateLocalisedText ( ref TextCodeCollection textCodes, string language )
		{
			// Starts empty rather than null, so the Count check below works when the query returns
			// no row.
			LocalisedStringCollection localisedTextCodes = new LocalisedStringCollection ();
			DatabaseAccessor databaseAccessor = new DatabaseAccessor( MainDBConnectionString, DatabaseType.SqlServer );
			const string commandText =
				@"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @Language";
			DatabaseCommand command = databaseAccessor.GetSqlStringCommand( commandText );
			// The owner id is a fixed hex string converted to bytes to match the binary OWNER_ID
			// column, so this method always reads the same owner's strings and only the language
			// varies.
			databaseAccessor.AddInParameter( command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte( "CA5133D56D1D47CCC68F358816398AA4" ) );
			databaseAccessor.AddInParameter( command, "@Language", DbType.String, language );

			using( DatabaseReader reader = databaseAccessor.ExecuteReader ( command ) )
			{
				// Only the first matching row is used; any further rows for the same owner and
				// language are ignored.
				if ( reader.Read () )
				{
					// The LOCALISED_STRINGS column holds XML that ResXDataGenerator parses into a
					// LocalisedStringCollection, which replaces the empty one created above.
					localisedTextCodes = ResXDataGenerator.GetLocalisedStringsFromXml ( Convert.ToString ( reader.GetColumnValue ( 0 ), System.Globalization.CultureInfo.InvariantCulture ) );
				}
			}

			// The result depends only on whether any strings were loaded, not on how many text
			// codes matched. If three strings load and none match a text code's UniqueID, the
			// method still returns true and leaves every LocalisedText unchanged.
			if ( localisedTextCodes.Count > 0 )
			{
				// Text codes are updated in place on the existing collection; the ref parameter is
				// never reassigned, so callers see the change through the same instance.
				foreach ( TextCode textCode in textCodes )
				{
					LocalisedString localisedText = localisedTextCodes.FindLocalisedStringBasedOnId ( textCode.UniqueID );
					if ( localisedText != null )
					{
						// Text codes with no matching id keep whatever LocalisedText they already
						// had.
						textCode.LocalisedText = localisedText.Value;
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the retention policy failure.
		/// </summary>
		/// <param name="filter">filter</param>
		/// <returns>RetentionPolicyFailureCollection</returns>
		public RetentionPolicyFailureCollection GetRetentionPolicyFailures ( RetentionPolicyFailureFilterCriteria filter )
		{
			// The filter is required because its UseFailureType flag decides the shape of the
			// query.
			ArgumentValidator.ValidateForNotNull ( "RetentionPolicyFailureFilterCriteria", filter ); 
			RetentionPolicyFailureCollection retentionPolicyFailureCollection = new RetentionPolicyFailureCollection();
			try
			{
				string commandText = @"SELECT FAILURE_DATE,
                                      DESCRIPTION,
                                      REASON,
                                      ITEM_TYPE
                               FROM RETENTION_POLICY_FAILURE";

				// Without UseFailureType the query has no WHERE clause and returns every stored
				// failure.
				if (filter.UseFailureType)
				{
					commandText = commandText + " WHERE ITEM_TYPE = @ItemType";
				}

				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand( commandText );

				if (filter.UseFailureType)
				{
					// The enum value is cast to short to match the Int16 parameter, and column 3
					// is read back as Int16 below for the same reason.
					databaseAccessor.AddInParameter( command, "@ItemType", DbType.Int16, (short)filter.FailureType);
				}

				using( DatabaseReader reader = databaseAccessor.ExecuteReader( command ) )
				{
					while( reader.Read() )
					{
						RetentionPolicyFailure failure = new RetentionPolicyFailure();
						// The four columns are read by position, so the order in the SELECT above
						// must stay FAILURE_DATE, DESCRIPTION, REASON, ITEM_TYPE.
						failure.FailureDate = Convert.ToDateTime( reader.GetColumnValue( 0 ), System.Globalization.CultureInfo.InvariantCulture );
						failure.Description = Convert.ToString ( reader.GetColumnValue ( 1 ), System.Globalization.CultureInfo.InvariantCulture );
						failure.Reason = Convert.ToString ( reader.GetColumnValue ( 2 ), System.Globalization.CultureInfo.InvariantCulture );
						// ITEM_TYPE is converted to Int16 and then cast to the enum. A stored
						// number with no matching member still produces an enum value, just
						// without a name.
						failure.RetentionPolicyFailureEntryType = ( RetentionPolicyFailureEntryType )Convert.ToInt16 ( reader.GetColumnValue ( 3 ), System.Globalization.CultureInfo.InvariantCulture );
						retentionPolicyFailureCollection.Add ( failure );
					}
				}
			}
			catch ( System.Data.Common.DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			// An empty collection is returned when no rows match; null is never returned.
			return retentionPolicyFailureCollection;
		}

		/// <summary>
		/// Gets the retention policy failure types.
		/// </summary>
		/// <returns>RetentionPolicyFailureTypeCollection</returns>
		public RetentionPolicyFailureTypeCollection GetRetentionPolicyFailureTypes ()
		{
			RetentionPolicyFailureTypeCollection retentionPolicyFailureTypeCollection = new RetentionPolicyFailureTypeCollection ();
			try
			{
				// No database is read here. The list is built from the
				// RetentionPolicyFailureEntryType enum itself, one entry for each of its values.
				Type type = typeof ( RetentionPolicyFailureEntryType );
				Array enumValues = type.GetEnumValues ();
				foreach ( RetentionPolicyFailureEntryType retentionPolicyFailureEntryType in enumValues )
				{
					RetentionPolicyFailureType failure = new RetentionPolicyFailureType ();
					failure.FailureType = retentionPolicyFailureEntryType;
					// The human-readable text comes from EnumDescriptor, so changing an enum
					// member's description changes what this method reports.
					failure.Description = EnumDescriptor.GetDescription(retentionPolicyFailureEntryType);
					retentionPolicyFailureTypeCollection.Add ( failure );


				}
			}
			catch( System.Data.Common.DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return retentionPolicyFailureTypeCollection;
		}

		/// <summary>
		/// Retrieves the strings that are translated for a particular UI object in form of standard .net ResX format.
		/// </summary>
		/// <param name="localisationIdentity">The localisation identity that uniquely identifies an object and target language
		/// to get localisation for.</param>
		/// <returns>Returns <see cref="LocalisedStringCollection">LocalisedStringCollection</see> 
		/// containing the strings for the object identified by the specified identity.</returns>
		public LocalisedStringCollection GetLanguageLocalisationStrings ( LocalisationIdentity localisationIdentity )
		{
			// Unlike GetLocalisedStrings, this lookup requires an exact match on owner, language
			// and version, with no fallback to base strings or the latest version.
			ArgumentValidator.ValidateForNotNull ( "localisationIdentity", localisationIdentity );
			LocalisedStringCollection localisedStrings = null;
			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( MainDBConnectionString, DatabaseType.SqlServer );
				// The Id is stored as a hex string on the identity and converted to binary for
				// OWNER_ID. The version is bound as Decimal.
				const string commandText = @"SELECT LOCALISED_STRINGS FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId AND LANGUAGE = @language AND VERSION = @version";
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand( commandText );
				databaseAccessor.AddInParameter ( command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte ( localisationIdentity.Id ) );
				databaseAccessor.AddInParameter ( command, "@language", DbType.String, localisationIdentity.Language );
				databaseAccessor.AddInParameter ( command, "@version", DbType.Decimal, localisationIdentity.Version );
				using( DatabaseReader reader = databaseAccessor.ExecuteReader( command ) )
				{
					// Only the first matching row is parsed.
					if ( reader.Read () )
					{
						localisedStrings = ResXDataGenerator.GetLocalisedStringsFromXml ( Convert.ToString ( reader.GetColumnValue ( 0 ), System.Globalization.CultureInfo.InvariantCulture ) );
					}
				}
			}
			catch ( System.Data.Common.DbException dbException )
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			// Returns null, not an empty collection, when no row matches, so callers must check
			// for null.
			return localisedStrings;
		}

		/// <summary>
		/// Retrieves the localisation strings for an owner.
		/// </summary>
		/// <param name="ownerIdentity">The localisation identity that uniquely identifies an object and target language
		/// to get localisation for.</param>
		/// <returns>The localisation strings.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
		public LocalisedStringCollection GetLocalisedStrings(LocalisationIdentity ownerIdentity)
		{
			// The Id drives the recursive workaround branches below, so the identity must be
			// non-null.
			ArgumentValidator.ValidateForNotNull("ownerIdentity", ownerIdentity);
			// The result has one entry for each id in the base strings; each value is taken from
			// the first requested locale that has a non-empty translation.
			LocalisedStringCollection localisedStringCollection = new LocalisedStringCollection();
			//We need to loop as we have the priority map that needs to be built
			//Remember we only build the language locale specified so if we find a entry for the our required locale we can use it
			StringCollection languageLocales = LocalisationConstants.ExtractLocales(ownerIdentity.Language);

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( MainDBConnectionString, DatabaseType.SqlServer );
				// Columns are read by position below: 0 is LANGUAGE, 1 is the LOCALISED_STRINGS
				// XML.
				string commandText =  @"SELECT  LOCALISEDFORM.LANGUAGE, LOCALISEDFORM.LOCALISED_STRINGS
                                  FROM UI_LOCALISATION LOCALISEDFORM                                    
                                 WHERE LOCALISEDFORM.OWNER_ID = @OwnerId";

				// A positive version selects that exact version. Zero or less selects the newest
				// version stored for the owner through the MAX subquery.
				if (ownerIdentity.Version > 0 )
				{
					commandText = commandText + " AND LOCALISEDFORM.VERSION = @Version";
				}
				else
				{
					// The subquery reuses @OwnerId, so only one owner parameter is bound for both
					// uses.
					commandText = commandText + " AND LOCALISEDFORM.VERSION = (SELECT MAX(VERSION)FROM UI_LOCALISATION WHERE OWNER_ID = @OwnerId)";
				}
				// With a language given, the query matches every locale from ExtractLocales
				// through an IN list of numbered parameters. Without one, it matches a single
				// @Language parameter bound to "base".
				if ( !string.IsNullOrEmpty ( ownerIdentity.Language ))
				{
					StringBuilder sb = new StringBuilder ();
					int counter = 0;
					foreach ( string language in languageLocales )
					{
						counter++;
						sb.Append("@Locale" + counter);
						// A separator goes after every name but the last. For three locales the
						// list reads "@Locale1 , @Locale2 , @Locale3".
						if ( counter < languageLocales.Count )
						{
							sb.Append ( " , " );
						}
					}
					// Only parameter names are placed in the SQL text; the locale strings
					// themselves are bound as values below.
					commandText =commandText + " AND LOCALISEDFORM.LANGUAGE IN (" + sb.ToString() +  ")";
				}
				else
				{
					commandText = commandText + " AND LOCALISEDFORM.LANGUAGE = @Language";
				}
				DatabaseCommand command = databaseAccessor.GetSqlStringCommand( commandText );
				// Parameters are bound under the same conditions that added their placeholders
				// above, so each placeholder in the text gets a value.
				databaseAccessor.AddInParameter ( command, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte ( ownerIdentity.Id ) );

				if (ownerIdentity.Version > 0)
				{
					// @Version is bound only when the version is positive, matching the branch
					// that added it; the MAX-subquery branch needs no version parameter.
					databaseAccessor.AddInParameter ( command, "@Version", DbType.Decimal, ownerIdentity.Version );
				}
				if ( !string.IsNullOrEmpty ( ownerIdentity.Language ))
				{
					// This counter must start at zero and walk languageLocales in the same order
					// as the name-building loop, so @Locale1 gets the first locale, @Locale2 the
					// second, and so on.
					int localeIndex = 0;
					foreach ( string language in languageLocales )
					{
						localeIndex++;
						databaseAccessor.AddInParameter ( command, "@Locale" + localeIndex, DbType.String, language );
					}
				}
				//Make sure all possible gets the base locale if nothing is specified
				if ( string.IsNullOrEmpty ( ownerIdentity.Language ))
				{
					// With no language given, only the base strings are fetched.
					databaseAccessor.AddInParameter ( command, "@Language", DbType.String, "base" );
				}

				// Each row becomes one LocalisationStrings holding the language and its parsed
				// strings, so the merge below can look rows up by language.
				LocalisationStringsCollection localisedStringsList = new LocalisationStringsCollection ();
                using( DatabaseReader reader = databaseAccessor.ExecuteReader( command ) )
				{
					while ( reader.Read () )
					{
						LocalisationStrings localisedLang = new LocalisationStrings ();
						localisedLang.Language = Convert.ToString ( reader.GetColumnValue ( 0 ), System.Globalization.CultureInfo.InvariantCulture );
						string xmlString = Convert.ToString ( reader.GetColumnValue ( 1 ), System.Globalization.CultureInfo.InvariantCulture );
						localisedLang.LocalisedStrings = ResXDataGenerator.GetLocalisedStringsFromXml ( xmlString );
						localisedStringsList.Add ( localisedLang );
					}
				}

				// Rows were found; merge them. With no rows at all, the else branch tries to
				// generate strings for the owner.
				if ( localisedStringsList != null && localisedStringsList.Count > 0 )
				{
					// The base row defines which string ids are returned. If rows exist but none
					// is "base", nothing is merged and an empty collection is returned.
					LocalisationStrings baseLocalisation = localisedStringsList.FirstOrDefault( a => a.Language == "base" );
					//Should always should have a base locale would be a bit miss if we found strings but no base locale.
					if ( baseLocalisation != null )
					{
						foreach ( LocalisedString localisedString in baseLocalisation.LocalisedStrings )
						{
							//If no localisation had been done use this as the return value
							LocalisedString localisedLocalisation = new LocalisedString();
							// The Id is copied from the base string, but the base Value is not. An
							// id with no translation in any requested locale is added with Value
							// left unset.
							localisedLocalisation.Id = localisedString.Id;
							// The order of languageLocales is the priority order. Example: locales
							// ["fr-CA", "fr"] with a base id A; fr-CA has A = "x" and fr has A =
							// "y", so A gets "x". If fr-CA's A were empty, fr's "y" would be used
							// instead.
							foreach ( string locale in languageLocales )
							{
								LocalisationStrings languageLocalistationString = localisedStringsList.FirstOrDefault( l => l.Language == locale );
								if ( languageLocalistationString != null )
								{
									LocalisedString localisedForLanguage = languageLocalistationString.LocalisedStrings.FirstOrDefault( a => a.Id == localisedString.Id );
									// An empty translation counts as missing, so the search moves
									// on to the next locale rather than returning an empty string.
									if ( localisedForLanguage != null && !string.IsNullOrEmpty ( localisedForLanguage.Value ) )
									{
										localisedLocalisation.Value = localisedForLanguage.Value;
										break;
									}
								}
							}
							// Every base id is added once, in the order of the base strings,
							// whether or not a translation was found.
							localisedStringCollection.Add ( localisedLocalisation );
						}
					}
				}
				else
				{
					//Start of workarounds for resources not having localization and no base 
					//this is to prevent Process and Skin localization from having to be modified every time.
					if (ownerIdentity.OwnerType == OwnerType.Process)
					{
						//Identity of process as pass as a scalar value to take advantage of the workaround only this
						//process has been modified and this is because Process identity are derived from the position in the ResX file
						//hard to tell what it means to a user and causes issues because if we change the name of the resource the process order
						//would become invalid which is why the modifications has been done this way instead.
						GenerateLocalisationStringsForProcess(ownerIdentity);
						// After the process strings are generated and stored, the method calls
						// itself with the same identity so the normal query and merge run on the
						// new rows.
						return GetLocalisedStrings(ownerIdentity);
					}
					else if (ownerIdentity.OwnerType == OwnerType.Skin)
					{
						// Skin owners follow the same generate-then-requery pattern as processes.
						GenerateLocalisationStringsForSkin(ownerIdentity);
						return GetLocalisedStrings(ownerIdentity);
					}
					else if(ownerIdentity.Id == "04B74A1314E243AFB80070C9F5ECA43C")
					{
						// This branch matches one fixed owner id rather than an owner type; it
						// adds strings for all categories and then re-queries.
						AddLoalisationStringsForAllCategories();
						return GetLocalisedStrings(ownerIdentity);
					}
					else if (ownerIdentity.OwnerType == OwnerType.WorkType)
					{
						// Work-type owners also generate their strings and then re-query.
						GenerateLocalisationStringsForWorkType(ownerIdentity);
						return GetLocalisedStrings(ownerIdentity);
					}
					// Add localization for SLA's since they won't have any at the moment
					else if(ownerIdentity.Id == "7EEB1BCB082E4BBE87447679A4106897")
					{
						// The SLA strings are built from the SLA held on
						// ServerSettings.ServerEntity, not from the identity passed in.
						AddSlaLocalization(ServerSettings.ServerEntity.SLA);
						return GetLocalisedStrings(ownerIdentity);
					}
					else if (ownerIdentity.Id == "A85C727BA2D84AD297F4CF2C5978143D")
					{
						// Page renditions are loaded first, and their localisation is built from
						// that collection before the re-query.
						PageRenditionCollection pageRenditionCollection = GetPageRenditions();
						AddPageRenditionLocalization(pageRenditionCollection);
						return GetLocalisedStrings(ownerIdentity);
					}
					else
					{
						// Any other owner with no stored localisation is reported to the caller as
						// a user error rather than returning an empty collection.
						throw ExceptionHandler.CreateUserException(ErrorCode.MsgInvalidResourceLocalisationNoLocalisationFound, null);
					}
					//End of workarounds for resources not having localization and no base strings
				}
			}
			catch ( System.Data.Common.DbException dbException )
			{
				// Database errors from this method, including those raised during generation or
				// the recursive re-query inside this try block, are wrapped as DatabaseError
				// system exceptions.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return localisedStringCollection;
		}

		/// <summary>
		/// Retrieves localised strings from database for the specified identities.
		/// </summary>
		/// <param name="ownerIdentityCollection">The strings ownerIdentityCollection that specify whose UI localised strings to get.</param>
		/// <returns>Returns the localised strings collection.
		///</returns>
		/// <exception cref="ArgumentNullException">Thrown if  <paramref name="ownerIdentityCollection"/> is
		/// <see langword="null"/>.</exception>
		public LocalisationStringsCollection GetLocalisedStringsCollection(LocalisationIdentityCollection ownerIdentityCollection)
		{
			// Each identity is resolved independently through GetLocalisedStrings, so one identity
			// may trigger string generation or a user exception that stops the whole loop.
			ArgumentValidator.ValidateForNotNull ( "ownerIdentityCollection", ownerIdentityCollection );
			LocalisationStringsCollection localisedStringsCollection = new LocalisationStringsCollection ();
			foreach ( LocalisationIdentity localisationIdentity in ownerIdentityCollection )
			{
                LocalisationStrings localisedLanguages = new LocalisationStrings();
                // The merged strings come from GetLocalisedStrings. The Language, OwnerId and
                // Version below are copied from the request, so a version of zero stays zero even
                // though the newest version was read.
                localisedLanguages.LocalisedStrings = GetLocalisedStrings(localisationIdentity);
				localisedLanguages.Language = localisationIdentity.Language;
				localisedLanguages.OwnerId = localisationIdentity.Id;
				localisedLanguages.Version = localisationIdentity.Version;
				localisedStringsCollection.Add ( localisedLanguages );
			}
			return localisedStringsCollection;
		}

		/// <summary>
		/// Gets the Server Settings Summary for the Server
		/// </summary>
		/// <param name="serverSettingsFilter">ServerSettingsFilter</param>
		/// <returns>ServerSettingsSummary</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Ok")]
		public ServerSettingsSummary GetServerSettingsSummary ( ServerSettingsFilter serverSettingsFilter )
		{
			// Stays null when the join returns no row, and null is what the caller receives in
			// that case.
			ServerSettingsSummary serverSettings = null;

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor( MainDBConnectionString, DatabaseType.SqlServer );
				// Column order matters because the reader uses positions 0 to 5. Only the first
				// row of the SERVER_DATA and KNOWN_SERVERS join is read.
				const string commandText = 
					@"SELECT RES_SKILL_LEVEL_USAGE, SERVER_DATA.SERVER_ID, WORK_ALLOCATION_PROTOCOL, ALLOCATION_ALGORITHM,  
                                SERVER_SETTINGS, USE_FEDERATED_AUTHENTICATION
                            FROM SERVER_DATA WITH (NOLOCK) INNER JOIN KNOWN_SERVERS ON KNOWN_SERVERS.SERVER_ID = SERVER_DATA.SERVER_ID";

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand( commandText );

				using( DatabaseReader reader = databaseAccessor.ExecuteReader( command ) )
				{
					if ( reader.Read () )
					{
						serverSettings = new ServerSettingsSummary ();
						// SERVER_ID is binary in the table and is turned back into a string here,
						// the reverse of the ConvertStringToByte calls used for OWNER_ID above.
						serverSettings.ServerId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue ( 1 ));
						serverSettings.WorkAllocationSettings = new WorkAllocationSettings();
						// The three allocation settings are stored as small integers and cast
						// directly to their enums.
						serverSettings.WorkAllocationSettings.SkillLevel = ( SkillUsage )Convert.ToInt16 ( reader.GetColumnValue ( 0 ), System.Globalization.CultureInfo.InvariantCulture );
						serverSettings.WorkAllocationSettings.Protocol = ( AllocationProtocol )Convert.ToInt16 ( reader.GetColumnValue ( 2 ), System.Globalization.CultureInfo.InvariantCulture );
						serverSettings.WorkAllocationSettings.AllocationAlgorithm = ( AllocationAlgorithm )Convert.ToInt16 ( reader.GetColumnValue ( 3 ), System.Globalization.CultureInfo.InvariantCulture );
						// SERVER_SETTINGS is nullable
						if (!reader.IsDBNull(4))
						{
							// The settings XML is parsed, the first ServerSettingsServerEntity
							// node is taken, and its inner XML is deserialised into a
							// ServerSettingsServerEntity whose properties are then copied one by
							// one.
							String xmlString = Convert.ToString ( reader.GetColumnValue ( 4 ), System.Globalization.CultureInfo.InvariantCulture );
							XmlDocument serverSettingsDocument = XmlHelper.GetXmlDocument(xmlString, null);
							XmlNodeList nodeList = serverSettingsDocument.SelectNodes("ServerSettingsServerEntity");
							ServerSettingsServerEntity serverSettingsServerEntity =
							(ServerSettingsServerEntity)XmlConverter.ConvertFromXml(nodeList.Item(0).InnerXml, typeof(ServerSettingsServerEntity));
							// Any property not copied in this list is not carried into the
							// summary, so a new setting on the entity must be added here as well.
							serverSettings.AllowCompleteAndNext = serverSettingsServerEntity.AllowCompleteAndNext;
							serverSettings.AllowSave = serverSettingsServerEntity.AllowSave;
							serverSettings.ActivityFormDisplayInActionBar = serverSettingsServerEntity.ActivityFormDisplayInActionBar;
							serverSettings.CaptureConfigurableHotKeyMappingCollection = serverSettingsServerEntity.CaptureConfigurableHotKeyMappingCollection;
							serverSettings.CaptureProfiles = serverSettingsServerEntity.CaptureProfiles;
							serverSettings.SLA = serverSettingsServerEntity.SLA;
							serverSettings.CustomSorting = serverSettingsServerEntity.CustomSorting;
							serverSettings.NodeColors = serverSettingsServerEntity.NodeColors;
							serverSettings.FormWidthMode = serverSettingsServerEntity.FormWidthMode;
							serverSettings.WorkerTaskHistorySettings = serverSettingsServerEntity.WorkerTaskHistoryRetention;
							serverSettings.ProcessAutoArrange = serverSettingsServerEntity.ProcessAutoArrange;
							serverSettings.AllowSolutionRollback = serverSettingsServerEntity.AllowSolutionRollback;
							serverSettings.EnableDigitalAssistant = serverSettingsServerEntity.EnableDigitalAssistant;
							serverSettings.QuickAppsSettings = serverSettingsServerEntity.QuickAppsSettings;
							serverSettings.AllowRequestAutomationRule = serverSettingsServerEntity.AllowRequestAutomationRule;
						}
						// USE_FEDERATED_AUTHENTICATION may be null, in which case
						// UseFederatedSecurity keeps its default.
						if ( !reader.IsDBNull ( 5 ) )
						{
							serverSettings.UseFederatedSecurity = Convert.ToBoolean (reader.GetColumnValue ( 5 ), System.Globalization.CultureInfo.InvariantCulture );
						}
						// CaptureProfiles is only set from the settings XML, so when
						// SERVER_SETTINGS is null this step and the scan profile filtering below
						// are both skipped.
						if (serverSettings.CaptureProfiles != null && serverSettings.CaptureProfiles.PdfGenerationProfiles != null)
						{
							// The PDF generation profiles are passed to
							// UpdateOldPdfGenerationProfile after loading, so callers receive them
							// in the form that method produces.
							UpdateOldPdfGenerationProfile(serverSettings.CaptureProfiles.PdfGenerationProfiles);
						}

						// The access check on scan profiles runs only when a filter is passed with
						// UseScanVrsProfileCheck set. A null filter returns the profiles
						// unfiltered.
						if (serverSettingsFilter != null && serverSettingsFilter.UseScanVrsProfileCheck && serverSettings.CaptureProfiles != null)
						{
							// The filtered list replaces the original ScanVrsProfiles on the
							// returned summary.
							serverSettings.CaptureProfiles.ScanVrsProfiles = GetFilteredScanVrsProfilesUsingAccessCheck(serverSettingsFilter.Resource,
							serverSettings.CaptureProfiles.ScanVrsProfiles) ;
						}
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return serverSettings;
		}

		/// <summary>
		/// Gets the spp entity identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <returns>SPPEntityDefinitionIdentityCollection</returns>
		public SPPEntityDefinitionIdentityCollection GetEntityIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
		{
			// The category list is turned into one comma-separated string that is placed directly
			// inside the IN clauses below.
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

			string categoryId = null;
			string getCategoryEntityDataCommand = null;

			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
			{
				categoryId = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			}

			SPPEntityDefinitionIdentityCollection sPPEntityDefinitionIdCollection = new SPPEntityDefinitionIdentityCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// UseCategoryFilter is checked first and wins over the date filter. The date
				// branches differ only in whether they also restrict by category.
				if (packageArtifactFilter.UseCategoryFilter)
				{
					getCategoryEntityDataCommand = @"SELECT ID, NAME FROM ENTITY_DEFINITION WHERE
                            CATEGORY_ID in ( " + categoryId + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoryId != null)
				{
					getCategoryEntityDataCommand = @"SELECT ID, NAME FROM ENTITY_DEFINITION WHERE
                            CATEGORY_ID in ( " + categoryId + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					// The end date is optional; without it the range is open-ended from the start
					// date.
					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						getCategoryEntityDataCommand += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoryId == null)
				{
					getCategoryEntityDataCommand = @"SELECT ID, NAME FROM ENTITY_DEFINITION WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						getCategoryEntityDataCommand += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}

				// When neither filter flag is set, no query is built and an empty collection is
				// returned without opening a reader.
				if (getCategoryEntityDataCommand == null)
				{
					return sPPEntityDefinitionIdCollection;
				}

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(getCategoryEntityDataCommand);

				// Date parameters are bound whenever the date filter flag is set, following the
				// same flags that added them to the text.
				if (packageArtifactFilter.UseModifiedDateFilter)
				{
					databaseAccessor.AddInParameter(command, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);

					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						databaseAccessor.AddInParameter(command, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}

				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						SPPEntityDefinitionIdentity sppEntityDefinitionId = new SPPEntityDefinitionIdentity();
						// ID is read as binary and converted to its string form; NAME is read as
						// text.
						sppEntityDefinitionId.ID = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						sppEntityDefinitionId.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
						// Rows are added through AddUniqueDefinitionIdentity rather than Add.
						sPPEntityDefinitionIdCollection.AddUniqueDefinitionIdentity(sppEntityDefinitionId);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return sPPEntityDefinitionIdCollection;
		}

		/// <summary>
		/// Gets the formatter identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		/// <returns></returns>
		public FormatterIdentityCollection GetFormatterIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
		{
			// Same filtering rules as GetEntityIdentitiesForCategories, applied to FIELD_FORMATTER
			// instead of ENTITY_DEFINITION.
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			string categoryId = null;
			string getFormatterDataCommand = null;
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
			{
				categoryId = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			}

			FormatterIdentityCollection formatterIdCollection = new FormatterIdentityCollection();

			try
			{
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

				// The category filter takes precedence over the date filter, as in the entity
				// lookup.
				if (packageArtifactFilter.UseCategoryFilter)
				{
					getFormatterDataCommand = @"SELECT ID, NAME FROM FIELD_FORMATTER WHERE
                            CATEGORY_ID in ( " + categoryId + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoryId != null)
				{
					getFormatterDataCommand = @"SELECT ID, NAME FROM FIELD_FORMATTER WHERE
                            CATEGORY_ID in ( " + categoryId + ") AND LAST_MODIFIED_DATE >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						getFormatterDataCommand += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categoryId == null)
				{
					getFormatterDataCommand = @"SELECT ID, NAME FROM FIELD_FORMATTER WHERE
                            LAST_MODIFIED_DATE >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						getFormatterDataCommand += " AND LAST_MODIFIED_DATE <= @EndLastModifiedDate";
					}
				}

				// When no filter flag is set, an empty collection is returned and the database is
				// not queried.
				if (getFormatterDataCommand == null)
				{
					return formatterIdCollection;
				}

				DatabaseCommand command = databaseAccessor.GetSqlStringCommand(getFormatterDataCommand);
				// Start and optional end dates are bound only under the date filter flag that put
				// them in the SQL text.
				if (packageArtifactFilter.UseModifiedDateFilter)
				{
					databaseAccessor.AddInParameter(command, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue)
					{
						databaseAccessor.AddInParameter(command, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}


				using (DatabaseReader reader = databaseAccessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						FormatterIdentity formatterId = new FormatterIdentity();
						// Each row is converted to a FormatterIdentity and added with
						// AddUniqueFormatter.
						formatterId.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
						formatterId.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
						formatterIdCollection.AddUniqueFormatter(formatterId);
					}
				}
			}
			catch (DbException dbException)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
			}
			return formatterIdCollection;
		}
	}
}
#pragma warning restore 1692
