/*
 * Reads solution, form, control event, site language and connection string records from the SQL
 * Server database at MainDBConnectionString, and maps each row into the model's entity types.
 * Every method follows the same steps: build a new DatabaseAccessor, create a text command, bind
 * parameters, run ExecuteReader in a using block, and copy columns by their ordinal position into
 * new objects. Binary ids (form, user, site, reference and lock ids) are turned into strings by
 * BinaryConverter when read, and back into bytes when bound as query parameters. So ids passed in
 * must be in the string form that converter produces. A DbException raised inside a try block is
 * rethrown as a system exception with ErrorCode.QueryExecutionDbFailure, while other exceptions,
 * such as failed casts, pass through unchanged.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        /// <summary>
        /// Checks to see if an webservice reference is being used by any form
        /// </summary>
        /// <param name="webService">WebService identifier</param>
        /// <returns>True if used otherwise false</returns>
        public bool IsWebServiceReferenceInUse(DalsaTix.Core.Model.References.WebServices.WebServiceIdentity webService)
        {
            //Argument validation
            ArgumentValidator.ValidateForNotNull("webServiceIdentity", webService);
            // Both checks run before the try block, so a null identity or an empty Id fails here
            // and is never reported as a query failure.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("webServiceInUse Id", webService.Id);

            //Initializing return values
            Boolean result = false;

            try
            {
                //Initializing variables
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                //Query string
                string query = " SELECT COUNT(*) FROM FORM_REFERENCE \r\n                            WHERE REF_TYPE = @RefType\r\n                            AND REF_ID = @RefId";

                //Command using query string created above
                DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query);

                //Adding the variable parameters for the query
                //@RefId
                //@RefType
                dbAccessor.AddInParameter(sqlCmd, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(webService.Id));
                // The type is bound as the Int16 value of FormDependencyType.WebService, so a
                // reference of another type that shares the same id is not counted.
                dbAccessor.AddInParameter(sqlCmd, "@RefType", DbType.Int16, (short)FormDependencyType.WebService);

                //Initializing variables
                int count = 0;
                // COUNT(*) returns a single row, so one Read is enough; count stays 0 only if no
                // row comes back at all.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
                {
                    //Executing the query by passing the command
                    if (reader.Read())
                    {
                        count = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                //Setting return values
                //Setting count to b iggerthan 0
                if (count > 0)
                {
                    // Any positive count means the reference is in use: 3 referencing rows give
                    // true, while 0 leaves result false.
                    result = true;
                }
            }
            catch (DbException dbEx)
            {
                //Setting return values
                //Throwing exception created using db exception
                //Creating System Exception (with error code QueryExecutionDbFailure)
                throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
            }

            //Setting return values
            return result;
        }

        #region IFormRepository Members

        /// <summary>
        /// Retrieves a collection of solution entities to display in the solution manager
        /// </summary>
        /// <returns>A list of solutions</returns>
        public SolutionEntityCollection RetrieveSolutions()
        {
            //Defining return entities
            SolutionEntityCollection result = null;

            //Query strings
            string queryString = @"SELECT ID, NAME, WORKING_DIRECTORY, DEPLOY_DIRECTORY, 
							STYLE_TEMPLATE_ID, LAST_MODIFIED_DATE_TIME, 
							LAST_MODIFIED_BY_USER, LOCKED_BY, HEADER_FORM, AJAX_ENABLED,SETTINGS,HEADER_WIDTH_TYPE 
						FROM SOLUTION ORDER BY NAME ASC";

            // result is only assigned inside the try, after the command is built; a successful
            // query over an empty table still returns an empty collection, not null.
            try
            {
                //Initializing variables
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                //Command using query string created above
                DatabaseCommand command = dbAccessor.GetSqlStringCommand(queryString);

                result = new SolutionEntityCollection();

                //Executing the query by passing the command created above
                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        SolutionEntity solution = new SolutionEntity();
                        // Columns are read by position, so these ordinals must follow the SELECT
                        // list: 0 is ID, 6 is LAST_MODIFIED_BY_USER and 11 is HEADER_WIDTH_TYPE.
                        solution.SolutionId = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        solution.SolutionName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        solution.WorkingDirectory = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        solution.DeployDirectory = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        solution.TemplateId = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        solution.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // Columns 0 to 6 have no DBNull check. A NULL in column 6 would make the
                        // byte-array cast throw, and that exception is not a DbException, so it is
                        // not wrapped.
                        solution.LastModifiedUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
						
						// LOCKED_BY is optional; when it is NULL, LockedBy keeps the
						// SolutionEntity default instead of becoming a ResourceRefEntity with an
						// empty ID.
						if ((reader.IsDBNull(7) == false))
						{
							solution.LockedBy = new ResourceRefEntity();
							solution.LockedBy.ID = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(7));
						}

						if ((reader.IsDBNull(8) == false))
						{
							solution.HeaderForm = reader.GetColumnValue(8).ToString();
						}

						if ((reader.IsDBNull(9) == false))
						{
							// Convert.ToBoolean treats any nonzero number as true, so a stored 2
							// gives true here; a NULL leaves AjaxEnabled at its default.
							solution.AjaxEnabled = Convert.ToBoolean(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(10))
						{
                            // SETTINGS holds XML that XmlConverter deserialises into a
                            // SolutionSettings object; a NULL column keeps whatever Settings the
                            // new entity starts with.
                            solution.Settings = (SolutionSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(10), CultureInfo.InvariantCulture), typeof(SolutionSettings));
						}
                        if (!reader.IsDBNull(11))
                        {
                            // HEADER_WIDTH_TYPE is narrowed to Int16, so the stored value must fit
                            // within -32768 to 32767.
                            solution.HeaderWidthType = Convert.ToInt16(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }

						// Rows arrive ordered by NAME, so the collection keeps alphabetical order.
						result.Add(solution);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

        /// <summary>
		/// Gets the Control Action Events.
		/// </summary>
		/// <param name="controlName"></param>
		/// <param name="actionName"></param>
		/// <returns></returns>
		public FormActionCollection RetrieveControlActionEvents(string controlName, string actionName)
		{
			//Defining return entities
			FormActionCollection result = null;

			//Query strings
            string query = @"select ev.event_name,ev.Event_Type
							from control_event as ce inner join
							control as c on ce.control = c.id
							inner join action as a on ce.action = a.id
							inner join event as ev on ce.event = ev.id
							where c.control_name = @ControlType and a.action_name = @ActionType 
							ORDER BY EVENT_NAME ASC";

			// The join keeps only control_event rows whose control name and action name both
			// match, so an unknown control or action gives an empty collection, not an error.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query);

				// Both names are bound as strings and compared with =, so matching follows the
				// database collation rather than C# string rules.
				dbAccessor.AddInParameter(sqlCmd, "@ControlType", DbType.String, controlName);
				dbAccessor.AddInParameter(sqlCmd, "@ActionType", DbType.String, actionName);

				result = new FormActionCollection();

				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
				{
					while (reader.Read())
					{
						FormAction entity = new FormAction();
						// Identity is written to without being created here, so this relies on a
						// new FormAction having its Identity object set up already.
						entity.Identity.Name = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						// Event_Type is read as Int16, widened to int, then cast to
						// FormActionType. A stored 3 becomes (FormActionType)3 even when the enum
						// has no member with that value.
						entity.Identity.ActionType = (FormActionType)(int)Convert.ToInt16(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						result.Add(entity);
					}
				}
				// Returning inside the try is enough, because the catch always rethrows and no
				// path reaches the end of the method.
				return result;
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
		}

		/// <summary>
		/// Gets the Control Actions.
		/// </summary>
		/// <param name="controlName"></param>
		/// <returns></returns>
		public List<string> RetrieveControlActions(string controlName)
		{
			//Defining return entities
			List<string> result = null;

			//Query strings
            string query = @"select distinct a.action_name
							from control_event as ce inner join
							control as c on ce.control = c.id
							inner join action as a on ce.action = a.id
							where c.control_name = @ControlType ORDER BY ACTION_NAME ASC";

			// DISTINCT collapses the many events that share an action into one name per action,
			// and the names come back sorted by ACTION_NAME.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query);

				dbAccessor.AddInParameter(sqlCmd, "@ControlType", DbType.String, controlName);

				result = new List<string>();

				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
				{
					while (reader.Read())
					{
						String actionName = String.Empty;
						// Convert.ToString turns a DBNull into an empty string, so a NULL action
						// name would be added as "" rather than null.
						actionName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						result.Add(actionName);
					}
				}
				return result;
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
		}

        /// <summary>
		/// Gets the details of all the forms that exist in the given solution
		/// </summary>
		/// <param name="solutionId">ID of the solution to get the forms</param>
		/// <returns>A collection of form identities</returns>
		public FormCollection RetrieveSolutionForms(int solutionId)
		{
            //Defining return entities
            FormCollection result = null;

			//Query strings
            string queryString = @"SELECT ID, NAME, FILE_NAME, LAST_MODIFIED_BY_USER,
						 LAST_MODIFIED_DATE_TIME, LOCKED_BY 
						FROM FORM WHERE SOLUTION_ID = @SolutionID ORDER BY NAME ASC";

			// Column 0 (ID) is taken through BinaryConverter here, as form ids are in
			// GetFormsUsingFormReference.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand command = dbAccessor.GetSqlStringCommand(queryString);

				//Adding parameters to the query
				dbAccessor.AddInParameter(command, "@SolutionID", DbType.Int32, solutionId);

                // The collection is created after the command is built, so a solution with no
                // forms yields an empty FormCollection.
                result = new FormCollection();
				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
                        Form form = new Form();
                        // Form does not get a FormIdentity from this code until it is assigned
                        // here, and Id and Name are set on it right after.
                        form.FormIdentity = new FormIdentity();
                        form.FormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        form.FormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						form.FileName = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

						// LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE_TIME and LOCKED_BY may each be
						// NULL for a form. Each is assigned only when present, so missing values
						// keep the Form defaults.
						if(!reader.IsDBNull(3))
							form.LastModifiedByUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));

						// Comparing the column value with DBNull.Value is the same test as the
						// IsDBNull call above, written differently.
						if(reader.GetColumnValue(4) != System.DBNull.Value)
							form.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

						if(reader.GetColumnValue(5) != System.DBNull.Value)
						{
							// Forms carry their lock holder as a ResourceIdentity with Id, while
							// solutions use a ResourceRefEntity with ID; both hold the
							// BinaryConverter string.
							form.LockedBy = new ResourceIdentity();
							form.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
        }

                        result.Add(form);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

        /// <summary>
		/// Gets the details of a solution
		/// </summary>
		/// <param name="solutionId">ID of the solution to get the details</param>
		/// <returns>The solution details</returns>
		public SolutionEntity RetrieveSolutionDetails(int solutionId)
		{
			//Defining return entities
			SolutionEntity result = new SolutionEntity();

			//Query strings
            string queryString = @"SELECT NAME, WORKING_DIRECTORY, DEPLOY_DIRECTORY, STYLE_TEMPLATE_ID, 
						HEADER_TEXT, HEADER_IMAGE_LOCATION, HEADER_IMAGE_WIDTH, HEADER_FONT,
						HEADER_HEIGHT,HEADER_USE_TEXT, HEADER_USE_IMAGE, NAVIGATION_DATA, 
						HEADER_IMAGE_ALIGN, HEADER_TEXT_ALIGN,
						LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER,
						HEADER_FONT_SIZE, HEADER_FONT_STYLE, HEADER_FONT_STRIKE, HEADER_FONT_ULINE, 
						LOCKED_BY, HEADER_FORM, AJAX_ENABLED,SETTINGS,HEADER_WIDTH_TYPE 
						FROM SOLUTION WHERE ID = @SolutionID";

			// result is created before the query runs, so an unknown solutionId returns a
			// SolutionEntity full of defaults, not null; only the absence of a name shows the row
			// was missing.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand command = dbAccessor.GetSqlStringCommand(queryString);

				//Adding parameters to the query
				dbAccessor.AddInParameter(command, "@SolutionID", DbType.Int32, solutionId);

				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
				{

					// Each row is written into the same result, so if several rows matched the id,
					// the last one read would win.
					while (reader.Read())
					{
						// ID is not in this SELECT list, so the id comes from the parameter, and
						// every ordinal below is shifted by one against RetrieveSolutions.
						result.SolutionId = solutionId;
						result.SolutionName = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						result.WorkingDirectory = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						result.DeployDirectory = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						result.TemplateId = Convert.ToInt32(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

						// Columns are read out of SELECT order, with 13 (HEADER_TEXT_ALIGN) next
						// to the text and 12 (HEADER_IMAGE_ALIGN) next to the image. Any change to
						// the SELECT list must be matched in these ordinals.
						if (!reader.IsDBNull(4))
							result.HeaderText = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(13))
							result.HeaderTextAlign = Convert.ToString(reader.GetColumnValue(13), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(5))
							result.HeaderImageLocation = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(6))
							result.HeaderImageWidth = Convert.ToInt32(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						
						if (!reader.IsDBNull(12))
							result.HeaderImageAlign = Convert.ToString(reader.GetColumnValue(12), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(7))
							result.HeaderFont = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(8))
							result.HeaderHeight = Convert.ToInt32(reader.GetColumnValue(8), CultureInfo.InvariantCulture);

						// HEADER_USE_TEXT has no DBNull check; Convert.ToInt16 throws
						// InvalidCastException on a DBNull. Only a stored 1 gives true, while 0 or
						// 2 both give false.
						if (Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture) == 1)
							result.HeaderUseText = true;
						else
							result.HeaderUseText = false;

						// HEADER_USE_IMAGE follows the same rule: exactly 1 means true, any other
						// number means false.
						if (Convert.ToInt16(reader.GetColumnValue(10), CultureInfo.InvariantCulture) == 1)
							result.HeaderUseImage = true;
						else
							result.HeaderUseImage = false;

						if (!reader.IsDBNull(11))
							result.MenuDetails = Convert.ToString(reader.GetColumnValue(11), CultureInfo.InvariantCulture);

                        if (!reader.IsDBNull(15))
                        {
                            // In this query LAST_MODIFIED_BY_USER is read as bytes, as
                            // RetrieveSolutions reads it.
                            result.LastModifiedUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(15));
                        }

						// LAST_MODIFIED_DATE_TIME is checked for NULL here, while
						// RetrieveSolutions converts it without a check.
						if (!reader.IsDBNull(14))
							result.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(14), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(16))
							result.HeaderFontSize = Convert.ToInt32(reader.GetColumnValue(16), CultureInfo.InvariantCulture);

						if (!reader.IsDBNull(17))
							result.HeaderFontStyle = Convert.ToString(reader.GetColumnValue(17), CultureInfo.InvariantCulture);

						// Convert.ToBoolean on an Int16 is true for any nonzero value, so a stored
						// 2 gives true here, unlike HEADER_USE_TEXT above, which is true only for
						// exactly 1.
						if (!reader.IsDBNull(18))
							result.HeaderFontStrike = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(18), CultureInfo.InvariantCulture));

						if (!reader.IsDBNull(19))
							result.HeaderFontULine = Convert.ToBoolean(Convert.ToInt16(reader.GetColumnValue(19), CultureInfo.InvariantCulture));

						if ((reader.IsDBNull(20) == false))
						{
							result.LockedBy = new ResourceRefEntity();
							result.LockedBy.ID = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(20));
						}

						if (!reader.IsDBNull(21))
							result.HeaderForm = Convert.ToString(reader.GetColumnValue(21), CultureInfo.InvariantCulture);

						// AJAX_ENABLED is converted without a DBNull check, and only 1 gives true.
						// In RetrieveSolutions a NULL leaves the default and any nonzero value
						// gives true.
						result.AjaxEnabled = (Convert.ToInt16(reader.GetColumnValue(22), CultureInfo.InvariantCulture) == 1);

						if (!reader.IsDBNull(23))
                        {
                            // The same XML deserialisation as in RetrieveSolutions; a NULL keeps
                            // the default Settings.
                            result.Settings = (SolutionSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(23), CultureInfo.InvariantCulture), typeof(SolutionSettings));
                        }

                        if (!reader.IsDBNull(24))
                        {
                            result.HeaderWidthType = Convert.ToInt16(reader.GetColumnValue(24), CultureInfo.InvariantCulture);
                        }
                    }
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

        /// <summary>
		/// Retrieves the site languages.
		/// </summary>
		/// <param name="siteIdentity">The site identity.</param>
		/// <returns>A collection of site languages</returns>
		public SiteLanguageCollection RetrieveSiteLanguages(SiteIdentity siteIdentity)
		{          
			// result is created before the try, so a site with no language rows returns an empty
			// collection.
			SiteLanguageCollection result = new SiteLanguageCollection();
			try
			{
				//Argument Validation
				ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

				// siteIdentityNameExists is true when Name is null or empty, so the branch below
				// calls GetSiteIdentity only when a Name has been given.
				Boolean siteIdentityNameExists = String.IsNullOrEmpty(siteIdentity.Name);
				string query = @"SELECT SITE_ID, LANGUAGE, NEUTRAL FROM SITE_LANGUAGE WHERE SITE_ID = @SiteId";

				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query.ToString());
				if (!siteIdentityNameExists)
				{
					// GetSiteIdentity gets the same siteIdentity object and runs before its Id is
					// converted into the @SiteId parameter.
					GetSiteIdentity(siteIdentity);
				}
				// The site id is bound as bytes from its BinaryConverter string, in the same form
				// the other id columns in this class use.
				dbAccessor.AddInParameter(sqlCmd, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));

				using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
				{
					while (reader.Read())
					{
						SiteLanguage siteLanguage = new SiteLanguage();
						// Column 0, SITE_ID, is selected but not copied; only LANGUAGE and NEUTRAL
						// fill each SiteLanguage. With no ORDER BY, rows come back in whatever
						// order the server returns them.
						siteLanguage.Language = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						// NEUTRAL becomes a boolean, with any nonzero value read as true.
						siteLanguage.IsNeutral = Convert.ToBoolean(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						result.Add(siteLanguage);
					}
				}

			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

        /// <summary>
		/// Gets the recent modified solutions
		/// </summary>
		/// <param name="lastModifiedUser"></param>
		/// <returns></returns>
		public SolutionEntityCollection RetrieveRecentSolutions(String lastModifiedUser)
		{
			//Defining return entities
			SolutionEntityCollection result = null;

			//Query strings
            string queryString = @"SELECT TOP 15 ID, NAME, WORKING_DIRECTORY, DEPLOY_DIRECTORY, 
							STYLE_TEMPLATE_ID, LAST_MODIFIED_DATE_TIME, 
							LAST_MODIFIED_BY_USER FROM SOLUTION 
							WHERE LAST_MODIFIED_BY_USER = @UserID ORDER BY LAST_MODIFIED_DATE_TIME DESC";

			// TOP 15 with ORDER BY LAST_MODIFIED_DATE_TIME DESC returns at most the 15 most
			// recently modified solutions of that user, newest first; a user with 20 solutions
			// gets the latest 15.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand command = dbAccessor.GetSqlStringCommand(queryString);

				// The user is passed as binary, as other queries in this class read the same column.
				dbAccessor.AddInParameter(command, "@UserID", DbType.Binary, BinaryConverter.ConvertStringToByte(lastModifiedUser));

				result = new SolutionEntityCollection();
				
				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
				{
					while (reader.Read())
					{
						// Only the first seven solution fields are read here. LockedBy,
						// HeaderForm, AjaxEnabled, Settings and HeaderWidthType keep the
						// SolutionEntity defaults.
						SolutionEntity solution = new SolutionEntity();
						solution.SolutionId = Convert.ToInt32(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						solution.SolutionName = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						solution.WorkingDirectory = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						solution.DeployDirectory = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						solution.TemplateId = Convert.ToInt32(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
						solution.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						solution.LastModifiedUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(6));
						result.Add(solution);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

		/// <summary>
		///  Gets the Connection Strings
		/// </summary>
		/// <returns></returns>
		public List<string> RetrieveConnectionStrings()
		{
			//Defining return entities
			List<string> result = null;

            //Query strings
			string query = "SELECT CONN_STRING FROM CONNECTIONS";
			// The query has no filter or ORDER BY, so every CONNECTIONS row is returned in server
			// order.
			try
			{
				//Initializing variables
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				//Command using query string created above
				DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query);

				result = new List<string>();

				//Executing the query by passing the command created above
				using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
				{
					while (reader.Read())
					{
						String connection = String.Empty;
						// A NULL CONN_STRING is converted to an empty string and still added to
						// the list.
						connection = Convert.ToString(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
						result.Add(connection);
					}
				}
			}
			catch (DbException dbEx)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
			}
			return result;
		}

        /// <summary>
		/// Gets the list of forms identity using the form reference (which will normally be a behavior id or webservice id - depending on the reference type)
		/// since we need the details (id and name) of forms which use the behavior or webservice
		/// </summary>
		/// <param name="formReference">Reference entity containing reference id and type</param>
		/// <returns>The collection of form identities</returns>
		public FormIdentityCollection GetFormsUsingFormReference(FormReference formReference)
		{
            // Arguments validation
            ArgumentValidator.ValidateForNotNull("formsReference", formReference);
            // Validation happens before the try, so a null reference or an empty ReferenceId fails
            // here without a database call.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formsReference Id", formReference.ReferenceId);
            FormIdentityCollection result = new FormIdentityCollection();

            // The inner query keeps each form id only at its highest VERSION, and the outer join
            // matches references recorded on that version alone. If form A has versions 1 and 2
            // and the reference exists only on version 1, A is not returned.
            string query = @"SELECT LATESTFORM.ID, LATESTFORM.NAME, LATESTFORM.VERSION 
                           FROM FORM_REFERENCE FR INNER JOIN 
                           (SELECT F1.ID, F1.NAME, F1.VERSION
                            FROM FORM F1 INNER JOIN (SELECT ID, MAX(VERSION) AS VERSION FROM FORM GROUP BY ID) F2 
                            ON F1.ID = F2.ID AND F1.VERSION = F2.VERSION) LATESTFORM
                           ON FR.FORM_ID = LATESTFORM.ID AND FR.VERSION = LATESTFORM.VERSION
                           WHERE FR.REF_TYPE = @RefType
                           AND FR.REF_ID = @RefId";

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand sqlCmd = dbAccessor.GetSqlStringCommand(query);
                // ReferenceType is cast to short to match the Int16 REF_TYPE parameter, in the
                // same way IsWebServiceReferenceInUse binds FormDependencyType.WebService.
                dbAccessor.AddInParameter(sqlCmd, "@RefType", DbType.Int16, (short)formReference.ReferenceType);
                dbAccessor.AddInParameter(sqlCmd, "@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(formReference.ReferenceId));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(sqlCmd))
                {
                    while (reader.Read())
                    {
                        FormIdentity entity = new FormIdentity();
                        entity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        entity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // VERSION is read as a Double, so a version such as 2.5 keeps its
                        // fraction.
                        entity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        result.Add(entity);
                    }
                }
            }
            catch (DbException dbEx)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.QueryExecutionDbFailure, dbEx);
            }
            // No ORDER BY is given, so forms come back in server order; an id with no matching
            // reference gives an empty collection.
            return result;
        }
        #endregion
    }
}
