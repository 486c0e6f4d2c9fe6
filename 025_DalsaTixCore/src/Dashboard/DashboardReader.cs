/*
 * Serves dashboards for display: plain reads and writes of layouts, dashboards, views, controls
 * and access permissions each go through the dashboard repository inside their own transaction,
 * and the rest turns one dashboard control into table or chart data. To build data, a stored
 * control is combined with a caller-supplied view. The view's static filters and metadata filters
 * are copied into a job or activity filter, the repository returns at most 200 records, and each
 * record becomes a row of cells in the order of a header built from the control's fields. Tables
 * return those rows as they are, while charts build a two-cell legend and value header, group the
 * rows by legend and aggregate the value. Target views skip the record queries and pair the
 * target's runtime value with its threshold.
 */
namespace DalsaTix.Core.Dashboard
{
    using System;
    using System.Globalization;
    using System.Linq;
    using DalsaTix.Common.Database;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Dashboards;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Jobs;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.WorkQueueDefinitions;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using FieldFilterInfo = DalsaTix.Core.Model.VirtualFolders.FieldFilterInfo;
    using TargetFunctionType = DalsaTix.Core.Model.Enumerations.FunctionType;

    /// <summary>
    /// Dashboard Reader.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for port")]
    public partial class DashboardReader
    {
        /// <summary>
        /// Maximum Number To Retrieve.
        /// </summary>
        private const int MaxNumberToRetrieve = 200;

        /// <summary>
        /// Get dashboard Layouts.
        /// </summary>
        /// <returns>Dashboard layouts.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public LayoutTemplateCollection GetDashboardLayoutTemplates()
        {
            // The new collection is replaced by the repository result. Complete is called only
            // after the read returns, so an exception skips it and the transaction is disposed
            // uncompleted. The reads and writes that follow repeat this pattern: one repository
            // call, then Complete, then return.
            LayoutTemplateCollection layouts = new LayoutTemplateCollection();
            using (var trans = TransactionFactory.CreateTransaction())
            {
                layouts = RepositoryFactory.CreateDashboardRepository().GetDashboardLayoutTemplates();
                trans.Complete();
            }

            return layouts;
        }

        /// <summary>
        /// Get Access Permission for dashboard.
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard Identity.</param>
        /// <param name="resourceId">Resource Id.</param>
        /// <param name="accessType">accessType.</param>
        /// <returns>access permission type.</returns>
        public short GetAccessPermissionForDashboard(DashboardRefEntity dashboardIdentity, string resourceId, short accessType)
        {
            // The starting value 3 is overwritten by the repository's answer before the return.
            // The dashboard identity, resource id and access type are passed through unchanged, so
            // the repository alone decides the permission value.
            short access = 3;
            using (var trans = TransactionFactory.CreateTransaction())
            {
                access = RepositoryFactory.CreateDashboardRepository().GetAccessPermissionForDashboard(dashboardIdentity, resourceId, accessType);
                trans.Complete();
            }

            return access;
        }

        /// <summary>
        /// Gets detail for dashboard.
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard Identity.</param>
        /// <returns>Dashboard Entity, with controls, views and permissions.</returns>
        public DashboardEntity GetDashboard(DashboardRefEntity dashboardIdentity)
        {
            DashboardEntity dashboard = null;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // Null stays the result only when the repository returns null. An exception from
                // the read propagates to the caller and leaves the transaction uncompleted.
                dashboard = RepositoryFactory.CreateDashboardRepository().GetDashboard(dashboardIdentity);
                trans.Complete();
            }

            return dashboard;
        }

        /// <summary>
        /// Gets Identity for dashboard with specified Id.
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard Identity.</param>
        /// <returns> Dashboard Entity, with Name and Id and permissions.</returns>
        public DashboardRefEntity GetDashboardIdentity(DashboardRefEntity dashboardIdentity)
        {
            DashboardRefEntity dashboard = null;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // Returns the repository's reference entity as it is; no fields are filled in or
                // checked here.
                dashboard = RepositoryFactory.CreateDashboardRepository().GetDashboardIdentity(dashboardIdentity);
                trans.Complete();
            }

            return dashboard;
        }

        /// <summary>
        /// Gets dashboard Summaries.
        /// </summary>
        /// <param name="dashboardFilter">Dashboard filter.</param>
        /// <returns>Dashboard Summaries.</returns>
        public DashboardSummaryCollection GetDashboards(DashboardIdentityEntity dashboardFilter)
        {
            DashboardSummaryCollection dashboards = null;
            using (var trans = TransactionFactory.CreateTransaction())
            {
                // The filter entity is handed to the repository unchanged, so the selection of
                // summaries is made there, inside this transaction.
                dashboards = RepositoryFactory.CreateDashboardRepository().GetDashboards(dashboardFilter);
                trans.Complete();
            }

            return dashboards;
        }

        /// <summary>
        /// Delete the dashboard.
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard Identity.</param>
        /// <returns>bool.</returns>
        public bool DeleteDashboard(DashboardRefEntity dashboardIdentity)
        {
            bool result = false;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // The repository's boolean is returned only once Complete has been reached. A
                // thrown exception gives the caller no result, and the delete is not completed.
                result = RepositoryFactory.CreateDashboardRepository().DeleteDashboard(dashboardIdentity);
                trans.Complete();
            }

            return result;
        }

        /// <summary>
        /// Update the dashboard.
        /// </summary>
        /// <param name="dashboardControlView">Dashboard Controls and Views.</param>
        /// <param name="overwrite">Overwrite.</param>
        /// <returns>Dasboard actions.</returns>
        public DashboardEntity UpdateDashboard(DashboardControlViewEntity dashboardControlView, bool overwrite)
        {
            DashboardEntity dashboard = null;
            using (var trans = TransactionFactory.CreateTransaction())
            {
                // The overwrite flag goes straight to the repository, which decides how an
                // existing dashboard is treated. The write is completed only if the repository
                // call returns without an exception.
                dashboard = RepositoryFactory.CreateDashboardRepository().UpdateDashboard(dashboardControlView, overwrite);
                trans.Complete();
            }

            return dashboard;
        }

        /// <summary>
        /// Get dashboard view.
        /// </summary>
        /// <param name="dashboardViewIdentity">Dashboard identity.</param>
        /// <returns>Dashboard Summaries.</returns>
        public DashboardViewEntity GetDashboardView(DashboardViewRefEntity dashboardViewIdentity)
        {
            DashboardViewEntity dashboardView = null;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // The view is read by its reference alone; the caller's reference is not changed.
                dashboardView = RepositoryFactory.CreateDashboardRepository().GetDashboardView(dashboardViewIdentity);
                trans.Complete();
            }

            return dashboardView;
        }

        /// <summary>
        /// Get dashboard control.
        /// </summary>
        /// <param name="dashboardControlIdentity">Dashboard Control Identity.</param>
        /// <returns>Dashboard control.</returns>
        public DashboardControlEntity GetDashboardControl(DashboardControlRefEntity dashboardControlIdentity)
        {
            DashboardControlEntity dashboardControl = null;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // Same single-read pattern; the control returned here is also what
                // GetDashboardChartConfig reads first.
                dashboardControl = RepositoryFactory.CreateDashboardRepository().GetDashboardControl(dashboardControlIdentity);
                trans.Complete();
            }

            return dashboardControl;
        }

        /// <summary>
        /// Get Dashboard With Controls And Views.
        /// </summary>
        /// <param name="dashboardIdentity">Dashboard identity.</param>
        /// <returns>Dashboard.</returns>
        public DashboardControlViewEntity GetDashboardWithControlsAndViews(DashboardRefEntity dashboardIdentity)
        {
            DashboardControlViewEntity dashboardControlViewEntity = null;

            using (var trans = TransactionFactory.CreateTransaction())
            {
                // Returns the combined control and view entity, whose shape UpdateDashboard takes
                // back as input.
                dashboardControlViewEntity = RepositoryFactory.CreateDashboardRepository().GetDashboardWithControlsAndViews(dashboardIdentity);
                trans.Complete();
            }

            return dashboardControlViewEntity;
        }

        /// <summary>
        /// Get dashboard chart config.
        /// </summary>
        /// <param name="dashboardControlIdentity">Dashboard control identity.</param>
        /// <returns>Chart config.</returns>
        public DashboardChartConfigEntity GetDashboardChartConfig(DashboardControlRefEntity dashboardControlIdentity)
        {
            // Both reads share one repository instance and one transaction, so the control and the
            // view it points to come from the same unit of work.
            DashboardChartConfigEntity dashboardChartConfigEntity = new DashboardChartConfigEntity();

            using (var trans = TransactionFactory.CreateTransaction())
            {
                IDashboardRepository dashboardRepository = RepositoryFactory.CreateDashboardRepository();
                // The control must come back non-null, because the next steps read its
                // DashboardControlViewID to find the view.
                dashboardChartConfigEntity.ControlEntity = dashboardRepository.GetDashboardControl(dashboardControlIdentity);

                // Only the Id of the view reference is set. The view is looked up by the id the
                // control stores, so the config holds the control together with its own view.
                DashboardViewRefEntity dashboardViewIdentity = new DashboardViewRefEntity();
                dashboardViewIdentity.Id = dashboardChartConfigEntity.ControlEntity.DashboardControlViewID;
                dashboardChartConfigEntity.ViewEntity = dashboardRepository.GetDashboardView(dashboardViewIdentity);
                trans.Complete();
            }

            return dashboardChartConfigEntity;
        }

        /// <summary>
        /// Gets dashboard control data using filter.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlIdentity">Dashboard control identity.</param>
        /// <param name="dashboardView">Dashboard view.</param>
        /// <returns>Table data.</returns>
        public DashboardTableData GetDashboardControlTableDataUsingFilter(ResourceIdentity resourceIdentity, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView)
        {
            // The control type comes from the stored control, not from the caller. A request for
            // table data on a chart control therefore returns null instead of rows.
            DashboardChartConfigEntity dashboardChartConfigEntity = GetDashboardChartConfig(dashboardControlIdentity);

            if (dashboardChartConfigEntity.ControlEntity.ControlType != ControlType.Table)
            {
                return null;
            }

            // The caller's dashboardView, not the view loaded with the config, supplies the data
            // type and the filters for the rows. Only the stored control is taken from the config.
            return GetDashboardControlTableData(resourceIdentity, dashboardChartConfigEntity.ControlEntity, dashboardView);
        }

        /// <summary>
        /// Gets dashboard control chart data using filter.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlIdentity">Dashboard control identity.</param>
        /// <param name="dashboardView">Dashboard view.</param>
        /// <returns>chart data.</returns>
        public DashboardChartDataCollection GetDashboardControlChartDataUsingFilter(ResourceIdentity resourceIdentity, DashboardControlRefEntity dashboardControlIdentity, DashboardViewEntity dashboardView)
        {
            DashboardChartConfigEntity dashboardChartConfigEntity = GetDashboardChartConfig(dashboardControlIdentity);

            // Every control type other than Table is treated as a chart. Table controls return
            // null here, mirroring the table method, which returns null for every non-table
            // control.
            if (dashboardChartConfigEntity.ControlEntity.ControlType == ControlType.Table)
            {
                return null;
            }

            // As with tables, the caller's dashboardView decides the data type and filters, and
            // the stored control supplies the legend, value, aggregate and work queue fields.
            return GetDashboardControlChartData(resourceIdentity, dashboardChartConfigEntity.ControlEntity, dashboardView);
        }

        /// <summary>
        /// Gets dashboard control chart data.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <returns>Chart Data.</returns>
        private DashboardChartDataCollection GetDashboardControlChartData(ResourceIdentity resourceIdentity, DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity)
        {
            // For a non-target view, each of legend and value comes from one of two sources. A
            // non-blank metadata name on the control wins and leaves the standard id at 0. A blank
            // name leaves the metadata name null and takes the standard id. For target views both
            // pairs stay at 0 and null.
            short legend = 0;
            string legendMetaData = null;

            short value = 0;
            string valueMetaData = null;

            if (dashboardViewEntity.DataType != DataType.Target)
            {
                // Example: a legend with MetaDataField "Region" gives legendMetaData "Region" and
                // legend 0. A legend with MetaDataField "  " and StandardField 5 gives legend 5
                // and legendMetaData null, because whitespace counts as blank.
                if (string.IsNullOrWhiteSpace(dashboardControlEntity.Legend.MetaDataField))
                {
                    // GetRuntimeEnumValue returns the selected standard field as it is, so the
                    // stored id is what the row builders later cast to a job or activity field.
                    legend = GetRuntimeEnumValue(dashboardControlEntity.Legend.StandardField, dashboardViewEntity.DataType);
                }
                else
                {
                    legendMetaData = dashboardControlEntity.Legend.MetaDataField;
                }

                if (string.IsNullOrWhiteSpace(dashboardControlEntity.Value.MetaDataField))
                {
                    value = GetRuntimeEnumValue(dashboardControlEntity.Value.StandardField, dashboardViewEntity.DataType);
                }
                else
                {
                    valueMetaData = dashboardControlEntity.Value.MetaDataField;
                }
            }

            DashboardChartDataCollection chartData = new DashboardChartDataCollection();

            // Jobs and AdvancedJobs share one path; they differ only in filter flags set when the
            // jobs are fetched. JobActivities has its own path. Any other data type, not only
            // Target, falls to the target path.
            if (dashboardViewEntity.DataType == DataType.Jobs || dashboardViewEntity.DataType == DataType.AdvancedJobs)
            {
                chartData = GetDashboardControlChartDataForJobs(resourceIdentity, dashboardControlEntity, dashboardViewEntity, legend, legendMetaData, value, valueMetaData);
            }
            else if (dashboardViewEntity.DataType == DataType.JobActivities)
            {
                chartData = GetDashboardControlChartDataForActivities(resourceIdentity, dashboardControlEntity, dashboardViewEntity, legend, legendMetaData, value, valueMetaData);
            }
            else
            {
                chartData = GetDashboardControlChartDataForTarget(dashboardControlEntity);
            }

            return chartData;
        }

        /// <summary>
        /// Gets dashboard control chart data for jobs: the jobs of the view are grouped by the
        /// legend field and the value field is aggregated for each group.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <param name="legend">Standard legend field.</param>
        /// <param name="legendMetaData">Metadata legend field.</param>
        /// <param name="value">Standard value field.</param>
        /// <param name="valueMetaData">Metadata value field.</param>
        /// <returns>Chart data.</returns>
        private DashboardChartDataCollection GetDashboardControlChartDataForJobs(ResourceIdentity resourceIdentity, DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity, short legend, string legendMetaData, short value, string valueMetaData)
        {
            // Jobs are fetched with the same filters a table would use. Each job then becomes a
            // row built against the two-column chart header, so the first cell holds the legend
            // and the second the value.
            JobList jobs = GetJobsForDashboardView(resourceIdentity, dashboardControlEntity, dashboardViewEntity);
            WorkQueueDefinitionFieldCollection metaDataFields = GetChartMetaDataFields(dashboardControlEntity);
            // metaDataFields goes to both the header and the row builder. The header renames a
            // metadata column to its field's display name, and the row builder finds the field
            // again by that display name.
            DashboardTableDataColumnCollection header = GetChartHeader(legend, legendMetaData, value, valueMetaData, metaDataFields);

            DashboardTableDataRowCollection rows = new DashboardTableDataRowCollection();
            // JobCount bounds the loop, so JobDetails must hold at least that many entries.
            for (int index = 0; index < jobs.JobCount; index++)
            {
                rows.Add(AddJobRow(header, jobs.JobDetails[index], metaDataFields));
            }

            // header.Count is 2, so only rows that received both cells take part in the
            // aggregation.
            return AggregateChartData(rows, header.Count, dashboardControlEntity.Aggregates);
        }

        /// <summary>
        /// Gets dashboard control chart data for activities, grouped by the legend field with the
        /// value field aggregated for each group.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <param name="legend">Standard legend field.</param>
        /// <param name="legendMetaData">Metadata legend field.</param>
        /// <param name="value">Standard value field.</param>
        /// <param name="valueMetaData">Metadata value field.</param>
        /// <returns>Chart data.</returns>
        private DashboardChartDataCollection GetDashboardControlChartDataForActivities(ResourceIdentity resourceIdentity, DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity, short legend, string legendMetaData, short value, string valueMetaData)
        {
            // Same flow as the job chart: the view's filters select up to 200 activities, each
            // activity becomes a legend and value row, and the rows are grouped and aggregated.
            // This helper takes the view before the control, unlike the job helper.
            JobActivities activities = GetActivitiesForDashboardView(resourceIdentity, dashboardViewEntity, dashboardControlEntity);
            WorkQueueDefinitionFieldCollection metaDataFields = GetChartMetaDataFields(dashboardControlEntity);
            DashboardTableDataColumnCollection header = GetChartHeader(legend, legendMetaData, value, valueMetaData, metaDataFields);

            DashboardTableDataRowCollection rows = new DashboardTableDataRowCollection();
            foreach (JobActivitySummary activityDetail in activities.JobActivitySummaryCollection)
            {
                rows.Add(AddActivityRow(header, activityDetail, metaDataFields));
            }

            return AggregateChartData(rows, header.Count, dashboardControlEntity.Aggregates);
        }

        /// <summary>
        /// Gets the work queue fields of the control, as for tables.
        /// </summary>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <returns>Field collection.</returns>
        private WorkQueueDefinitionFieldCollection GetChartMetaDataFields(DashboardControlEntity dashboardControlEntity)
        {
            // Both a reference and a non-empty name are needed. Otherwise an empty collection
            // comes back, and any metadata legend or value column then matches no field, so every
            // row lacks that cell and is dropped by the aggregation.
            if (dashboardControlEntity.WorkqueRef != null && !string.IsNullOrEmpty(dashboardControlEntity.WorkqueRef.Name))
            {
                return GetFieldDetailsForDefinitionName(dashboardControlEntity.WorkqueRef.Name);
            }

            return new WorkQueueDefinitionFieldCollection();
        }

        /// <summary>
        /// Builds the two chart columns, legend first and value second. A metadata column is
        /// named by its field's display name, as the rows look it up by that name.
        /// </summary>
        /// <returns>The header.</returns>
        private static DashboardTableDataColumnCollection GetChartHeader(short legend, string legendMetaData, short value, string valueMetaData, WorkQueueDefinitionFieldCollection metaDataFields)
        {
            // The header always has exactly two columns, legend then value. AggregateChartData
            // relies on index 0 being the legend and index 1 the value.
            DashboardTableDataColumnCollection header = new DashboardTableDataColumnCollection();
            // The two anonymous pairs let one loop build both columns the same way. Example:
            // legend standard 3 with no metadata gives a column with StandardField 3 and
            // MetadataField null. A value with metadata "Amount", whose field has DisplayName
            // "Total Amount", gives MetadataField "Total Amount".
            foreach (var field in new[] { new { Standard = legend, MetaData = legendMetaData }, new { Standard = value, MetaData = valueMetaData } })
            {
                DashboardTableDataColumn column = new DashboardTableDataColumn();
                column.StandardField = field.Standard;
                column.MetadataField = field.MetaData;
                if (!string.IsNullOrEmpty(field.MetaData))
                {
                    // Find returns the first field with that name. If none matches, the column
                    // keeps the raw name, and since rows look fields up by display name, that
                    // column fills only when some field's display name equals the raw name.
                    WorkQueueDefinitionField metaData = metaDataFields.Find(item => item.Name == field.MetaData);
                    if (metaData != null)
                    {
                        column.MetadataField = metaData.DisplayName;
                    }
                }

                header.Add(column);
            }

            return header;
        }

        /// <summary>
        /// Groups the rows by their first cell and aggregates their second cell in each group, in
        /// the order the groups are first met. Count counts the rows; the other functions use the
        /// values that are numbers. Rows missing a cell are left out.
        /// </summary>
        /// <param name="rows">Rows of legend and value cells.</param>
        /// <param name="columnCount">Number of cells of a full row.</param>
        /// <param name="aggregateFunction">Aggregate function.</param>
        /// <returns>Chart data.</returns>
        private static DashboardChartDataCollection AggregateChartData(DashboardTableDataRowCollection rows, int columnCount, AggregateFunction aggregateFunction)
        {
            // Rows shorter than the header are removed first; this happens when a metadata column
            // finds no matching field. Grouping uses the legend cell's invariant text, so the
            // number 1 and the string "1" fall into one group, and a null legend becomes the empty
            // string.
            var groups = rows.Where(row => row.Columns.Count == columnCount)
                .GroupBy(row => Convert.ToString(row.Columns[0].Column, CultureInfo.InvariantCulture));

            DashboardChartDataCollection chartData = new DashboardChartDataCollection();
            foreach (var group in groups)
            {
                // Only value cells whose invariant text parses as a number count for Sum, Average,
                // Min and Max; nulls and text such as "n/a" are skipped. Example: the values 5,
                // "3" and "n/a" in one group give the numbers 5 and 3.
                var numbers = group.Select(row => row.Columns[1].Column)
                    .Where(item => item != null && double.TryParse(Convert.ToString(item, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out double _))
                    .Select(item => Convert.ToDouble(item, CultureInfo.InvariantCulture))
                    .ToList();

                DashboardChartData data = new DashboardChartData();
                // The chart shows the first row's original legend object rather than the grouping
                // text, so the cell keeps its own type, such as a date or number.
                data.GroupByValue = group.First().Columns[0].Column;
                switch (aggregateFunction)
                {
                    case AggregateFunction.Sum:
                        // Sum of no numbers is 0; the example numbers 5 and 3 give 8.
                        data.AggregateValue = numbers.Sum();
                        break;
                    case AggregateFunction.Average:
                        // Average, Min and Max throw on an empty sequence, so a group with no
                        // numeric value reports 0. The numbers 5 and 3 average to 4, with Min 3
                        // and Max 5.
                        data.AggregateValue = numbers.Count > 0 ? numbers.Average() : 0;
                        break;
                    case AggregateFunction.Min:
                        data.AggregateValue = numbers.Count > 0 ? numbers.Min() : 0;
                        break;
                    case AggregateFunction.Max:
                        data.AggregateValue = numbers.Count > 0 ? numbers.Max() : 0;
                        break;
                    default:
                        // Count, and any function not listed above, counts the rows in the group,
                        // including rows whose value was not numeric. The values 5, "3" and "n/a"
                        // therefore count 3.
                        data.AggregateValue = group.Count();
                        break;
                }

                chartData.Add(data);
            }

            return chartData;
        }

        /// <summary>
        /// Gets dashboard control chart data for target.
        /// </summary>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <returns>Chart data for targer.</returns>
        private DashboardChartDataCollection GetDashboardControlChartDataForTarget(DashboardControlEntity dashboardControlEntity)
        {
            DashboardChartDataCollection targetChartData = new DashboardChartDataCollection();

            // The actual value is read from the server repository by target id and frequency. A
            // null reading becomes 0 so the first entry always carries a value.
            object aggregateValue = RepositoryFactory.CreateServerRepository().GetTargetRuntimeValue(dashboardControlEntity.Target.Identity.Id, dashboardControlEntity.Target.Frequency);

            if (aggregateValue == null)
            {
                aggregateValue = 0;
            }

            // The first entry is the actual value, labelled with the target's name. Callers tell
            // the actual entry from the threshold entry by position.
            DashboardChartData actualData = new DashboardChartData();
            actualData.AggregateValue = aggregateValue;
            actualData.GroupByValue = dashboardControlEntity.Target.Identity.Name;
            targetChartData.Add(actualData);

            TargetDefinition targetDefinition = RepositoryFactory.CreateBusinessEventRepository().GetTargetDefinition(dashboardControlEntity.Target.Identity);

            double targetsTresholdValue = 0;
            bool isHighSet = false;

            // Without a target definition only the actual entry is returned, with no threshold
            // entry after it.
            if (targetDefinition != null)
            {
                // find the threshold from target definition.
                targetsTresholdValue = Convert.ToDouble(targetDefinition.TargetValue, CultureInfo.InvariantCulture);
                // isHighSet becomes true for ">", ">=" or "=". Any other condition text, such as
                // "<", leaves it false unless a criterion below sets it.
                if (targetDefinition.TargetCondition == ">" || targetDefinition.TargetCondition == ">=" || targetDefinition.TargetCondition == "=")
                {
                    isHighSet = true;
                }

                var targetCriteriaCollection = targetDefinition.Criteria;

                // check if there is a filter present, so fetch and update threshold.
                if (targetCriteriaCollection != null && targetCriteriaCollection.Count > 0)
                {
                    // The loop walks every criterion. Each static or dynamic criterion with a
                    // value replaces the threshold, so the last such criterion wins, and
                    // isHighSet, once true, is never cleared. Example: definition "<" with 10,
                    // plus one criterion ">=" with "20", gives threshold 20 and isHighSet true.
                    bool valueSet = true;
                    for (int index = 0; index < targetCriteriaCollection.Count && valueSet; index++)
                    {
                        // range is different criteria so only static and dynamic filters are used.
                        if (targetCriteriaCollection[index].Function < TargetFunctionType.Range)
                        {
                            if (targetCriteriaCollection[index].Value != null)
                            {
                                // The criterion value's text must parse as an invariant number,
                                // such as "20" or "20.5"; otherwise double.Parse throws and the
                                // chart request fails.
                                targetsTresholdValue = double.Parse(targetCriteriaCollection[index].Value.ToString(), CultureInfo.InvariantCulture);
                            }

                            if (targetCriteriaCollection[index].Operator == ">" || targetCriteriaCollection[index].Operator == ">=" || targetCriteriaCollection[index].Operator == "=")
                            {
                                isHighSet = true;
                            }
                        }
                    }
                }

                DashboardChartData targetData = new DashboardChartData();
                targetData.AggregateValue = targetsTresholdValue;
                // The second entry carries the threshold as its value and the high flag as its
                // GroupByValue instead of a label, so consumers read that field as a boolean.
                targetData.GroupByValue = isHighSet;
                targetChartData.Add(targetData);
            }

            return targetChartData;
        }

        /// <summary>
        /// Get which legend and value to use at runtime.
        /// </summary>
        /// <param name="legendField">Selected legend field.</param>
        /// <param name="dataType">Data Type.</param>
        /// <returns>Enum value.</returns>
        private short GetRuntimeEnumValue(short legendField, DataType dataType)
        {
            return legendField;
        }

        /// <summary>
        /// Gets dashboard control table data.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <returns>Table data.</returns>
        private DashboardTableData GetDashboardControlTableData(ResourceIdentity resourceIdentity, DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity)
        {
            // Only job and activity views produce table rows; any other data type, such as Target,
            // returns null.
            if (dashboardViewEntity.DataType == DataType.AdvancedJobs || dashboardViewEntity.DataType == DataType.Jobs)
            {
                JobList jobs = GetJobsForDashboardView(resourceIdentity, dashboardControlEntity, dashboardViewEntity);
                return GetDashboardControlTableDataFromJobs(jobs, dashboardControlEntity, dashboardViewEntity.DataType);
            }
            else if (dashboardViewEntity.DataType == DataType.JobActivities)
            {
                // The activity helper takes the view before the control, and the table is tagged
                // as JobActivities.
                JobActivities activities = GetActivitiesForDashboardView(resourceIdentity, dashboardViewEntity, dashboardControlEntity);
                return GetDashboardControlTableDataFromActivities(activities, dashboardControlEntity, DataType.JobActivities);
            }

            return null;
        }

        /// <summary>
        /// Gets jobs for dashboard view.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <returns>job list.</returns>
        private JobList GetJobsForDashboardView(ResourceIdentity resourceIdentity, DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity)
        {
            // Static filters are applied first and metadata filters second; the settings below are
            // assigned last, after both.
            JobFilter summaryFilter = new JobFilter();
            SetJobsSummaryFilter(summaryFilter, dashboardViewEntity);
            SetMetaData(dashboardControlEntity, dashboardViewEntity, summaryFilter);

            // Caps the query at MaxNumberToRetrieve, which is 200 jobs. Tables list only these
            // jobs, and charts aggregate only over them.
            summaryFilter.MaxNumberToRetrieve = MaxNumberToRetrieve;
            summaryFilter.SearchInSubcategories = true;

            // Each job returns up to 30 work queue field values. The row builders read these by
            // position when filling metadata columns.
            summaryFilter.MaxWQFieldCount = 30;
            summaryFilter.ReturnPriority = true;
            summaryFilter.ReturnExtraSlaData = true;
            summaryFilter.ReturnDueDate = true;
            summaryFilter.ReturnOwnerDetails = true;
            summaryFilter.ReturnScore = true;
            summaryFilter.JobStatusFilter = JobCriteriaStatus.JobCriteriaAllLiveAndFinished;

            // AdvancedJobs also asks for advanced job details; SetJobsSummaryFilter has already
            // restricted the job type for this data type.
            if (dashboardViewEntity.DataType == DataType.AdvancedJobs)
            {
                summaryFilter.ReturnAdvancedJobDetails = true;
            }

            // The caller's resource identity is passed unchanged to the job repository, which runs
            // the query.
            return RepositoryFactory.CreateJobRepository().GetJobs(resourceIdentity, summaryFilter);
        }

        /// <summary>
        /// Get data table For Jobs.
        /// </summary>
        /// <param name="jobs">Jobs.</param>
        /// <param name="dashboardControlEntity">Dashboard Control.</param>
        /// <param name="dashboardType">Dashboard type.</param>
        /// <returns>Dashboard Table data.</returns>
        private DashboardTableData GetDashboardControlTableDataFromJobs(JobList jobs, DashboardControlEntity dashboardControlEntity, DataType dashboardType)
        {
            // The header follows the control's DisplayData order, and every row is built against
            // this header, so cell i of a full row belongs to column i.
            DashboardTableData dashboardTable = new DashboardTableData();
            dashboardTable.DataTypeEnum = dashboardType;
            WorkQueueDefinitionFieldCollection metaDataFields = new WorkQueueDefinitionFieldCollection();
            // Same lookup as GetChartMetaDataFields. Without a named work queue reference the
            // collection stays empty, and metadata columns keep their raw names.
            if (dashboardControlEntity.WorkqueRef != null && !string.IsNullOrEmpty(dashboardControlEntity.WorkqueRef.Name))
            {
                metaDataFields = GetFieldDetailsForDefinitionName(dashboardControlEntity.WorkqueRef.Name);
            }

            foreach (DashboardControlField dashboardControlField in dashboardControlEntity.DisplayData)
            {
                DashboardTableDataColumn tableColumn = new DashboardTableDataColumn();
                tableColumn.StandardField = dashboardControlField.StandardField;
                tableColumn.MetadataField = dashboardControlField.MetaDataField;

                if (!string.IsNullOrEmpty(dashboardControlField.MetaDataField))
                {
                    // The first field whose Name equals the configured name supplies the display
                    // name and the field type. When none matches, the column keeps the raw name
                    // and no type.
                    foreach (var metaData in metaDataFields)
                    {
                        if (metaData.Name == dashboardControlField.MetaDataField)
                        {
                            tableColumn.MetadataField = metaData.DisplayName;
                            // ToString("d") gives the enum's number as text, which is then parsed
                            // to a short; a field type whose value is 4 gives MetadataFieldType 4.
                            tableColumn.MetadataFieldType = Convert.ToInt16(metaData.FieldType.ToString("d"), CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }

                dashboardTable.HeaderEnums.Add(tableColumn);
            }

            // Each job of the list becomes one row, in the order the repository returned them.
            // Rows are added only for the job data types.
            for (int index = 0; index < jobs.JobCount; index++)
            {
                JobSummary job = jobs.JobDetails[index];

                if (dashboardType == DataType.Jobs || dashboardType == DataType.AdvancedJobs)
                {
                    dashboardTable.Rows.Add(AddJobRow(dashboardTable.HeaderEnums, job, metaDataFields));
                }
            }

            return dashboardTable;
        }

        /// <summary>
        /// Add Job Row.
        /// </summary>
        /// <param name="header">Header.</param>
        /// <param name="jobDetail">Job detail.</param>
        /// <param name="metaDataFields">Meta Data Field Order.</param>
        /// <returns>Dashboard Table Data Row.</returns>
        private DashboardTableDataRow AddJobRow(DashboardTableDataColumnCollection header, JobSummary jobDetail, WorkQueueDefinitionFieldCollection metaDataFields)
        {
            // A standard column always adds a cell. If the field id matches no case, the cell's
            // Column keeps DashboardColumn's default. A metadata column adds a cell only when a
            // field with that display name exists, so such rows can be shorter than the header.
            DashboardTableDataRow row = new DashboardTableDataRow();

            foreach (DashboardTableDataColumn headerEnum in header)
            {
                if (string.IsNullOrEmpty(headerEnum.MetadataField))
                {
                    DashboardColumn tableCollection = new DashboardColumn();

                    // The stored short is cast to JobStandardField, so ids stored on controls for
                    // job views must follow this enum's numbering.
                    switch ((JobStandardField)headerEnum.StandardField)
                    {
                        case JobStandardField.CaseRefField:
                            tableCollection.Column = jobDetail.CaseRef;
                            break;
                        case JobStandardField.JobStatusField:
                            // Status and SLA are turned into text: JobStatus by its enum name in
                            // "G" format, and the SLA level through
                            // DashboardUtility.GetSlaStatusName. The other fields keep their own
                            // types, such as the creation time.
                            tableCollection.Column = jobDetail.JobStatus.ToString("G");
                            break;
                        case JobStandardField.JobCreationTimeField:
                            tableCollection.Column = jobDetail.CreationTime;
                            break;
                        case JobStandardField.JobCreatorField:
                            // Creator must be non-null for any job when the creator column is
                            // shown.
                            tableCollection.Column = jobDetail.Creator.Name;
                            break;
                        case JobStandardField.JobFinishTimeField:
                            tableCollection.Column = jobDetail.FinishTime;
                            break;
                        case JobStandardField.JobIDField:
                            tableCollection.Column = jobDetail.Id;
                            break;
                        case JobStandardField.JobProcessNameField:
                            tableCollection.Column = jobDetail.ProcessName;
                            break;
                        case JobStandardField.JobPriorityField:
                            tableCollection.Column = jobDetail.Priority;
                            break;
                        case JobStandardField.JobProcessVersionField:
                            tableCollection.Column = jobDetail.ParentProcessVersion;
                            break;
                        case JobStandardField.StateField:
                            tableCollection.Column = jobDetail.JobState;
                            break;
                        case JobStandardField.SlaField:
                            tableCollection.Column = DashboardUtility.GetSlaStatusName(jobDetail.SlaStatus.Level);
                            break;
                    }

                    row.Columns.Add(tableCollection);
                }
                else
                {
                    foreach (WorkQueueDefinitionField metaData in metaDataFields)
                    {
                        // Metadata cells are matched by display name, which the header carries
                        // after the rename; the first match wins and ends the search.
                        if (metaData.DisplayName == headerEnum.MetadataField)
                        {
                            DashboardColumn tableCollection = new DashboardColumn();

                            // A positive Position is 1-based, so Position 3 reads index 2.
                            // Position 0 reads index 0, the same entry as Position 1. The index
                            // must lie within the job's returned field values.
                            if (metaData.Position > 0)
                            {
                                tableCollection.Column = jobDetail.WorkQueueDefinitionField[metaData.Position - 1].Value;
                            }
                            else
                            {
                                tableCollection.Column = jobDetail.WorkQueueDefinitionField[metaData.Position].Value;
                            }

                            row.Columns.Add(tableCollection);
                            break;
                        }
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Gets activities for dashboard view.
        /// </summary>
        /// <param name="resourceIdentity">Resource identity.</param>
        /// <param name="dashboardViewEntity">Dashboard view entity.</param>
        /// <param name="dashboardControlEntity">Dashboard control entity.</param>
        /// <returns>Job activities.</returns>
        private JobActivities GetActivitiesForDashboardView(ResourceIdentity resourceIdentity, DashboardViewEntity dashboardViewEntity, DashboardControlEntity dashboardControlEntity)
        {
            // Builds an ActivitiesSummaryFilter from the view first, then copies it field by field
            // into the JobActivityFilter the repository takes. Both the flat process id and
            // version and the nested Process receive the same values.
            ActivitiesSummaryFilter activityFilter = new ActivitiesSummaryFilter();
            SetActivitiesSummaryFilter(resourceIdentity, activityFilter, dashboardViewEntity);
            SetMetaData(dashboardControlEntity, dashboardViewEntity, activityFilter);

            JobActivityFilter jobActivitiesSummaryFilter = new JobActivityFilter();
            jobActivitiesSummaryFilter.StatusFilter = activityFilter.StatusFilter;
            jobActivitiesSummaryFilter.UseResourceId = activityFilter.UseResourceId;
            jobActivitiesSummaryFilter.ResourceId = activityFilter.Resource;
            jobActivitiesSummaryFilter.Grouping = activityFilter.Grouping;

            jobActivitiesSummaryFilter.MaxActivitiesCount = MaxNumberToRetrieve;
            jobActivitiesSummaryFilter.UseProcessDetails = activityFilter.UseProcessDetails;
            jobActivitiesSummaryFilter.ProcessId = activityFilter.ProcessId;
            jobActivitiesSummaryFilter.ProcessVersion = activityFilter.ProcessVersion;
            jobActivitiesSummaryFilter.Process.Id = activityFilter.ProcessId;
            jobActivitiesSummaryFilter.Process.Version = activityFilter.ProcessVersion;

            jobActivitiesSummaryFilter.UseNodeName = activityFilter.UseNodeName;
            jobActivitiesSummaryFilter.NodeName = activityFilter.NodeName;
            // The node name filter fills both the node name and the activity name, so one NodeName
            // static filter restricts both.
            jobActivitiesSummaryFilter.UseActivityName = activityFilter.UseNodeName;
            jobActivitiesSummaryFilter.ActivityName = activityFilter.NodeName;
            // The due date range from the static filters becomes the start and end dates of the
            // activity filter, each with its own Use flag.
            jobActivitiesSummaryFilter.UseStartDate = activityFilter.UseStartDueDate;
            jobActivitiesSummaryFilter.StartDateTime = activityFilter.StartDueDate;
            jobActivitiesSummaryFilter.UseEndDate = activityFilter.UseEndDueDate;
            jobActivitiesSummaryFilter.EndDateTime = activityFilter.EndDueDate;

            jobActivitiesSummaryFilter.UseCategory = activityFilter.UseCategoryId;
            // A new category identity is created even when the category filter is off; it carries
            // the summary filter's CategoryId.
            jobActivitiesSummaryFilter.Category = new CategoryIdentity();
            jobActivitiesSummaryFilter.Category.Id = activityFilter.CategoryId;

            jobActivitiesSummaryFilter.WorkQueueDefinition.Identity = activityFilter.WorkQueueDefinition;
            jobActivitiesSummaryFilter.FieldFilter = activityFilter.FieldFilter;
            // Job ids are not returned and score filtering is off. Activity and job SLA and
            // additional information are always requested.
            jobActivitiesSummaryFilter.ReturnJobIds = false;

            jobActivitiesSummaryFilter.UsePrioritySetting = activityFilter.UsePriority;
            jobActivitiesSummaryFilter.Priority = activityFilter.PriorityToRetrieve;
            jobActivitiesSummaryFilter.JobIdsFilter = activityFilter.JobIdsFilter;
            jobActivitiesSummaryFilter.UseJobRagStatus = activityFilter.UseJobSlaStatus;
            jobActivitiesSummaryFilter.JobRagStatus = activityFilter.JobSlaStatus;
            jobActivitiesSummaryFilter.UseJobState = activityFilter.UseJobState;
            jobActivitiesSummaryFilter.JobState = activityFilter.JobState;
            jobActivitiesSummaryFilter.UseActivityRagStatus = activityFilter.UseActivitySlaStatus;
            jobActivitiesSummaryFilter.ActivityRagStatus = activityFilter.ActivitySlaStatus;
            jobActivitiesSummaryFilter.UseLoanResource = activityFilter.UseLoanedResource;
            jobActivitiesSummaryFilter.LoanResource = new ResourceIdentity();
            jobActivitiesSummaryFilter.LoanResource.Id = activityFilter.LoanedResourceId;
            jobActivitiesSummaryFilter.UseScoreFilter = false;
            jobActivitiesSummaryFilter.ScoreFilter = null;
            jobActivitiesSummaryFilter.ReturnActivityRag = true;
            jobActivitiesSummaryFilter.ReturnJobRag = true;
            jobActivitiesSummaryFilter.ReturnAdditionalInformation = true;

            // WorkqueueFields must be non-null here. Its count, cast to short, sets how many field
            // values each activity returns, and the list itself becomes the definition's fields.
            jobActivitiesSummaryFilter.MaximumWorkQueueDefinitionFieldCount = (short)dashboardControlEntity.WorkqueueFields.Count;
            jobActivitiesSummaryFilter.WorkQueueDefinition.Fields = dashboardControlEntity.WorkqueueFields;

            return RepositoryFactory.CreateActivityRepository().GetActivities(
                resourceIdentity,
                jobActivitiesSummaryFilter);
        }

        /// <summary>
        /// Get data table For activities.
        /// </summary>
        /// <param name="activities">activities.</param>
        /// <param name="dashboardControlEntity">Dashboard Control.</param>
        /// <param name="dashboardType">Dashboard type.</param>
        /// <returns>Dashboard Table data.</returns>
        private DashboardTableData GetDashboardControlTableDataFromActivities(JobActivities activities, DashboardControlEntity dashboardControlEntity, DataType dashboardType)
        {
            DashboardTableData dashboardTable = new DashboardTableData();
            dashboardTable.DataTypeEnum = dashboardType;
            WorkQueueDefinitionFieldCollection metaDataFields = new WorkQueueDefinitionFieldCollection();
            if (dashboardControlEntity.WorkqueRef != null && !string.IsNullOrEmpty(dashboardControlEntity.WorkqueRef.Name))
            {
                metaDataFields = GetFieldDetailsForDefinitionName(dashboardControlEntity.WorkqueRef.Name);
            }

            // Header building matches the job table: columns follow DisplayData order, and
            // metadata columns are renamed to their field's display name and typed by the number
            // of the field type.
            foreach (DashboardControlField dashboardControlField in dashboardControlEntity.DisplayData)
            {
                DashboardTableDataColumn tableColumn = new DashboardTableDataColumn();
                tableColumn.StandardField = dashboardControlField.StandardField;
                tableColumn.MetadataField = dashboardControlField.MetaDataField;

                if (!string.IsNullOrEmpty(dashboardControlField.MetaDataField))
                {
                    foreach (WorkQueueDefinitionField metaData in metaDataFields)
                    {
                        if (metaData.Name == dashboardControlField.MetaDataField)
                        {
                            tableColumn.MetadataField = metaData.DisplayName;
                            tableColumn.MetadataFieldType = Convert.ToInt16(metaData.FieldType.ToString("d"), CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }

                dashboardTable.HeaderEnums.Add(tableColumn);
            }

            // Each activity becomes a row in repository order. Rows are added only for
            // JobActivities, the data type this method is given.
            for (int index = 0; index < activities.JobActivitySummaryCollection.Count; index++)
            {
                JobActivitySummary activityDetail = activities.JobActivitySummaryCollection[index];

                if (dashboardType == DataType.JobActivities)
                {
                    dashboardTable.Rows.Add(AddActivityRow(dashboardTable.HeaderEnums, activityDetail, metaDataFields));
                }
            }

            return dashboardTable;
        }

        /// <summary>
        /// GetFieldDetailsForDefinition.
        /// </summary>
        /// <param name="workQueueDefnName">workqueue Definition Name.</param>
        /// <returns>Field collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
        WorkQueueDefinitionFieldCollection GetFieldDetailsForDefinitionName(string workQueueDefnName)
        {
            // Only the Name of the identity is set, so the definition is looked up by name. A new
            // WorkQueueDefinitionReader is created for each call, so every table or chart request
            // makes its own lookup.
            WorkQueueDefinitionIdentity definition = new WorkQueueDefinitionIdentity();
            definition.Name = workQueueDefnName;

            WorkQueueDefinitionReader reader = new WorkQueueDefinitionReader();
            return reader.GetFieldDetailsForDefinition(definition);
        }

        /// <summary>
        /// Add  Activity Row.
        /// </summary>
        /// <param name="headerEnums">Header.</param>
        /// <param name="activityDetail">Job detail.</param>
        /// <param name="metaDataFields">Field Order.</param>
        /// <returns>Dashboard Table Data Row.</returns>
        private DashboardTableDataRow AddActivityRow(DashboardTableDataColumnCollection headerEnums, JobActivitySummary activityDetail, WorkQueueDefinitionFieldCollection metaDataFields)
        {
            // Same row rules as AddJobRow: standard columns always give a cell, and metadata
            // columns give one only when a field's display name matches.
            DashboardTableDataRow row = new DashboardTableDataRow();

            foreach (DashboardTableDataColumn headerEnum in headerEnums)
            {
                if (string.IsNullOrEmpty(headerEnum.MetadataField))
                {
                    DashboardColumn tableColumn = new DashboardColumn();
                    // Stored ids are cast to ActivityStandardField for activity views, so the same
                    // short id names a different field here than in a job view.
                    switch ((ActivityStandardField)headerEnum.StandardField)
                    {
                        case ActivityStandardField.Status:
                            // Status uses the enum name in "g" format. The two SLA fields become
                            // names through DashboardUtility.GetSlaStatusName, and other fields
                            // keep their own types.
                            tableColumn.Column = activityDetail.LiveActivityStatus.ToString("g");
                            break;
                        case ActivityStandardField.ResourceName:
                            tableColumn.Column = activityDetail.ResourceName;
                            break;
                        case ActivityStandardField.DueDate:
                            tableColumn.Column = activityDetail.DueDate;
                            break;
                        case ActivityStandardField.Priority:
                            tableColumn.Column = activityDetail.Priority;
                            break;
                        case ActivityStandardField.ProcessName:
                            tableColumn.Column = activityDetail.ProcessName;
                            break;
                        case ActivityStandardField.ProcessVersion:
                            tableColumn.Column = activityDetail.Version;
                            break;
                        case ActivityStandardField.ActivitySlaStatus:
                            tableColumn.Column = DashboardUtility.GetSlaStatusName(activityDetail.ActivitySlaStatus.Level);
                            break;
                        case ActivityStandardField.JobSlaStatus:
                            tableColumn.Column = DashboardUtility.GetSlaStatusName(activityDetail.JobSlaStatus.Level);
                            break;
                        case ActivityStandardField.NodeName:
                            tableColumn.Column = activityDetail.NodeName;
                            break;
                        case ActivityStandardField.JobState:
                            tableColumn.Column = activityDetail.JobState;
                            break;
                    }

                    row.Columns.Add(tableColumn);
                }
                else
                {
                    foreach (WorkQueueDefinitionField metaData in metaDataFields)
                    {
                        if (metaData.DisplayName == headerEnum.MetadataField)
                        {
                            DashboardColumn tableColumn = new DashboardColumn();

                            // Same position rule as for jobs: Position 2 reads Fields index 1, and
                            // Position 0 reads index 0. The index must lie within the activity's
                            // returned fields.
                            if (metaData.Position > 0)
                            {
                                tableColumn.Column = activityDetail.Fields[metaData.Position - 1].Value;
                            }
                            else
                            {
                                tableColumn.Column = activityDetail.Fields[metaData.Position].Value;
                            }

                            row.Columns.Add(tableColumn);
                            break;
                        }
                    }
                }
            }

            return row;
        }

        /// <summary>
        /// Sets Jobs Summary Filter.
        /// </summary>
        /// <param name="summaryFilter">summaryFilter.</param>
        /// <param name="viewEntity">view.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is fine here.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any errors.")]
        private void SetJobsSummaryFilter(JobFilter summaryFilter, DashboardViewEntity viewEntity)
        {
            // Static filters are read only when present and only for job data types. Each one is
            // dispatched by FieldId cast to JobFilterData, and ids with no case are ignored.
            // Filters run in list order, so a later filter of the same kind replaces an earlier
            // one.
            if (viewEntity.StaticFilterData != null)
            {
                if (viewEntity.DataType == DataType.Jobs || viewEntity.DataType == DataType.AdvancedJobs)
                {
                    foreach (FilterConfig filter in viewEntity.StaticFilterData)
                    {
                        switch ((JobFilterData)filter.FieldId)
                        {
                            case JobFilterData.Status:
                                // Status sets two properties: JobStatus through
                                // DashboardUtility.GetStatus, and JobStatusFilter from the value's
                                // text parsed as a short and cast to JobCriteriaStatus. The
                                // value's text must therefore be a number.
                                summaryFilter.JobStatus = DashboardUtility.GetStatus(filter.Value);
                                summaryFilter.JobStatusFilter = (JobCriteriaStatus)Convert.ToInt16(filter.Value.ToString(), CultureInfo.InvariantCulture);
                                break;

                            case JobFilterData.StartDateTime:
                                // Each date range seeds the from and to bounds with the filter's
                                // current values, or with DateTime's default when unset.
                                // SetFromAndToDate then adjusts them from the filter value,
                                // ValidateDate checks both, and both are written back.
                                DateTime cFromStartDate = default(DateTime);
                                DateTime cToStartDate = default(DateTime);

                                if (summaryFilter.StartTimeFrom.HasValue)
                                {
                                    cFromStartDate = summaryFilter.StartTimeFrom.Value;
                                }

                                if (summaryFilter.StartTimeTo.HasValue)
                                {
                                    cToStartDate = summaryFilter.StartTimeTo.Value;
                                }

                                DashboardUtility.SetFromAndToDate(ref cFromStartDate, ref cToStartDate, filter.Value);

                                DashboardUtility.ValidateDate(cFromStartDate);
                                DashboardUtility.ValidateDate(cToStartDate);

                                summaryFilter.StartTimeFrom = cFromStartDate;
                                summaryFilter.StartTimeTo = cToStartDate;

                                break;
                            case JobFilterData.Creator:

                                try
                                {
                                    // A session variable identity becomes a resource identity with
                                    // the same Id; any other value is cast to ResourceIdentity. If
                                    // the cast throws, the value's text becomes the Id. A null
                                    // value casts to null without reaching the catch.
                                    if (filter.Value is SessionVariableIdentity)
                                    {
                                        SessionVariableIdentity sessionVar = (SessionVariableIdentity)filter.Value;
                                        summaryFilter.Creator = new ResourceIdentity();
                                        summaryFilter.Creator.Id = sessionVar.Id;
                                    }
                                    else
                                    {
                                        summaryFilter.Creator = (ResourceIdentity)filter.Value;
                                    }
                                }
                                catch (Exception)
                                {
                                    summaryFilter.Creator = new ResourceIdentity();
                                    summaryFilter.Creator.Id = filter.Value.ToString();
                                }

                                // The worker resource flag is set whichever form the creator value
                                // took.
                                summaryFilter.IsWorkerResource = true;
                                break;
                            case JobFilterData.FinishTimeRange:
                                DateTime fromFinishDate = default(DateTime);
                                DateTime toFinishDate = default(DateTime);

                                if (summaryFilter.FinishTimeFrom.HasValue)
                                {
                                    fromFinishDate = summaryFilter.FinishTimeFrom.Value;
                                }

                                if (summaryFilter.FinishTimeTo.HasValue)
                                {
                                    toFinishDate = summaryFilter.FinishTimeTo.Value;
                                }

                                DashboardUtility.SetFromAndToDate(ref fromFinishDate, ref toFinishDate, filter.Value);

                                DashboardUtility.ValidateDate(fromFinishDate);
                                DashboardUtility.ValidateDate(toFinishDate);

                                summaryFilter.FinishTimeFrom = fromFinishDate;
                                summaryFilter.FinishTimeTo = toFinishDate;
                                // A finish-time range also narrows the status filter to completed
                                // jobs.
                                summaryFilter.JobStatusFilter = JobCriteriaStatus.JobCriteriaCompleted;
                                break;
                            case JobFilterData.Process:
                                try
                                {
                                    // A ProcessIdentity value becomes the process with Version set
                                    // to 0. If the cast throws, the value is taken as the process
                                    // id string in a new identity.
                                    ProcessIdentity processId = (ProcessIdentity)filter.Value;
                                    processId.Version = 0; // This is the latest version.
                                    summaryFilter.Process = processId;
                                }
                                catch (Exception)
                                {
                                    summaryFilter.Process = new ProcessIdentity();
                                    summaryFilter.Process.Id = (string)filter.Value;
                                }

                                break;
                            case JobFilterData.Version:
                                // Version writes into the current Process, so a Process filter
                                // later in the list replaces the process and its version. When no
                                // Process filter came first, summaryFilter.Process must already
                                // exist.
                                summaryFilter.Process.Version = Convert.ToDouble(filter.Value, CultureInfo.InvariantCulture);
                                break;
                            case JobFilterData.Priority:
                                // Priority is converted to short with the invariant culture and
                                // enabled through UseJobPriority.
                                summaryFilter.JobPriority = Convert.ToInt16(filter.Value, CultureInfo.InvariantCulture);
                                summaryFilter.UseJobPriority = true;
                                break;
                            case JobFilterData.DueDateRange:
                                DateTime fromDueDate = default(DateTime);
                                DateTime toDueDate = default(DateTime);

                                if (summaryFilter.DueDateFrom.HasValue)
                                {
                                    fromDueDate = summaryFilter.DueDateFrom.Value;
                                }

                                if (summaryFilter.DueDateTo.HasValue)
                                {
                                    toDueDate = summaryFilter.DueDateTo.Value;
                                }

                                DashboardUtility.SetFromAndToDate(ref fromDueDate, ref toDueDate, filter.Value);

                                DashboardUtility.ValidateDate(fromDueDate);
                                DashboardUtility.ValidateDate(toDueDate);

                                summaryFilter.DueDateFrom = fromDueDate;
                                summaryFilter.DueDateTo = toDueDate;

                                break;
                            case JobFilterData.JobOwner:
                                // Owner values are handled like Creator values, without setting
                                // the worker resource flag.
                                try
                                {
                                    if (filter.Value is SessionVariableIdentity)
                                    {
                                        SessionVariableIdentity sessionVar = (SessionVariableIdentity)filter.Value;
                                        summaryFilter.JobOwner = new ResourceIdentity();
                                        summaryFilter.JobOwner.Id = sessionVar.Id;
                                    }
                                    else
                                    {
                                        summaryFilter.JobOwner = (ResourceIdentity)filter.Value;
                                    }
                                }
                                catch (Exception)
                                {
                                    summaryFilter.JobOwner = new ResourceIdentity();
                                    summaryFilter.JobOwner.Id = (string)filter.Value;
                                }

                                break;
                            case JobFilterData.State:
                                // State and case reference expect string values; CaseRef writes
                                // into the existing Case object, which must be non-null.
                                summaryFilter.JobState = (string)filter.Value;
                                break;
                            case JobFilterData.CaseRef:
                                summaryFilter.Case.CaseReference = (string)filter.Value;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            // Advanced views restrict the job type whether or not any static filters exist.
            if (viewEntity.DataType == DataType.AdvancedJobs)
            {
                summaryFilter.JobType = JobType.Advanced;
                summaryFilter.UseJobType = true;
            }
        }

        /// <summary>
        /// Sets Activities Summary Filter.
        /// </summary>
        /// <param name="resourceIdentity">resource Id.</param>
        /// <param name="summaryFilter">summaryFilter.</param>
        /// <param name="viewEntity">view.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any errors.")]
        private void SetActivitiesSummaryFilter(ResourceIdentity resourceIdentity, ActivitiesSummaryFilter summaryFilter, DashboardViewEntity viewEntity)
        {
            // Only JobActivities views with static filters are read. Each filter is dispatched by
            // FieldId cast to ActivityFilterData in list order, and ids with no case change
            // nothing.
            if (viewEntity.StaticFilterData != null && viewEntity.DataType == DataType.JobActivities)
            {
                foreach (FilterConfig filter in viewEntity.StaticFilterData)
                {
                    switch ((ActivityFilterData)filter.FieldId)
                    {
                        case ActivityFilterData.Resource:
                            try
                            {
                                // Same conversion as the job Creator filter. A Resource filter
                                // also sets the status filter to Normal and turns the resource id
                                // on.
                                if (filter.Value is SessionVariableIdentity)
                                {
                                    SessionVariableIdentity sessionVar = (SessionVariableIdentity)filter.Value;
                                    summaryFilter.Resource = new ResourceIdentity();
                                    summaryFilter.Resource.Id = sessionVar.Id;
                                }
                                else
                                {
                                    summaryFilter.Resource = (ResourceIdentity)filter.Value;
                                }
                            }
                            catch (Exception)
                            {
                                summaryFilter.Resource = new ResourceIdentity();
                                summaryFilter.Resource.Id = (string)filter.Value;
                            }

                            summaryFilter.StatusFilter = ActivityStatusFilters.Normal;
                            summaryFilter.UseResourceId = true;
                            break;
                        case ActivityFilterData.JobSla:
                            summaryFilter.JobSlaStatus = DashboardUtility.GetSla(filter.Value);
                            summaryFilter.UseJobSlaStatus = true;
                            break;
                        case ActivityFilterData.Grouping:
                            // Grouping puts the caller's resource identity into Resource, so
                            // whichever of Resource and Grouping comes later decides the resource.
                            summaryFilter.Grouping = DashboardUtility.GetGrouping(filter.Value);
                            summaryFilter.Resource = resourceIdentity;
                            summaryFilter.UseResourceId = true;
                            break;
                        case ActivityFilterData.DueDateRange:
                            // These bounds are plain DateTime values, so the seed is the filter's
                            // current start and end due dates. Both Use flags are turned on once a
                            // range is given.
                            DateTime fromDate = summaryFilter.StartDueDate;
                            DateTime toDate = summaryFilter.EndDueDate;

                            DashboardUtility.SetFromAndToDate(ref fromDate, ref toDate, filter.Value);

                            DashboardUtility.ValidateDate(fromDate);
                            DashboardUtility.ValidateDate(toDate);

                            summaryFilter.StartDueDate = fromDate;
                            summaryFilter.EndDueDate = toDate;
                            summaryFilter.UseStartDueDate = true;
                            summaryFilter.UseEndDueDate = true;
                            break;
                        case ActivityFilterData.ActivitySla:
                            summaryFilter.ActivitySlaStatus = DashboardUtility.GetSla(filter.Value);
                            summaryFilter.UseActivitySlaStatus = true;
                            break;
                        case ActivityFilterData.NodeName:
                            summaryFilter.NodeName = (string)filter.Value;
                            summaryFilter.UseNodeName = true;
                            break;
                        case ActivityFilterData.Priority:
                            summaryFilter.PriorityToRetrieve = Convert.ToInt16(filter.Value, CultureInfo.InvariantCulture);
                            // Priority matches activities at or above the given value, converted
                            // to short with the invariant culture.
                            summaryFilter.UsePriority = UsePrioritySetting.PriorityGreaterOrEqualTo;
                            break;
                        case ActivityFilterData.ProcessVersion:
                            // The process version is set without turning on process details; only
                            // a Process filter sets UseProcessDetails.
                            summaryFilter.ProcessVersion = Convert.ToDouble(filter.Value, CultureInfo.InvariantCulture);
                            break;
                        case ActivityFilterData.Process:
                            try
                            {
                                // A ProcessIdentity contributes only its Id; if the cast throws,
                                // the value itself is taken as the id string.
                                summaryFilter.ProcessId = ((ProcessIdentity)filter.Value).Id;
                            }
                            catch (Exception)
                            {
                                summaryFilter.ProcessId = (string)filter.Value;
                            }

                            summaryFilter.UseProcessDetails = true;
                            break;
                        case ActivityFilterData.Status:
                            // Status replaces StatusFilter, including the Normal set by an earlier
                            // Resource filter; a later Resource filter sets Normal again.
                            summaryFilter.StatusFilter = DashboardUtility.GetActivityStatus(filter.Value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets meta data filter info.
        /// </summary>
        /// <param name="dashboardControlEntity">Dasbord Control Entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view name.</param>
        /// <param name="filter">filter.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        private void SetMetaData(DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity, JobFilter filter)
        {
            // Nothing is set without a work queue reference. With one, the definition identity and
            // fields go on the filter, and a field filter is built only when the control has a
            // field list.
            if (dashboardControlEntity.WorkqueRef != null)
            {
                filter.WorkQueueDefinition.Identity = dashboardControlEntity.WorkqueRef;
                filter.WorkQueueDefinition.Fields = dashboardControlEntity.WorkqueueFields;

                if (dashboardControlEntity.WorkqueueFields != null)
                {
                    filter.FieldFilter = new FieldFilter();
                    FieldFilterInfoCollection fieldCollection = new FieldFilterInfoCollection();

                    // Each view metadata entry is copied into a new FieldFilterInfo, so values
                    // converted here do not change the view's own entries.
                    if (dashboardViewEntity.MetaData != null && dashboardViewEntity.MetaData.Filter != null && dashboardViewEntity.MetaData.Filter.Count > 0)
                    {
                        foreach (FieldFilterInfo metaData in dashboardViewEntity.MetaData.Filter)
                        {
                            FieldFilterInfo metaData2 = new FieldFilterInfo();

                            metaData2.Name = metaData.Name;
                            metaData2.OperatorValue = metaData.OperatorValue;
                            metaData2.Id = metaData.Id;

                            try
                            {
                                DateTime fieldValue;
                                // Only text in the exact invariant pattern "yyyy-MM-dd hh:mm:ss
                                // tt", a 12-hour time with AM or PM, counts as a date. It is
                                // parsed again, marked as UTC without shifting, and replaced by
                                // the text VariableConverter gives for ISODateTime. Other values
                                // are copied unchanged.
                                if (DateTime.TryParseExact(Convert.ToString(metaData.Value, CultureInfo.InvariantCulture), "yyyy-MM-dd hh:mm:ss tt", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out fieldValue))
                                {
                                    fieldValue = DateTime.SpecifyKind(DateTime.Parse(Convert.ToString(metaData.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), DateTimeKind.Utc);
                                    metaData2.Value = VariableConverter.ConvertToUniversalTime(fieldValue, VariableDateFormat.ISODateTime).ToString();
                                }
                                else
                                {
                                    metaData2.Value = metaData.Value;
                                }
                            }
                            catch
                            {
                                // If the conversion throws, the original value is kept, so a value
                                // that fails to convert still reaches the filter.
                                metaData2.Value = metaData.Value;
                            }

                            // Copied entries are marked as used.
                            metaData2.IsFieldUsed = true;
                            fieldCollection.Add(metaData2);
                        }

                        // The view's filter operator is set only when entries exist. Filter itself
                        // is assigned even when empty, so the field filter always has a
                        // collection.
                        filter.FieldFilter.FilterOperator = dashboardViewEntity.MetaData.FilterOperator;
                    }

                    filter.FieldFilter.Filter = fieldCollection;
                }
            }
        }

        /// <summary>
        /// Sets meta data filter info.
        /// </summary>
        /// <param name="dashboardControlEntity">Dasbord Control Entity.</param>
        /// <param name="dashboardViewEntity">Dashboard view name.</param>
        /// <param name="activitiesFilter">filter.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        private void SetMetaData(DashboardControlEntity dashboardControlEntity, DashboardViewEntity dashboardViewEntity, ActivitiesSummaryFilter activitiesFilter)
        {
            // The activity variant also requires view metadata, and it sets only the work queue
            // definition's name, not its identity or fields.
            if (dashboardViewEntity.MetaData != null && dashboardControlEntity.WorkqueRef != null)
            {
                activitiesFilter.WorkQueueDefinition.Name = dashboardControlEntity.WorkqueRef.Name;
                FieldFilterInfoCollection fieldCollection = new FieldFilterInfoCollection();

                activitiesFilter.FieldFilter = new FieldFilter();

                if (dashboardViewEntity.MetaData != null && dashboardViewEntity.MetaData.Filter != null && dashboardViewEntity.MetaData.Filter.Count > 0)
                {
                    foreach (FieldFilterInfo metaData in dashboardViewEntity.MetaData.Filter)
                    {
                        FieldFilterInfo metaData2 = new FieldFilterInfo();

                        metaData2.Name = metaData.Name;
                        metaData2.OperatorValue = metaData.OperatorValue;

                        try
                        {
                            // Every value goes through DateTime.Parse, not only the exact pattern
                            // the job filter checks, so any text the invariant culture reads as a
                            // date becomes ISO text. Values that fail to parse throw, and the
                            // catch copies them unchanged.
                            DateTime fieldValue = DateTime.SpecifyKind(DateTime.Parse(Convert.ToString(metaData.Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture), DateTimeKind.Utc);
                            metaData2.Value = VariableConverter.ConvertToUniversalTime(fieldValue, VariableDateFormat.ISODateTime).ToString();
                        }
                        catch
                        {
                            metaData2.Value = metaData.Value;
                        }

                        fieldCollection.Add(metaData2);
                    }

                    // As for jobs, the operator is copied only when entries exist, while Filter is
                    // assigned even when empty.
                    activitiesFilter.FieldFilter.FilterOperator = dashboardViewEntity.MetaData.FilterOperator;
                }

                activitiesFilter.FieldFilter.Filter = fieldCollection;
            }
        }
    }
}
