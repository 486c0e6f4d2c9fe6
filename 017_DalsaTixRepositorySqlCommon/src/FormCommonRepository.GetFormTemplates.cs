/*
 * Reads forms, form templates and per-user recent-form lists from the main database and maps each
 * result row, column by column in index order, onto model objects. Methods that query directly
 * each build a DatabaseAccessor on MainDBConnectionString, run one parameterized statement and
 * wrap any DbException with ErrorCode.DatabseError. Binary ID columns are turned into strings by
 * BinaryConverter, and string IDs are turned back into bytes for parameters. Template queries keep
 * only the highest VERSION per ID. GetForm(FormIdentity) and GetLatestReleasedForm first turn a
 * version of 0 into a real version and then hand off to InternalGetForm.
 */
#region Using Directives

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

#endregion Using Directives

namespace DalsaTix.Repository.SqlCommon
{
	#region FormCommonRepository

	/// <summary>
	/// This class contains all the common repository functionalities related to Form objects.
	/// </summary>
	public partial class FormCommonRepository : BaseRepository, IFormRepository
	{
		#region Public Types

		#region GetForm
		/// <summary>
		/// This method gets the Form based on the id and version
		/// </summary>
		/// <param name="form">The form to be retrieved</param>
		public void GetForm(Form form)
		{
			// The caller's form is both the lookup key (FormIdentity.Name and Version) and the
			// object that gets filled in place; nothing new is returned.
			ArgumentValidator.ValidateForNotNull("form", form);

			try
			{
				// The header form and localisation are LEFT JOINed so a form without either still
				// returns a row, while the INNER JOIN on FORM_TYPE drops any form whose
				// BASE_FORM_TYPE has no type row; the reads below depend on the select list order
				// 0 to 11.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

				//Add Form Data Query
				string commandText = @"SELECT MAINFORM.ID, 
                                          MAINFORM.VERSION, 
                                          MAINFORM.FORM_DATA,
                                          LOCALISEDFORM.LOCALISED_STRINGS,
                                          LOCALISEDFORM.LANGUAGE,
                                          MAINFORM.HEADER_FORM_ID,                                      
                                          HEADERFORM.VERSION,
                                          HEADERFORM.NAME,                                          
										  TYPE.FORM_TYPE,
                                          MAINFORM.STATUS,
                                          MAINFORM.LAST_MODIFIED_DATE_TIME,
                                          MAINFORM.INTERNAL_MODIFIED_DATE_TIME
                                  FROM FORM MAINFORM 
                                      LEFT JOIN FORM HEADERFORM 
                                          ON MAINFORM.HEADER_FORM_ID = HEADERFORM.ID 
                                      LEFT OUTER JOIN UI_LOCALISATION LOCALISEDFORM
                                          ON MAINFORM.ID = LOCALISEDFORM.OWNER_ID AND MAINFORM.VERSION = LOCALISEDFORM.VERSION
                                      INNER JOIN FORM_TYPE TYPE
                                          ON MAINFORM.BASE_FORM_TYPE = TYPE.ID
                                 WHERE MAINFORM.NAME = @Name And MAINFORM.VERSION = @Version";
				// Name and version together pick one form version; the version is sent as
				// DbType.Decimal.
				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, form.FormIdentity.Name);
				dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);

				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					// Only the first row is read. When several UI_LOCALISATION rows match the same
					// ID and version, which language is used depends on row order, because the
					// query has no ORDER BY.
					if (reader.Read())
					{
						// The form type is read first because FormFactory needs it to build the
						// right Form object from the FORM_DATA text.
						form.FormType = (FormType)(Convert.ToInt16(reader.GetColumnValue(8), CultureInfo.InvariantCulture));
						string formData = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// dataForm is only a source of values: the layout, columns, actions, rules
						// and name are copied from it, while Id and Version come from the table
						// columns.
						Form dataForm = FormFactory.CreateFormBasedOnTypeAndData(form.FormType, formData);
						form.FormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						form.FormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						form.FormIdentity.Name = dataForm.FormIdentity.Name;
						form.Title = dataForm.Title;
						form.Width = dataForm.Width;
						form.Height = dataForm.Height;
						form.LastModifiedByUser = dataForm.LastModifiedByUser;
						form.Columns = dataForm.Columns;
						form.Actions = dataForm.Actions;
						// If the localisation LEFT JOIN found no row, this column is DBNull and
						// Convert.ToString turns it into an empty string.
						form.Language = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);

						// As with Language, a missing localisation row reaches ResXDataGenerator
						// as an empty string.
						string localizedStrings = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
						form.LocalisedStringCollection = ResXDataGenerator.GetLocalisedStringsFromXml(localizedStrings);
						form.DisplayRules = dataForm.DisplayRules;
						//retrieve header form identity if header form exists
						if (!reader.IsDBNull(5))
						{
							// The header identity is created only when HEADER_FORM_ID is not null;
							// otherwise form.HeaderIdentity keeps whatever value it already had.
							form.HeaderIdentity = new FormIdentity();
							form.HeaderIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
							form.HeaderIdentity.Version = Convert.ToDouble(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
							form.HeaderIdentity.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
						}
						// The status and both timestamps are read from the main form row, not from
						// the deserialized data.
						form.Status = (FormStatus)(Convert.ToInt16(reader.GetColumnValue(9), CultureInfo.InvariantCulture));
						form.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
						form.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(11), CultureInfo.InvariantCulture);
					}
					else
					{
						// No row for this name and version is reported as a user-facing
						// FormCannotBeFound error that carries the form name.
						throw ExceptionHandler.CreateUserException(ErrorCode.FormCannotBeFound, null, form.FormIdentity.Name);
					}
				}

				if(form != null)
				{
					// The security data is loaded after the using block has closed the first
					// reader, so the two reads never overlap on this accessor.
					GetFormSecurityData(form);
				}
			}
			catch (DbException exception)
			{
				// Low-level database errors are replaced by a system exception that keeps the
				// DbException as its cause.
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}
		}
		#endregion
		#region IsFormTemplateLocked
		/// <summary>
		/// This method checks whether the FormTemplate has been locked or not
		/// </summary>
		/// <param name="formTemplateIdentity">formTemplateIdentity</param>
		public ResourceIdentity IsFormTemplateLocked(FormTemplateIdentity formTemplateIdentity)
		{
			// Both the identity and its Id are required, because the Id is converted to bytes for
			// the lookup.
			ArgumentValidator.ValidateForNotNull("formIdentity", formTemplateIdentity);
			ArgumentValidator.ValidateForNotNull("formIdentity ID", formTemplateIdentity.Id);
			// When no locked row is found, this freshly constructed identity is returned
			// unchanged, so its Id stays at the constructor default.
			ResourceIdentity resourceIdentity = new ResourceIdentity();
			try
			{
				// The lock is checked on the highest version only. Example: version 1 has
				// LOCKED_BY set and version 2 does not, so the query returns no row and the
				// template counts as unlocked.
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
				//select Form Query
				string commandText = @"SELECT LOCKED_BY FROM FORM_TEMPLATE WHERE 
							ID = @FormTemplateId 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = @FormTemplateId)
							AND LOCKED_BY IS NOT NULL ";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(dbCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));

				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					// At most the latest-version row can match; if several did, the last one read
					// would win.
					while (reader.Read())
					{
						resourceIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}
			return resourceIdentity;
		}
		#endregion
		#region GetFormTemplates
		/// <summary>
		/// This method gets the list of FormTemplate based on the categoryTemplateId
		/// </summary>
		/// <param name="formTemplateFilter">formTemplateFilter</param>
		public FormTemplateSummaryCollection GetFormTemplates(FormTemplateFilter formTemplateFilter)
		{
			// CategoryIdentity must be present, but its Id may be empty; an empty Id changes the
			// WHERE clause below.
			ArgumentValidator.ValidateForNotNull("filter", formTemplateFilter);
			ArgumentValidator.ValidateForNotNull("filter Category", formTemplateFilter.CategoryIdentity);
			FormTemplateSummaryCollection formTemplateSummaryCollection = new FormTemplateSummaryCollection();
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
				StringBuilder stringBuilder = new StringBuilder();
				// The CTE DT joins each template at its highest version with its category, its
				// source-control items and the resource that holds the lock; several
				// source-control rows can give several DT rows for one template.
				stringBuilder.Append(@"WITH DT AS (SELECT DISTINCT FT.ID AS FTID, FT.NAME AS FTNAME,
                                 FT.VERSION AS FTVERSION, 
                                 FT.LOCKED_BY AS FTLOCKEDBY,
                                 FT.CATEGORY_ID AS FTCATEGORYID,
                                 RESOURCE.RESOURCE_NAME AS RESOURCENAME,
                                 RESOURCE.RESOURCE_TYPE AS RESOURCETYPE,
                                 SC_ITEM.STATUS AS ITEMSTATUS
                                 FROM FORM_TEMPLATE FT LEFT OUTER JOIN CATEGORY CATEGORY ON FT.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                 LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = FT.ID
                                 LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FT.LOCKED_BY INNER JOIN (SELECT FORM_TEMPLATE.ID,  Max(FORM_TEMPLATE.VERSION) LatestVersion FROM FORM_TEMPLATE GROUP BY ID) LatestForm ON FT.ID = LatestForm.ID AND FT.Version = LatestForm.LatestVersion");
				// IgnoreMaintenanceAccess true gives a LEFT OUTER join, so templates without a
				// matching read token are still listed. Otherwise the INNER join keeps only
				// templates where the resource, or a group it belongs to, holds a token of
				// @AccessType for that version.
				if (formTemplateFilter.IgnoreMaintenanceAccess)
				{
					stringBuilder.Append(" LEFT OUTER ");
				}
				else
				{
					stringBuilder.Append(" INNER ");
				}
				stringBuilder.Append(" JOIN ACCESS_TOKEN on ACCESS_TOKEN.OWNER_ID = FT.ID and ACCESS_TOKEN.VERSION = FT.VERSION and ACCESS_TOKEN.ACCESS_TYPE = @AccessType");
				stringBuilder.Append(@" AND (ACCESS_TOKEN.RESOURCE_ID = @RESOURCEID OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
                               GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceId)) ");

				// Starts empty; it is replaced through the out parameter only when a category
				// clause is generated.
				DatabaseParameterCollection parameterCollection = new DatabaseParameterCollection();
				if (formTemplateFilter != null)
				{
					SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();
					// The generator is told to test FT.CATEGORY_ID for the category and FT.NAME
					// for the search text.
					SearchTextFilter searchTextFilter = new SearchTextFilter { Category = formTemplateFilter.CategoryIdentity, SearchText = formTemplateFilter.SearchText, Resource = formTemplateFilter.ResourceIdentity, CategoryColumn = "FT.CATEGORY_ID", SearchColumn = "FT.NAME" };
					// A category counts as specified only when its Id is non-empty, not just when
					// the object exists.
					bool isCategoryIdSpecified = formTemplateFilter.CategoryIdentity != null && !string.IsNullOrEmpty(formTemplateFilter.CategoryIdentity.Id);

					if (isCategoryIdSpecified)
					{
						// The generated clause is appended straight after the join text, and the
						// parameters it refers to come back through parameterCollection.
						stringBuilder.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parameterCollection));
					}
					else
					{
						// Without a category, a bare WHERE is written, and UseTouchEnabled is
						// forced on the caller's filter object so that a condition always follows
						// it. Example: CategoryIdentity.Id "" gives " WHERE  FT.TOUCH_ENABLED =
						// @TouchEnabled ".
						stringBuilder.Append(@" WHERE ");
						formTemplateFilter.UseTouchEnabled = true;
					}
					if (formTemplateFilter.UseTouchEnabled)
					{
						// AND is needed only when the category clause comes first. With a category
						// and UseTouchEnabled false, no touch condition is added.
						if (isCategoryIdSpecified)
						{
							stringBuilder.Append(@" AND ");
						}
						stringBuilder.Append(" FT.TOUCH_ENABLED = @TouchEnabled ");
					}
				}

				// Closes the CTE. The outer select groups on every column except the status and
				// keeps MAX(ITEMSTATUS), so each template appears once even with several
				// source-control rows. Results are sorted by name.
				stringBuilder.Append(") (SELECT FTID, FTNAME, FTVERSION, FTLOCKEDBY, FTCATEGORYID, RESOURCENAME, RESOURCETYPE, MAX(ITEMSTATUS) AS ITEM_STATUS FROM dt GROUP BY FTID, FTNAME, FTVERSION, FTLOCKEDBY, FTCATEGORYID, RESOURCENAME, RESOURCETYPE) ORDER BY FTNAME ASC");

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(stringBuilder.ToString());

				// @TouchEnabled is bound under the same condition that wrote it into the SQL, so
				// the text and the parameters stay in step.
				if (formTemplateFilter != null && formTemplateFilter.UseTouchEnabled)
				{
					dbAccessor.AddInParameter(dbCommand, "@TouchEnabled", DbType.Boolean, formTemplateFilter.TouchEnabled);
				}

				if (parameterCollection != null && parameterCollection.Count > 0) dbAccessor.AddInParameters(dbCommand, parameterCollection);
				// ResourceIdentity is dereferenced here without an earlier check, so the caller
				// must set it; the same value fills both the direct-token test and the
				// group-membership test.
				dbAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateFilter.ResourceIdentity.Id));
				dbAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, AccessType.Read);
				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						FormTemplateSummary formTemplateSummary = new FormTemplateSummary();
						formTemplateSummary.FormTemplateIdentity = new FormTemplateIdentity();
						formTemplateSummary.FormTemplateIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						formTemplateSummary.FormTemplateIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formTemplateSummary.FormTemplateIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);

						// LOCKED_BY and the resource name in column 5 come from the same LEFT
						// JOIN, so LockedBy is filled only when a lock exists.
						if (!reader.IsDBNull(3))
						{
							formTemplateSummary.LockedBy = new ResourceIdentity();
							formTemplateSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(3));
							formTemplateSummary.LockedBy.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						}
						if (!reader.IsDBNull(7))
						{
							// SourceControlStatus is set only when at least one source-control row
							// joined; otherwise it keeps its default.
							formTemplateSummary.SourceControlStatus = (SourceControlItemStatus)(Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture));
						}
						formTemplateSummaryCollection.Add(formTemplateSummary);
					}
				}
				return formTemplateSummaryCollection;
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}
		}

		/// <summary>
		/// Loads the highest version of each template whose ID appears in formTemplateIds, with its
		/// data, category, touch flag and last-modifier details.
		/// </summary>
		public FormTemplateCollection GetFormTemplates(StringCollection formTemplateIds)
		{
			ArgumentValidator.ValidateForNotNull("formTemplateIds", formTemplateIds);
			FormTemplateCollection formTemplateCollection = new FormTemplateCollection();

			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);
				//select Form Query
				string commandText = String.Empty;
				DatabaseCommand dbCommand = null;
				StringBuilder idParameterNames = new StringBuilder();
				int idIndex = 0;
				// The first pass builds numbered placeholders. The index grows only for non-empty
				// IDs, so ["a", "", "b"] gives "@FormTemplateId0, @FormTemplateId1".
				foreach (string formTemplateId in formTemplateIds)
				{
					if (string.IsNullOrEmpty(formTemplateId))
					{
						continue;
					}
					if (idIndex > 0)
					{
						idParameterNames.Append(", ");
					}
					idParameterNames.Append("@FormTemplateId").Append(idIndex.ToString(CultureInfo.InvariantCulture));
					idIndex++;
				}

				// The correlated subquery keeps only each ID's highest version, and FORM_DATA is
				// converted to NVARCHAR(MAX) with style 1. If no ID is non-empty, the IN list is
				// empty.
				commandText = @"SELECT FORM_TEMPLATE1.ID, 
                                   FORM_TEMPLATE1.VERSION, 
                                   CONVERT(NVARCHAR(MAX), FORM_TEMPLATE1.FORM_DATA, 1),
                                   FORM_TEMPLATE1.LOCKED_BY,
                                   FORM_TEMPLATE1.CATEGORY_ID,
                                   FORM_TEMPLATE1.LAST_MODIFIED_DATE_TIME, FORM_TEMPLATE1.NAME, FORM_TEMPLATE1.TOUCH_ENABLED, FORM_TEMPLATE1.LAST_MODIFIED_BY_USER,RESOURCE.RESOURCE_NAME
                                   FROM FORM_TEMPLATE FORM_TEMPLATE1
                                    LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FORM_TEMPLATE1.LAST_MODIFIED_BY_USER
                        WHERE FORM_TEMPLATE1.VERSION = (SELECT MAX(FORM_TEMPLATE2.VERSION) FROM FORM_TEMPLATE FORM_TEMPLATE2 WHERE FORM_TEMPLATE2.ID = FORM_TEMPLATE1.ID)   AND FORM_TEMPLATE1.ID IN (" + idParameterNames.ToString() + ") ";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				// The second pass must skip the same entries and restart numbering at 0, so each
				// placeholder written above is bound to the ID it was made for.
				idIndex = 0;
				foreach (string formTemplateId in formTemplateIds)
				{
					if (string.IsNullOrEmpty(formTemplateId))
					{
						continue;
					}
					dbAccessor.AddInParameter(dbCommand, "@FormTemplateId" + idIndex.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateId));
					idIndex++;
				}

				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						FormTemplate formTemplate = new FormTemplate();
						string formData = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// Every row is deserialized as FormType.FormTemplate; no type column is
						// read.
						formTemplate.FormData = FormFactory.CreateFormBasedOnTypeAndData(FormType.FormTemplate, formData);
						formTemplate.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						formTemplate.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						//retrieve category identity

						if (!reader.IsDBNull(4))
						{
							formTemplate.Category.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(4));
						}

						// The modified date, the name and the touch flag are read without DBNull
						// checks.
						formTemplate.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
						formTemplate.Identity.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
						formTemplate.TouchEnabled = Convert.ToBoolean(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

						// Id and Name are filled separately: a user ID with no matching
						// AW_RESOURCE row keeps its Id but gets the localized system user name.
						if (!reader.IsDBNull(8))
						{
							formTemplate.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(8));
						}

						if (!reader.IsDBNull(9))
						{
							formTemplate.LastModifiedBy.Name = Convert.ToString(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
						}
						else
						{
							// This fallback also applies when LAST_MODIFIED_BY_USER is null, since
							// the LEFT JOIN then finds no resource.
							formTemplate.LastModifiedBy.Name = Strings.GetString(StringName.SystemUserName);
						}

						formTemplateCollection.Add(formTemplate);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}

			return formTemplateCollection;
		}

		#endregion
		#region GetFormTemplates2

		/// <summary>
		/// This method gets the latest version of every FormTemplate with its name and data.
		/// </summary>
		public FormTemplateCollection GetFormTemplates2()
		{
			// This method takes no filter and applies no access-token check, so it returns the
			// highest version of every template in the table.
			FormTemplateCollection formTemplateCollection = new FormTemplateCollection();
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

				//select Form Query
				string commandText = string.Empty;
				DatabaseCommand dbCommand = null;

				// Only ID, VERSION, FORM_DATA and NAME are selected, so lock, category and
				// modifier fields on the results are not filled.
				commandText = @"SELECT FORM_TEMPLATE1.ID, 
                                   FORM_TEMPLATE1.VERSION, 
                                   CONVERT(NVARCHAR(MAX), FORM_TEMPLATE1.FORM_DATA, 1),
                                   FORM_TEMPLATE1.NAME
                                   FROM FORM_TEMPLATE FORM_TEMPLATE1
                        WHERE FORM_TEMPLATE1.VERSION = (SELECT MAX(FORM_TEMPLATE2.VERSION) FROM FORM_TEMPLATE FORM_TEMPLATE2 WHERE FORM_TEMPLATE2.ID = FORM_TEMPLATE1.ID)";

				dbCommand = dbAccessor.GetSqlStringCommand(commandText);

				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						FormTemplate formTemplate = new FormTemplate();
						string formData = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						formTemplate.FormData = FormFactory.CreateFormBasedOnTypeAndData(FormType.FormTemplate, formData);
						formTemplate.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						formTemplate.Identity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formTemplate.Identity.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

						formTemplateCollection.Add(formTemplate);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}

			return formTemplateCollection;
		}
		#endregion

		#region GetForm
		/// <summary>
		/// This method gets the form content from database
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		/// <returns>form</returns>
		public Form GetForm(FormIdentity formIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
			// A version of 0 means the caller gave none. The resolved version is written back into
			// the caller's formIdentity before loading, so the caller sees it afterwards.
			if (formIdentity.Version == 0)
			{
				//form versioning. Get the logged in version so that data belonging to that version is loaded and
				//displayed in the form
				formIdentity.Version = this.GetLatestFormVersion(formIdentity);
			}
			return InternalGetForm(formIdentity);
		}
		#endregion GetForm

		#region GetAssociatedCategoryForForm
		/// <summary>
		/// This method gets an associated category for the given form. If there is no associated category found, it returns a
		/// NULL.
		/// </summary>
		/// <param name="formIdentity">form identity </param>
		/// <returns>CategoryIdentity</returns>
		public CategoryIdentity GetAssociatedCategoryForForm(FormIdentity formIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
			// The helper's result is returned as is, which per the summary may be null when no
			// category is associated.
			CategoryIdentity categoryIdentity = InternalGetAssociatedCategoryForForm(formIdentity);
			return categoryIdentity;
		}
		#endregion GetAssociatedCategoryForForm

		#region GetFormTemplate
		/// <summary>
		/// This method gets the form template content from database
		/// </summary>
		/// <param name="formTemplateIdentity">Form template identity</param>
		/// <returns>Form template</returns>
		public FormTemplate GetFormTemplate(FormTemplateIdentity formTemplateIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
			// After the null check, all of the lookup is done by InternalGetFormTemplate.
			return InternalGetFormTemplate(formTemplateIdentity);
		}
		#endregion GetFormTemplate

		#region GetLatestReleasedForm
		/// <summary>
		/// This method gets form for the given form identity
		/// </summary>
		/// <param name="formIdentity">form identity</param>
		public Form GetLatestReleasedForm(FormIdentity formIdentity)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

			// As in GetForm, a version of 0 is resolved and stored on the caller's identity. Here
			// the lookup goes through GetLatestRuntimeFormVersionAndId with false.
			if (formIdentity.Version == 0)
			{
				//get the latest release version of the form
				formIdentity.Version = this.GetLatestRuntimeFormVersionAndId(formIdentity, false);
			}

			return InternalGetForm(formIdentity);
		}
		#endregion
		#region GetRecentForms
		/// <summary>
		/// This method gets the recent forms edited by the user.
		/// </summary>
		/// <param name="resourceIdentity">resource identity (user id)</param>
		/// <param name="numberOfForms">number of forms to be retrieved</param>
		public RecentFormCollection GetRecentForms(ResourceIdentity resourceIdentity, Int32 numberOfForms)
		{
			ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
			RecentFormCollection recentFormCollection = new RecentFormCollection();
			try
			{
				DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.Main);

				// ROW_NUMBER picks each form's most recently modified row, and only then is the
				// user filter applied. Example: form A edited by this user at 10:00 and by someone
				// else at 11:00 has its 11:00 row as RECORD 1, so A is left out. TOP limits the
				// newest-first result.
				string commandText = @"SELECT TOP (@NumberOfForms) FORM.ID, FORM.NAME, FORM.VERSION, FORM.LAST_MODIFIED_DATE_TIME, FORM.FORM_TYPE, FORM.LOCKED_BY FROM 
                            (SELECT FORM.NAME, FORM.ID, FORM.VERSION, FORM.LAST_MODIFIED_BY_USER, FORM.LAST_MODIFIED_DATE_TIME, FORM_TYPE.FORM_TYPE, FORM.LOCKED_BY, ROW_NUMBER() OVER 
                            (PARTITION BY FORM.ID ORDER BY LAST_MODIFIED_DATE_TIME DESC) AS RECORD FROM FORM
                                INNER JOIN 
                                FORM_TYPE
                                ON FORM.BASE_FORM_TYPE = FORM_TYPE.ID) 
                            AS FORM WHERE RECORD = 1 AND LAST_MODIFIED_BY_USER = @User ORDER BY FORM.LAST_MODIFIED_DATE_TIME DESC";

				DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandText);
				dbAccessor.AddInParameter(dbCommand, "@User", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
				// numberOfForms feeds TOP, so 0 returns no rows.
				dbAccessor.AddInParameter(dbCommand, "@NumberOfForms", DbType.Int32, numberOfForms);
				using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
				{
					while (reader.Read())
					{
						RecentForm recentForm = new RecentForm();
						// Only the ID, name, version, type and lock are mapped;
						// LAST_MODIFIED_DATE_TIME is used in the SQL for ordering.
						recentForm.Identity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
						recentForm.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
						recentForm.Identity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
						recentForm.FormType = (FormType)(Convert.ToInt16(reader.GetColumnValue(4), CultureInfo.InvariantCulture));

						// LockedBy is created only for locked forms and gets just an Id, because
						// this query has no resource-name join.
						if (!reader.IsDBNull(5))
						{
							recentForm.LockedBy = new ResourceIdentity();
							recentForm.LockedBy.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(5));
						}

						recentFormCollection.Add(recentForm);
					}
				}
			}
			catch (DbException exception)
			{
				throw ExceptionHandler.CreateSystemException(ErrorCode.DatabseError, exception);
			}

			return recentFormCollection;
		}
		#endregion
		#endregion
	}
	#endregion
}
