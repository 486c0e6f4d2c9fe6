/*
 * Loads a stored form and the settings around it from the system database, then fills in the names
 * and versions that the stored data only refers to by id. InternalGetForm reads the form row by id
 * or by name, plus version, and builds the concrete form through the factory from the stored type
 * and data. It then refreshes header versions and names, attaches variants, renames missing
 * resources, refreshes redirect target names and supplies a default chat layout. The security
 * helpers load access tokens onto a form and decide whether a form summary joins a result list for
 * a given resource and its groups. The site settings helpers build one three-part query for the
 * desktop, tablet and mobile settings and read its rows back in that same order.
 */
#region Using Directives

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Interfaces.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

#endregion Using Directives

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region Private Methods
        /// <summary>
        /// Method to get form security data.
        /// </summary>
        /// <param name="form">Form Identity.</param>
        private void GetFormSecurityData(Form form)
        {
            // Collects one identity per kept token row. It is assigned to the form only if at
            // least one row survives the filter below.
            ResourceIdentityCollection ids = new ResourceIdentityCollection();

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SystemDb);
                // The LEFT OUTER JOIN keeps tokens whose resource row is missing. Such rows come
                // back with a null RESOURCE_NAME, which is handled when the name is read.
                string commandString = "SELECT ACCESS_TOKEN.RESOURCE_ID, PERMISSION_TYPE,RESOURCE_NAME, RESOURCE_TYPE FROM ACCESS_TOKEN LEFT OUTER JOIN AW_RESOURCE ON AW_RESOURCE.RESOURCE_ID = ACCESS_TOKEN.RESOURCE_ID WHERE OWNER_ID = @OwnerId AND VERSION = @Version";
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(commandString);
                // The form id is a hex string, converted to bytes to match the binary OWNER_ID
                // column; the version is bound as a decimal.
                dbAccessor.AddInParameter(dbCommand, "@OwnerId", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);
                // Starts true and is overwritten by every kept row, so the final value is the
                // permission of the last kept row read. For example, kept rows with permissions 1
                // then 0 leave false.
                bool allowByDefault = true;

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    while (reader.Read())
                    {
                        ResourceIdentity id = new ResourceIdentity();
                        id.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Rows for this fixed resource id are skipped entirely, ignoring case:
                        // they neither change allowByDefault nor join the list.
                        if (string.Compare(id.Id, "7DF43CCDF24611D2804B00104B71BD15", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            allowByDefault = Convert.ToBoolean(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                            if (!reader.IsDBNull(2))
                            {
                                id.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                id.Name = "Unknown";
                            }

                            // The stored resource type is read as a 16-bit number and cast to the
                            // enumeration.
                            id.ResourceType = (ResourceType)Convert.ToInt16(reader.GetColumnValue(3), CultureInfo.InvariantCulture);

                            ids.Add(id);
                        }
                    }
                }

                // With no kept rows, the form's AllowByDefault and Resources keep whatever values
                // they already had.
                if (ids.Count > 0)
                {
                    form.AllowByDefault = allowByDefault;
                    form.Resources = ids;
                }
            }
            catch (DbException dbE)
            {
                // Only DbException is translated into the system "database not accessible" error;
                // any other exception propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseNotAccessable, dbE);
            }
        }

        /// <summary>
        /// Gets the resource sumamries that the specified resource is associated with.
        /// </summary>
        /// <param name="resource">The resource being looked up.</param>
        private ResourceSummaryCollection GetAssociatedGroups(ResourceIdentity resource)
        {
            // Creates a resource repository through the factory on each call and returns its
            // runtime group list for the resource.
            return RepositoryFactory.CreateResourceRepository().GetRuntimeAssociatedGroups(resource);
        }

        /// <summary>
        /// Processes the form security.
        /// </summary>
        /// <param name="formCollection">The form collection.</param>
        /// <param name="form">The form.</param>
        /// <param name="tokens">The tokens.</param>
        /// <param name="currentResourceId">The current resource id.</param>
        /// <param name="associatedGroups">The associated groups.</param>
        private void ProcessFormSecurity(FormSummary2Collection formCollection, FormSummary2 form, ACLSecurityTokenCollection tokens, string currentResourceId, DalsaTix.Core.Model.Resources.ResourceSummaryCollection associatedGroups)
        {
            // With no tokens, the form is never added to the collection.
            if (tokens.Count == 0)
            {
                return;
            }

            ResourceSummary retVal = null;
            // A single token decides alone. The form is added only if that token allows access,
            // and its resource is not compared with the current resource or the groups.
            if (tokens.Count == 1)
            {
                if (tokens[0].AccessType == PermissionType.ALLOW_ACCESS)
                {
                    formCollection.Add(form);
                }
            }
            else
            {
                // The filter drops the same fixed id skipped when loading tokens, but here the
                // comparison is exact and case-sensitive. The query is lazy and is evaluated again
                // by ElementAt and by each foreach.
                var toks = tokens.Where(x => x.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD15");
                // The first remaining token sets the mode. If it allows access, the tokens act as
                // an allow list; otherwise they act as a deny list.
                if (toks.ElementAt(0).AccessType == PermissionType.ALLOW_ACCESS)
                {
                    // Allow mode adds the form once, on the first token that names one of the
                    // associated groups or the current resource. The break prevents a second add.
                    foreach (ACLSecurityToken token in toks)
                    {
                        // SingleOrDefault throws if associatedGroups holds two summaries with the
                        // same id; no match gives null.
                        retVal = associatedGroups.SingleOrDefault(x => x.Identity.Id == token.ResourceIdentity.Id);
                        if (retVal != null)
                        {
                            formCollection.Add(form);
                            break;
                        }
                        else if (token.ResourceIdentity.Id == currentResourceId)
                        {
                            formCollection.Add(form);
                            break;
                        }
                    }
                }
                else
                {
                    // Deny mode looks for a token that names a group or the current resource. Any
                    // match means the form is withheld.
                    retVal = null;
                    foreach (ACLSecurityToken token in toks)
                    {
                        retVal = associatedGroups.SingleOrDefault(x => x.Identity.Id == token.ResourceIdentity.Id);
                        if (retVal != null)
                        {
                            break;
                        }
                        else if (token.ResourceIdentity.Id == currentResourceId)
                        {
                            // An empty summary serves only as a non-null marker that the current
                            // resource itself matched a deny token.
                            retVal = new ResourceSummary();
                            break;
                        }
                    }

                    // The form is added only when no remaining token matched. Example: deny tokens
                    // for A and B, current resource C, groups {D}: nothing matches, retVal stays
                    // null, and the form is added.
                    if (retVal == null)
                    {
                        formCollection.Add(form);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the header version and name.
        /// </summary>
        /// <param name="form">Form instance.</param>
        private void UpdateHeaderVersion(Form form)
        {
            // A main header with a non-empty id gets its latest version and name looked up again.
            if (form.HeaderIdentity != null && !string.IsNullOrEmpty(form.HeaderIdentity.Id))
            {
                form.HeaderIdentity.Version = GetLatestFormVersion(form.HeaderIdentity);
                form.HeaderIdentity.Name = GetFormName(form.HeaderIdentity.Id);
            }

            if (form.MobileForm != null && form.MobileForm.HeaderIdentity != null && !string.IsNullOrEmpty(form.MobileForm.HeaderIdentity.Id))
            {
                // When the mobile header is the same form as the main header, it takes the version
                // already fetched for the main header instead of querying again; its name is still
                // looked up.
                if (form.HeaderIdentity != null && form.MobileForm.HeaderIdentity.Id == form.HeaderIdentity.Id)
                {
                    form.MobileForm.HeaderIdentity.Version = form.HeaderIdentity.Version;
                    form.MobileForm.HeaderIdentity.Name = GetFormName(form.HeaderIdentity.Id);
                }
                else
                {
                    // A different header form gets its own version and name lookups.
                    form.MobileForm.HeaderIdentity.Version = GetLatestFormVersion(form.MobileForm.HeaderIdentity);
                    form.MobileForm.HeaderIdentity.Name = GetFormName(form.MobileForm.HeaderIdentity.Id);
                }
            }

            // The tablet header follows the same rules as the mobile header.
            if (form.TabletForm != null && form.TabletForm.HeaderIdentity != null && !string.IsNullOrEmpty(form.TabletForm.HeaderIdentity.Id))
            {
                if (form.HeaderIdentity != null && form.TabletForm.HeaderIdentity.Id == form.HeaderIdentity.Id)
                {
                    form.TabletForm.HeaderIdentity.Version = form.HeaderIdentity.Version;
                    form.TabletForm.HeaderIdentity.Name = GetFormName(form.HeaderIdentity.Id);
                }
                else
                {
                    form.TabletForm.HeaderIdentity.Version = GetLatestFormVersion(form.TabletForm.HeaderIdentity);
                    form.TabletForm.HeaderIdentity.Name = GetFormName(form.TabletForm.HeaderIdentity.Id);
                }
            }
        }

        /// <summary>
        /// Builds a one-row select that returns the names of the theme, default form, header form
        /// and both navigation menus for one device's settings. The ids are written into the SQL
        /// text as hex literals after 0x rather than bound as parameters.
        /// </summary>
        private string SetUpSQLForSiteConfigurationRetrieval(SiteSettingsData siteSettingsData)
        {
            // The single-row source (SELECT 1) yields a row even when no LEFT JOIN matches, in
            // which case every name column is null. The column order here is the order
            // FillInSiteConfigurationFromSQLResults reads.
            string sqlCommand = @"(SELECT DISTINCT THEME.NAME THEME,
                                                DEFAULTFORM.NAME DEFAULT_FORM,
                                                HEADERFORM.NAME HEADER_FORM,
                                                HORIZONTALNAV.NAME HORIZONTAL_NAV,
                                                VERTICALNAV.NAME VERTICAL_NAV
                                FROM (SELECT 1 AS ONE_ROW) ROWSOURCE
                                                LEFT JOIN THEME THEME ON THEME.ID = 0x@ThemeId
                                                LEFT JOIN FORM DEFAULTFORM ON DEFAULTFORM.ID = 0x@DefaultFormId
                                                LEFT JOIN FORM HEADERFORM ON HEADERFORM.ID = 0x@HeaderFormId
                                                LEFT JOIN NAVIGATION HORIZONTALNAV ON HORIZONTALNAV.NAV_ID = 0x@HorizontalNavId
                                                LEFT JOIN NAVIGATION VERTICALNAV ON VERTICALNAV.NAV_ID = 0x@VerticalNavId)";

            // Substituted for any reference that is absent or not made of hex digits, so every 0x
            // token in the text gets a value.
            string placeholderBinId = "00000000000000000000000000000000";

            List<KeyValuePair<string, string>> sqlValues = new List<KeyValuePair<string, string>>();
            // A null reference object and a null Id are both replaced by the placeholder.
            sqlValues.Add(new KeyValuePair<string, string>("@DefaultFormId", siteSettingsData.DefaultForm == null ? placeholderBinId : siteSettingsData.DefaultForm.Id ?? placeholderBinId));
            sqlValues.Add(new KeyValuePair<string, string>("@HeaderFormId", siteSettingsData.HeaderForm == null ? placeholderBinId : siteSettingsData.HeaderForm.Id ?? placeholderBinId));
            sqlValues.Add(new KeyValuePair<string, string>("@HorizontalNavId", siteSettingsData.HorizontalNavigationMenu == null ? placeholderBinId : siteSettingsData.HorizontalNavigationMenu.Id ?? placeholderBinId));
            sqlValues.Add(new KeyValuePair<string, string>("@VerticalNavId", siteSettingsData.VerticalNavigationMenu == null ? placeholderBinId : siteSettingsData.VerticalNavigationMenu.Id ?? placeholderBinId));
            // ThemeIdentity is dereferenced without a check, so every settings set passed in must
            // carry one. A null theme Id becomes an empty string below.
            sqlValues.Add(new KeyValuePair<string, string>("@ThemeId", siteSettingsData.ThemeIdentity.Id));

            foreach (KeyValuePair<string, string> sqlValuePair in sqlValues)
            {
                string value = sqlValuePair.Value ?? string.Empty;
                // Any value containing a character that is not a hex digit is replaced by the
                // placeholder, so only hex digits are spliced after 0x.
                if (!value.All(Uri.IsHexDigit))
                {
                    value = placeholderBinId;
                }

                // Replace changes every occurrence of the token. None of the five token names is a
                // prefix of another, so one replacement never alters another token.
                sqlCommand = sqlCommand.Replace(sqlValuePair.Key, value);
            }

            return sqlCommand;
        }

        private void RetrieveSiteConfigurationDetails(Site site)
        {
            // Only the site identity is validated here. Present settings must carry their
            // identities, because the SQL builder and row fill dereference them.
            ArgumentValidator.ValidateForNotNull(nameof(site.SiteIdentity), site.SiteIdentity);

            // A site stored without settings has no names to load.
            if (site.Settings == null)
            {
                return;
            }

            try
            {
                // All three device settings are resolved in one round trip rather than one query
                // each.
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SystemDb);

                // UNION ALL keeps rows that happen to be identical, so each device subquery keeps
                // its own row in the result.
                string commandStringTemplate = @"{0} UNION ALL {1} UNION ALL {2};";

                // The desktop, tablet and mobile settings are passed without null checks. This
                // order must match the order of the three fill calls below.
                string fullCommand = string.Format(
                    CultureInfo.InvariantCulture,
                    commandStringTemplate,
                    SetUpSQLForSiteConfigurationRetrieval(site.Settings.DesktopSite),
                    SetUpSQLForSiteConfigurationRetrieval(site.Settings.TabletSite),
                    SetUpSQLForSiteConfigurationRetrieval(site.Settings.MobileSite)
                );

                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(fullCommand);

                // One reader is shared by the three fill calls, and each call consumes exactly one
                // row. Reordering those calls would assign names to the wrong device.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    FillInSiteConfigurationFromSQLResults(site.Settings.DesktopSite, reader);
                    FillInSiteConfigurationFromSQLResults(site.Settings.TabletSite, reader);
                    FillInSiteConfigurationFromSQLResults(site.Settings.MobileSite, reader);
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseNotAccessable, dbE);
            }
        }

        private void FillInSiteConfigurationFromSQLResults(SiteSettingsData siteSettings, DatabaseReader databaseReader)
        {
            // Reads the next row of the shared reader; the caller's order decides which device
            // this row belongs to.
            if (databaseReader.Read())
            {
                // The name columns are read in the same order as the select list of the subquery.
                // A theme that no longer exists resets the theme identity, as before.
                if (databaseReader.IsDBNull(0))
                {
                    siteSettings.ThemeIdentity = new ThemeIdentity();
                }
                else
                {
                    siteSettings.ThemeIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                }

                // Names are written only into references that already exist. A missing reference
                // stays null even though its column is present in the row.
                if (siteSettings.DefaultForm != null)
                {
                    siteSettings.DefaultForm.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                }

                if (siteSettings.HeaderForm != null)
                {
                    siteSettings.HeaderForm.Name = Convert.ToString(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                }

                if (siteSettings.HorizontalNavigationMenu != null)
                {
                    siteSettings.HorizontalNavigationMenu.Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                }

                if (siteSettings.VerticalNavigationMenu != null)
                {
                    siteSettings.VerticalNavigationMenu.Name = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // If the reader has no row left for this settings set, only the theme identity is
                // reset, and the other references keep their names.
                siteSettings.ThemeIdentity = new ThemeIdentity();
            }
        }

        /// <summary>
        /// Maps the target device to its settings. Returns null when the site settings are null or
        /// the device is not Desktop, Tablet or Phone.
        /// </summary>
        private SiteSettingsData GetAppropriateSiteConfiguration(SiteSettings siteSettings, FormTargetDevice formTargetDevice)
        {
            SiteSettingsData requestedSettings = null;

            if (siteSettings != null)
            {
                switch (formTargetDevice)
                {
                    case FormTargetDevice.Desktop:
                        requestedSettings = siteSettings.DesktopSite;
                        break;
                    case FormTargetDevice.Tablet:
                        requestedSettings = siteSettings.TabletSite;
                        break;
                    case FormTargetDevice.Phone:
                        requestedSettings = siteSettings.MobileSite;
                        break;
                }
            }

            return requestedSettings;
        }

        /// <summary>
        /// Function to retrieve touch navigation actions
        /// </summary>
        /// <param name="runtimeFormSummary">Runtime form summary instance.</param>
        /// <param name="form">Form Instance.</param>
        private void RetrieveTouchNavigationActions(RuntimeFormSummary runtimeFormSummary, Form form)
        {
            // Only touch-enabled forms are processed; a null or non-touch form leaves the summary
            // unchanged.
            if (form != null && form.TouchEnabled)
            {
                // ToolBarsEnabled is only ever set to true here. If no toolbar is enabled, it
                // keeps whatever value it had before.
                if (form.NavigationView.Enabled)
                {
                    foreach (DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchToolBar toolBar in form.NavigationView.ToolBars)
                    {
                        if (toolBar.Enabled)
                        {
                            runtimeFormSummary.FormSummary.ToolBarsEnabled = true;
                        }
                    }
                }

                // Only actions of the ShowNavigationAction type are collected, in their original
                // order.
                var formActions = form.Actions.Where(x => x.Identity.ActionType == FormActionType.ShowNavigationAction);
                FormActionCollection touchNavigations = new FormActionCollection();
                foreach (var formAction in formActions)
                {
                    ShowNavigationAction touchNavigation = formAction as ShowNavigationAction;
                    touchNavigations.Add(touchNavigation);
                }

                // The summary's touch navigations are replaced by a new collection, which is empty
                // when the form has no such actions.
                runtimeFormSummary.FormSummary.TouchNavigations = touchNavigations;
            }
        }

        /// <summary>
        /// Reads one form and version and returns it fully populated. It throws a user exception if
        /// no row matches, and a system exception on database errors.
        /// </summary>
        private Form InternalGetForm(FormIdentity formIdentity)
        {
            #region Input Validation

            // Throws if formIdentity is null; its Id, Name and Version are not checked here.
            ArgumentValidator.ValidateForNotNull(nameof(formIdentity), formIdentity);

            #endregion Input Validation

            Form returnVal = null;

            try
            {
                DatabaseAccessor dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SystemDb);

                #region Main Form

                string queryString = string.Empty;
                DatabaseCommand dbCommand = null;

                // An empty id or this fixed id switches the lookup to name plus version. Any other
                // id is looked up as binary id plus version.
                if (string.IsNullOrEmpty(formIdentity.Id) ||
                    string.Equals(formIdentity.Id, "AD0B6CF4EAE135E24E766D998478E27E", StringComparison.OrdinalIgnoreCase))
                {
                    // Both queries select the same eleven columns in the same order, so one
                    // reading block serves both. The INNER JOIN on FORM_TYPE means a form whose
                    // base type has no type row is reported as not existing; the LEFT JOIN lets a
                    // form without localisation still load, with a null language.
                    queryString = @"SELECT MAINFORM.ID, 
                                          MAINFORM.VERSION, 
                                          CONVERT(NVARCHAR(MAX), MAINFORM.FORM_DATA, 1),
                                          LOCALISEDFORM.LOCALISED_STRINGS,
                                          LOCALISEDFORM.LANGUAGE,
						                  TYPE.FORM_TYPE,
                                          MAINFORM.STATUS,
                                          MAINFORM.LOCKED_BY,
                                          MAINFORM.CATEGORY_ID,
                                          MAINFORM.LAST_MODIFIED_DATE_TIME,
                                          MAINFORM.INTERNAL_MODIFIED_DATE_TIME
                                          FROM FORM MAINFORM 
                                      LEFT OUTER JOIN UI_LOCALISATION LOCALISEDFORM 
                                          ON MAINFORM.ID = LOCALISEDFORM.OWNER_ID AND MAINFORM.VERSION = LOCALISEDFORM.VERSION
                                      INNER JOIN FORM_TYPE TYPE
                                          ON MAINFORM.BASE_FORM_TYPE = TYPE.ID
                                 WHERE MAINFORM.NAME = @Name And MAINFORM.VERSION = @Version";
                    dbCommand = dbAccessor.GetSqlStringCommand(queryString);
                    dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, formIdentity.Name);
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formIdentity.Version);
                }
                else
                {
                    queryString = @"SELECT MAINFORM.ID, 
                                          MAINFORM.VERSION, 
                                          CONVERT(NVARCHAR(MAX), MAINFORM.FORM_DATA, 1),
                                          LOCALISEDFORM.LOCALISED_STRINGS,
                                          LOCALISEDFORM.LANGUAGE,
						                  TYPE.FORM_TYPE,
                                          MAINFORM.STATUS,
                                          MAINFORM.LOCKED_BY,
                                          MAINFORM.CATEGORY_ID,
                                          MAINFORM.LAST_MODIFIED_DATE_TIME,
                                          MAINFORM.INTERNAL_MODIFIED_DATE_TIME
                                  FROM FORM MAINFORM 
                                      LEFT OUTER JOIN UI_LOCALISATION LOCALISEDFORM 
                                          ON MAINFORM.ID = LOCALISEDFORM.OWNER_ID AND MAINFORM.VERSION = LOCALISEDFORM.VERSION
                                      INNER JOIN FORM_TYPE TYPE
                                          ON MAINFORM.BASE_FORM_TYPE = TYPE.ID
                                 WHERE MAINFORM.ID = @Id And MAINFORM.VERSION = @Version";

                    // The id is converted from its hex string to bytes; the version is bound as a
                    // decimal, as in the name query.
                    dbCommand = dbAccessor.GetSqlStringCommand(queryString);
                    dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                    dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formIdentity.Version);
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(dbCommand))
                {
                    // Only the first row is read. If several localisation rows match the form and
                    // version, the others are ignored.
                    if (reader.Read())
                    {
                        // The stored type picks the concrete form class through the factory, which
                        // builds it from the form data text. The fields read below are then
                        // written onto that object.
                        string formData = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        FormType formType = (FormType)Convert.ToInt16(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        returnVal = FormFactory.CreateFormBasedOnTypeAndData(formType, formData);

                        // The identity is overwritten from the row, so a form looked up by name
                        // comes back with its stored binary id as a hex string.
                        returnVal.FormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // The decimal version column is converted to a double for the identity.
                        returnVal.FormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        returnVal.Language = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        returnVal.Status = (FormStatus)Convert.ToInt16(reader.GetColumnValue(6), CultureInfo.InvariantCulture);

                        // A null LOCKED_BY column explicitly clears LockedBy, replacing anything
                        // the factory may have set from the form data.
                        if (!reader.IsDBNull(7))
                        {
                            returnVal.LockedBy = new ResourceIdentity();
                            returnVal.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                        }
                        else
                        {
                            returnVal.LockedBy = null;
                        }

                        returnVal.FormType = formType;

                        // A null CATEGORY_ID leaves CategoryId as the factory produced it.
                        if (!reader.IsDBNull(8))
                        {
                            returnVal.CategoryId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                        }

                        returnVal.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(9), CultureInfo.InvariantCulture);
                        returnVal.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(10), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // With no matching row, the error message names the requested form by its
                        // name, or by its id when the name is empty.
                        string formName = string.Empty;

                        if (string.IsNullOrEmpty(formIdentity.Name))
                        {
                            formName = formIdentity.Id;
                        }
                        else
                        {
                            formName = formIdentity.Name;
                        }

                        throw ExceptionHandler.CreateUserException(ErrorCode.FormDoesNotExists, null, formName);
                    }
                }

                #endregion Main Form

                // Runs after the reader is disposed, since it issues its own lookups for header
                // versions and names.
                UpdateHeaderVersion(returnVal);

                VariantSummaryCollection vars = GetFormVariants(formIdentity);

                // The variant collection is always replaced, so the result never carries variants
                // from the form data, even when no variant summaries are found.
                returnVal.FormVariants = new FormVariantCollection();
                if (vars != null)
                {
                    foreach (VariantSummary var in vars)
                    {
                        FormVariant formVariant = GetFormVariant(var.VariantIdentity);
                        // Variants whose lookup returns null are left out rather than causing an
                        // error.
                        if (formVariant != null)
                        {
                            returnVal.FormVariants.Add(formVariant);
                        }
                    }
                }

                // Resources here are whatever the factory set from the form data. Each one is
                // checked against the resource store, one query per resource.
                if (returnVal.Resources != null && returnVal.Resources.Count > 0)
                {
                    foreach (ResourceIdentity res in returnVal.Resources)
                    {
                        ResourceCommonRepository resourceRepository = new ResourceCommonRepository();
                        if (!resourceRepository.CheckIfResourceExists(res))
                        {
                            // A resource that no longer exists keeps its id but is shown as
                            // Unknown, the same label used when a token has no resource name.
                            res.Name = "Unknown";
                        }
                    }
                }

                // Refreshes the target names of redirect actions in the main, mobile and tablet
                // layouts.
                UpdateLatestFormNameToRedirectActions(returnVal);

                // A form that uses copilot insights but has no stored chat layout gets the default
                // layout; an existing layout is kept.
                if (returnVal.IsUsingCopilotInsights() && returnVal.CopilotInsights.ChatControlLayout == null)
                {
                    returnVal.CopilotInsights.ChatControlLayout = GetDefaultCopilotInsightsChatControlLayout();
                }
            }
            catch (DbException dbE)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SystemDatabaseNotAccessable, dbE);
            }

            return returnVal;
        }

        /// <summary>
        /// Populate the Default Layout in case the Chat Layout was null
        /// </summary>
        /// <returns>The Default Layout Populated</returns>
        private CopilotInsightsChatControlLayout GetDefaultCopilotInsightsChatControlLayout()
        {
            // Returns a new instance on each call, so no two forms share one layout object. The
            // defaults are flow width with both width and height set to 450.
            return new CopilotInsightsChatControlLayout()
            {
                WidthMode = ControlWidthMode.Flow,
                Width = 450,
                Height = 450
            };
        }

        /// <summary>
        /// Update the latest form name to the Redirect Actions 
        /// </summary>
        private void UpdateLatestFormNameToRedirectActions(Form form)
        {
            List<RedirectAction> redirectActions = new List<RedirectAction>();

            // Only redirect actions that are not capture actions are processed, first in the main
            // form and then in the mobile and tablet forms when those exist.
            foreach (FormAction action in form.Actions)
            {
                if (action.Identity.ActionType == FormActionType.Redirect && !action.IsCapture)
                {
                    UpdateTargetFormNameForRedirectActions(redirectActions, action);
                }
            }

            if (form.MobileForm != null)
            {
                foreach (FormAction action in form.MobileForm.Actions)
                {
                    if (action.Identity.ActionType == FormActionType.Redirect && !action.IsCapture)
                    {
                        UpdateTargetFormNameForRedirectActions(redirectActions, action);
                    }
                }
            }

            if (form.TabletForm != null)
            {
                foreach (FormAction action in form.TabletForm.Actions)
                {
                    if (action.Identity.ActionType == FormActionType.Redirect && !action.IsCapture)
                    {
                        UpdateTargetFormNameForRedirectActions(redirectActions, action);
                    }
                }
            }
        }

        private void UpdateTargetFormNameForRedirectActions(List<RedirectAction> redirectActions, FormAction formAction)
        {
            // Actions with no internal target form identity are left unchanged.
            RedirectAction redirectAction = formAction as RedirectAction;
            if (redirectAction.Redirect.InternalRedirectFormIdentity != null)
            {
                RedirectAction alreadyUpdated = redirectActions.Find(identity => identity.Redirect.InternalRedirectFormIdentity.Id == redirectAction.Redirect.InternalRedirectFormIdentity.Id);

                if (alreadyUpdated == null)
                {
                    // Looks up the current name for the target id, so a renamed target form shows
                    // its latest name.
                    redirectAction.Redirect.InternalRedirectFormIdentity.Name = GetFormName(redirectAction.Redirect.InternalRedirectFormIdentity.Id);
                }
                else
                {
                    // Copying the name instead of re-querying for the name
                    redirectAction.Redirect.InternalRedirectFormIdentity.Name = alreadyUpdated.Redirect.InternalRedirectFormIdentity.Name;
                }
            }
        }
        #endregion Private Methods
    }
}
