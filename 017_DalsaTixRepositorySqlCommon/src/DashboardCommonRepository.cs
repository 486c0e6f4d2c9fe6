/*
 * Stores dashboards in SQL tables: a DASHBOARD row holds the whole dashboard entity as XML,
 * DASHBOARD_CONTROL and DASHBOARD_VIEW rows hold each chart column of its layout, and ACCESS_TOKEN
 * rows use the dashboard id as OWNER_ID. Add and update walk DashboardControls and DashboardViews
 * with one shared index, so the two lists must stay paired. GetDashboardWithControlsAndViews
 * builds the lists in that paired order by walking the first layout's rows and columns and
 * recursing into nested layouts. Updates check the stored LAST_MODIFIED_DATE for concurrency
 * unless told to overwrite, and control and view updates fall back to inserts when no row matched.
 * Each method opens its own DatabaseAccessor on the main connection string and turns DbException
 * into exceptions from ExceptionHandler.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Dashboards;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DalsaTix.Repository.SqlCommon {
    /// <summary>
    /// Holds no fields of its own. The connection string comes from MainDBConnectionString, and
    /// each method makes a fresh DatabaseAccessor, so methods that call each other run separate
    /// commands.
    /// </summary>
    public class DashboardCommonRepository : BaseRepository, IDashboardRepository {
        /// <summary>
        /// Validation runs before any database work: the category id and the resource id, which is
        /// written as LAST_MODIFIED_BY_USER, must be non-empty. The DASHBOARD row is inserted
        /// first, then each control with its paired view, then the access tokens.
        /// </summary>
        public void AddDashboard(DashboardControlViewEntity dashboardControlView) {
            ArgumentValidator.ValidateForNotNull("dashboardControlView", dashboardControlView);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", dashboardControlView.DashboardEntity.Category.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", dashboardControlView.DashboardEntity.ResourceRefEntity.Id);
            // Cleared before the entity is serialized below, so the stored XML carries false for
            // this flag.
            dashboardControlView.DashboardEntity.DashboardRefEntity.AutomaticallyPopulate = false;

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"INSERT INTO DASHBOARD (ID,NAME,DESCRIPTION,CATEGORY_ID,STATUS,DASHBOARD_DATA,LAST_MODIFIED_DATE,LAST_MODIFIED_BY_USER) VALUES
                            (@ID,@NAME,@DESCRIPTION,@CATEGORYID,@STATUS,@DASHBOARDDATA,@LASTMODIFIEDDATE,@LASTMODIFIEDUSER)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                //Create a Guid if it doesn't exist for the dashboard
                if (String.IsNullOrEmpty(dashboardControlView.DashboardEntity.DashboardRefEntity.Id)) {
                    // The new id is written back into the caller's entity.
                    // AddDashboardAccessTokens later reads this same property as OWNER_ID, so the
                    // id must be set before the tokens are added.
                    dashboardControlView.DashboardEntity.DashboardRefEntity.Id = BinaryConverter.GenerateGuid();
                }

                // Ids are strings in the model and binary in the database. Each id parameter in
                // this class goes through BinaryConverter.ConvertStringToByte, and reads convert
                // back with ConvertByteToString.
                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.DashboardRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardControlView.DashboardEntity.DashboardRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@DESCRIPTION", DbType.String, dashboardControlView.DashboardEntity.Description);
                databaseAccessor.AddInParameter(dbCommand, "@CATEGORYID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.Category.Id));
                databaseAccessor.AddInParameter(dbCommand, "@STATUS", DbType.Int16, (short)dashboardControlView.DashboardEntity.Status);
                // DASHBOARD_DATA holds the full DashboardEntity as data-contract XML, including
                // the id assigned above and the cleared AutomaticallyPopulate flag. GetDashboard
                // and GetDashboards rebuild the entity from this text.
                databaseAccessor.AddInParameter(dbCommand, "@DASHBOARDDATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardControlView.DashboardEntity));
                // Controls and views stamp DateTime.Now, but the dashboard row takes the date
                // already on the entity. UpdateDashboard later compares against this stored value
                // when overwrite is off.
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, dashboardControlView.DashboardEntity.LastModifiedDate);
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.ResourceRefEntity.Id));

                databaseAccessor.ExecuteNonQuery(dbCommand);


                // DashboardViews is read with the control's index, so it must hold at least as
                // many entries as DashboardControls, and view i belongs to control i. With no
                // controls, only the dashboard row and its tokens are written.
                for (int i = 0; i < dashboardControlView.DashboardControls.Count; i++) {
                    AddDashboardControl(dashboardControlView.DashboardControls[i]);
                    AddDashboardView(dashboardControlView.DashboardViews[i]);
                }
                // Runs last, after the dashboard id has been fixed. A null ResourceAccess list
                // writes no tokens.
                AddDashboardAccessTokens(dashboardControlView);
            }
            catch (DbException dbex) {
                // A unique or primary key violation from the DASHBOARD insert is reported to the
                // user as a duplicate dashboard name. Any other database error becomes a system
                // error.
                if (DatabaseAccessor.IsUniqueConstraintError(dbex, DatabaseType.Main) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbex, DatabaseType.Main)) {
                    throw ExceptionHandler.CreateUserException
                        (ErrorCode.ErrorDashboardNameExists, dbex);
                }
                else {
                    throw ExceptionHandler.CreateSystemException
                        (ErrorCode.ErrorCreatingDashboard, dbex);
                }
            }
        }

        /// <summary>
        /// To create a DashboardControl
        /// </summary>
        public void AddDashboardControl(DashboardControlEntity dashboardControl) {
            ArgumentValidator.ValidateForNotNull("dashboardControl", dashboardControl);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"INSERT INTO DASHBOARD_CONTROL (ID, NAME, TITLE, DASHBOARD_VIEW_ID, DISPLAY_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                        VALUES(@ID, @NAME, @TITLE, @DASHBOARD_VIEW_ID, @DISPLAY_DATA, @LASTMODIFIEDDATE, @LASTMODIFIEDUSER)";

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.DashboardControlRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardControl.DashboardControlRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@TITLE", DbType.String, dashboardControl.Title);
                databaseAccessor.AddInParameter(dbCommand, "@DASHBOARD_VIEW_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.DashboardControlViewID));
                databaseAccessor.AddInParameter(dbCommand, "@DISPLAY_DATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardControl));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.ResourceRefEntity.Id));
                // Parameters are bound by name, so their order can differ from the column order in
                // the INSERT. The timestamp is the current local time, not a value taken from the
                // entity.
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, DateTime.Now);
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbex) {
                // Each database error here becomes a system error. Only AddDashboard and
                // UpdateDashboard map constraint errors to a duplicate-name user error.
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }

        /// <summary>
        /// To create a DashboardView
        /// </summary>
        public void AddDashboardView(DashboardViewEntity dashboardView) {
            ArgumentValidator.ValidateForNotNull("dashboardView", dashboardView);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"INSERT INTO DASHBOARD_VIEW (ID, NAME, DATA_TYPE, VIEW_DATA, LAST_MODIFIED_DATE, LAST_MODIFIED_BY_USER) 
                        VALUES(@ID, @NAME, @DATA_TYPE, @VIEW_DATA, @LASTMODIFIEDDATE, @LASTMODIFIEDUSER)";


                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardView.DashboardViewRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardView.DashboardViewRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@DATA_TYPE", DbType.Int16, dashboardView.DataType);
                databaseAccessor.AddInParameter(dbCommand, "@VIEW_DATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardView));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardView.ResourceRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, DateTime.Now);
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);

            }
        }
        /// <summary>
        /// To create Dashboard Access tokens for  dashboard
        /// </summary>
        public void AddDashboardAccessTokens(DashboardControlViewEntity dashboardControlView) {
            ArgumentValidator.ValidateForNotNull("dashboardControlView", dashboardControlView);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);


                // A null list skips the loop, and an empty list also writes nothing.
                if (dashboardControlView.DashboardEntity.ResourceAccess != null) {
                    foreach (ResourceAccess access in dashboardControlView.DashboardEntity.ResourceAccess) {
                        string commandText = @"INSERT INTO ACCESS_TOKEN (OWNER_ID,	ACCESS_TYPE, VERSION,
								RESOURCE_ID, SERVER_ID,	PERMISSION_TYPE)
		    			    VALUES (@ProcessId, @AccessType, @Version, 
								@ResourceId, @ServerId, @PermissionType)";


                        DatabaseCommand createProcessAccessTokenCommand = databaseAccessor.GetSqlStringCommand(commandText);
                        // The parameter named @ProcessId carries the dashboard id into OWNER_ID.
                        // DeleteDashboardAccessToken, GetAccessPermissionForDashboard and the
                        // GetDashboards access test all match tokens on this column.
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.DashboardRefEntity.Id));
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@AccessType", DbType.Int16, (short)access.AccessType);
                        // Each token is written with version 0 and the server id from
                        // GlobalSettings.ServerId.
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@Version", DbType.Decimal, 0);
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@ServerId", DbType.Binary, BinaryConverter.ConvertStringToByte(GlobalSettings.ServerId));
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(access.ResourceIdentity.Id));
                        databaseAccessor.AddInParameter(createProcessAccessTokenCommand, "@PermissionType", DbType.Int16, (short)access.PermissionType);
                        databaseAccessor.ExecuteNonQuery(createProcessAccessTokenCommand);
                    }
                }

            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }

        /// <summary>
        /// To delete Dashboard
        /// </summary>
        public bool DeleteDashboard(DashboardRefEntity dashboardIdentity) {
            // Returns false without deleting anything when no dashboard row has the id. Otherwise
            // it deletes the charts' views and controls first, because their ids can only be found
            // through the stored layout XML. It then deletes the DASHBOARD row, then the access
            // tokens, and returns true.
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);

            bool isDeleted = false;
            try {
                DashboardEntity dashboard = GetDashboard(dashboardIdentity);
                if (dashboard == null) {
                    return false;
                }
                LayoutTemplateRefEntity layoutTemplateRef = new LayoutTemplateRefEntity();
                // Only the first layout is used. The lookup below finds the layout with that same
                // id, and SingleOrDefault throws if more than one layout shares it.
                layoutTemplateRef.Id = dashboard.Layouts[0].Ref.Id;
                layoutTemplateRef.Name = dashboard.Layouts[0].Ref.Name;
                string layoutTemplateId = layoutTemplateRef.Id;
                Layout layout = dashboard.Layouts.SingleOrDefault(x => x.Ref.Id == layoutTemplateId);
                // Must run before the DASHBOARD row is deleted, because the control ids come from
                // the dashboard loaded from that row.
                GetLayoutControlsAndView(layout);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"DELETE FROM DASHBOARD WHERE ID = @Id";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
                // The tokens are removed after the dashboard row, in a separate command.
                DeleteDashboardAccessToken(dashboardIdentity);
                isDeleted = true;

            }
            catch (DbException dbex) {

                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
            return isDeleted;
        }

        /// <summary>
        /// To delete dashboard view for particular view 
        /// </summary>
        public void DeleteDashboardView(DashboardViewRefEntity dashboardViewIdentity) {
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardViewIdentity);
            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"DELETE FROM DASHBOARD_VIEW WHERE ID = @Id";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardViewIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbex) {

                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }
        /// <summary>
        /// To delete Dashboard control
        /// </summary>
        public void DeleteDashboardControl(DashboardControlRefEntity dashboardControlIdentity) {
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardControlIdentity);
            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
                string commandText = @"DELETE FROM DASHBOARD_CONTROL WHERE ID = @Id";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbex) {


                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }
        /// <summary>
        /// To delete dashboard access token 
        /// </summary>
        private void DeleteDashboardAccessToken(DashboardRefEntity dashboardIdentity) {
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);
            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"Delete from ACCESS_TOKEN where OWNER_ID = @ID";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardIdentity.Id));
                databaseAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbex) {

                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }
        
        /// <summary>
        /// Walks a layout depth-first and deletes the stored control and view for each chart
        /// column. A column that holds a nested layout is only recursed into and is never treated
        /// as a chart. For a chart column, the control is loaded first because the view id is
        /// stored in the control. If the control no longer exists, the column is skipped and any
        /// view it pointed to stays.
        /// </summary>
        private void GetLayoutControlsAndView(Layout layout) {
            //Recursive call GetLayoutControlsAndView for inner Layouts
            foreach (LayoutRow layoutRowEntity in layout.Rows) {
                foreach (LayoutColumn layoutColumnEntity in layoutRowEntity.Columns) {
                    if (layoutColumnEntity.Layout != null) {
                        GetLayoutControlsAndView(layoutColumnEntity.Layout);
                    }
                    else if (layoutColumnEntity.IschartConfigured) {
                        DashboardControlRefEntity dashboardControlRef = new DashboardControlRefEntity();
                        dashboardControlRef.Id = layoutColumnEntity.Control.DashboardControlId;
                        DashboardControlEntity dashboardControlEntity = GetDashboardControl(dashboardControlRef);
                        if (dashboardControlEntity != null) {
                            DashboardViewRefEntity dashboardViewRef = new DashboardViewRefEntity();
                            dashboardViewRef.Id = dashboardControlEntity.DashboardControlViewID;
                            DeleteDashboardView(dashboardViewRef);
                            DeleteDashboardControl(dashboardControlRef);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// to load dashboard layout templates 
        /// </summary>
        public LayoutTemplateCollection GetDashboardLayoutTemplates() {
            LayoutTemplateCollection layoutTemplates = new LayoutTemplateCollection();

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = " SELECT TEMPLATE_DATA FROM DASHBOARD_LAYOUT_TEMPLATE ORDER BY NAME";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    while (databaseReader.Read()) {
                        string templateXml = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        LayoutTemplate layoutTemplate = new LayoutTemplate();
                        layoutTemplate = DataContractXmlSerializer.LoadFromXml<LayoutTemplate>(templateXml);
                        layoutTemplates.Add(layoutTemplate);
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ErrorCreatingDashboard, dbex);
            }
            return layoutTemplates;
        }

        /// <summary>
        /// Return the highsest permission type this resource can get through 
        /// direct access or through group
        /// </summary>
        public short GetAccessPermissionForDashboard(DashboardRefEntity dashboardIdentity, string resourceId,
                                                short accessType) {
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);
            // The result starts at SubscriberAccess and keeps that value when neither query finds
            // one. The resource's own tokens are tried first. Groups are checked only when no
            // direct token row exists, so a direct token wins even if a group would give a
            // different value.
            short accessPermission = (short)PermissionType.SubscriberAccess;

            try {
                //Check for direct access
                string commandText = @"SELECT PERMISSION_TYPE from ACCESS_TOKEN WHERE OWNER_ID = @Id 
							   and RESOURCE_ID = @ResourceId 
							   and ACCESS_TYPE = @AccessType";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));
                databaseAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, accessType);

                using (DatabaseReader reader = databaseAccessor.ExecuteReader(dbCommand)) {
                    // No direct row was found, so the method falls back to the tokens of every
                    // group that lists the resource as a member.
                    if (reader.Read() == false) {
                        //Get highest permission through groups
                        commandText = @"	Select MIN(PERMISSION_TYPE) 
									from ACCESS_TOKEN 
									where ACCESS_TYPE = @AccessType 
										and OWNER_ID = @Id 
										AND RESOURCE_ID in( SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE 
													MEMBER_RESOURCE_ID = @ResourceId)";

                        // MIN picks the smallest PERMISSION_TYPE among the matching group tokens;
                        // for example, group tokens of 2 and 3 return 2. With no matching group,
                        // the aggregate still returns one row holding NULL, and the IsDBNull check
                        // keeps the default.
                        dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                        databaseAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, accessType);
                        databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardIdentity.Id));
                        databaseAccessor.AddInParameter(dbCommand, "@ResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceId));

                        using (DatabaseReader groupReader = databaseAccessor.ExecuteReader(dbCommand)) {
                            if (groupReader.Read() && !groupReader.IsDBNull(0)) {
                                accessPermission = Convert.ToInt16(groupReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                            }
                        }
                    }
                    else {
                        // A direct row whose PERMISSION_TYPE is NULL also keeps the default. If
                        // several direct rows match, only the first one read counts.
                        if (!reader.IsDBNull(0)) {
                            accessPermission = Convert.ToInt16(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
                return accessPermission;
            }
            catch (System.Data.Common.DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }

        /// <summary>
        /// Get Dashboard Identity 
        /// </summary>
        public DashboardRefEntity GetDashboardIdentity(DashboardRefEntity dashboardIdentity) {
            // Fills in the id of the dashboard named in the argument and returns that same object,
            // so the caller's instance is changed. A missing name raises
            // ErrorDashboardNameDoesnotExists instead of returning null. If several rows share the
            // name, the first row read supplies the id.
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = " SELECT ID FROM DASHBOARD WHERE NAME = @Name";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, dashboardIdentity.Name);

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    if (databaseReader.Read()) {
                        dashboardIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                    }
                    else {
                        throw ExceptionHandler.CreateUserException
                            (ErrorCode.ErrorDashboardNameDoesnotExists, null);
                    }
                }

            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }

            return dashboardIdentity;
        }

        /// <summary>
        /// To retrieve Dashboard
        /// </summary>
        public DashboardEntity GetDashboard(DashboardRefEntity dashboardIdentity) {
            // Returns null when no row has the id. The XML is rebuilt through
            // DashboardHelper.CreateDashboardEntityFromXml rather than the serializer used for
            // writing. DeleteDashboard and UpdateDashboard use the null result to detect a missing
            // dashboard.
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);
            DashboardEntity dashboardEntity = null;

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = " SELECT DASHBOARD_DATA FROM DASHBOARD WHERE ID = @Id ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    if (databaseReader.Read()) {
                        dashboardEntity = new DashboardEntity();
                        string dashboardXml = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        dashboardEntity = new Core.Upgrade.DashboardHelper().CreateDashboardEntityFromXml(dashboardXml);
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }

            return dashboardEntity;
        }

        /// <summary>
        /// TO Get all Dashboards
        /// </summary>
        public DashboardSummaryCollection GetDashboards(DashboardIdentityEntity dashboardFilter) {
            // Builds one SELECT from the filter. With a null filter, every dashboard is returned
            // in name order. Otherwise, the search-text generator supplies the category and name
            // conditions, and a View-access EXISTS test and a status test are appended when
            // needed. For example, a View filter with UseStatus set and status 1 produces the
            // generated clause, AND EXISTS (...), AND STATUS =1, ORDER BY NAME.
            DashboardSummaryCollection dashboardSummaryCollection = new DashboardSummaryCollection();
            StringBuilder commandTextBuilder = new StringBuilder();

    
            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);


                // ACCESS_TOKEN is checked through EXISTS, so each dashboard is returned once.
                // DASHBOARD_DATA is cast to NVARCHAR(MAX) so it is read as text.
                commandTextBuilder.Append("SELECT ID, NAME, STATUS, CAST(DASHBOARD_DATA AS NVARCHAR(MAX)), CATEGORY_ID FROM DASHBOARD");

                // bNeedAnd records whether a condition is already in the text, which decides
                // between AND and WHERE for the next one. bNeedAccessToken records that the EXISTS
                // test, and with it @ResourceID, was added.
                bool bNeedAnd = false;
                bool bNeedAccessToken = false;

                DatabaseParameterCollection categoryWhereClauseParameters = new DatabaseParameterCollection();


                if (dashboardFilter != null) {
                    SearchTextSqlGenerator sqlGenerator = new SearchTextSqlGenerator();
                    SearchTextFilter searchTextFilter = new SearchTextFilter
                    {
                        Category = dashboardFilter.CategoryIdentity,
                        SearchText = dashboardFilter.SearchText,
                        Resource = dashboardFilter.ResourceIdentity,
                        CategoryColumn = "CATEGORY_ID",
                        SearchColumn = "DASHBOARD.NAME"
                    };
                    // The generator returns the clause text and passes its parameters back through
                    // the out collection. Search text is matched on DASHBOARD.NAME and the
                    // category on CATEGORY_ID. Every later condition is joined to this clause with
                    // AND.
                    commandTextBuilder.Append(sqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out categoryWhereClauseParameters));

                    bNeedAnd = true;
                }

                // Only the View access type adds the token test. Any other value returns
                // dashboards whatever their tokens.
                if (dashboardFilter != null && dashboardFilter.AccessType == ResourceAccessType.View) {
                    if (bNeedAnd) {
                        commandTextBuilder.Append(" AND ");
                    }
                    else {
                        commandTextBuilder.Append(" WHERE ");
                    }
                    // This checks each dashboard's tokens. A dashboard is kept if the resource
                    // has a View token on it directly or through any group the resource belongs
                    // to.
                    commandTextBuilder.Append(@"EXISTS (SELECT 1 FROM ACCESS_TOKEN WHERE DASHBOARD.ID = ACCESS_TOKEN.OWNER_ID AND 
                                    ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND 
                                    (ACCESS_TOKEN.RESOURCE_ID = @ResourceID 
                                    OR ACCESS_TOKEN.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM 
                                    GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)))");

                    bNeedAccessToken = true;
                    bNeedAnd = true;
                }

                if (dashboardFilter != null && dashboardFilter.UseStatus) {
                    if (bNeedAnd) {
                        commandTextBuilder.Append(" AND ");
                    }
                    else {
                        commandTextBuilder.Append(" WHERE ");
                    }
                    short status = (short)dashboardFilter.Status;
                    // The status goes into the text as a number, not as a parameter; a status of 1
                    // appends STATUS =1.
                    commandTextBuilder.Append("STATUS =" + Convert.ToString(status, CultureInfo.CurrentCulture));
                }

                commandTextBuilder.Append(" ORDER BY NAME");

                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandTextBuilder.ToString());
                // Parameters are bound only after the text is finished, because the command is
                // created from the complete string.
                if (categoryWhereClauseParameters != null && categoryWhereClauseParameters.Count > 0) {
                    databaseAccessor.AddInParameters(dbCommand, categoryWhereClauseParameters);
                }

                if (dashboardFilter != null && dashboardFilter.AccessType == ResourceAccessType.View) {
                    // Bound under the same condition that added the EXISTS text, so every
                    // placeholder in that text has a value.
                    databaseAccessor.AddInParameter(dbCommand, "@AccessType", DbType.Int16, dashboardFilter.AccessType);
                }

                if (dashboardFilter != null & bNeedAccessToken) {
                    // Needed whenever the access test was added. @ResourceID appears twice in that
                    // text, and this one binding supplies both.
                    databaseAccessor.AddInParameter(dbCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardFilter.ResourceIdentity.Id));
                }
                // @CATEGORYID is bound only when the category id is non-empty, differs from the
                // one fixed id tested here, and no search text is given.
                if (dashboardFilter != null && !String.IsNullOrEmpty(dashboardFilter.CategoryIdentity.Id) && (dashboardFilter.CategoryIdentity.Id != "DF6F07856D1D47BBB68F35901162EAD1")) {
                    if (String.IsNullOrEmpty(dashboardFilter.SearchText)) {
                        databaseAccessor.AddInParameter(dbCommand, "@CATEGORYID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardFilter.CategoryIdentity.Id));
                    }
                }
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    while (databaseReader.Read()) {
                        DashboardSummaryEntity dasboardSummary = new DashboardSummaryEntity();
                        dasboardSummary.Ref = new Core.Model.Dashboards.DashboardRefEntity();
                        // Columns are read by position in SELECT order: 0 is the id, 1 the name, 2
                        // the status, 3 the XML and 4 the category. The id and name are copied
                        // into both Ref and the summary itself.
                        dasboardSummary.Ref.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        dasboardSummary.Ref.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        dasboardSummary.Status = (DashboardStatus)Convert.ToInt16(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        dasboardSummary.CategoryId = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
                        dasboardSummary.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        dasboardSummary.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        // The XML in column 3 is deserialized for every row only to copy
                        // AccessRights onto the summary.
                        String dashboardXml = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        DashboardEntity dashboardEntity = new DashboardEntity();
                        dashboardEntity = new Core.Upgrade.DashboardHelper().CreateDashboardEntityFromXml(dashboardXml);
                        dasboardSummary.AccessRights = dashboardEntity.AccessRights;

                        dashboardSummaryCollection.Add(dasboardSummary);
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }


            return dashboardSummaryCollection;
        }

        /// <summary>
        /// To get DashboardControl
        /// </summary>
        public DashboardControlEntity GetDashboardControl(DashboardControlRefEntity dashboardControlIdentity) {
            // Returns null when no control row has the id; otherwise DISPLAY_DATA is rebuilt
            // through DashboardHelper. Both layout walks use the null result to skip missing
            // controls.
            ArgumentValidator.ValidateForNotNull("dashboardControlIdentity", dashboardControlIdentity);
            DashboardControlEntity dashboardEntity = null;

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = " SELECT DISPLAY_DATA FROM DASHBOARD_CONTROL WHERE ID = @Id ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    if (databaseReader.Read()) {
                        dashboardEntity = new DashboardControlEntity();
                        String dashboardXml = Convert.ToString((databaseReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                        dashboardEntity = new Core.Upgrade.DashboardHelper().CreateDashboardControlFromXml(dashboardXml); ;
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }

            return dashboardEntity;
        }


        /// <summary>
        /// TO Get DashboardView
        /// </summary>
        public DashboardViewEntity GetDashboardView(DashboardViewRefEntity dashboardViewIdentity) {
            // Returns null when no DASHBOARD_VIEW row has the id; otherwise VIEW_DATA is rebuilt
            // through DashboardHelper.CreateDashboardViewFromXml.
            ArgumentValidator.ValidateForNotNull("dashboardViewIdentity", dashboardViewIdentity);
            DashboardViewEntity dashboardEntity = null;

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = " SELECT VIEW_DATA FROM DASHBOARD_VIEW WHERE ID = @Id ";
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardViewIdentity.Id));

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(dbCommand)) {
                    if (databaseReader.Read()) {
                        dashboardEntity = new DashboardViewEntity();
                        String dashboardXml = Convert.ToString((databaseReader.GetColumnValue(0)), CultureInfo.InvariantCulture);
                        dashboardEntity = new Core.Upgrade.DashboardHelper().CreateDashboardViewFromXml(dashboardXml);
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }

            return dashboardEntity;
        }

        /// <summary>
        /// To Retrieve Dashboard with DashboardControls and DashboardViews for the Dashboard
        /// </summary>
        public DashboardControlViewEntity GetDashboardWithControlsAndViews(DashboardRefEntity dashboardIdentity) {
            // Loads the dashboard, then collects controls and views from its first layout only.
            // The collecting walk appends each control together with its view, so index i in
            // DashboardControls and DashboardViews refers to one pair. This is the order
            // AddDashboard and UpdateDashboard expect.
            ArgumentValidator.ValidateForNotNull("dashboardIdentity", dashboardIdentity);
            DashboardControlViewEntity dashboardControlView = null;

            try {
                dashboardControlView = new DashboardControlViewEntity();
                dashboardControlView.DashboardEntity = GetDashboard(dashboardIdentity);
                GetLayoutControlsAndView(dashboardControlView.DashboardEntity.Layouts[0], dashboardControlView);

            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }
            return dashboardControlView;
        }

        /// <summary>
        /// Uses the same depth-first walk as the deleting overload, but collects instead of
        /// deleting. A view is added next to its control even when GetDashboardView returned null,
        /// so the two lists keep the same length. A missing control adds neither a control nor a
        /// view.
        /// </summary>
        private void GetLayoutControlsAndView(Layout layout, DashboardControlViewEntity dashboardControlViewEntity) {
            try {
                //Recursive call GetLayoutControlsAndView for inner Layouts
                foreach (LayoutRow layoutRowEntity in layout.Rows) {
                    foreach (LayoutColumn layoutColumnEntity in layoutRowEntity.Columns) {
                        if (layoutColumnEntity.Layout != null) {
                            GetLayoutControlsAndView(layoutColumnEntity.Layout, dashboardControlViewEntity);
                        }
                        else if (layoutColumnEntity.IschartConfigured) {
                            String controlId = layoutColumnEntity.Control.DashboardControlId;
                            DashboardControlRefEntity controlRef = new DashboardControlRefEntity();
                            controlRef.Id = controlId;
                            DashboardControlEntity dashboardControlEntity = GetDashboardControl(controlRef);
                            if (dashboardControlEntity != null) {
                                DashboardViewRefEntity dashboardViewRef = new DashboardViewRefEntity();
                                dashboardViewRef.Id = dashboardControlEntity.DashboardControlViewID; ;
                                DashboardViewEntity dashboardViewEntity = GetDashboardView(dashboardViewRef);
                                dashboardControlViewEntity.DashboardControls.Add(dashboardControlEntity);
                                dashboardControlViewEntity.DashboardViews.Add(dashboardViewEntity);
                            }
                        }
                    }
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
               (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }

        /// <summary>
        /// To update Dashboard
        /// </summary>
        public DashboardEntity UpdateDashboard(DashboardControlViewEntity dashboardControlView, bool overwrite) {
            // Requires the dashboard id as well as the category and resource ids. The DASHBOARD
            // row is updated first. Controls and views are then updated or inserted in pairs, and
            // the access tokens are replaced: all are deleted and the current list is added. The
            // returned entity is a copy made after the new modified date was set.
            ArgumentValidator.ValidateForNotNull("dashboardControlView", dashboardControlView);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", dashboardControlView.DashboardEntity.Category.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceId", dashboardControlView.DashboardEntity.ResourceRefEntity.Id);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("DasboardId", dashboardControlView.DashboardEntity.DashboardRefEntity.Id);

            DashboardEntity updatedDashboard = null;

            try {
                // The caller's date is kept for the concurrency check before it is overwritten
                // with the current time. Serialization happens after this assignment, so the new
                // time is also in the stored XML.
                var originalModifiedDate = dashboardControlView.DashboardEntity.LastModifiedDate;
                dashboardControlView.DashboardEntity.LastModifiedDate = DateTime.Now;
                updatedDashboard = new DashboardEntity(dashboardControlView.DashboardEntity);

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"UPDATE DASHBOARD SET NAME=@NAME,DESCRIPTION=@DESCRIPTION, CATEGORY_ID=@CATEGORYID , 
                       STATUS=@STATUS ,DASHBOARD_DATA=@DASHBOARDDATA ,LAST_MODIFIED_DATE=@LASTMODIFIEDDATE ,
                       LAST_MODIFIED_BY_USER = @LASTMODIFIEDUSER WHERE ID=@ID";
                if (!overwrite) {
                    // Without overwrite, the row matches only if its LAST_MODIFIED_DATE, with
                    // milliseconds dropped, equals the caller's original date passed through
                    // DateHelper.RemoveMilliseconds. For example, a stored 10:15:30.457 is
                    // compared as 10:15:30.000. Both sides are compared at whole seconds, and a
                    // save that moved the stored time to another second makes the row fail to
                    // match.
                    commandText = commandText + " AND DATEADD(ms, -DATEPART(ms, LAST_MODIFIED_DATE), LAST_MODIFIED_DATE) = @ParamOriginalDateTimeModified"; ;
                }
                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.DashboardRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardControlView.DashboardEntity.DashboardRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@DESCRIPTION", DbType.String, dashboardControlView.DashboardEntity.Description);
                databaseAccessor.AddInParameter(dbCommand, "@CATEGORYID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.Category.Id));
                databaseAccessor.AddInParameter(dbCommand, "@STATUS", DbType.Int16, (short)dashboardControlView.DashboardEntity.Status);
                databaseAccessor.AddInParameter(dbCommand, "@DASHBOARDDATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardControlView.DashboardEntity));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControlView.DashboardEntity.ResourceRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, updatedDashboard.LastModifiedDate);
                if (!overwrite) {
                    databaseAccessor.AddInParameter(dbCommand, "@ParamOriginalDateTimeModified",
                    DbType.DateTime, DateHelper.RemoveMilliseconds(originalModifiedDate));
                }

                int updated = databaseAccessor.ExecuteNonQuery(dbCommand);

                // Zero rows means either the date check failed or the id no longer exists, and
                // reloading the dashboard tells the two apart. With overwrite set, only a missing
                // row can cause this, so the call ends with DashboardDeleted.
                if (updated <= 0) {

                    //See if the dashboard exists, or was deleted.
                    DashboardRefEntity dashRef = new DashboardRefEntity();
                    dashRef.Id = dashboardControlView.DashboardEntity.DashboardRefEntity.Id;
                    DashboardEntity dash = GetDashboard(dashRef);
                    if (dash != null)
                        throw ExceptionHandler.CreateUserException(ErrorCode.DashboardModified, null);
                    else
                        throw ExceptionHandler.CreateUserException
                                (ErrorCode.DashboardDeleted, null);
                }

                // Each control is paired with the view at the same index, as in AddDashboard. A
                // control or view with no existing row is inserted instead of updated.
                for (int i = 0; i < dashboardControlView.DashboardControls.Count; i++) {
                    UpdateDashboardControl(dashboardControlView.DashboardControls[i]);
                    UpdateDashboardView(dashboardControlView.DashboardViews[i]);
                }
                // The tokens are replaced as a whole. Deleting all existing tokens before the
                // insert means entries removed from ResourceAccess disappear from the table.
                DeleteDashboardAccessToken(dashboardControlView.DashboardEntity.DashboardRefEntity);
                AddDashboardAccessTokens(dashboardControlView);

            }
            catch (DbException dbex) {
                if (DatabaseAccessor.IsUniqueConstraintError(dbex, DatabaseType.Main) ||
                    DatabaseAccessor.IsPrimaryKeyConstraintError(dbex, DatabaseType.Main)) {
                    throw ExceptionHandler.CreateUserException
                        (ErrorCode.ErrorDashboardNameExists, dbex);
                }
                else {
                    throw ExceptionHandler.CreateSystemException
                        (ErrorCode.ErrorCreatingDashboard, dbex);
                }
            }

            return updatedDashboard;
        }

        /// <summary>
        /// Updates the control row by id and, when no row matched, inserts it through
        /// AddDashboardControl, so the same call handles new and existing controls. The modified
        /// date is the current time in both cases.
        /// </summary>
        public void UpdateDashboardControl(DashboardControlEntity dashboardControl) {
            ArgumentValidator.ValidateForNotNull("dashboardControl", dashboardControl);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"UPDATE DASHBOARD_CONTROL SET NAME = @NAME, TITLE = @TITLE, DASHBOARD_VIEW_ID = @DASHBOARD_VIEW_ID, 
                       DISPLAY_DATA = @DISPLAY_DATA, LAST_MODIFIED_DATE = @LASTMODIFIEDDATE,
                       LAST_MODIFIED_BY_USER = @LASTMODIFIEDUSER WHERE ID=@ID";


                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.DashboardControlRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardControl.DashboardControlRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@TITLE", DbType.String, dashboardControl.Title);
                databaseAccessor.AddInParameter(dbCommand, "@DASHBOARD_VIEW_ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.DashboardControlViewID));
                databaseAccessor.AddInParameter(dbCommand, "@DISPLAY_DATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardControl));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardControl.ResourceRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, DateTime.Now);

                int updated = databaseAccessor.ExecuteNonQuery(dbCommand);

                if (updated <= 0) {
                    AddDashboardControl(dashboardControl);
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }

        /// <summary>
        /// To update dashboard view when there is any change in the data
        /// </summary>
        public void UpdateDashboardView(DashboardViewEntity dashboardView) {
            // Uses the same update-or-insert pattern as UpdateDashboardControl, but for
            // DASHBOARD_VIEW, falling back to AddDashboardView when no row matched.
            ArgumentValidator.ValidateForNotNull("DashboardView", dashboardView);

            try {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.Main);

                string commandText = @"UPDATE DASHBOARD_VIEW SET NAME = @NAME, DATA_TYPE = @DATA_TYPE, 
                       VIEW_DATA = @VIEW_DATA, LAST_MODIFIED_DATE = @LASTMODIFIEDDATE,
                       LAST_MODIFIED_BY_USER = @LASTMODIFIEDUSER WHERE ID=@ID";


                DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(commandText);

                databaseAccessor.AddInParameter(dbCommand, "@ID", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardView.DashboardViewRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@NAME", DbType.String, dashboardView.DashboardViewRefEntity.Name);
                databaseAccessor.AddInParameter(dbCommand, "@DATA_TYPE", DbType.Int16, dashboardView.DataType);
                databaseAccessor.AddInParameter(dbCommand, "@VIEW_DATA", DbType.String, DataContractXmlSerializer.SaveToXml(dashboardView));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDUSER", DbType.Binary, BinaryConverter.ConvertStringToByte(dashboardView.ResourceRefEntity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@LASTMODIFIEDDATE", DbType.DateTime, DateTime.Now);
                int updated = databaseAccessor.ExecuteNonQuery(dbCommand);

                if (updated <= 0) {

                    AddDashboardView(dashboardView);
                }
            }
            catch (DbException dbex) {
                throw ExceptionHandler.CreateSystemException
                    (ErrorCode.ErrorCreatingDashboard, dbex);
            }
        }
    }
}
