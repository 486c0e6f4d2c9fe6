/*
 * Searches five kinds of stored items (forms, process skins, SPA packages, sites and job creation
 * schedules) on the main database and appends one SearchItemResult per matching row to a
 * collection the caller supplies. Each private method builds its SQL in a StringBuilder in the
 * same order: a fixed SELECT joined to CATEGORY and outer-joined to AW_RESOURCE for the lock
 * owner's name, an optional name LIKE filter, at most one lock filter, then ORDER BY. Each opens
 * its own DatabaseAccessor on MainDBConnectionString, so the methods share no state. Results are
 * only appended, so calling several methods fills one collection with mixed item types.
 */
using System;
using System.Data.Common;
using System.Globalization;
using System.Text;

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.SpaPackages;

namespace DalsaTix.Repository.SqlCommon
{
	public partial class ServerCommonRepository
	{

        /// <summary>
        /// Returns the highest version of each form, filtered by searchItem when one is given. With
        /// a null searchItem neither the name filter nor the lock filter is appended, so the latest
        /// version of every form that has a category row is added. Each result carries ItemType
        /// Form, a FormSummary2 and a copy of the form name in Name.
        /// </summary>
        private void SearchForms(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Only DbException is translated into a DB_ERROR system exception; any other
            // exception, such as a failed cast while reading a row, propagates unchanged.
            try
            {
                // Create Database
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder commandText = new System.Text.StringBuilder();
                // The reads below go by ordinal, so this column order must be kept: 0 form id, 1
                // name, 2 version, 3 lock owner id, 4 owner name, 5 category id, 6 category name.
                // AW_RESOURCE is outer-joined so unlocked forms stay in the result. CATEGORY is
                // matched through the WHERE clause, so a form whose CATEGORY_ID has no row there
                // is dropped. The subquery keeps the row whose version equals the highest for that
                // ID: a form saved as 1.0, 2.0 and 2.5 yields only the 2.5 row.
                commandText.Append(@"SELECT FORM.ID,
										FORM.NAME,
                                        FORM.VERSION,										
										FORM.LOCKED_BY,
                                        AW_RESOURCE.RESOURCE_NAME,
                                        FORM.CATEGORY_ID,
                                        CATEGORY.NAME
										FROM FORM FORM
                                        LEFT OUTER JOIN AW_RESOURCE ON 
										FORM.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
                                        CATEGORY 
                                        WHERE FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID 
                                        AND FORM.version in (select max(version) from FORM FORM2 where FORM2.ID=FORM.ID)");
                // Records whether the LIKE placeholder went into the text, because the matching
                // parameter is bound later and only in that case.
                bool hasSearchFormsText = false;
                if (null != searchItem && (!string.IsNullOrEmpty(searchItem.Name)))
                {
                    // Each appended fragment starts and ends with a space so it never runs into
                    // the clause before or after it.
                    commandText.Append(" AND FORM.NAME LIKE @FormsSearchText ");
                    hasSearchFormsText = true;
                }

                // locked status
                if (null != searchItem && null != searchItem.LockedByResource && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    // The owner id goes through FormatGuid and is written into the statement text
                    // itself rather than bound as a parameter, unlike the name filter.
                    commandText.Append(" AND FORM.LOCKED_BY = ");
                    commandText.Append(dbAccessor.FormatGuid(searchItem.LockedByResource.Id));
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    // Any other LockedStatus value appends no lock filter, leaving both locked and
                    // unlocked forms in the result.
                    commandText.Append(" AND FORM.LOCKED_BY IS NOT NULL ");
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    commandText.Append(" AND FORM.LOCKED_BY IS NULL ");
                }

                // After the version filter there is one row per form, so VERSION DESC only decides
                // the order among forms that share a name.
                commandText.Append(" ORDER BY FORM.NAME ASC, FORM.VERSION DESC ");

                DatabaseCommand formsCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                if (hasSearchFormsText)
                {
                    // The search text is wrapped in percent signs so LIKE matches it anywhere in
                    // the name: "voice" becomes "%voice%" and matches "Invoice Form". Percent
                    // signs or underscores inside searchItem.Name are not escaped and keep their
                    // wildcard meaning.
                    dbAccessor.AddInParameter(formsCommand, "@FormsSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                // The using block disposes the reader even when converting a row throws, and
                // results added before the failure remain in the collection.
                using (DatabaseReader reader = dbAccessor.ExecuteReader(formsCommand))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.Form;
                        searchItemResult.Form = new FormSummary2();
                        // Ids come back as byte arrays and are turned into strings by
                        // BinaryConverter; the cast expects column 0 to hold a binary value on
                        // every row.
                        searchItemResult.Form.FormIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Trim strips surrounding whitespace, so a stored "Invoice   " is reported
                        // as "Invoice", and that trimmed value is what Name receives below.
                        searchItemResult.Form.FormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        // The version is read as a double whatever its database numeric type,
                        // using the invariant culture if the value arrives as text.
                        searchItemResult.Form.FormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        searchItemResult.Name = searchItemResult.Form.FormIdentity.Name;

                        // LockedBy stays unset for an unlocked form. When a lock owner id exists
                        // but no AW_RESOURCE row joins to it, the outer join gives a null name, so
                        // LockedBy has an Id and no Name.
                        if (!reader.IsDBNull(3))
                        {
                            searchItemResult.Form.LockedBy = new ResourceIdentity();
                            searchItemResult.Form.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                            if (!reader.IsDBNull(4))
                            {
                                searchItemResult.Form.LockedBy.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // Category follows the same two-step pattern: the identity is created for
                        // a non-null id, and its name is filled only when present.
                        if (!reader.IsDBNull(5))
                        {
                            searchItemResult.Form.Category = new CategoryIdentity();
                            searchItemResult.Form.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                            if (!reader.IsDBNull(6))
                            {
                                searchItemResult.Form.Category.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // Rows are appended in the query's order, by name ascending, after
                        // whatever the collection already holds.
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException exception)
            {
                // The DbException is passed to the handler along with DB_ERROR, and the exception
                // the handler returns is thrown in its place.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, exception);
            }
        }

        /// <summary>
        /// Searches the Skins table for all skins whose name contains the specific searchText, and adds these to the 
        /// result SearchItemResultCollection.
        /// </summary>
        /// <param name="searchItem">The search criteria</param>
        /// <param name="searchItemResults">The result of the search</param>
        private void SearchSkins(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // As in the form search, only a DbException is caught and rethrown as a DB_ERROR
            // system exception.
            try
            {
                // Create Database
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder commandText = new System.Text.StringBuilder();
                // Ordinals read below: 0 skin id, 1 version, 2 name, 3 template process id, 4
                // category id, 5 category name, 6 lock owner id, 7 owner name. The subquery
                // compares versions per SKIN_ID, so only the highest version of each skin is
                // returned: a skin at versions 1.0 and 3.0 yields the 3.0 row alone.
                commandText.Append(@"SELECT PROCESS_SKIN.SKIN_ID,
                                    PROCESS_SKIN.VERSION, 
										PROCESS_SKIN.NAME,
                                    PROCESS_SKIN.TEMPLATE_PROCESS_ID,
										PROCESS_SKIN.CATEGORY_ID, 
										CATEGORY.NAME,
										PROCESS_SKIN.LOCKED_BY,
										AW_RESOURCE.RESOURCE_NAME FROM PROCESS_SKIN  
										LEFT OUTER JOIN AW_RESOURCE ON 
										PROCESS_SKIN.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
										CATEGORY   
										WHERE PROCESS_SKIN.CATEGORY_ID = 
										CATEGORY.CATEGORY_ID AND 
                                    VERSION IN (SELECT MAX(VERSION) FROM PROCESS_SKIN P WHERE P.SKIN_ID = PROCESS_SKIN.SKIN_ID) ");
                // Set together with the placeholder so that @SkinsSearchText is bound only when
                // the statement contains it.
                bool hasSearchSkinsText = false;
                if (null != searchItem && (!string.IsNullOrEmpty(searchItem.Name)))
                {
                    commandText.Append(" AND PROCESS_SKIN.NAME LIKE @SkinsSearchText ");
                    hasSearchSkinsText = true;
                }

                // locked status
                if (null != searchItem && null != searchItem.LockedByResource && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    // Here a LockedByResource with a non-empty Id selects the owner filter, and
                    // LockedStatus is then ignored.
                    commandText.Append(" AND PROCESS_SKIN.LOCKED_BY = ");
                    // The formatted owner id becomes part of the SQL text rather than a bound
                    // parameter.
                    commandText.Append(dbAccessor.FormatGuid(searchItem.LockedByResource.Id));
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    commandText.Append(" AND PROCESS_SKIN.LOCKED_BY IS NOT NULL ");
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    commandText.Append(" AND PROCESS_SKIN.LOCKED_BY IS NULL ");
                }

                // Names sort first; version descending only orders skins that share a name.
                commandText.Append(" ORDER BY PROCESS_SKIN.NAME ASC, PROCESS_SKIN.VERSION DESC ");

                DatabaseCommand skinsCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                if (hasSearchSkinsText)
                {
                    // "blue" becomes "%blue%", which matches it at any position in
                    // PROCESS_SKIN.NAME.
                    dbAccessor.AddInParameter(skinsCommand, "@SkinsSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(skinsCommand))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.Skin;

                        // The skin is built in a local and attached to the result only once all
                        // its fields are set.
                        SkinSummary skin = new SkinSummary();
                        skin.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        // Column 1 is the version here, not the name, because this SELECT lists
                        // VERSION before NAME.
                        skin.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        skin.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = skin.Name;

                        skin.ProcessTemplate = new ProcessIdentity();
                        // The template process id, category id and category name are read with no
                        // null check, unlike the lock columns, so every row is expected to carry
                        // them.
                        skin.ProcessTemplate.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));

                        skin.Category = new CategoryIdentity();
                        skin.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                        skin.Category.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();

                        // A null LOCKED_BY leaves skin.LockedBy unset; an owner without a matching
                        // AW_RESOURCE row gets an Id but no Name.
                        if (!reader.IsDBNull(6))
                        {
                            skin.LockedBy = new ResourceIdentity();
                            skin.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(6));
                            if (!reader.IsDBNull(7))
                            {
                                skin.LockedBy.Name = Convert.ToString(reader.GetColumnValue(7), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        searchItemResult.Skin = skin;

                        // Each row adds exactly one Skin-typed result, in query order.
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, exception);
            }
        }

        /// <summary>
        /// Searches the packages table for all packages whose name contains the specific searchText, and adds these to the 
        /// result SearchItemResultCollection.
        /// </summary>
        /// <param name="searchItem">The search criteria</param>
        /// <param name="searchItemResults">The result of the search</param>
        private void SearchPackages(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Only DbException is mapped to DB_ERROR; cast or conversion failures pass through
            // unchanged.
            try
            {
                // Create Database
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder commandText = new System.Text.StringBuilder();

                // Ordinals read below: 0 package id, 1 version, 2 name, 3 category id, 4 category
                // name, 5 lock owner id, 6 owner name, 7 last modified date. The subquery keeps,
                // for each PACKAGE_ID, only the row holding its highest version.
                commandText.Append(@"SELECT SPA_PACKAGE.PACKAGE_ID, 
										SPA_PACKAGE.VERSION, 
										SPA_PACKAGE.NAME,
										SPA_PACKAGE.CATEGORY_ID, 
										CATEGORY.NAME,
										SPA_PACKAGE.LOCKED_BY,
										AW_RESOURCE.RESOURCE_NAME,
                                        SPA_PACKAGE.LAST_MODIFIED_DATE FROM SPA_PACKAGE  SPA_PACKAGE
										LEFT OUTER JOIN AW_RESOURCE ON 
										SPA_PACKAGE.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
										CATEGORY   
										WHERE SPA_PACKAGE.CATEGORY_ID = 
										CATEGORY.CATEGORY_ID AND SPA_PACKAGE.version in (select max(version) from SPA_PACKAGE SPA_PACKAGE2 where SPA_PACKAGE2.PACKAGE_ID=SPA_PACKAGE.PACKAGE_ID)");
                // The flag makes sure @ProcessesSearchText, which here filters SPA_PACKAGE.NAME,
                // is bound only when its placeholder was appended.
                bool hasSearchProcText = false;
                if (null != searchItem && (!string.IsNullOrEmpty(searchItem.Name)))
                {
                    commandText.Append(" AND SPA_PACKAGE.NAME LIKE @ProcessesSearchText ");
                    hasSearchProcText = true;
                }

                // locked status
                if (null != searchItem && null != searchItem.LockedByResource && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    commandText.Append(" AND SPA_PACKAGE.LOCKED_BY = ");
                    // The owner id is formatted by FormatGuid and placed directly in the statement
                    // text.
                    commandText.Append(dbAccessor.FormatGuid(searchItem.LockedByResource.Id));
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    // With no owner id, Locked keeps packages that have any owner and Unlocked
                    // keeps those without one; other values add nothing.
                    commandText.Append(" AND SPA_PACKAGE.LOCKED_BY IS NOT NULL ");
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    commandText.Append(" AND SPA_PACKAGE.LOCKED_BY IS NULL ");
                }

                // Packages sort by name, and version descending orders only packages with equal
                // names.
                commandText.Append(" ORDER BY SPA_PACKAGE.NAME ASC, SPA_PACKAGE.VERSION DESC ");

                DatabaseCommand processesCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                if (hasSearchProcText)
                {
                    // The name is wrapped as "%name%", so "roll" becomes "%roll%" and matches
                    // "Payroll Pack".
                    dbAccessor.AddInParameter(processesCommand, "@ProcessesSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(processesCommand))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.Package;

                        searchItemResult.Package = new SpaPackageSummary();
                        // The package identity takes id, version and name from columns 0 to 2; the
                        // trimmed name is then copied to the result's Name.
                        searchItemResult.Package.SpaPackageIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        searchItemResult.Package.SpaPackageIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        searchItemResult.Package.SpaPackageIdentity.Name = Convert.ToString(reader.GetColumnValue(2), CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = searchItemResult.Package.SpaPackageIdentity.Name;

                        searchItemResult.Package.CategoryIdentity = new CategoryIdentity();
                        // Category id and name are read without a null check, so each row is
                        // expected to have both.
                        searchItemResult.Package.CategoryIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(3));
                        searchItemResult.Package.CategoryIdentity.Name = Convert.ToString(reader.GetColumnValue(4), CultureInfo.InvariantCulture).Trim();

                        // The lock owner is handled as for forms: no LockedBy for an unlocked
                        // package, and an Id without a Name when no AW_RESOURCE row matches.
                        if (!reader.IsDBNull(5))
                        {
                            searchItemResult.Package.LockedBy = new ResourceIdentity();
                            searchItemResult.Package.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(5));
                            if (!reader.IsDBNull(6))
                            {
                                searchItemResult.Package.LockedBy.Name = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // A null LAST_MODIFIED_DATE leaves LastModifiedDateTime unassigned.
                        if (!reader.IsDBNull(7))
                        {
                            searchItemResult.Package.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        }

                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException exception)
            {
                // The handler's exception replaces the DbException, which is passed to it along
                // with DB_ERROR.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, exception);
            }
        }

        /// <summary>
        /// Searches the Sites table for all sites whose name contains the specific searchText, and adds these to the 
        /// result SearchItemResultCollection.
        /// </summary>
        /// <param name="searchItem">The search criteria</param>
        /// <param name="searchItemResults">The result of the search</param>
        private void SearchSites(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Only DbException is converted into the DB_ERROR system exception.
            try
            {
                // Create Database
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder commandText = new System.Text.StringBuilder();
                // Ordinals read below: 0 site id, 1 name, 2 lock owner id, 3 owner name, 4
                // category id, 5 category name. Sites have no version filter, so each site that
                // matches a category row and the optional filters is returned once.
                commandText.Append(@"SELECT SITE.ID,
										SITE.NAME, 
										SITE.LOCKED_BY,
                                        AW_RESOURCE.RESOURCE_NAME,
                                        SITE.CATEGORY_ID,
                                        CATEGORY.NAME
										FROM SITE
                                        LEFT OUTER JOIN AW_RESOURCE ON 
										SITE.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
                                        CATEGORY 
                                        WHERE SITE.CATEGORY_ID = CATEGORY.CATEGORY_ID ");
                bool hasSearchSitesText = false;
                if (null != searchItem && (!string.IsNullOrEmpty(searchItem.Name)))
                {
                    // "north" is bound later as "%north%", matching it anywhere in SITE.NAME.
                    commandText.Append(" AND SITE.NAME LIKE @SitesSearchText ");
                    hasSearchSitesText = true;
                }

                // locked status
                if (null != searchItem && null != searchItem.LockedByResource && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    commandText.Append(" AND SITE.LOCKED_BY = ");
                    // As in the other searches, the formatted owner id is placed in the SQL text
                    // while the name stays a parameter.
                    commandText.Append(dbAccessor.FormatGuid(searchItem.LockedByResource.Id));
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    commandText.Append(" AND SITE.LOCKED_BY IS NOT NULL ");
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    commandText.Append(" AND SITE.LOCKED_BY IS NULL ");
                }

                // Name is the only sort key, so sites with equal names come back in whatever order
                // the database returns them.
                commandText.Append(" ORDER BY SITE.NAME ASC ");

                DatabaseCommand sitesCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                if (hasSearchSitesText)
                {
                    dbAccessor.AddInParameter(sitesCommand, "@SitesSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(sitesCommand))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.Site;
                        SiteSummary site = new SiteSummary();
                        // SiteIdentity is created explicitly before its Id and Name are assigned.
                        site.SiteIdentity = new SiteIdentity();
                        site.SiteIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        site.SiteIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = site.SiteIdentity.Name;

                        // An unlocked site leaves LockedBy unset; a lock owner with no AW_RESOURCE
                        // row gets an Id but no Name.
                        if (!reader.IsDBNull(2))
                        {
                            site.LockedBy = new ResourceIdentity();
                            site.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                            if (!reader.IsDBNull(3))
                            {
                                site.LockedBy.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // Category is built only for a non-null id, and its name only when
                        // present.
                        if (!reader.IsDBNull(4))
                        {
                            site.Category = new CategoryIdentity();
                            site.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                            if (!reader.IsDBNull(5))
                            {
                                site.Category.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        // The site is attached after all its fields are filled, and one Site-typed
                        // result is appended per row.
                        searchItemResult.Site = site;
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, exception);
            }
        }

        /// <summary>
        /// Searches the Schedule table for all schedule whose name contains the specific searchText, and adds these to the 
        /// result SearchItemResultCollection.
        /// </summary>
        /// <param name="searchItem">The search criteria</param>
        /// <param name="searchItemResults">The result of the search</param>
        private void SearchJobSchedules(SearchItem searchItem, SearchItemResultCollection searchItemResults)
        {
            // Only a DbException becomes a DB_ERROR system exception; other failures propagate as
            // they are.
            try
            {
                // Create Database
                var dbAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder commandText = new System.Text.StringBuilder();
                // Ordinals read below: 0 schedule id, 1 schedule name, 2 lock owner id, 3 owner
                // name, 4 category id, 5 category name, 6 next due date, 7 last modified date.
                // JOB_CREATION_SCHEDULE is aliased JOBSCHEDULE, and there is no version filter, so
                // each schedule appears once.
                commandText.Append(@"SELECT JOBSCHEDULE.UNIQUE_ID,
										JOBSCHEDULE.SCHEDULE_NAME, 
										JOBSCHEDULE.LOCKED_BY,
                                        AW_RESOURCE.RESOURCE_NAME,
                                        JOBSCHEDULE.CATEGORY_ID,                                    
                                        CATEGORY.NAME,
                                        JOBSCHEDULE.NEXT_DUE_DATE,
                                        JOBSCHEDULE.LAST_MODIFIED_DATE
										FROM JOB_CREATION_SCHEDULE JOBSCHEDULE
                                    LEFT OUTER JOIN AW_RESOURCE ON 
										JOBSCHEDULE.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
                                    CATEGORY 
                                        WHERE JOBSCHEDULE.CATEGORY_ID = CATEGORY.CATEGORY_ID ");
                bool hasSearchJobScheduleText = false;
                if (null != searchItem && (!string.IsNullOrEmpty(searchItem.Name)))
                {
                    // The name filter applies to SCHEDULE_NAME, the same column that is read below
                    // as the schedule's name.
                    commandText.Append(" AND JOBSCHEDULE.SCHEDULE_NAME LIKE @JobScheduleSearchText ");
                    hasSearchJobScheduleText = true;
                }

                // locked status
                if (null != searchItem && null != searchItem.LockedByResource && !string.IsNullOrEmpty(searchItem.LockedByResource.Id))
                {
                    commandText.Append(" AND JOBSCHEDULE.LOCKED_BY = ");
                    // The formatted owner id is written into the statement text rather than bound.
                    commandText.Append(dbAccessor.FormatGuid(searchItem.LockedByResource.Id));
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Locked)
                {
                    commandText.Append(" AND JOBSCHEDULE.LOCKED_BY IS NOT NULL ");
                }
                else if (null != searchItem && searchItem.LockedStatus == SearchLockedStatus.Unlocked)
                {
                    commandText.Append(" AND JOBSCHEDULE.LOCKED_BY IS NULL ");
                }

                // Results sort by schedule name only, with no secondary key.
                commandText.Append(" ORDER BY JOBSCHEDULE.SCHEDULE_NAME ASC ");

                DatabaseCommand jobScheduleCommand = dbAccessor.GetSqlStringCommand(commandText.ToString());
                if (hasSearchJobScheduleText)
                {
                    // "nightly" is bound as "%nightly%" and matches it anywhere in SCHEDULE_NAME.
                    dbAccessor.AddInParameter(jobScheduleCommand, "@JobScheduleSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                using (DatabaseReader reader = dbAccessor.ExecuteReader(jobScheduleCommand))
                {
                    while (reader.Read())
                    {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.JobSchedule;
                        JobScheduleSummary jobSchedule = new JobScheduleSummary();
                        jobSchedule.Identity = new JobScheduleIdentity();
                        // The id is stored in ScheduleId on the JobScheduleIdentity created just
                        // above.
                        jobSchedule.Identity.ScheduleId = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        jobSchedule.Identity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = jobSchedule.Identity.Name;

                        // The lock owner follows the shared pattern: unset when unlocked, and an
                        // Id without a Name when no AW_RESOURCE row matches.
                        if (!reader.IsDBNull(2))
                        {
                            jobSchedule.LockedBy = new ResourceIdentity();
                            jobSchedule.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(2));
                            if (!reader.IsDBNull(3))
                            {
                                jobSchedule.LockedBy.Name = Convert.ToString(reader.GetColumnValue(3), CultureInfo.InvariantCulture).Trim();
                            }
                        }

                        // Category is created only for a non-null id, and its name is filled only
                        // when present.
                        if (!reader.IsDBNull(4))
                        {
                            jobSchedule.Category = new CategoryIdentity();
                            jobSchedule.Category.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(4));
                            if (!reader.IsDBNull(5))
                            {
                                jobSchedule.Category.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture).Trim();
                            }
                        }
                        // Both dates are converted with no null check, unlike the package's
                        // modified date, so each row is expected to carry them.
                        jobSchedule.NextDueDate = Convert.ToDateTime(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        jobSchedule.LastModifiedDate = Convert.ToDateTime(reader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        searchItemResult.JobSchedule = jobSchedule;

                        // One JobSchedule-typed result is appended per row, in name order.
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (DbException exception)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DB_ERROR, exception);
            }
        }
    }
}
