/*
 * Reads form and site metadata from the main SQL database, both for runtime rendering and for
 * editor lookups. GetRuntimeFormSummary resolves the form version, tries RuntimeFormCache, and
 * falls back to a FORM query. It then picks the device-specific form through GetTargetForm and
 * calls GetSiteSummary for the site's header, navigation menus and theme. After that it fills
 * header and menu details with a second query and caches a freshly loaded result. GetSiteSummary
 * runs a site lookup by name, then a joined query driven by the device-appropriate site settings,
 * while the last two methods are single queries for rule-to-form references and for the lock owner
 * of a form's highest version. Each method opens its own DatabaseAccessor and turns a DbException
 * into a StoreDataAccess system exception.
 */
using System;
using System.ServiceModel;
using System.Data.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Common.Xml;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Repository.SqlCommon
{
	/// <summary>
	/// Form related data access operations as part of the <see cref="ISqlRepository"/> class within <see cref="SqlRepository"/>.
	/// </summary>
	public partial class FormCommonRepository : BaseRepository, IFormRepository
	{
        /// <summary>
		/// Returns the runtime form summary for the specified form.
		/// </summary>
		/// <param name="runtimeFormIdentity">The form identity to query for.</param>
		/// <param name="formTargetDevice">The target device for the form.</param>
		/// <returns>The runtime form summary containing information about the form requested.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public RuntimeFormSummary GetRuntimeFormSummary(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            // Only the identity, its form name and its site name are checked. An empty
            // FormIdentity.Id is allowed, because the FORM query below can match by name instead.
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("FormName", runtimeFormIdentity.FormIdentity.Name);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("SiteName", runtimeFormIdentity.SiteIdentity.Name);

            // Starts as an empty summary. Its form fields keep their defaults when the version
            // lookup finds nothing, when the cache refuses access, or when the FORM query returns
            // no row.
            RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
            Form form = null;
            Form targetForm = null;

            try
            {
                String query = String.Empty;
                // One accessor is shared by both queries in this method.
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);

                // Get the latest version
                bool isFormVersionSpecified = false;
                // Set when the caller asked for the latest version (version 0) and none qualifies.
                // It makes the method skip both the cache and the FORM query, so form stays null.
                bool isLatestFormVersionNotFound = false;

                // Version 0 means the latest version. The resolved number is written back into the
                // caller's FormIdentity, so later queries, cache keys and the caller all see the
                // concrete version. isFormVersionSpecified records that this lookup happened,
                // which later limits the FORM query to approved rows unless IsDebug is set.
                if (runtimeFormIdentity.FormIdentity.Version == 0)
                {
                    // Only consider the latest if the Form is Approved and if debug is not set to true                    
                    isFormVersionSpecified = true;
                    runtimeFormIdentity.FormIdentity.Version = GetLatestRuntimeFormVersionAndId(runtimeFormIdentity.FormIdentity, runtimeFormIdentity.IsDebug);

                    // A result of 0 from the lookup means that no version qualified.
                    if (runtimeFormIdentity.FormIdentity.Version == 0)
                    {
                        isLatestFormVersionNotFound = true;
                    }
                }

                // Check the cache for the runtime form
                FormCacheData formCached = null;
                // addToCache becomes true only on a cache miss followed by a database read.
                // signalSuccessFlag turns false when the cache refuses access, and that skips both
                // the cached result and the database read.
                bool addToCache = false;
                bool signalSuccessFlag = true;

                if (!isLatestFormVersionNotFound)
                {
                    try
                    {
                        // Cache entries are keyed by form Id and version only, so the site has to
                        // be compared separately below.
                        formCached = RuntimeFormCache.GetItem(runtimeFormIdentity.FormIdentity.Id, runtimeFormIdentity.FormIdentity.Version);

                        // An entry cached for a different site counts as a miss. The form is then
                        // reloaded from the database and its site-specific parts are rebuilt for
                        // this site.
                        if (formCached != null && formCached.RuntimeFormSummary.SiteSummary.SiteIdentity.Id
                            != runtimeFormIdentity.SiteIdentity.Id)
                        {
                            formCached = null;
                        }
                    }
                    catch (FaultException fe)
                    {
                        // Only the ResourceServerOperationProhibited fault is absorbed. Any other
                        // fault is rethrown unchanged.
                        if (ExceptionHandler.GetFaultExceptionCode(fe) == ErrorCode.ResourceServerOperationProhibited)
                        {
                            signalSuccessFlag = false;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    // When the cache refused access, neither branch runs: form stays null and
                    // nothing is added to the cache at the end.
                    if (signalSuccessFlag)
                    {
                        if (formCached != null)
                        {
                            runtimeFormSummary = formCached.RuntimeFormSummary;
                            // The parsed Form object is stored next to the summary, so a cache hit
                            // needs no FORM_DATA parsing.
                            form = formCached.FormData;

                            // Set retrieved objects to flags showing that there are no objects
                            // for which to retrieve sub-properties.
                            runtimeFormSummary.FormSummary.HeaderIdentity = new FormIdentity();
                            // The header identity and both menus are replaced with blank objects
                            // and toolbars are turned off. Header and menu details therefore come
                            // only from the second query below, and they stay blank when that
                            // query does not run or finds nothing.
                            runtimeFormSummary.FormSummary.HorizontalNavigationMenu = new NavigationMenuSummary();
                            runtimeFormSummary.FormSummary.VerticalNavigationMenu = new NavigationMenuSummary();
                            runtimeFormSummary.FormSummary.ToolBarsEnabled = false;
                        }
                        else
                        {
                            // Note that this form was not retreived from cache
                            addToCache = true;

                            // Select the runtime form
                            query = "SELECT A.ID,A.NAME,A.VERSION,A.Form_Data, A.STATUS, A.INTERNAL_MODIFIED_DATE_TIME, TYPE.FORM_TYPE FROM FORM A INNER JOIN FORM_TYPE TYPE ON A.BASE_FORM_TYPE = TYPE.ID WHERE A.VERSION = @Version";
                            // A non-empty Id takes precedence, and the name is then ignored.
                            // Without an Id the query matches by name, and only the first row read
                            // is used.
                            if (!String.IsNullOrEmpty(runtimeFormIdentity.FormIdentity.Id))
                            {
                                query += " AND A.ID = @FormId";
                            }
                            else
                            {
                                query += " AND A.NAME = @FormName";
                            }

                            // The status filter applies only when version 0 was resolved to the
                            // latest above and IsDebug is false. An explicitly requested version,
                            // or any debug request, is read whatever its status.
                            if (isFormVersionSpecified && !runtimeFormIdentity.IsDebug)
                            {
                                // Only consider the latest if the Form is Approved and if debug is not set to true
                                query += " AND A.STATUS = @Status";
                            }

                            // The parameters are added after the SQL text is final, and each one
                            // must match a condition that put its placeholder into the text.
                            DatabaseCommand command = db.GetSqlStringCommand(query);

                            // This test must stay identical to the one that appended the @Status
                            // clause. Otherwise the command either carries an unused parameter or
                            // lacks a needed one.
                            if (isFormVersionSpecified && !runtimeFormIdentity.IsDebug)
                            {
                                db.AddInParameter(command, "@Status", System.Data.DbType.Int16, (short)FormStatus.Approved);
                            }

                            if (!String.IsNullOrEmpty(runtimeFormIdentity.FormIdentity.Id))
                            {
                                // IDs are strings in the model and binary in the database, and
                                // BinaryConverter converts in both directions.
                                db.AddInParameter(command, "@FormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(runtimeFormIdentity.FormIdentity.Id));
                            }
                            else
                            {
                                db.AddInParameter(command, "@FormName", System.Data.DbType.String, runtimeFormIdentity.FormIdentity.Name);
                            }

                            // Version is a double in the model but is bound as Decimal, and it is
                            // bound whichever identity branch was taken.
                            db.AddInParameter(command, "@Version", System.Data.DbType.Decimal, runtimeFormIdentity.FormIdentity.Version);

                            using (DatabaseReader reader = db.ExecuteReader(command))
                            {
                                // With no matching row, the summary keeps its defaults and form
                                // stays null. addToCache remains true, so that summary still
                                // reaches RuntimeFormCache.AddItem at the end.
                                if (reader.Read()) // For Skipping the empty reader before save
                                {
                                    runtimeFormSummary.FormSummary.FormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                    // Column indexes follow the SELECT list: 0 ID, 1 NAME, 2
                                    // VERSION, 3 Form_Data, 4 STATUS, 5
                                    // INTERNAL_MODIFIED_DATE_TIME, 6 FORM_TYPE.
                                    runtimeFormSummary.FormSummary.FormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.FormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                    // FormType is read before the form data because FormFactory
                                    // needs it to choose which Form type to build from the
                                    // FORM_DATA text in column 3.
                                    runtimeFormSummary.FormSummary.FormType = (FormType)Convert.ToInt16(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                    form = FormFactory.CreateFormBasedOnTypeAndData(
                                        runtimeFormSummary.FormSummary.FormType,
                                        Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture));
                                    runtimeFormSummary.FormSummary.Status = (FormStatus)Convert.ToInt16(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }

                // Determine which form is targeted based the targetDevice flag.
                targetForm = this.GetTargetForm(form, formTargetDevice);

                // Get the site summary
                runtimeFormSummary.SiteSummary = this.GetSiteSummary(runtimeFormIdentity.SiteIdentity, formTargetDevice);

                // Set other flags on the runtime summary as appropriate
                if (targetForm != null)
                {
                    // UseHeader is nullable, so copying it keeps "not set" apart from false. The
                    // header fallback below depends on that difference.
                    runtimeFormSummary.FormSummary.UseHeader = targetForm.UseHeader;
                    runtimeFormSummary.FormSummary.UseHorizontalNavigation = targetForm.UseHorizontalNavigation;
                    runtimeFormSummary.FormSummary.UseVerticalNavigation = targetForm.UseVerticalNavigation;
                    runtimeFormSummary.FormSummary.TouchEnabled = targetForm.TouchEnabled;

                    // if UseHeader is not set for targetform, use value from targetForm.SiteSummary.HeaderForm.
                    if (!targetForm.UseHeader.HasValue && targetForm.HeaderIdentity == null)
                    {
                        // The site's header form is used as a fallback only when the form sets
                        // neither UseHeader nor a HeaderIdentity, and never for the site's header
                        // form itself. For example, a site header with Id "H" and a requested form
                        // "F" gives F that header, with UseHeader true only when "H" is non-empty.
                        // A request for "H" itself stays unset.
                        if (runtimeFormSummary.SiteSummary.HeaderForm != null && runtimeFormSummary.FormSummary.FormIdentity.Id != runtimeFormSummary.SiteSummary.HeaderForm.Id)
                        {
                            targetForm.HeaderIdentity = runtimeFormSummary.SiteSummary.HeaderForm;
                            targetForm.UseHeader = runtimeFormSummary.SiteSummary.HeaderForm != null && !string.IsNullOrEmpty(targetForm.HeaderIdentity.Id);
                            runtimeFormSummary.FormSummary.UseHeader = targetForm.UseHeader;
                        }
                    }

                    // The second query runs only when at least one of header, horizontal menu or
                    // vertical menu is switched on. Otherwise those summary parts are left as they
                    // are.
                    if (targetForm.UseHeader == true
                        || targetForm.UseHorizontalNavigation == true
                        || targetForm.UseVerticalNavigation == true)
                    {
                        // The query is anchored on the form row (A), so it returns a row only when
                        // that Id and version exist. Each LEFT OUTER JOIN yields NULL columns when
                        // its parameter is DBNull or nothing matches. The header form is joined at
                        // its highest version with status 1, not at a version the form names.
                        query = "SELECT B.ID, B.NAME, B.VERSION, B.INTERNAL_MODIFIED_DATE_TIME,\r\n" +
                                    "\t\t\t\t\t\t\t\t\t\tC.NAV_ID, C.NAME, C.LAST_MODIFIED_DATE_TIME, C.INTERNAL_MODIFIED_DATE_TIME,\r\n" +
                                    "                                        D.NAV_ID, D.NAME, D.LAST_MODIFIED_DATE_TIME, D.INTERNAL_MODIFIED_DATE_TIME                         \r\n" +
                                    "\t\t\t\t\t\t\t\tFROM FORM A LEFT OUTER JOIN FORM B ON B.ID = @HeaderFormId AND B.VERSION = (Select Max(Version) from Form where ID = B.ID and status = 1)\r\n" +
                                    "                                LEFT OUTER JOIN NAVIGATION C ON C.NAV_ID = @HorizontalNavigationId\r\n" +
                                    "                                LEFT OUTER JOIN NAVIGATION D ON D.NAV_ID = @VerticalNavigationId\r\n" +
                                    "                                WHERE A.ID = @FormId AND A.VERSION = @Version";

                        DatabaseCommand command = db.GetSqlStringCommand(query);
                        // The Id comes from the target form, while the version comes from the
                        // request. A row is found only if the target form exists at that version
                        // number.
                        db.AddInParameter(command, "@FormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetForm.FormIdentity.Id));
                        db.AddInParameter(command, "@Version", System.Data.DbType.Decimal, runtimeFormIdentity.FormIdentity.Version);

                        // Each id is bound as DBNull when its flag is off or its id is missing.
                        // The matching join then gives NULL columns, and that summary part is left
                        // untouched. All three parameters must be added because the SQL names each
                        // of them.
                        if (runtimeFormSummary.FormSummary.UseHeader == true && targetForm.HeaderIdentity != null && !string.IsNullOrEmpty(targetForm.HeaderIdentity.Id))
                        {
                            db.AddInParameter(command, "@HeaderFormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetForm.HeaderIdentity.Id));
                        }
                        else
                        {
                            db.AddInParameter(command, "@HeaderFormId", System.Data.DbType.Binary, DBNull.Value);
                        }

                        if (runtimeFormSummary.FormSummary.UseHorizontalNavigation == true && targetForm.HorizontalNavigationMenu != null && !String.IsNullOrEmpty(targetForm.HorizontalNavigationMenu.Id))
                        {
                            db.AddInParameter(command, "@HorizontalNavigationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetForm.HorizontalNavigationMenu.Id));
                        }
                        else
                        {
                            db.AddInParameter(command, "@HorizontalNavigationId", System.Data.DbType.Binary, DBNull.Value);
                        }

                        if (runtimeFormSummary.FormSummary.UseVerticalNavigation == true && targetForm.VerticalNavigationMenu != null && !String.IsNullOrEmpty(targetForm.VerticalNavigationMenu.Id))
                        {
                            db.AddInParameter(command, "@VerticalNavigationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(targetForm.VerticalNavigationMenu.Id));
                        }
                        else
                        {
                            db.AddInParameter(command, "@VerticalNavigationId", System.Data.DbType.Binary, DBNull.Value);
                        }

                        using (DatabaseReader reader = db.ExecuteReader(command))
                        {
                            if (reader.Read())
                            {
                                // DBNull.ToString() returns an empty string, so this test skips
                                // the header block when the join found no header form. The same
                                // test guards both menu blocks below.
                                if (!string.IsNullOrEmpty(reader.GetColumnValue(0).ToString()))
                                {
                                    // Writes into the existing HeaderIdentity object. On a cache
                                    // hit, this is the blank identity set earlier.
                                    runtimeFormSummary.FormSummary.HeaderIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                    runtimeFormSummary.FormSummary.HeaderIdentity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.HeaderIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.HeaderInternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (!string.IsNullOrEmpty(reader.GetColumnValue(4).ToString()))
                                {
                                    // Columns 4 to 7 belong to the horizontal menu (C) and 8 to 11
                                    // to the vertical menu (D), following the SELECT order. Any
                                    // change to the query means renumbering these indexes.
                                    runtimeFormSummary.FormSummary.HorizontalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                                    runtimeFormSummary.FormSummary.HorizontalNavigationMenu.Name = Convert.ToString(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.HorizontalNavigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.HorizontalNavigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (!string.IsNullOrEmpty(reader.GetColumnValue(8).ToString()))
                                {
                                    runtimeFormSummary.FormSummary.VerticalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(8));
                                    runtimeFormSummary.FormSummary.VerticalNavigationMenu.Name = Convert.ToString(reader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.VerticalNavigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
                                    runtimeFormSummary.FormSummary.VerticalNavigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(11), System.Globalization.CultureInfo.InvariantCulture);
                                }
                            }
                        }
                    }
                }

                // Get the last modified date for all forms, including related data
                runtimeFormSummary.FormsModifiedDate = RepositoryFactory.CreateServerRepository().GetFormsInternalLastModifiedDate();

                // Called after every summary field above is set and before caching, so whatever it
                // adds to the summary also goes into a new cache entry.
                this.RetrieveTouchNavigationActions(runtimeFormSummary, targetForm);

                // If brand new runtime form, add it to permanent cache
                if (addToCache)
                {
                    // The entry stores the summary being returned and the parsed form, plus
                    // capture layout data for some form types.
                    FormCacheData formCachedThatIsInPermanentCache = new FormCacheData();
                    formCachedThatIsInPermanentCache.RuntimeFormSummary = runtimeFormSummary;
                    formCachedThatIsInPermanentCache.FormData = form;

                    // Capture layout data is built from the parsed form only for the types that
                    // Enums.IsCaptureCNJOrActivityForm accepts. Other types are cached without it.
                    if (Enums.IsCaptureCNJOrActivityForm(runtimeFormSummary.FormSummary.FormType))
                    {
                        formCachedThatIsInPermanentCache.FormCaptureLayoutData = GetFormCaptureLayoutData(form);
                    }
                    // The key uses the Id and version read from the database rather than the
                    // request's values, so a form requested by name is cached under its Id.
                    RuntimeFormCache.AddItem(runtimeFormSummary.FormSummary.FormIdentity.Id, runtimeFormSummary.FormSummary.FormIdentity.Version, formCachedThatIsInPermanentCache);
                }
            }
            catch (DbException e)
            {
                // Only DbException is translated here. Other exceptions, such as the faults
                // rethrown from the cache check, propagate as thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreDataAccess, e);
            }
            return runtimeFormSummary;
        }

		/// <summary>
		/// Returns the site summary for the specified site.
		/// </summary>
		/// <param name="siteIdentity">The identity of the site to query.</param>
		/// <param name="targetDevice">Form target device indicate the target </param>
		/// <returns>The site summary.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "this is okay")]
        public SiteSummary GetSiteSummary(SiteIdentity siteIdentity, FormTargetDevice targetDevice)
        {
            // Only the identity itself is checked. The site is looked up by Name alone, so the
            // identity's Id plays no part.
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);

            SiteSummary siteSummary = new SiteSummary();

            try
            {
                // The first query gives the site's id, name, date and SETTINGS XML. The second
                // query below depends on the settings parsed from that XML.
                String query = "SELECT A.ID, A.NAME, A.LAST_MODIFIED_DATE_TIME, A.SETTINGS FROM SITE A  WHERE A.NAME = @SiteName";

                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);

                DatabaseCommand command = db.GetSqlStringCommand(query);
                db.AddInParameter(command, "@SiteName", System.Data.DbType.String, siteIdentity.Name);

                SiteSettings siteConfiguration = null;

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // Only the first row is read, and a site name with no row raises a
                    // ResourceNotFound user exception.
                    if (reader.Read())
                    {
                        siteSummary.SiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        siteSummary.SiteIdentity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        siteSummary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);                        
                        // SETTINGS is stored as XML and deserialized into SiteSettings. Its
                        // header, menu and theme ids drive the second query.
                        siteConfiguration = (SiteSettings)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(3), System.Globalization.CultureInfo.InvariantCulture), typeof(SiteSettings));
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.ResourceNotFound, null);
                    }
                }

                // When no settings are parsed, the summary is returned with only its id, name and
                // date filled.
                if (siteConfiguration != null)
                {
                    // Receives the target device and returns the settings data whose values are
                    // used from here on, starting with the two vertical menu flags.
                    SiteSettingsData appropriateSiteConfiguration = this.GetAppropriateSiteConfiguration(siteConfiguration, targetDevice);
                    siteSummary.IsVerticalNavMenuCollapsible = appropriateSiteConfiguration.IsVerticalNavMenuCollapsible;
                    siteSummary.IsVerticalNavMenuCollapsed = appropriateSiteConfiguration.IsVerticalNavMenuCollapsed;

                    // The query is anchored on the site row by name, and LEFT OUTER JOINs turn
                    // missing or DBNull ids into NULL columns instead of dropping the row. As in
                    // the form query, the header form is taken at its highest version with status
                    // 1. The asset join matches the theme's stylesheet location by name, which
                    // puts the stylesheet's own modification date in column 15.
                    query = "SELECT B.ID, B.NAME, B.VERSION,\r\n" +
                                    "                                    C.NAV_ID, C.NAME, C.LAST_MODIFIED_DATE_TIME, C.INTERNAL_MODIFIED_DATE_TIME,\r\n" +
                                    "                                    D.NAV_ID, D.NAME, D.LAST_MODIFIED_DATE_TIME, D.INTERNAL_MODIFIED_DATE_TIME,\r\n" +
                                    "                                    E.ID, E.NAME, E.STYLESHEET_LOCATION, E.LAST_MODIFIED_DATE_TIME,\r\n" +
                                    "                                    ASSET.LAST_MODIFIED_DATE, E.STYLE_DATA\r\n" +
                                    "                                    FROM SITE A \r\n" +
                                    "                                    LEFT OUTER JOIN FORM B ON B.ID = @HeaderFormId AND B.VERSION = (Select Max(Version) from Form where ID = B.ID and status = 1)\r\n" +
                                    "                                    LEFT OUTER JOIN NAVIGATION C ON C.NAV_ID = @HorizontalNavigationId\r\n" +
                                    "                                    LEFT OUTER JOIN NAVIGATION D ON D.NAV_ID = @VerticalNavigationId\r\n" +
                                    "                                    LEFT OUTER JOIN THEME E ON E.ID = @ThemeId\r\n" +
                                    "                                    LEFT OUTER JOIN CUSTOMER_ASSET ASSET ON ASSET.NAME = E.STYLESHEET_LOCATION AND ASSET_TYPE=@AssetType\r\n" +
                                    "                                    WHERE A.NAME = @SiteName";

                    command = db.GetSqlStringCommand(query);
                    db.AddInParameter(command, "@SiteName", System.Data.DbType.String, siteIdentity.Name);
                    // AssetType is bound on every run, even when no theme id is given, because the
                    // SQL text always references it.
                    db.AddInParameter(command, "@AssetType", System.Data.DbType.Int16, (short)CustomerAssetType.Interface);

                    // Each optional id is bound as DBNull when its settings object is null or its
                    // Id is empty. All four must be added because the query names each of them.
                    if (appropriateSiteConfiguration.HeaderForm != null && !String.IsNullOrEmpty(appropriateSiteConfiguration.HeaderForm.Id))
                    {
                        db.AddInParameter(command, "@HeaderFormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(appropriateSiteConfiguration.HeaderForm.Id));
                    }
                    else
                    {
                        db.AddInParameter(command, "@HeaderFormId", System.Data.DbType.Binary, DBNull.Value);
                    }

                    if (appropriateSiteConfiguration.HorizontalNavigationMenu != null && !String.IsNullOrEmpty(appropriateSiteConfiguration.HorizontalNavigationMenu.Id))
                    {
                        db.AddInParameter(command, "@HorizontalNavigationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(appropriateSiteConfiguration.HorizontalNavigationMenu.Id));
                    }
                    else
                    {
                        db.AddInParameter(command, "@HorizontalNavigationId", System.Data.DbType.Binary, DBNull.Value);
                    }

                    if (appropriateSiteConfiguration.VerticalNavigationMenu != null && !String.IsNullOrEmpty(appropriateSiteConfiguration.VerticalNavigationMenu.Id))
                    {
                        db.AddInParameter(command, "@VerticalNavigationId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(appropriateSiteConfiguration.VerticalNavigationMenu.Id));
                    }
                    else
                    {
                        db.AddInParameter(command, "@VerticalNavigationId", System.Data.DbType.Binary, DBNull.Value);
                    }

                    if (appropriateSiteConfiguration.ThemeIdentity != null && !String.IsNullOrEmpty(appropriateSiteConfiguration.ThemeIdentity.Id))
                    {
                        db.AddInParameter(command, "@ThemeId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(appropriateSiteConfiguration.ThemeIdentity.Id));
                    }
                    else
                    {
                        db.AddInParameter(command, "@ThemeId", System.Data.DbType.Binary, DBNull.Value);
                    }

                    using (DatabaseReader reader = db.ExecuteReader(command))
                    {
                        // When no row comes back, the summary keeps the first query's values and
                        // the theme check below does not run.
                        if (reader.Read())
                        {
                            // Relies on DBNull.ToString() returning an empty string, so each block
                            // is skipped when its join found nothing.
                            if (!string.IsNullOrEmpty(reader.GetColumnValue(0).ToString()))
                            {
                                siteSummary.HeaderForm.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                                siteSummary.HeaderForm.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.HeaderForm.Version = Convert.ToDouble(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(reader.GetColumnValue(3).ToString()))
                            {
                                siteSummary.HorizontalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                                siteSummary.HorizontalNavigationMenu.Name = Convert.ToString(reader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.HorizontalNavigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(5), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.HorizontalNavigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture);
                            }

                            if (!string.IsNullOrEmpty(reader.GetColumnValue(7).ToString()))
                            {
                                siteSummary.VerticalNavigationMenu.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(7));
                                siteSummary.VerticalNavigationMenu.Name = Convert.ToString(reader.GetColumnValue(8), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.VerticalNavigationMenu.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(9), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.VerticalNavigationMenu.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(10), System.Globalization.CultureInfo.InvariantCulture);
                            }

                            // When the theme id column is empty, because the settings carry no
                            // theme id or the theme row is missing, ResourceThemeRequired is
                            // raised. Header and menus are optional here, but a theme is not.
                            if (!string.IsNullOrEmpty(reader.GetColumnValue(11).ToString()))
                            {
                                siteSummary.ThemeSummary.Identity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(11));
                                siteSummary.ThemeSummary.Identity.Name = Convert.ToString(reader.GetColumnValue(12), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.ThemeSummary.DefaultAssociatedStyleSheetLocation = Convert.ToString(reader.GetColumnValue(13), System.Globalization.CultureInfo.InvariantCulture);
                                siteSummary.ThemeSummary.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(14), System.Globalization.CultureInfo.InvariantCulture);
                                // The stylesheet asset date and the STYLE_DATA XML can both be
                                // NULL, so each is checked with IsDBNull before conversion.
                                if (!reader.IsDBNull(15))
                                {
                                    siteSummary.ThemeSummary.StyleSheetLastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(15), System.Globalization.CultureInfo.InvariantCulture);
                                }

                                if (!reader.IsDBNull(16))
                                {
                                   // STYLE_DATA is deserialized into a Theme only so that four
                                   // display settings can be copied into the summary.
                                   Theme currentTheme = (Theme)XmlConverter.ConvertFromXml(Convert.ToString(reader.GetColumnValue(16), System.Globalization.CultureInfo.InvariantCulture), typeof(Theme));
                                   siteSummary.ThemeSummary.DesktopSenchaTheme = currentTheme.DesktopSenchaTheme;
                                   siteSummary.ThemeSummary.TouchSenchaTheme = currentTheme.TouchSenchaTheme;
                                   // Contains is an ordinal, case-sensitive substring test. A
                                   // style of "SecondaryMenuDark" gives true, "secondarymenu"
                                   // gives false, and a null or empty style also gives false.
                                   siteSummary.ThemeSummary.UseSecondaryStyleForVerticalNavigationMenu = !string.IsNullOrEmpty(currentTheme.DefaultVerticalMenuStyle) ? currentTheme.DefaultVerticalMenuStyle.Contains("SecondaryMenu") : false;
                                   siteSummary.ThemeSummary.DisplayRightToLeft = currentTheme.DisplayRightToLeft;
                                }
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ResourceThemeRequired, null);
                            }
                        }
                    }
                }
            }
            catch (DbException e)
            {
                // Database errors from either query become a StoreDataAccess system exception.
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreDataAccess, e);
            }
            return siteSummary;
        }

		/// <summary>
		/// Retrieves a collection of forms that contain associations with the given business rule.
		/// </summary>
		/// <param name="businessRuleIdentity">The business rule identity to search for.</param>
		/// <returns>The forms associated with the business rule.</returns>
        public FormCollection GetBusinessRuleFormAssociations(BusinessRuleIdentity businessRuleIdentity)
        {
            // Only the identity is checked for null. Its Id goes to the binary conversion without
            // a separate check.
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

            FormCollection forms = new FormCollection();

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);

                // FORM_REFERENCE is joined to FORM and SOLUTION through WHERE clauses, so a
                // reference whose form or solution row is missing is dropped. Results are ordered
                // by solution name, then by form name.
                String query = @"SELECT FORM_REFERENCE.FORM_ID, FORM.NAME, SOLUTION.NAME 
                                FROM FORM_REFERENCE, FORM, SOLUTION
                                WHERE REF_TYPE = @RefType AND REF_ID = @RefId
                                AND FORM.ID = FORM_REFERENCE.FORM_ID 
                                AND SOLUTION.ID = FORM.SOLUTION_ID
                                ORDER BY SOLUTION.NAME, FORM.NAME";

                DatabaseCommand command = db.GetSqlStringCommand(query);
                // The reference type limits matches to rule references, and RefId is the rule's id
                // converted to binary.
                db.AddInParameter(command, "@RefType", System.Data.DbType.Int32, (int)ReferenceType.Rule);
                db.AddInParameter(command, "@RefId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(businessRuleIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        // Each row becomes a new Form with only Id, Name and Title set, and Title
                        // carries the solution name. No de-duplication is done, so a form appears
                        // once per matching row.
                        Form form = new Form();
                        form.FormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        form.FormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        form.Title = Convert.ToString(reader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture);

                        forms.Add(form);
                    }
                }
            }
            catch (DbException e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreDataAccess, e);
            }

            return forms;
        }

		/// <summary>
		/// Gets the lock owner of a form.
		/// </summary>
		/// <param name="formIdentity">The form identity to query for.</param>
		/// <returns>The resource identity of the lock.</returns>
        public ResourceIdentity IsFormLocked(FormIdentity formIdentity)
        {
            // The Id is only checked for null, so an empty Id still reaches the conversion below.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("formIdentity ID", formIdentity.Id);

            // When no locked row exists, this new identity is returned unchanged rather than null.
            ResourceIdentity lockOwner = new ResourceIdentity();

            try
            {
                DatabaseAccessor db = new DatabaseAccessor(this.MainDBConnectionString);

                // Only the highest version of the form is checked, and only when LOCKED_BY is set.
                // An unlocked latest version yields no row, even if an older version has a lock.
                String query = @"SELECT LOCKED_BY FROM FORM WHERE 
							ID = @FormID 
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM WHERE ID = @FormId)
							AND LOCKED_BY IS NOT NULL ";

                DatabaseCommand command = db.GetSqlStringCommand(query);
                db.AddInParameter(command, "@FormId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));

                using (DatabaseReader reader = db.ExecuteReader(command))
                {
                    // Every row is read, so with several rows the last one wins. With none,
                    // lockOwner keeps its initial value.
                    while (reader.Read())
                    {
                        // LOCKED_BY is stored as binary and converted to the string form used for
                        // ids.
                        lockOwner.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                    }
                }
            }
            catch (DbException e)
            {
                // As in the other methods, only database errors are wrapped as StoreDataAccess.
                throw ExceptionHandler.CreateSystemException(ErrorCode.StoreDataAccess, e);
            }
            return lockOwner;
        }
	}
}
