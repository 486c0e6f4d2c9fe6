/*
 * Reads form records from a SQL Server database and turns them into identities, summaries or
 * names. GetForms builds one query text from a FormFilter in a fixed order: a CTE that keeps only
 * each form's highest version, optional access-token joins, the WHERE conditions, and an outer
 * grouping query. It then binds parameters that match the placeholders it appended and maps each
 * row into a FormSummary2. When runtime security is on, it groups consecutive rows by form id to
 * gather ACL tokens, and hands each form to ProcessFormSecurity. GetCaptureFormIdentity finds the
 * latest form for a type and capture reference, and GetDefaultFormNameForSite reads a site's XML
 * settings to name its default form. Each method opens its own DatabaseAccessor on
 * MainDBConnectionString and rethrows a DbException as a system exception with
 * ErrorCode.DatabaseError, while other exceptions pass through.
 */
namespace DalsaTix.Repository.SqlCommon {
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Security;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Internal;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Text;
using System.Xml.Serialization;



public partial class FormCommonRepository
        : BaseRepository,
          IFormRepository {
	/// <summary>
	/// Returns summaries of the latest version of every form the filter matches, ordered by name.
	/// Each placeholder appended to the query text needs a matching parameter bound further down,
	/// so a new condition needs both its text and its binding. Throws for a null filter, a null
	/// resource identity or an empty resource id.
	/// </summary>
	[SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Need to refactor")]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1502:AvoidExcessiveComplexity",
        Justification = "Need to refactor")]
    public FormSummary2Collection GetForms(FormFilter formFilter) {
        ArgumentValidator.ValidateForNotNull("formFilter", formFilter);

        FormSummary2Collection formSummary2Collection = new FormSummary2Collection();

        try {
            // Get the Form Repository Object
            DatabaseAccessor databaseAccessor =
                new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);

            DatabaseParameterCollection parameters =
                new DatabaseParameterCollection();

            // Validate the Resource Identity
            ArgumentValidator.ValidateForNotNull(
                "formFilter.ResourceIdentity",
                formFilter.ResourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(
                "formFilter.ResourceIdentity.Id",
                formFilter.ResourceIdentity.Id);

            // For Capture forms, we need to add group ids into the lookup
            // to check permissions
            var associatedGroups = (formFilter.ApplyRuntimeSecurity) ? GetAssociatedGroups(formFilter.ResourceIdentity) : null;

            StringBuilder queryConstruct = new StringBuilder();

            // The form currently collecting security tokens and its tokens
            FormSummary2 lastFormSummary2 = null;
            // The loop treats consecutive rows with the same form id as one form, so this list
            // holds only the tokens read since the form id last changed.
            ACLSecurityTokenCollection lastFormSecurityTokens = new ACLSecurityTokenCollection();

            // Rows in DT are distinct combinations of form, lock, category, source-control and
            // modifier columns. FORMDATA is the text of the first Image element under the root of
            // the FORM_DATA XML, cast to nvarchar(100), and is used later as the image asset name.
            queryConstruct.Append(@" with DT as (SELECT DISTINCT
                                 FORM.ID AS FORMID,
                                 FORM.NAME AS FORMNAME, 
                                 FORM.VERSION AS FORMVERSION,
                                 FORM.LOCKED_BY AS FORMLOCKEDBY,
                                 FORM_DATA.value('(/*[1]/Image)[1]', 'nvarchar(100)') AS FORMDATA,
                                 TYPE.FORM_TYPE AS FORMTYPE,
                                 FORM.CATEGORY_ID AS FORMCATEGORYID,
                                 CATEGORY.NAME AS CATEGORYNAME,
                                 RESOURCE.RESOURCE_NAME AS RESOURCENAME,
                                 RESOURCE.RESOURCE_TYPE AS RESOURCETYPE,
                                 LAST_MODIFIED_RESOURCE.RESOURCE_NAME AS LASTMODIFEDBY,
								 FORM.LAST_MODIFIED_DATE_TIME AS LASTMODIFIEDDATETIME, 
                                 SC_ITEM.STATUS AS ITEMSTATUS,
                                 FORM.STATUS AS FORMSTATUS");

            // The two access columns are selected only when the resource is not the fixed id
            // compared here and runtime security is on. The same pair of conditions governs the
            // {0}/{1} substitution and the reader loop, which reads these columns as positions 14
            // and 15.
            if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10" &&  formFilter.ApplyRuntimeSecurity) {
                queryConstruct.Append(@", ACCESS.RESOURCE_ID AS ACCESSRESOURCEID, ACCESS.PERMISSION_TYPE AS ACCESSPERMISSIONTYPE");
            }

            // LatestForm keeps only rows whose VERSION equals the maximum VERSION for that ID, so
            // older versions never appear. The lock, source-control and last-modifier joins are
            // outer, so forms without those records still appear, with NULLs in their columns.
            queryConstruct.Append(@" FROM  FORM_TYPE TYPE
                                    INNER JOIN 
                                    FORM FORM
                                          ON FORM.BASE_FORM_TYPE = TYPE.ID
                                    INNER JOIN 
                                      CATEGORY CATEGORY 
                                            ON FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                   INNER JOIN 
                                      (SELECT 
                                            ID,                                             
                                            Max(FORM.VERSION) LatestVersion 
                                       FROM Form 
                                       GROUP BY ID) LatestForm
                                   ON Form.ID = LatestForm.ID
                                   AND Form.Version = LatestForm.LatestVersion
                                   LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FORM.LOCKED_BY
                                   LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = FORM.ID 
                                   LEFT OUTER JOIN AW_RESOURCE LAST_MODIFIED_RESOURCE ON LAST_MODIFIED_RESOURCE.RESOURCE_ID = FORM.LAST_MODIFIED_BY_USER ");

            // For the fixed id compared here no ACCESS_TOKEN join is added, so every form that
            // passes the WHERE clause is returned without access filtering.
            if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10") {

                // With IgnoreMaintenanceAccess a LEFT OUTER join keeps forms that have no matching
                // token row, leaving their access columns NULL; otherwise the INNER join drops
                // those forms.
                if (formFilter.IgnoreMaintenanceAccess) {
                    queryConstruct.Append(" LEFT OUTER ");
                } else {
                    queryConstruct.Append(" INNER ");
                }

                queryConstruct.Append(" JOIN ACCESS_TOKEN ACCESS ON ACCESS.OWNER_ID = FORM.ID AND ACCESS.VERSION = FORM.VERSION AND ACCESS.ACCESS_TYPE = @AccessType");

                // Without runtime security the join itself keeps only tokens for the resource or
                // for groups it is directly a member of, so the rows already hold accessible forms
                // only. With runtime security every token row of that access type is joined and
                // filtered in code.
                if(!formFilter.ApplyRuntimeSecurity) {
	                queryConstruct.Append(@" AND (ACCESS.RESOURCE_ID = @ResourceID OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID from GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");
                }
            }

            bool wherePresent = false;

            SearchTextSqlGenerator sqlGenerator = new SearchTextSqlGenerator();

            SearchTextFilter searchTextFilter = new SearchTextFilter();
            searchTextFilter.Category = formFilter.CategoryIdentity;
            searchTextFilter.SearchText = formFilter.SearchText;
            searchTextFilter.Resource = formFilter.ResourceIdentity;
            searchTextFilter.CategoryColumn = "FORM.CATEGORY_ID";
            searchTextFilter.SearchColumn = "FORM.NAME";

            // The out argument replaces the empty parameter collection created earlier with the
            // generator's own, which is bound further down. wherePresent becomes true right after
            // this, so every later condition is joined with AND and the generated text is treated
            // as an open WHERE clause.
            queryConstruct.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out parameters));
            wherePresent = true;

            // Status Type
            if (formFilter.UseStatus) {
                if (!wherePresent) {
                    queryConstruct.Append(" WHERE ");
                    wherePresent = true;
                } else {
                    queryConstruct.Append(" AND ");
                }
                // @Status is bound further down only under the same UseStatus check.
                queryConstruct.Append(@"FORM.STATUS = @Status");
            }

            // Form Type
            if (formFilter.UseFormType) {
                if (wherePresent == false) {
                    queryConstruct.Append(" WHERE ");
                    wherePresent = true;
                } else {
                    queryConstruct.Append(" AND ");
                }

                // @FormType is bound from FormType.Id under the same UseFormType check.
                queryConstruct.Append(@"TYPE.FORM_TYPE = @FormType");
            }

            // Form types
            if (formFilter.FormTypes != null && formFilter.FormTypes.Count > 0) {
                if (wherePresent == false) {
                    queryConstruct.Append(" WHERE ");
                    wherePresent = true;
                } else {
                    queryConstruct.Append(" AND ");
                }

                // The ids are written into the SQL text as a comma-separated list. For ids 1, 3
                // and 7 this appends TYPE.FORM_TYPE IN (1,3,7), and a null or empty FormTypes adds
                // no condition.
                var FormTypesAsInt = new List<int>();
                formFilter.FormTypes.ForEach(x => FormTypesAsInt.Add(x.Id));
                var Ids = string.Join(",", FormTypesAsInt.ToArray());

                queryConstruct.Append($" TYPE.FORM_TYPE IN ({Ids})");
            }

            // The outer query groups DT by every form column, so several source-control rows for
            // one form collapse into one row carrying MAX(ITEMSTATUS). With access columns in
            // {0}/{1}, one row per distinct token remains. Reads below use positions 0 to 15 in
            // this select order, so reordering columns here requires changing those reads too.
            queryConstruct.Append(@") (SELECT FORMID, FORMNAME, FORMVERSION, FORMLOCKEDBY, FORMDATA, FORMTYPE, FORMCATEGORYID, CATEGORYNAME, RESOURCENAME, RESOURCETYPE, LASTMODIFEDBY, LASTMODIFIEDDATETIME, MAX(ITEMSTATUS) AS ITEM_STATUS, FORMSTATUS {0} FROM dt GROUP BY FORMID, FORMNAME, FORMVERSION, FORMLOCKEDBY, FORMDATA, FORMTYPE, FORMCATEGORYID, CATEGORYNAME, RESOURCENAME, RESOURCETYPE, LASTMODIFEDBY, LASTMODIFIEDDATETIME, FORMSTATUS {1}) ORDER BY FORMNAME ASC");
            string preparedQuery = queryConstruct.ToString();

            // Uses the same condition as the select list above. In every other case both
            // placeholders become empty, so the outer query names no access columns that DT lacks.
            if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10" && formFilter.ApplyRuntimeSecurity) {
                preparedQuery = string.Format(CultureInfo.InvariantCulture, preparedQuery, ", ACCESSRESOURCEID, ACCESSPERMISSIONTYPE", ", ACCESSRESOURCEID, ACCESSPERMISSIONTYPE");
            } else {
                preparedQuery = string.Format(CultureInfo.InvariantCulture, preparedQuery, string.Empty, string.Empty);
            }

            // Prepare the command
            DatabaseCommand command =
                databaseAccessor.GetSqlStringCommand(
                    preparedQuery);
            // @AccessType and @ResourceID appear in the text only when the ACCESS_TOKEN join was
            // appended under this same id check, so these bindings mirror those branches.
            if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10") {
                if (!formFilter.ApplyRuntimeSecurity) {
                    // Read access plus @ResourceID is used when runtime security is off. The form's
                    // rows (the ACCESS_TYPE the form writer stores) with no resource filter are used
                    // when it is on; in that case the token checks happen later in ProcessFormSecurity.
                    databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, AccessType.Read);
                    databaseAccessor.AddInParameter(
                        command,
                        "@ResourceID",
                        DbType.Binary,
                        BinaryConverter.ConvertStringToByte(formFilter.ResourceIdentity.Id));
                }
                else {
                    databaseAccessor.AddInParameter(command, "@AccessType", DbType.Int16, (short)PermissionTargetType.Form);
                }
            }

            // Null or empty output from the search-text generator binds nothing.
            if (parameters != null && parameters.Count > 0) {
                databaseAccessor.AddInParameters(command, parameters);
            }

            // Status Type
            if (formFilter.UseStatus) {
                // Status is cast through int to short to fit DbType.Int16.
                databaseAccessor.AddInParameter(
                    command,
                    "@Status",
                    DbType.Int16,
                    (short)(int)formFilter.Status);
            }

            // Form type
            if (formFilter.UseFormType) {
                databaseAccessor.AddInParameter(
                    command,
                    "@FormType",
                    DbType.Int16,
                    formFilter.FormType.Id);
            }

            DalsaTix.Core.Model.Interfaces.Repository.IAssetRepository assetRepository = null;

            // An asset repository is created only when either image output is requested; leaving
            // it null skips the per-row asset lookup.
            if (formFilter.ReturnFormImage || formFilter.ReturnFormImageAssetIdentity) {
                assetRepository =
                    RepositoryFactory.CreateAssetRepository(
                        );
            }

            using (DatabaseReader reader =
                databaseAccessor.ExecuteReader(command)) {
                while (reader.Read()) {
                    FormSummary2 formSummary = new FormSummary2();

                    FormIdentity formIdentity = new FormIdentity();
                    // Binary id columns become strings through BinaryConverter, and the version is
                    // read as a double.
                    formIdentity.Id =
                        BinaryConverter.ConvertByteToString(
                            (Byte[])reader.GetColumnValue(0));
                    formIdentity.Name =
                        Convert.ToString(
                            reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    formIdentity.Version =
                        Convert.ToDouble(
                            reader.GetColumnValue(2), CultureInfo.InvariantCulture);

                    formSummary.FormIdentity = formIdentity;

                    ResourceIdentity lockedBy = null;

                    // Active forms don't have this field
                    if (!reader.IsDBNull(3)) {
                        lockedBy = new ResourceIdentity();
                        lockedBy.Id =
                            BinaryConverter.ConvertByteToString(
                                (Byte[])reader.GetColumnValue(3));

                        // Columns 8 and 9 come from the resource joined on LOCKED_BY. If that
                        // resource row is missing, the lock holder's id is kept, its name falls
                        // back to the localized Unknown string, and ResourceType is left unset.
                        if (!reader.IsDBNull(8)) {
                            lockedBy.Name =
                                Convert.ToString(
                                    reader.GetColumnValue(8), CultureInfo.InvariantCulture);
                            Int16 resourceType =
                                Convert.ToInt16(
                                    reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                            // The short is parsed through its invariant string form; Enum.Parse
                            // accepts a numeric string even when it matches no named member.
                            lockedBy.ResourceType =
                                (ResourceType)Enum.Parse(
                                    typeof(ResourceType),
                                    resourceType.ToString(CultureInfo.InvariantCulture));
                        } else {
                            lockedBy.Name = Strings.GetString(StringName.Unknown);
                        }
                    }

                    formSummary.FormType =
                        (FormType)(int)Convert.ToInt16(
                            reader.GetColumnValue(5), CultureInfo.InvariantCulture);

                    // Initialize the category identity
                    formSummary.Category = new CategoryIdentity();
                    formSummary.Category.Id =
                        BinaryConverter.ConvertByteToString(
                            (Byte[])reader.GetColumnValue(6));
                    formSummary.Category.Name =
                        Convert.ToString(
                            reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                    formSummary.LockedBy = lockedBy;

                    // Column 10 is NULL when the last modifier has no AW_RESOURCE row, and the
                    // localized Unknown string is used instead.
                    if (!reader.IsDBNull(10)) {
                        formSummary.LastModifiedByName =
                            Convert.ToString(
                                reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    } else {
                        formSummary.LastModifiedByName =
                            Strings.GetString(StringName.Unknown);
                    }

                    // LastModifiedDate is set from column 11 on every row and wrapped in a
                    // nullable.
                    formSummary.LastModifiedDate =
                        new Nullable<DateTime>(
                            Convert.ToDateTime(
                                reader.GetColumnValue(11), CultureInfo.InvariantCulture));

                    // SourceControlStatus keeps its default when the form has no source-control
                    // row.
                    if (!reader.IsDBNull(12)) {
                        formSummary.SourceControlStatus =
                                (SourceControlItemStatus)(int)Convert.ToInt16(
                                    reader.GetColumnValue(12), CultureInfo.InvariantCulture);
                    }

                    formSummary.Status =
                        (FormStatus)(int)Convert.ToInt16(
                           reader.GetColumnValue(13), CultureInfo.InvariantCulture);

                    // An image is looked up only when column 4, the Image text extracted in DT, is
                    // non-NULL and an asset repository was created.
                    if (!reader.IsDBNull(4) && assetRepository != null) {
                        Asset asset = null;
                        try {
                            asset =
                                assetRepository.GetAsset(
                                    new AssetIdentity {
                                        Name =
                                            Convert.ToString(
                                                reader.GetColumnValue(4), CultureInfo.InvariantCulture),
                                        AssetType = AssetType.Image
                                    });
                        } catch (UserException) {
                            // Ignore this, thats not an error
                            // Just means that the asset record no longer exist
                            // in the database
                        }

                        // A missing asset leaves Image and ImageAssetIdentity unset, and each is
                        // filled only when its own flag was requested.
                        if (asset != null) {
                            if (formFilter.ReturnFormImage) {
                                formSummary.Image = asset.AssetData;
                            }

                            if (formFilter.ReturnFormImageAssetIdentity) {
                                formSummary.ImageAssetIdentity = asset.Identity;
                            }
                        }
                    }

                    // Check if you are no longer in the last loop of result iteration
                    if (formFilter.ApplyRuntimeSecurity && formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10") {
                        // When the form id changes, the previous form and the tokens gathered for
                        // it go to ProcessFormSecurity together with the result collection, and
                        // the token list starts over. For rows A, A, B, two tokens are collected
                        // for A, A is processed on reading B, and B is processed after the loop.
                        if (lastFormSummary2 != null && lastFormSummary2.FormIdentity.Id != formIdentity.Id) {
                            // Now do the comparison
                            ProcessFormSecurity(formSummary2Collection, lastFormSummary2, lastFormSecurityTokens, formFilter.ResourceIdentity.Id, associatedGroups);

                            // Reset the ACL security token collection
                            lastFormSecurityTokens = new ACLSecurityTokenCollection();
                        }

                        // Get the ACL Security token to cache
                        if (!reader.IsDBNull(14) && !reader.IsDBNull(15)) {
                            // A token is cached only when both access columns are non-NULL. With
                            // the LEFT OUTER join, a form without token rows contributes no token
                            // but still becomes lastFormSummary2.
                            ACLSecurityToken aclSecurityToken = new ACLSecurityToken();
                            aclSecurityToken.ResourceIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(14));
                            // Column 15 is unboxed directly as short, which requires
                            // PERMISSION_TYPE to arrive as a smallint value.
                            aclSecurityToken.AccessType = (PermissionType)Enum.Parse(typeof(PermissionType), ((short)reader.GetColumnValue(15)).ToString(CultureInfo.InvariantCulture));

                            lastFormSecurityTokens.Add(aclSecurityToken);
                        }

                        // Each further row of the same form replaces lastFormSummary2 with a
                        // summary of the same form, so the summary processed is the one from the
                        // last row.
                        lastFormSummary2 = formSummary;
                    } else {
                        // Without runtime security, or for the fixed id, each row goes straight
                        // into the result.
                        formSummary2Collection.Add(formSummary);
                    }
                }

                // Always do this incase you are still in the middle of checking a form
                // or the form holds the last dataset
                if (formFilter.ApplyRuntimeSecurity) {
                    // This passes the final form and its tokens. If the reader returned no rows,
                    // or the fixed id skipped the grouping branch, lastFormSummary2 is still null
                    // at this point.
                    ProcessFormSecurity(formSummary2Collection, lastFormSummary2, lastFormSecurityTokens, formFilter.ResourceIdentity.Id, associatedGroups);
                }
            }

            // Titles are updated after the reader is disposed, across the finished collection,
            // using the filter's Language.
            if (formFilter.GetLocalizedFormTitles) {
                UpdateFormTitles(formSummary2Collection, formFilter != null ? formFilter.Language : "base");
            }
        } catch (DbException e) {
            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
        }
        // All done, return the value
        return formSummary2Collection;
    }

    /// <summary>
    /// Returns the identity of the form of the given type whose CAPTURE_REF_ID matches, limited to
    /// rows whose VERSION is the highest among forms with the same NAME. Returns null when no row
    /// matches. If several rows match, the first one read is used, and since there is no ORDER BY
    /// the server decides which that is.
    /// </summary>
    public FormIdentity GetCaptureFormIdentity(FormType formType, string captureReferenceId, bool checkReleased) {
        ArgumentValidator.ValidateStringForNotNullOrEmpty("captureReferenceId", captureReferenceId);

        // Return value
        FormIdentity capturedFormIdentity = null;

        try {
            // Get the Form Repository Object
            DatabaseAccessor databaseAccessor =
                new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);

            var query = @"SELECT MAINFORM.ID, MAINFORM.NAME, MAINFORM.VERSION FROM FORM MAINFORM
                                                  WHERE MAINFORM.BASE_FORM_TYPE = (SELECT ID FROM FORM_TYPE WHERE FORM_TYPE = @FormType)
                                                  AND MAINFORM.CAPTURE_REF_ID = @CaptureRefId AND VERSION = (SELECT MAX(VERSION)FROM FORM WHERE NAME = MAINFORM.NAME)";
            if (checkReleased) {
                // This condition is added after the version check, so a form whose latest version
                // does not have STATUS 1 returns null rather than an older released version.
                query += " AND MAINFORM.STATUS = 1";
            }
            // Prepare the command
            DatabaseCommand command =
                databaseAccessor.GetSqlStringCommand(
                    query);

            // Set the parameters
            databaseAccessor.AddInParameter(command, "@FormType", DbType.Int16, (short)(int)formType);
            // The capture reference string is converted to bytes to compare with the binary
            // CAPTURE_REF_ID column.
            databaseAccessor.AddInParameter(
                 command,
                 "@CaptureRefId",
                 DbType.Binary,
                 BinaryConverter.ConvertStringToByte(captureReferenceId));

            using (DatabaseReader formRowsReader =
                databaseAccessor.ExecuteReader(command)) {
                if (formRowsReader.Read()) {
                    capturedFormIdentity = new FormIdentity();
                    capturedFormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])formRowsReader.GetColumnValue(0));
                    capturedFormIdentity.Name = Convert.ToString(formRowsReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    capturedFormIdentity.Version = Convert.ToDouble(formRowsReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                }
            }
        } catch (DbException e) {
            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
        }

        return (capturedFormIdentity);
    }

    /// <summary>
    /// Reads the named site's SETTINGS XML, picks the section for the target device through
    /// GetAppropriateSiteConfiguration, and returns GetFormName for its default form id. Returns an
    /// empty string when the settings are NULL or no default form id is set.
    /// </summary>
    public string GetDefaultFormNameForSite(string siteName, DalsaTix.Common.FormTargetDevice targetDevice) {
        ArgumentValidator.ValidateForNotNull("siteName", siteName);

        string defaultFormName = string.Empty;

        try {
            // Get the Form Repository Object
            DatabaseAccessor databaseAccessor =
                new DatabaseAccessor(
                    this.MainDBConnectionString,
                    DatabaseType.SqlServer);

            // Form the query to retrieve default form name for the given site
            const string Query = @"SELECT SETTINGS FROM SITE
                                WHERE NAME = @SiteName";

            // Prepare the command
            DatabaseCommand command =
                databaseAccessor.GetSqlStringCommand(Query);

            databaseAccessor.AddInParameter(command, "@SiteName", DbType.String, siteName);

            using (DatabaseReader siteReader = databaseAccessor.ExecuteReader(command)) {
                if (siteReader.Read()) {
                    if (!siteReader.IsDBNull(0)) {
                        // The settings XML is deserialized into SiteSettings before the section
                        // for the target device is chosen.
                        SiteSettings settings = (SiteSettings)XmlConverter.ConvertFromXml(Convert.ToString(siteReader.GetColumnValue(0), CultureInfo.InvariantCulture), typeof(SiteSettings));
                        var siteSettingsData = GetAppropriateSiteConfiguration(settings, targetDevice);
                        if (siteSettingsData.DefaultForm != null && !string.IsNullOrEmpty(siteSettingsData.DefaultForm.Id))
                            defaultFormName = GetFormName(siteSettingsData.DefaultForm.Id);
                    }
                } else {
                    // No row for the site name raises a user exception; it is not a DbException,
                    // so the catch below lets it pass unchanged.
                    throw (ExceptionHandler.CreateUserException(ErrorCode.SiteDoesNotExists, null));
                }
            }
        } catch (DbException e) {
            throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, e);
        }

        // All done, return the value
        return (defaultFormName);
    }
} // Type: FormCommonRepository
} // Namespace: Repository.SqlCommon
