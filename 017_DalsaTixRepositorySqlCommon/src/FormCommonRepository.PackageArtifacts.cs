/*
 * Reads package artifacts from SQL Server: identity lists of forms, navigation menus, sites,
 * themes and form templates, chosen by category list and/or last-modified date range. It also
 * loads a single form variant, resolves a variant identity from a form name and a variant name,
 * and gathers form associations for a chosen filter. Each database method opens a DatabaseAccessor
 * on MainDBConnectionString, builds SQL text, binds its parameters, and reads rows into model
 * objects. Binary ID columns are turned into strings with BinaryConverter. A DbException is
 * rethrown as a system exception with ErrorCode.CouldNotExecuteSqlStatement.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Integration.Common.Xml;

namespace DalsaTix.Repository.SqlCommon {
	public partial class FormCommonRepository : BaseRepository, IFormRepository {

		/// <summary>
		/// Returns the highest active version of each form, selected by category and/or
		/// modification date. UseCategoryFilter is checked first, so when both flags are set the
		/// SQL has no date condition. The date branch is split on whether a category list exists,
		/// so the IN clause appears only when there are categories to put in it.
		/// </summary>
		public FormIdentityCollection GetFormIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter) {
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			string categories = null;
			string commandText = null;
			// A null or empty category list leaves categories null, and later branches test that
			// null as "no category restriction". The joined values are placed directly into the IN
			// clause text, not bound as parameters.
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			FormIdentityCollection formIdentityCollection = new FormIdentityCollection();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// create sql string command
				if (packageArtifactFilter.UseCategoryFilter) {
					// Asking for a category filter with no categories returns the empty collection
					// before any command is built or sent.
					if (categories == null)
						return formIdentityCollection;

					// The correlated subquery keeps a row only if its VERSION is the highest
					// version among rows with the same ID and STATUS 1. For example, a form stored
					// as 1.0 and 2.0, both with status 1, yields only the 2.0 row.
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM F WHERE
                            F.CATEGORY_ID in ( " + categories + ") AND F.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = F.ID AND STATUS = " +
										1.ToString(CultureInfo.InvariantCulture) + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null) {
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM F WHERE
                            F.CATEGORY_ID in ( " + categories + ") AND F.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = F.ID AND STATUS = " + 1.ToString(CultureInfo.InvariantCulture) + ") AND " +
									"LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";

					// Without an end date the range is open-ended from the start date onward. With
					// one, both bounds are inclusive.
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null) {
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM F WHERE
                            F.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = F.ID AND STATUS = " + 1.ToString(CultureInfo.InvariantCulture) + ") AND " +
									"LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				// Parameters are bound whenever the date flag is set. Their names must match the
				// @StartLastModifiedDate and @EndLastModifiedDate placeholders written into the
				// date branches above.
				if (packageArtifactFilter.UseModifiedDateFilter) {
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dataReader.Read()) {
						FormIdentity formIdentity = new FormIdentity();
						// Column 0 holds the ID as binary. It is cast to byte[] and converted to
						// the string form the identity model uses.
						formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						formIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						// Rows go in through AddUniqueForm, in the order the reader returns them.
						formIdentityCollection.AddUniqueForm(formIdentity);
					}
				}
			}
			catch (DbException ex) {
				// Only DbException is translated here. Any other exception, such as a failed cast
				// on a column value, propagates unchanged.
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			// Returns an empty collection when the query matches no rows.
			return formIdentityCollection;
		}

		/// <summary>
		/// Same branching as the form lookup, run against NAVIGATION. There is no version subquery,
		/// so every matching row is read. The ID comes from the NAV_ID column.
		/// </summary>
		public NavigationMenuIdentityCollection GetNavigationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter) {
			ArgumentValidator.ValidateForNotNull("PackageArtifactFilter", packageArtifactFilter);
			string categories = null;
			string commandText = null;
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			NavigationMenuIdentityCollection navigationMenuIdentityCollection = new NavigationMenuIdentityCollection();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// create sql string command
				if (packageArtifactFilter.UseCategoryFilter) {
					// Category filtering with an empty or missing category list yields an empty
					// result without touching the database.
					if (categories == null)
						return navigationMenuIdentityCollection;

					commandText = @"SELECT NAV_ID, NAME FROM NAVIGATION WHERE
                            CATEGORY_ID in ( " + categories + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null) {
					commandText = @"SELECT NAV_ID, NAME FROM NAVIGATION WHERE
                            CATEGORY_ID in ( " + categories + ") and LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";

					// The optional upper bound is appended only when EndLastModifiedDate has a
					// value. The matching parameter is bound under the same condition further
					// down.
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null) {
					commandText = @"SELECT NAV_ID, NAME FROM NAVIGATION WHERE
                            LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				// The start date is bound from StartLastModifiedDate whenever the date flag is
				// set, in both the category and no-category branches.
				if (packageArtifactFilter.UseModifiedDateFilter) {
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dataReader.Read()) {
						NavigationMenuIdentity navigationMenuIdentity = new NavigationMenuIdentity();
						// Column 0 is the binary NAV_ID, converted to a string. Column 1 is the
						// menu name, read with invariant culture.
						navigationMenuIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						navigationMenuIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						navigationMenuIdentityCollection.AddUniqueNavigationMenu(navigationMenuIdentity);
					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return navigationMenuIdentityCollection;
		}

		/// <summary>
		/// Same category-then-date selection as the other identity lookups, run against SITE. It
		/// reads only ID and NAME, without versions.
		/// </summary>
		public SiteIdentityCollection GetSiteIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter) {
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			string categories = null;
			string commandText = null;
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			SiteIdentityCollection siteIdentityCollection = new SiteIdentityCollection();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// create sql string command
				if (packageArtifactFilter.UseCategoryFilter) {
					// The category filter with no categories returns the empty site collection at
					// once.
					if (categories == null)
						return siteIdentityCollection;

					commandText = @"SELECT ID, NAME FROM SITE WHERE
                            CATEGORY_ID in ( " + categories + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null) {
					commandText = @"SELECT ID, NAME FROM SITE WHERE
                            CATEGORY_ID in ( " + categories + ") and LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null) {
					// With the date flag set and no categories, every site modified within the
					// range is returned.
					commandText = @"SELECT ID, NAME FROM SITE WHERE
                            LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				if (packageArtifactFilter.UseModifiedDateFilter) {
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}


				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dataReader.Read()) {
						SiteIdentity siteIdentity = new SiteIdentity();
						// The binary ID is converted to a string, and the site is added through
						// AddUniqueSite.
						siteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						siteIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						siteIdentityCollection.AddUniqueSite(siteIdentity);
					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return siteIdentityCollection;
		}

		/// <summary>
		/// Theme lookup with the same filter rules, against THEME. Unlike the other identity
		/// methods, it assigns a default command text before checking the flags.
		/// </summary>
		public ThemeIdentityCollection GetThemeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter) {
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			string categories = null;
			string commandText = null;
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			ThemeIdentityCollection themeIdentityCollection = new ThemeIdentityCollection();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// create sql string command
				commandText = @"SELECT ID, NAME FROM THEME WHERE
                            CATEGORY_ID in ( " + categories + ")";

				// When neither UseCategoryFilter nor UseModifiedDateFilter is set, the
				// category-only text assigned above is the one sent to the database.
				if (packageArtifactFilter.UseCategoryFilter) {
					// The early return still applies when category filtering is requested without
					// categories.
					if (categories == null)
						return themeIdentityCollection;

					commandText = @"SELECT ID, NAME FROM THEME WHERE
                            CATEGORY_ID in ( " + categories + ")";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null) {
					commandText = @"SELECT ID, NAME FROM THEME WHERE
                            CATEGORY_ID in ( " + categories + ") and LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null) {
					// Without categories, only the modification-date range restricts the themes
					// returned.
					commandText = @"SELECT ID, NAME FROM THEME WHERE
                            LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				if (packageArtifactFilter.UseModifiedDateFilter) {
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}


				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dataReader.Read()) {
						ThemeIdentity themeIdentity = new ThemeIdentity();
						// Same conversion as the other lookups: binary ID to string, NAME read
						// with invariant culture.
						themeIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						themeIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						themeIdentityCollection.AddUniqueTheme(themeIdentity);
					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return themeIdentityCollection;
		}

		/// <summary>
		/// Form-template counterpart of the form lookup. It reads ID, NAME and VERSION from
		/// FORM_TEMPLATE and returns a FormTemplateIdentityCollection.
		/// </summary>
		public FormTemplateIdentityCollection GetFormTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter) {
			ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);
			string categories = null;
			string commandText = null;
			if (packageArtifactFilter.Categories != null && packageArtifactFilter.Categories.Count > 0)
				categories = packageArtifactFilter.Categories.GetCommaSeparatedValues(true);
			FormTemplateIdentityCollection formIdentityCollection = new FormTemplateIdentityCollection();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
				// create sql string command
				if (packageArtifactFilter.UseCategoryFilter) {
					if (categories == null)
						return formIdentityCollection;

					// The version subquery has no STATUS condition. The highest stored version of
					// each template ID is kept whatever its status, which differs from the FORM
					// query.
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM_TEMPLATE F WHERE
                            F.CATEGORY_ID in ( " + categories + ") AND F.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = F.ID)";
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories != null) {
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM_TEMPLATE F WHERE
                            F.CATEGORY_ID in ( " + categories + ") AND F.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = F.ID) AND LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";

					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}
				else if (packageArtifactFilter.UseModifiedDateFilter && categories == null) {
					// No-category date branch. Each template still contributes only its highest
					// version, and that row must also fall inside the date range.
					commandText = @"SELECT F.ID, F.NAME, F.VERSION FROM FORM_TEMPLATE F WHERE
                            F.VERSION = (SELECT MAX(VERSION) FROM FORM_TEMPLATE WHERE ID = F.ID) AND
                            LAST_MODIFIED_DATE_TIME >= @StartLastModifiedDate";
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						commandText += " AND LAST_MODIFIED_DATE_TIME <= @EndLastModifiedDate";
					}
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				if (packageArtifactFilter.UseModifiedDateFilter) {
					databaseAccessor.AddInParameter(databaseCommand, "@StartLastModifiedDate", DbType.DateTime, packageArtifactFilter.StartLastModifiedDate);
					if (packageArtifactFilter.EndLastModifiedDate.HasValue) {
						databaseAccessor.AddInParameter(databaseCommand, "@EndLastModifiedDate", DbType.DateTime, packageArtifactFilter.EndLastModifiedDate);
					}
				}

				// Version is read from column 2 as a double, so a version such as 3.0 comes back
				// as 3.
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					while (dataReader.Read()) {
						FormTemplateIdentity formIdentity = new FormTemplateIdentity();
						formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						formIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						formIdentityCollection.AddUniqueForm(formIdentity);
					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return formIdentityCollection;
		}

		/// <summary>
		/// Loads one form variant by ID and version, together with its lock owner and parent form.
		/// The nested identity objects are created before querying, so a missing variant returns a
		/// FormVariant with empty identities rather than null.
		/// </summary>
		public FormVariant GetFormVariant(VariantIdentity variantIdentity) {
			ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
			FormVariant formVariant = new FormVariant();
			formVariant.VariantIdentity = new VariantIdentity();
			formVariant.LockedBy = new ResourceIdentity();
			formVariant.FormIdentity = new FormIdentity();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// Both joins are LEFT JOINs, but the F.VERSION condition in the WHERE clause drops
				// any row where no FORM row joined. It also keeps only the latest version of the
				// parent form.
				StringBuilder commandText = new StringBuilder(@"SELECT A.UNIQUE_ID, A.NAME, A.VERSION, A.DESCRIPTION, A.FORM_ID, A.SETTINGS_XML, " +
					"A.LAST_MODIFIED_RESOURCE, A.LAST_MODIFIED_DATE, A.LOCKED_BY, R.RESOURCE_NAME, R.RESOURCE_TYPE, F.NAME, F.VERSION FROM FORM_VARIANT A " +
					"LEFT JOIN FORM F ON A.FORM_ID = F.ID LEFT JOIN AW_RESOURCE R ON A.LOCKED_BY = R.RESOURCE_ID WHERE A.UNIQUE_ID = @Id AND F.VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = F.ID)");
				// Version 0 means "latest". For stored versions 1, 2 and 3, a request with 0
				// selects 3, while a request with 2 selects exactly 2.
				if (variantIdentity.Version == 0) {
					commandText.Append(" AND A.VERSION IN (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = @Id)");
				}
				else {
					commandText.Append(" AND A.VERSION = @Version");
				}

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText.ToString());
				databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
				// @Version is bound in both cases. When the latest-version clause was chosen, the
				// SQL text does not reference it.
				databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Decimal, variantIdentity.Version);
				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					// Only the first row is read. When nothing matches, the pre-built empty
					// objects are returned as they are.
					if (dataReader.Read()) {
						formVariant.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						formVariant.VariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formVariant.VariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);
						formVariant.Description = Convert.ToString(dataReader.GetColumnValue(3), CultureInfo.InvariantCulture);
						formVariant.FormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(4));
						// A NULL, empty or missing settings document leaves FormElements
						// untouched. Otherwise the XML is loaded through XmlHelper, its InnerXml
						// text is taken, and that text is converted into FormVariantElements.
						if (!dataReader.IsDBNull(5)) {
							string settingsXml = Convert.ToString(dataReader.GetColumnValue(5), CultureInfo.InvariantCulture);
							if (!string.IsNullOrEmpty(settingsXml)) {
								string settingsXmlStr = XmlHelper.GetXmlDocument(settingsXml, null).InnerXml;
								formVariant.FormElements = (FormVariantElements)XmlConverter.ConvertFromXml(settingsXmlStr, typeof(FormVariantElements));
							}
						}
						// LAST_MODIFIED_RESOURCE is expected as binary and converted to a string
						// user ID.
						formVariant.LastModifiedByUser = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(6));
						formVariant.LastModifiedDateTime = Convert.ToDateTime(dataReader.GetColumnValue(7), CultureInfo.InvariantCulture);
						// LockedBy keeps its empty ID and name when LOCKED_BY is NULL. When it is
						// set, the name comes from the AW_RESOURCE join.
						if (!dataReader.IsDBNull(8)) {
							formVariant.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(8));
							formVariant.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(9), CultureInfo.InvariantCulture);
						}

						if (!dataReader.IsDBNull(10)) {
							// RESOURCE_TYPE is checked on its own because it can be NULL even when
							// a lock exists, for instance when the resource row is absent. It is
							// read as Int16 and cast to the ResourceType enum.
							formVariant.LockedBy.ResourceType = (ResourceType)Convert.ToInt16(dataReader.GetColumnValue(10), CultureInfo.InvariantCulture);
						}

						// The parent form's name and version come from the joined FORM columns, 11
						// and 12.
						formVariant.FormIdentity.Name = Convert.ToString(dataReader.GetColumnValue(11), CultureInfo.InvariantCulture);
						formVariant.FormIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(12), CultureInfo.InvariantCulture);
					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return formVariant;
		}

		/// <summary>
		/// Gets the Form-Variant identity
		/// </summary>
		/// <returns>VariantIdentity</returns>
		public VariantIdentity GetFormVariantIdentity(string formName, string formVariantName) {
			// Both names must be non-null and non-empty. Validation throws before any database
			// access.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("formName", formName);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("formVariantName", formVariantName);
			VariantIdentity formVariantIdentity = new VariantIdentity();
			try {
				DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

				// The form is resolved by name at its highest version. The variant must belong to
				// that form, and among variants with that name on the same FORM_ID, the highest
				// version is taken. For example, variant versions 1 and 2 under form version 4
				// return version 2.
				string commandText = "SELECT UNIQUE_ID, NAME, VERSION FROM FORM_VARIANT WHERE NAME = @formVariantName " +
					"AND FORM_ID = (SELECT ID FROM FORM WHERE NAME = @formName AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE NAME = @formName))" +
					"AND VERSION = (SELECT MAX(FV.VERSION) FROM FORM_VARIANT FV WHERE FV.NAME = @formVariantName AND FORM_ID= FORM_VARIANT.FORM_ID)";

				DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(commandText);
				// Each name is bound once. SQL Server reuses @formName and @formVariantName in
				// every subquery that refers to them.
				databaseAccessor.AddInParameter(databaseCommand, "@formVariantName", DbType.String, formVariantName);
				databaseAccessor.AddInParameter(databaseCommand, "@formName", DbType.String, formName);

				using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(databaseCommand)) {
					// When no variant matches, the returned VariantIdentity keeps its default,
					// unset fields.
					if (dataReader.Read()) {
						formVariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
						formVariantIdentity.Name = Convert.ToString(dataReader.GetColumnValue(1), CultureInfo.InvariantCulture);
						formVariantIdentity.Version = Convert.ToDouble(dataReader.GetColumnValue(2), CultureInfo.InvariantCulture);

					}
				}
			}
			catch (DbException ex) {
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return formVariantIdentity;
		}

		/// <summary>
		/// Builds a FormAssociations holding only the association lists the filter requests. All
		/// fills five lists through the repository's association helpers, and each other named
		/// filter fills its single list. A filter value matched by none of the branches returns an
		/// empty FormAssociations.
		/// </summary>
		public FormAssociations GetFormAssociations(FormIdentity formIdentity, FormAssociationsFilter formAssociationsFilter, FormTargetDevice formTargetDevice) {
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

			FormAssociations formAssociations = new FormAssociations();
			try {
				// formTargetDevice is passed unchanged to every helper, so each association list
				// is read for the same target device.
				if (formAssociationsFilter == FormAssociationsFilter.All) {
					formAssociations.AssociatedQueries = this.GetFormQueryAssociations(formIdentity, formTargetDevice);
					formAssociations.AssociatedGlobalVariables = this.GetFormGlobalVariableAssociations(formIdentity, formTargetDevice);
					formAssociations.AssociatedProcesses = this.GetFormProcessAssociations(formIdentity, formTargetDevice);
					formAssociations.AssociatedIntegrations = this.GetAssociatedIntegrationsOfForm(formIdentity, formTargetDevice);
					formAssociations.AssociatedDataModels = this.GetDataModelAssociations(formIdentity, formTargetDevice);
				}
				else if (formAssociationsFilter == FormAssociationsFilter.Queries) {
					formAssociations.AssociatedQueries = this.GetFormQueryAssociations(formIdentity, formTargetDevice);
				}
				else if (formAssociationsFilter == FormAssociationsFilter.GlobalVariables) {
					formAssociations.AssociatedGlobalVariables = this.GetFormGlobalVariableAssociations(formIdentity, formTargetDevice);
				}
				else if (formAssociationsFilter == FormAssociationsFilter.Processes) {
					formAssociations.AssociatedProcesses = this.GetFormProcessAssociations(formIdentity, formTargetDevice);
				}
				else if (formAssociationsFilter == FormAssociationsFilter.Integrations) {
					formAssociations.AssociatedIntegrations = this.GetAssociatedIntegrationsOfForm(formIdentity, formTargetDevice);
				}

				else if (formAssociationsFilter == FormAssociationsFilter.DataModels) {
					formAssociations.AssociatedDataModels = this.GetDataModelAssociations(formIdentity, formTargetDevice);
				}
			}
			catch (DbException ex) {
				// A DbException raised inside any of the helper calls is rewrapped here, in the
				// same way as in the direct queries.
				throw ExceptionHandler.CreateSystemException(ErrorCode.CouldNotExecuteSqlStatement, ex);
			}

			return formAssociations;
		}

	}
}
