/*
 * Moves dashboards between the database and serialized XML strings, in both directions. Export
 * loads each dashboard and walks its layout tree, collecting each configured chart control and its
 * view into two instance fields. It can also add the dashboard's category chain and the workers
 * and groups named in its access lists, then serializes the bundle. Import deserializes each
 * string, writes carried categories parent first and any missing resources, and repairs category
 * and access entries that do not resolve. It then saves the dashboard or, when allowed, overwrites
 * one with the same name, collecting save failures as messages while earlier failures abort the
 * whole batch.
 */
namespace DalsaTix.Core.ImportExport
{
    using System;
    using System.Collections;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Resource;
    using DalsaTix.Core.Dashboard;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.Model.Categories;

    /// <summary>
    /// Each method creates its own readers and writers; the only state kept between calls is the
    /// pair of collections filled during export.
    /// </summary>
    public class DashboardImportExport
    {
        /// <summary>
        /// Controls gathered for the dashboard being exported; ExportDashboards replaces it with a
        /// fresh collection per dashboard and GetlayoutcontrolsandView appends to it during its
        /// recursive walk.
        /// </summary>
        private Core.Model.Dashboards.DashboardControlCollection controlEntitys;

        /// <summary>
        /// Views gathered in step with controlEntitys, one entry per configured chart, so a control
        /// and its view sit at the same position in their lists.
        /// </summary>
        private Core.Model.Dashboards.DashboardViewCollection viewEntitys;

        /// <summary>
        /// Returns one XML string per entry of entityIds, in the same order. A failure in any step
        /// (lookup, layout walk, category or resource collection, serialization) is wrapped as
        /// ErrorInDashboardExport and no partial result is returned.
        /// </summary>
        public StringCollection ExportDashboards(Core.Model.Dashboards.DashboardRefEntityCollection entityIds, Core.Model.Dashboards.DashboardExportImportOptions entityExportOptions)
        {
            ArgumentValidator.ValidateForNotNull("entityIds", entityIds);
            ArgumentValidator.ValidateForNotNull("entityExportOptions", entityExportOptions);
            var exportEntitys = new StringCollection();
            try
            {
                foreach (var entityID in entityIds)
                {
                    var entityExport = new Core.Model.Dashboards.DashboardEntityExport();
                    entityExport.DEntity = GetDashboard(entityID);
                    // Fresh collections per dashboard keep one dashboard's charts out of the next;
                    // they must exist before the layout walk, which appends to them.
                    controlEntitys = new Core.Model.Dashboards.DashboardControlCollection();
                    viewEntitys = new Core.Model.Dashboards.DashboardViewCollection();
                    // The fields are not reset between layouts, so Controls and Views end up
                    // holding the charts of every layout of this dashboard.
                    foreach (Core.Model.Dashboards.Layout layout in entityExport.DEntity.Layouts)
                    {
                        GetlayoutcontrolsandView(layout, ref entityExport);
                    }

                    if (entityExportOptions.ExportImportCategories)
                    {
                        // The list is filled leaf first: for a category C under B under A with
                        // parentage on it holds C, B, A; with parentage off it holds only C.
                        var entityCategories = new CategoryCollection();

                        ////Category exportation
                        AddDashboardCategoriesToXml(new CategoryIdentity(entityExport.DEntity.Category.Id, null), ref entityCategories, entityExportOptions.ExportImportCategoryParentage);
                        entityExport.EntityCategories = entityCategories;
                    }

                    // Worker and group records are collected only here; ExportImportGroupMembers
                    // decides whether members of each group come along too.
                    if (entityExportOptions.ExportImportResources)
                    {
                        //// Export the resources corresponding to the entity
                        GetSectionResourcesForEntity(ref entityExport, entityExportOptions.ExportImportGroupMembers);
                    }

                    string entityXmlString = DataContractXmlSerializer.SaveToXml(entityExport);
                    exportEntitys.Add(entityXmlString);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardExport, ex);
            }

            return exportEntitys;
        }

        /// <summary>
        /// Content containing the data-contract namespace text checked below, in any letter case,
        /// is refused with DashboardDtdValidationFailed before any parsing. Everything else is
        /// deserialized as a DashboardEntityExport, and deserializer errors pass through as thrown.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Not need")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public Core.Model.Dashboards.DashboardEntityExport LoadFromRelevantXml(string fileContent)
        {
            // Null or empty content fails here, before the text search.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("fileContent", fileContent);

            Core.Model.Dashboards.DashboardEntityExport entityExport = null;
            string xml = fileContent;

            if (xml.IndexOf("http://schemas.datacontract.org/2004/07/SPPBusinessProcess", StringComparison.OrdinalIgnoreCase) == -1)
            {
                entityExport = DataContractXmlSerializer.LoadFromXml<Core.Model.Dashboards.DashboardEntityExport>(xml);
            }
            else
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.DashboardDtdValidationFailed, null);
            }

            return entityExport;
        }

        /// <summary>
        /// Imports each XML string in order and returns messages of the form "name - error" for
        /// dashboards whose save or overwrite failed; an empty result means no save failed. A
        /// string whose dashboard part is null is skipped without a message. Errors before the save
        /// step, including any category error other than a duplicate name, stop the whole batch,
        /// and dashboards saved earlier stay saved.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Not need")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        public StringCollection ImportDashboards(StringCollection entityXmlStrings, Core.Model.Dashboards.DashboardExportImportOptions entityImportOptions, Core.Model.Resources.ResourceIdentity lastModifiedResource, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("entityXmlStrings", entityXmlStrings);
            ArgumentValidator.ValidateForNotNull("entityImportOptions", entityImportOptions);
            ArgumentValidator.ValidateForNotNull("lastModifiedResource", lastModifiedResource);
            // The id is stamped as the last-modified user on every imported category, so an empty
            // id is refused up front.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("lastModifiedResourceId", lastModifiedResource.Id);

            StringCollection errorMessages = new StringCollection();

            try
            {
                foreach (string entityXmlString in entityXmlStrings)
                {
                    var resourceReader = new ResourceReader();
                    Core.Model.Dashboards.DashboardEntityExport entityDefExport = LoadFromRelevantXml(entityXmlString);
                    // A string that deserializes without a dashboard entity produces neither a
                    // save nor a message.
                    if (entityDefExport.DEntity.IsObjectNotNull())
                    {
                        ////Core.Model.Resources.ResourceIdentity default, because of not null constraint in database
                        Core.Model.Resources.ResourceIdentity everyone = new Core.Model.Resources.ResourceIdentity();
                        // This Everyone read-allow grant is a single object reused below: it fills
                        // a missing dashboard access list and is appended to every imported
                        // category's access list.
                        everyone.Id = "7DF43CCDF24611D2804B00104B71BD15";
                        everyone.Name = "Everyone";
                        everyone.ResourceType = ResourceType.GroupResource;

                        Core.Model.Resources.ResourceAccess groupAccess = new Core.Model.Resources.ResourceAccess();
                        groupAccess.ResourceIdentity = everyone;
                        groupAccess.PermissionType = PermissionType.Read;
                        groupAccess.AccessType = AccessType.Allow;
                        // An access list that arrived with the dashboard is kept as imported; only
                        // a missing one is created with the Everyone grant.
                        if (entityDefExport.DEntity.ResourceAccess.IsNull())
                        {
                            entityDefExport.DEntity.ResourceAccess = new Core.Model.Resources.ResourceAccessCollection();
                            entityDefExport.DEntity.ResourceAccess.Add(groupAccess);
                        }

                        // Writing categories here, before CheckAndResetEntityCategory further
                        // down, lets the dashboard keep an imported category instead of falling
                        // back to the fixed id.
                        if (entityImportOptions.ExportImportCategories && entityDefExport.EntityCategories.IsObjectNotNull() && entityDefExport.EntityCategories.Count > 0)
                        {
                            //// Need to start from the root level category, so need to reverse the order from the parentage level category
                            entityDefExport.EntityCategories.Reverse();
                            // Export cleared each category's access list, so a new list is usually
                            // made holding just the Everyone grant, and the category is stamped
                            // with the importing user before it is added.
                            var categoriesWriter = new CategoryWriter();
                            foreach (Core.Model.Categories.Category category in entityDefExport.EntityCategories)
                            {
                                try
                                {
                                    if (category.ResourceAccessList.IsNull())
                                    {
                                        category.ResourceAccessList = new Core.Model.Resources.ResourceAccessCollection();
                                    }

                                    category.ResourceAccessList.Add(groupAccess);
                                    category.LastModifiedUser = lastModifiedResource.Id;
                                    category.LastModifiedUserName = lastModifiedResource.Name;
                                    categoriesWriter.AddCategory(category, true);
                                }
                                catch (Common.ErrorHandling.UserException ex)
                                {
                                    // A category that already exists by name is treated as present
                                    // and skipped, so importing into a database that has the chain
                                    // still succeeds; any other category error aborts the batch.
                                    if ((int)ex.ErrorCode != (int)ErrorCode.ObjectWithDuplicateNameAlreadyExists)
                                    {
                                        throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardImport, ex);
                                    }
                                }
                            }
                        }

                        // Resources are written before the name checks below so that workers and
                        // groups carried in the export resolve by name instead of being marked
                        // Unknown or dropped.
                        ImportEntityResources(ref entityDefExport, entityImportOptions, lastModifiedResource, isImport);

                        // Entries other than the Everyone id whose resource cannot be named in
                        // this database keep their id but are shown with the name Unknown.
                        foreach (var objResourcesEntity in entityDefExport.DEntity.ResourceAccess)
                        {
                            if (string.CompareOrdinal(objResourcesEntity.ResourceIdentity.Id, "7DF43CCDF24611D2804B00104B71BD15") != 0)
                            {
                                //// "7DF43CCDF24611D2804B00104B71BD15" = everyone id
                                if (string.IsNullOrEmpty(resourceReader.GetResourceName(objResourcesEntity.ResourceIdentity)))
                                {
                                    objResourcesEntity.ResourceIdentity.Name = "Unknown";
                                }
                            }
                        }

                        // Access-right entries that arrived without a name get the name found by
                        // id; an empty lookup result leaves them blank.
                        if (entityDefExport.DEntity.AccessRights != null)
                        {
                            foreach (var objResourcesEntity in entityDefExport.DEntity.AccessRights)
                            {
                                if (objResourcesEntity.ResourceIdentity.IsObjectNotNull() && string.IsNullOrEmpty(objResourcesEntity.ResourceIdentity.Name))
                                {
                                    objResourcesEntity.ResourceIdentity.Name = resourceReader.GetResourceName(objResourcesEntity.ResourceIdentity);
                                }
                            }
                        }

                        ////Need to check all categories are in DB or reset to default category.
                        entityDefExport.DEntity.Category.Id = CheckAndResetEntityCategory(entityDefExport.DEntity);
                        ////Need to check all resources are in DB or reset to default
                        entityDefExport.DEntity = CheckAndResetEntityResources(entityDefExport.DEntity);
                        // Saving is tried first; SaveDashboard passes the writer's UserException
                        // through unwrapped, which lets the catch below read the duplicate-name
                        // code.
                        try
                        {
                            Core.Model.Dashboards.DashboardControlViewEntity dbCtrlView = new Core.Model.Dashboards.DashboardControlViewEntity();
                            dbCtrlView.DashboardEntity = entityDefExport.DEntity;
                            dbCtrlView.DashboardControls.AddRange(entityDefExport.Controls);
                            dbCtrlView.DashboardViews.AddRange(entityDefExport.Views);
                            SaveDashboard(dbCtrlView);
                        }
                        catch (Common.ErrorHandling.UserException ex)
                        {
                            // A name clash becomes an overwrite only when OverwriteDashboard is
                            // set. In every other case, and for any other save error, the
                            // dashboard is skipped with a message and the batch goes on.
                            if ((int)ex.ErrorCode == (int)ErrorCode.DashboardWithDuplicateNameAlreadyExists && entityImportOptions.OverwriteDashboard)
                            {
                                try
                                {
                                    // A new control-view bundle is built from the same export, so
                                    // the update receives the same controls and views the failed
                                    // save had.
                                    var dbCtrlViewUpdate = new Core.Model.Dashboards.DashboardControlViewEntity();
                                    dbCtrlViewUpdate.DashboardEntity = entityDefExport.DEntity;
                                    dbCtrlViewUpdate.DashboardControls.AddRange(entityDefExport.Controls);
                                    dbCtrlViewUpdate.DashboardViews.AddRange(entityDefExport.Views);
                                    UpdateDashboard(dbCtrlViewUpdate, true);
                                }
                                catch (Exception e1)
                                {
                                    // An update failure is also reported as a message, not thrown;
                                    // its text is the message of the ErrorInDashboardUpdate
                                    // wrapper raised by UpdateDashboard.
                                    errorMessages.Add(entityDefExport.DEntity.DashboardRefEntity.Name + " - " + e1.Message);
                                }
                            }
                            else
                            {
                                errorMessages.Add(entityDefExport.DEntity.DashboardRefEntity.Name + " - " + ex.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Because this wraps everything, errors raised inside the loop are nested again; a
                // category error already wrapped as ErrorInDashboardImport ends up wrapped twice.
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardImport, ex);
            }

            return errorMessages;
        }

        /// <summary>
        /// Delegates to DashboardReader.UpdateDashboard with the overwrite flag and returns the
        /// dashboard it gives back; any failure becomes ErrorInDashboardUpdate.
        /// </summary>
        public Core.Model.Dashboards.DashboardEntity UpdateDashboard(Core.Model.Dashboards.DashboardControlViewEntity dashboardControlView, bool overwrite)
        {
            try
            {
                var reader = new DashboardReader();
                return reader.UpdateDashboard(dashboardControlView, overwrite);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardUpdate, ex);
            }
        }

        /// <summary>
        /// Unlike the other wrappers here, writer errors are not wrapped, so callers see the
        /// original error code, such as the duplicate-name code that ImportDashboards checks.
        /// </summary>
        public void SaveDashboard(Core.Model.Dashboards.DashboardControlViewEntity dashboardControlView)
        {
            var writer = new DashboardWriter();
            writer.AddDashboard(dashboardControlView);
        }

        /// <summary>
        /// Loads the full dashboard for a reference, including its layouts, and wraps any failure
        /// as ErrorInGetDashboard.
        /// </summary>
        public Core.Model.Dashboards.DashboardEntity GetDashboard(Core.Model.Dashboards.DashboardRefEntity dashboardRef)
        {
            try
            {
                var dashboardReader = new DashboardReader();
                return dashboardReader.GetDashboard(dashboardRef);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInGetDashboard, ex);
            }
        }

        /// <summary>
        /// Loads one control by id for the layout walk, wrapping failures as
        /// ErrorInGetDashboardControl.
        /// </summary>
        public Core.Model.Dashboards.DashboardControlEntity GetDashboardControl(Core.Model.Dashboards.DashboardControlRefEntity dashboardControlRefEntity)
        {
            try
            {
                var dashboardReader = new DashboardReader();
                return dashboardReader.GetDashboardControl(dashboardControlRefEntity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInGetDashboardControl, ex);
            }
        }

        /// <summary>
        /// Loads one view by id for the layout walk, wrapping failures as ErrorInGetDashboardView.
        /// </summary>
        public Core.Model.Dashboards.DashboardViewEntity GetDashboardView(Core.Model.Dashboards.DashboardViewRefEntity dashboardViewRefEntity)
        {
            try
            {
                var dashboardReader = new DashboardReader();
                return dashboardReader.GetDashboardView(dashboardViewRefEntity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInGetDashboardView, ex);
            }
        }

        /// <summary>
        /// Walks one layout's rows and columns depth first: a column holding a nested layout is
        /// recursed into, and a column with a configured chart contributes its control and that
        /// control's view. Results go into the shared fields, and the fields are assigned to the
        /// export at the end of every call, nested ones included, so the export always refers to
        /// the same two collections.
        /// </summary>
        private void GetlayoutcontrolsandView(Core.Model.Dashboards.Layout layout, ref Core.Model.Dashboards.DashboardEntityExport entityDefExport)
        {
            try
            {
                foreach (Core.Model.Dashboards.LayoutRow layoutRow in layout.Rows)
                {
                    foreach (Core.Model.Dashboards.LayoutColumn layoutColumn in layoutRow.Columns)
                    {
                        // A holder per column pairs the control with its view; only these two
                        // properties are read back from it.
                        Core.Model.Dashboards.DashboardChartConfigEntity dashboardChartConfig = new Core.Model.Dashboards.DashboardChartConfigEntity();

                        if (layoutColumn.Layout != null)
                        {
                            GetlayoutcontrolsandView(layoutColumn.Layout, ref entityDefExport);
                        }
                        else if (layoutColumn.IschartConfigured)
                        {
                            // A column that has both a nested layout and a configured chart is
                            // handled only as a layout.
                            var controlId = layoutColumn.Control.DashboardControlId;
                            var dashboardControlRef = new Core.Model.Dashboards.DashboardControlRefEntity();
                            dashboardControlRef.Id = controlId;
                            dashboardChartConfig.ControlEntity = this.GetDashboardControl(dashboardControlRef);
                            // The view id is stored on the control, so the view can only be looked
                            // up once the control was found.
                            if (dashboardChartConfig.ControlEntity != null)
                            {
                                Core.Model.Dashboards.DashboardViewRefEntity viewRefEntity = new Core.Model.Dashboards.DashboardViewRefEntity();
                                viewRefEntity.Id = dashboardChartConfig.ControlEntity.DashboardControlViewID;
                                dashboardChartConfig.ViewEntity = this.GetDashboardView(viewRefEntity);
                            }

                            // Both lists get an entry for every configured chart, even when the
                            // control lookup returned null, so index n of Controls always matches
                            // index n of Views.
                            this.controlEntitys.Add(dashboardChartConfig.ControlEntity);
                            this.viewEntitys.Add(dashboardChartConfig.ViewEntity);
                        }
                    }
                }

                entityDefExport.Controls = this.controlEntitys;
                entityDefExport.Views = this.viewEntitys;
            }
            catch (Exception ex)
            {
                // A failure anywhere in the tree, including control and view lookups with their
                // own codes, surfaces as ErrorInGetDashboardLayoutControlsAndViews, and nested
                // calls wrap again at each level.
                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInGetDashboardLayoutControlsAndViews, ex);
            }
        }

        /// <summary>
        /// Appends the category and, when getParentage is set, recurses to its parent, so the list
        /// runs from the given category up to the topmost ancestor reached.
        /// </summary>
        private void AddDashboardCategoriesToXml(CategoryIdentity category, ref CategoryCollection entityCategories, bool getParentage)
        {
            var categoryReader = new CategoryReader();

            Core.Model.Categories.Category sourceCategory = categoryReader.GetCategoryDetails(category);

            //// Exclude resource access as we don't want this to overwrite the destination resource access
            sourceCategory.ResourceAccessList = null;

            entityCategories.Add(sourceCategory);

            // Recursion stops at a null parent or at a parent with an empty id.
            if (getParentage && sourceCategory.ParentCategory != null && !string.IsNullOrEmpty(sourceCategory.ParentCategory.Id))
            {
                AddDashboardCategoriesToXml(sourceCategory.ParentCategory, ref entityCategories, getParentage);
            }
        }

        /// <summary>
        /// Gathers the worker and group records behind the dashboard's AccessRights, then its
        /// ResourceAccess, into the export, each resource at most once. The hashtable acts as a set
        /// of ids already taken, with the id as both key and value. Every Add is preceded by a
        /// ContainsKey check, so an id seen in either pass or as a group member is never fetched or
        /// added twice.
        /// </summary>
        private void GetSectionResourcesForEntity(ref Core.Model.Dashboards.DashboardEntityExport entityDefinitionExport, bool exportGroupMembers)
        {
            Core.Model.Resources.WorkerResourceCollection allWorkerResources = new Core.Model.Resources.WorkerResourceCollection();
            Core.Model.Resources.WorkerGroupResourceCollection allGroupResources = new Core.Model.Resources.WorkerGroupResourceCollection();
            var resources = new Hashtable();
            var resourceReader = new ResourceReader();

            foreach (Core.Model.Dashboards.DashboardResourcesEntity sctResourcesEntity in entityDefinitionExport.DEntity.AccessRights)
            {
                // The Everyone id is skipped here with a culture-aware, case-insensitive
                // comparison, so it is never exported as a resource.
                if ((string.Compare(sctResourcesEntity.ResourceId, "7DF43CCDF24611D2804B00104B71BD15", true, CultureInfo.CurrentCulture) != 0) &&
                    !resources.ContainsKey(sctResourcesEntity.ResourceId))
                {
                    if (sctResourcesEntity.IsGroupId)
                    {
                        Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                        resourceIdentity.Id = sctResourcesEntity.ResourceId;
                        Core.Model.Resources.WorkerGroupResource workerGroupRes = resourceReader.GetWorkerGroupResource(resourceIdentity);
                        allGroupResources.Add(workerGroupRes);
                        resources.Add(sctResourcesEntity.ResourceId, sctResourcesEntity.ResourceId);

                        // Members are expanded one level only. For example, group G with members
                        // U1 and G2 yields records for G, U1 and G2, while members of G2 are
                        // included only if reached some other way.
                        if (exportGroupMembers && workerGroupRes.AssociatedResources != null)
                        {
                            foreach (Core.Model.Resources.ResourceIdentity associatedResource in workerGroupRes.AssociatedResources)
                            {
                                // A member already taken, say U1 listed both directly and under G,
                                // is fetched once.
                                if (!resources.ContainsKey(associatedResource.Id))
                                {
                                    if (associatedResource.ResourceType == ResourceType.GroupResource)
                                    {
                                        Core.Model.Resources.WorkerGroupResource associatedWorkerGroupRes = resourceReader.GetWorkerGroupResource(associatedResource);
                                        allGroupResources.Add(associatedWorkerGroupRes);
                                        resources.Add(associatedResource.Id, associatedResource.Id);
                                    }
                                    else
                                    {
                                        Core.Model.Resources.WorkerResource associatedWorkerRes = resourceReader.GetWorkerResource(associatedResource, false);
                                        allWorkerResources.Add(associatedWorkerRes);
                                        resources.Add(associatedResource.Id, associatedResource.Id);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                        resourceIdentity.Id = sctResourcesEntity.ResourceId;
                        Core.Model.Resources.WorkerResource workerRes = resourceReader.GetWorkerResource(resourceIdentity, false);
                        allWorkerResources.Add(workerRes);
                        resources.Add(sctResourcesEntity.ResourceId, sctResourcesEntity.ResourceId);
                    }
                }
            }

            //// Get resources from access rights
            foreach (var accessRight in entityDefinitionExport.DEntity.ResourceAccess.Where(resourceAccess => resourceAccess.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD15" //// "7DF43CCDF24611D2804B00104B71BD15" = everyone id
                    && resources.ContainsKey(resourceAccess.ResourceIdentity.Id) == false).Select(resourceAccess => resourceAccess))
            {
                // This second pass covers ResourceAccess entries not taken in the first pass and
                // not exactly equal to the Everyone id; here the entry's own resource type picks
                // worker or group. The Where filter runs lazily during the loop, so an id added
                // earlier in this pass, even as a group member, also filters out later entries.
                if (accessRight.ResourceIdentity.ResourceType == ResourceType.GroupResource)
                {
                    Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                    resourceIdentity.Id = accessRight.ResourceIdentity.Id;
                    Core.Model.Resources.WorkerGroupResource workerGroupRes = resourceReader.GetWorkerGroupResource(resourceIdentity);
                    allGroupResources.Add(workerGroupRes);
                    resources.Add(accessRight.ResourceIdentity.Id, accessRight.ResourceIdentity.Id);

                    // Same one-level member expansion as in the first pass.
                    if (exportGroupMembers && workerGroupRes.AssociatedResources != null)
                    {
                        foreach (Core.Model.Resources.ResourceIdentity associatedResource in workerGroupRes.AssociatedResources)
                        {
                            if (!resources.ContainsKey(associatedResource.Id))
                            {
                                if (associatedResource.ResourceType == ResourceType.GroupResource)
                                {
                                    Core.Model.Resources.WorkerGroupResource associatedWorkerGroupRes = resourceReader.GetWorkerGroupResource(associatedResource);
                                    allGroupResources.Add(associatedWorkerGroupRes);
                                    resources.Add(associatedResource.Id, associatedResource.Id);
                                }
                                else
                                {
                                    Core.Model.Resources.WorkerResource associatedWorkerRes = resourceReader.GetWorkerResource(associatedResource, false);
                                    allWorkerResources.Add(associatedWorkerRes);
                                    resources.Add(associatedResource.Id, associatedResource.Id);
                                }
                            }
                        }
                    }
                }
                else
                {
                    Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                    resourceIdentity.Id = accessRight.ResourceIdentity.Id;
                    Core.Model.Resources.WorkerResource workerRes = resourceReader.GetWorkerResource(resourceIdentity, false);
                    allWorkerResources.Add(workerRes);
                    resources.Add(accessRight.ResourceIdentity.Id, accessRight.ResourceIdentity.Id);
                }
            }

            // The collections replace any earlier values on the export and are set even when
            // empty.
            entityDefinitionExport.EntityWorkerResources = allWorkerResources;
            entityDefinitionExport.EntityGroupResources = allGroupResources;
        }

        /// <summary>
        /// Writes the exported workers and groups that are missing in the target database; nothing
        /// happens when ExportImportResources is off. A resource counts as missing when the lookup
        /// by name, type and category id returns an empty id or throws ResourceNotFoundInDatabase,
        /// and a resource that exists is left unchanged. Before adding, a category that fails to
        /// load is swapped for the fixed fallback id, and errors from the add itself are discarded,
        /// so an import can finish with some resources not created.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        private void ImportEntityResources(ref Core.Model.Dashboards.DashboardEntityExport entityDefExport, Core.Model.Dashboards.DashboardExportImportOptions entityImportOptions, Core.Model.Resources.ResourceIdentity lastModifiedResource, bool isImport)
        {
            if (entityImportOptions.ExportImportResources)
            {
                var resourceReader = new ResourceReader();
                var resourceWriter = new ResourceWriter();
                var categoryReader = new CategoryReader();

                if (entityDefExport.EntityWorkerResources != null)
                {
                    foreach (Core.Model.Resources.WorkerResource workerRes in entityDefExport.EntityWorkerResources)
                    {
                        try
                        {
                            if (string.IsNullOrEmpty(resourceReader.GetResourceId4(workerRes.Identity.Name, (int)ResourceType.WorkerResource, workerRes.Category.Id)))
                            {
                                ////This resource different from everyuser/everygroup and doesnot exist check if Category present still
                                try
                                {
                                    categoryReader.GetCategoryDetails(new CategoryIdentity(workerRes.Category.Id, string.Empty));
                                }
                                catch
                                {
                                    // Any failure to load the category, whatever its type,
                                    // switches the resource to the fallback category id.
                                    workerRes.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                }

                                try
                                {
                                    // The add is attempted once, and any error it raises is
                                    // dropped.
                                    resourceWriter.AddWorkerResource(workerRes, lastModifiedResource, true, true, null);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch (Common.ErrorHandling.UserException ex)
                        {
                            // Other UserExceptions from the lookup are wrapped as
                            // ErrorInDashboardImportedCategoryOrResource and end the batch;
                            // exceptions of other types are not caught here and reach
                            // ImportDashboards as thrown.
                            if ((int)ex.ErrorCode == (int)ErrorCode.ResourceNotFoundInDatabase)
                            {
                                try
                                {
                                    categoryReader.GetCategoryDetails(new CategoryIdentity(workerRes.Category.Id, string.Empty));
                                }
                                catch
                                {
                                    workerRes.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                }

                                try
                                {
                                    resourceWriter.AddWorkerResource(workerRes, lastModifiedResource, true, true, null);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardImportedCategoryOrResource, ex);
                            }
                        }
                    }
                }

                if (entityDefExport.EntityGroupResources != null)
                {
                    foreach (Core.Model.Resources.WorkerGroupResource workerGroupRes in entityDefExport.EntityGroupResources)
                    {
                        try
                        {
                            // As in the worker branch, a group counts as missing when the lookup
                            // returns an empty id or throws ResourceNotFoundInDatabase.
                            if (string.IsNullOrEmpty(resourceReader.GetResourceId4(workerGroupRes.Identity.Name, (int)ResourceType.GroupResource, workerGroupRes.Category.Id)))
                            {
                                try
                                {
                                    categoryReader.GetCategoryDetails(new CategoryIdentity(workerGroupRes.Category.Id, string.Empty));
                                }
                                catch
                                {
                                    workerGroupRes.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                }

                                // isImport is handed straight to the group writer, which is the
                                // only place this class uses the flag.
                                try
                                {
                                    ////You can not create a system worker group.
                                    resourceWriter.AddGroupResource(workerGroupRes, lastModifiedResource, true, isImport, false);
                                }
                                catch
                                {
                                }
                            }
                        }
                        catch (Common.ErrorHandling.UserException ex)
                        {
                            // Same handling as the worker branch: only ResourceNotFoundInDatabase
                            // leads to the add, and other user errors abort.
                            if ((int)ex.ErrorCode == (int)ErrorCode.ResourceNotFoundInDatabase)
                            {
                                try
                                {
                                    categoryReader.GetCategoryDetails(new CategoryIdentity(workerGroupRes.Category.Id, string.Empty));
                                }
                                catch
                                {
                                    workerGroupRes.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                                }

                                try
                                {
                                    ////You can not create a system worker group.
                                    resourceWriter.AddGroupResource(workerGroupRes, lastModifiedResource, true, isImport, false);
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ErrorInDashboardImportedCategoryOrResource, ex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the dashboard's category id after making sure it loads. A null result or
        /// CategoryNotFoundInDatabase switches the id, on the dashboard itself as well, to the
        /// fixed fallback. Other UserExceptions leave the id as it was, and exceptions of other
        /// types propagate.
        /// </summary>
        private string CheckAndResetEntityCategory(Core.Model.Dashboards.DashboardEntity entityDefinition)
        {
            var categoryReader = new CategoryReader();
            var entityCategoryId = new CategoryIdentity(entityDefinition.Category.Id, string.Empty);
            try
            {
                if (categoryReader.GetCategoryDetails(entityCategoryId) == null)
                {
                    entityDefinition.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }
            }
            catch (Common.ErrorHandling.UserException ex)
            {
                if ((int)ex.ErrorCode == (int)ErrorCode.CategoryNotFoundInDatabase)
                {
                    entityDefinition.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }
            }

            return entityDefinition.Category.Id;
        }

        /// <summary>
        /// Checks each non-Everyone entry of AccessRights by looking up its resource name; a null
        /// AccessRights is returned untouched. The replacement list starts with an Everyone group
        /// entry and collects entries that resolve. It becomes AccessRights only when some lookup
        /// returns an empty name, and because that same list object is assigned, resolved entries
        /// met later still land in it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We need to catch all exceptions here to avoid an unhandled exception in the caller")]
        private Core.Model.Dashboards.DashboardEntity CheckAndResetEntityResources(Core.Model.Dashboards.DashboardEntity entityDefinition)
        {
            // The Everyone entry sets both ResourceId and the identity, so the replacement list
            // always includes a complete Everyone grant.
            var allResourceEntities = new Core.Model.Dashboards.DashboardResourcesEntity();
            allResourceEntities.ResourceId = "7DF43CCDF24611D2804B00104B71BD15";
            allResourceEntities.ResourceIdentity.Id = "7DF43CCDF24611D2804B00104B71BD15";
            allResourceEntities.ResourceIdentity.Name = "Everyone";
            allResourceEntities.IsGroupId = true;
            var dashboardResources = new Core.Model.Dashboards.DashboardResourceCollection();
            dashboardResources.Add(allResourceEntities);

            var resourceReader = new ResourceReader();

            if (entityDefinition.AccessRights == null)
            {
                return entityDefinition;
            }

            // Example: with entries A, B and C where B's name lookup is empty, the loop adds A,
            // assigns the list at B, then adds C, leaving Everyone, A, C. If all three resolve,
            // the original list stays as it is. An entry whose lookup throws is skipped without
            // triggering the assignment, and the foreach keeps walking the original collection
            // after the property is replaced.
            foreach (Core.Model.Dashboards.DashboardResourcesEntity sectionResourcesEntity in entityDefinition.AccessRights)
            {
                // Original Everyone entries are not copied, since the replacement list already
                // starts with one.
                if ((string.Compare(sectionResourcesEntity.ResourceId, "7DF43CCDF24611D2804B00104B71BD15", true, CultureInfo.CurrentCulture) != 0)) //// "7DF43CCDF24611D2804B00104B71BD15" = everyone id
                {
                    try
                    {
                        Core.Model.Resources.ResourceIdentity resourceIdentity = new Core.Model.Resources.ResourceIdentity();
                        resourceIdentity.Id = sectionResourcesEntity.ResourceId;
                        if (!string.IsNullOrEmpty(resourceReader.GetResourceName(resourceIdentity)))
                        {
                            dashboardResources.Add(sectionResourcesEntity);
                            continue;
                        }
                    }
                    catch
                    {
                        continue;
                    }

                    entityDefinition.AccessRights = dashboardResources;
                }
            }

            return entityDefinition;
        }
    }
}
