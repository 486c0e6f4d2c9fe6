/*
 * Models a saved query: its identity, type, category, owner, permissions and a QueryData payload.
 * That payload holds column names, the column layout and a job filter or a work-queue filter.
 * Setting Identity or QueryType on Query also copies the value into QueryInfo, so the two stay
 * matched. CreateDefaultQuery fills a query from scratch. ResetColumnsToDefault, SetCustomColumns
 * and UpdateWorkQueueDefinition then edit it, branching on the stored type: JobList selects the
 * job side and every other type the work-queue side. Both classes rebuild their defaults before
 * deserialization because the serializer skips constructors.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Model.Queries
{
    [DataContract]
    public class Query
    {
        #region Fields

        /// <summary>
        /// The Identity setter runs first and, finding QueryInfo null, creates one holding the new
        /// identity. The QueryInfo assignment that follows replaces that object. So right after
        /// Initialize, QueryInfo has no identity until Identity is set again, as CreateDefaultQuery
        /// does. Owner and LastModifiedBy stay null.
        /// </summary>
        private void Initialize()
        {
            Identity = new QueryIdentity();
            Category = new CategoryIdentity();
            Data = new QueryData();
            SharedResources = new ResourceIdentityCollection();
            QueryInfo = new QueryInfo();
            ResourcePermissions = new ResourcePermissionCollection();
            FunctionalAccess = new ResourcePermissionCollection();
            ResourcePermissionType = PermissionType.FullControl;
        }

        /// <summary>
        /// Backing fields for the two properties whose setters also copy into QueryInfo.
        /// </summary>
        private QueryIdentity queryIdentity;
        private QueryType queryType;

        #endregion Fields

        #region Constructors

        public Query() { Initialize(); }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Stores the value and copies it into QueryInfo, creating QueryInfo if it is missing. The
        /// copy lasts only while QueryInfo is not replaced: any later assignment to QueryInfo, in
        /// code or by the serializer, discards it.
        /// </summary>
        [DataMember]
        public QueryIdentity Identity
        {
            get { return queryIdentity; }
            set
            {
                queryIdentity = value;

                if (QueryInfo == null)
                {
                    QueryInfo = new QueryInfo();
                }

                QueryInfo.Identity = value;
            }
        }
        [DataMember]
        public QueryInfo QueryInfo { get; set; }

        /// <summary>
        /// Same copying as Identity: the type is also written to QueryInfo.QueryType, and QueryInfo
        /// is created first if it is null.
        /// </summary>
        [DataMember]
        public QueryType QueryType
        {
            get { return queryType; }
            set
            {
                queryType = value;

                if (QueryInfo == null)
                {
                    QueryInfo = new QueryInfo();
                }

                QueryInfo.QueryType = value;
            }
        }

        [DataMember]
        public CategoryIdentity Category { get; set; }
        [DataMember]
        public ResourceIdentity Owner { get; set; }
        [DataMember]
        public QueryData Data { get; set; }
        [DataMember]
        public ResourceIdentityCollection SharedResources { get; set; }
        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }
        [DataMember]
        public DateTime LastModifiedDate { get; set; }
        [DataMember]
        public ResourcePermissionCollection ResourcePermissions { get; set; }
        [DataMember]
        public ResourcePermissionCollection FunctionalAccess { get; set; }
        [DataMember]
        public PermissionType ResourcePermissionType { get; set; }

        #endregion Properties

        /// <summary>
        /// Rebuilds every default collection and filter; members present in the incoming data then
        /// overwrite them.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        /// <summary>
        /// Overwrites identity, type, category, owner and Data, but adds to ResourcePermissions and
        /// FunctionalAccess rather than replacing them. Calling it twice on one instance therefore
        /// leaves two entries in each. resourceIdentity must not be null, because its Id is read
        /// for FunctionalAccess.
        /// </summary>
        public void CreateDefaultQuery(string queryName, QueryType queryTypeToCreate, CategoryIdentity categoryIdentity, ResourceIdentity resourceIdentity, WorkQueueDefinition workQueueDefinition)
        {
            Identity = new QueryIdentity();
            Identity.Id = BinaryConverter.GenerateGuid();
            Identity.Name = queryName;
            // Sets the type on the new identity, then through the QueryType setter. The setter
            // also writes it into QueryInfo, whose identity is this same object.
            QueryType = Identity.QueryType = queryTypeToCreate;
            Category = categoryIdentity;
            Owner = resourceIdentity;
            Data = new QueryData();
            Data.ReturnQueryTotal = false;
            // Reads the queryType field that was just set, so the layout matches the new type.
            // BuildQueryColumns replaces ColumnsSettings.
            Data.BuildQueryColumns(queryType);
            // JobList gets a job filter and the job default columns; every other type, All
            // included, takes the work-queue branch.
            if (queryType == QueryType.JobList)
            {
                Data.UseJobSLABarImage = true;
                Data.UseActivitySLABarImage = false;
                // A new QueryData has a work-queue filter but no job filter, so one is created
                // here. The default work-queue filter is left in place alongside it.
                Data.JobFilter = new JobFilter();
                Data.JobFilter.CreateDefaultFilterForQuery();
                Data.JobFilter.WorkQueueDefinition = workQueueDefinition;
                // Columns is empty in the new QueryData, so after this it holds exactly the
                // default names.
                Data.Columns.AddRange(ServerConstants.JobListQueryDefaultColumns);
            }
            else
            {
                Data.UseJobSLABarImage = false;
                Data.UseActivitySLABarImage = true;
                // Replaces the filter made by QueryData's initializer with one given defaults by
                // CreateDefaultFilterForQuery; JobFilter stays null on this branch.
                Data.WorkQueueFilter = new JobActivityFilter();
                Data.WorkQueueFilter.CreateDefaultFilterForQuery();
                Data.WorkQueueFilter.WorkQueueDefinition = workQueueDefinition;
                Data.Columns.AddRange(ServerConstants.WorkQueueQueryDefaultColumns);
            }

            // Gives full control to one fixed resource id. FunctionalAccess gets a new
            // ResourceIdentity that copies only the owner's Id.
            ResourcePermissions.Add(new ResourcePermission { PermissionType = PermissionType.FullControl, ResourceIdentity = new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD15" } });
            FunctionalAccess.Add(new ResourcePermission { PermissionType = PermissionType.FullControl, ResourceIdentity = new ResourceIdentity { Id = Owner.Id } });
            ResourcePermissionType = PermissionType.FullControl;
        }

        /// <summary>
        /// Clears first, so Columns ends up exactly the default set for the stored type;
        /// ColumnsSettings and its widths are not touched.
        /// </summary>
        public void ResetColumnsToDefault()
        {
            Data.Columns.Clear();
            if (queryType == QueryType.JobList)
            {
                Data.Columns.AddRange(ServerConstants.JobListQueryDefaultColumns);
            }
            else
            {
                Data.Columns.AddRange(ServerConstants.WorkQueueQueryDefaultColumns);
            }
        }

        /// <summary>
        /// Columns is cleared before the new names are added in the given order, so an empty array
        /// leaves no columns. ColumnsSettings is not changed.
        /// </summary>
        public void SetCustomColumns(string[] customColumns)
        {
            Data.Columns.Clear();
            Data.Columns.AddRange(customColumns);
        }

        /// <summary>
        /// On a JobList query JobFilter must already exist, which CreateDefaultQuery ensures. Other
        /// types use WorkQueueFilter, which QueryData's initializer creates.
        /// </summary>
        public void UpdateWorkQueueDefinition(WorkQueueDefinition workQueueDefinition)
        {
            if (queryType == QueryType.JobList)
            {
                Data.JobFilter.WorkQueueDefinition = workQueueDefinition;
            }
            else
            {
                Data.WorkQueueFilter.WorkQueueDefinition = workQueueDefinition;
            }
        }
    }

    #region Data

    /// <summary>
    /// Holds column names, the per-column layout, currency codes, allowed filter fields and the two
    /// filters. Its initializer creates every collection and a work-queue filter but leaves
    /// JobFilter null.
    /// </summary>
    [DataContract]
    public class QueryData
    {
        #region Constructors

        public QueryData() { Initialize(); }
        #endregion Constructors

        private void Initialize()
        {
            Columns = new StringCollection();
            ColumnsSettings = new QueryColumnCollection();
            CurrencyCodes = new CurrencyCodeCollection();
            AllowedFilterFields = new StringCollection();
            WorkQueueFilter = new JobActivityFilter();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
        #region Properties

        [DataMember]
        public StringCollection Columns { get; set; }

        /// <summary>
        /// Optional in the contract; data without it leaves JobFilter null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JobFilter JobFilter { get; set; }

        /// <summary>
        /// Optional in the contract; data without it keeps the empty filter made in Initialize.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JobActivityFilter WorkQueueFilter { get; set; }

        /// <summary>
        /// when the user first runs a query, do you say, "Hey, there are 50 items returned, show them in the App?"
        /// </summary>
        [DataMember]
        public bool ReturnQueryTotal { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        public bool UseActivitySLABarImage { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SLA", Justification = "Ok")]
        public bool UseJobSLABarImage { get; set; }

        [DataMember]
        public QueryColumnCollection ColumnsSettings { get; set; }

        [DataMember]
        public CurrencyCodeCollection CurrencyCodes { get; set; }

        [DataMember]
        public StringCollection AllowedFilterFields { get; set; }

        #endregion Properties
        /// <summary>
        /// Builds a fresh layout and assigns it to ColumnsSettings, dropping any widths set before.
        /// JobList gets 20 columns and WorkQueue 15. In both, every column uses DateAndTime except
        /// StartDate in the job layout, which uses Date.
        /// </summary>
        public void BuildQueryColumns(QueryType queryType)
        {
            var listForQueryData = new QueryColumnCollection();
            switch (queryType)
            {
                case QueryType.JobList:
                    listForQueryData.Add(new QueryColumn { Name = "JobSLA", Width = 70, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "ProcessName", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "ExpectedDuration", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Creator", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Priority", Width = 70, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Status", Width = 284, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Version", Width = 50, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Actions", Width = 140, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "JobID", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "CreationTime", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "State", Width = 100, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "SuportingInfo", Width = 300, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Owner", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "CompletionTime", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "CaseReference", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "StatePercentage", Width = 50, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Type", Width = 100, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Score", Width = 50, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "StartDate", Width = 100, DateFormat = DateFormat.Date });
                    listForQueryData.Add(new QueryColumn { Name = "SuspendReason", Width = 100, DateFormat = DateFormat.DateAndTime }); 
                    break;

                case QueryType.WorkQueue:
                    listForQueryData.Add(new QueryColumn { Name = "ActivitySlaStatus", Width = 70, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "NodeName", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "JobId", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "ProcessName", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Version", Width = 50, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Priority", Width = 70, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "DueDate", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "ResourceName", Width = 280, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "JobSlaStatus", Width = 70, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "JobState", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "CustomData", Width = 300, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "HelpText", Width = 300, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "CaseReference", Width = 200, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "Actions", Width = 140, DateFormat = DateFormat.DateAndTime });
                    listForQueryData.Add(new QueryColumn { Name = "PendingTime", Width = 125, DateFormat = DateFormat.DateAndTime });
                    break;
            }

            // Assigned after the switch, so a type with no case, such as All, leaves
            // ColumnsSettings empty rather than null.
            ColumnsSettings = listForQueryData;
        }

        /// <summary>
        /// For each incoming column, looks for a setting with the same name, ignoring case, and
        /// copies only its Width. Unknown names are skipped and nothing is added, and a null
        /// argument changes nothing. If several settings share a name, the last match wins.
        /// Example: {Name="priority", Width=90} against the JobList layout changes Priority from 70
        /// to 90.
        /// </summary>
        public void UpdateQueryColumnWidths(QueryColumnCollection queryColumns)
        {
            if (queryColumns != null)
            {
                queryColumns.ForEach(customColumn =>
                {
                    QueryColumn existingQueryColumn = null;
                    ColumnsSettings.ForEach(currentColumnSetting =>
                    {
                        if (string.Compare(currentColumnSetting.Name, customColumn.Name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            existingQueryColumn = currentColumnSetting;
                        }
                    });

                    if (existingQueryColumn != null)
                    {
                        existingQueryColumn.Width = customColumn.Width;
                    }
                });
            }
        }

        /// <summary>
        /// Both public switches share one helper, so they touch the same set of sub-filters.
        /// </summary>
        public void TurnoffAutomaticallyPopulate()
        {
            ApplyTrueOrFalseFlagForAutomaticallyPopulate(false);
        }

        public void TurnOnAutomaticallyPopulate()
        {
            ApplyTrueOrFalseFlagForAutomaticallyPopulate(true);
        }

        /// <summary>
        /// Sets AutomaticallyPopulate on each non-null sub-filter of both filters, skipping null
        /// ones. The job filter has six such members, including Creator, JobOwner and OriginServer.
        /// The work-queue filter has five, including LoanResource and ResourceId.
        /// </summary>
        private void ApplyTrueOrFalseFlagForAutomaticallyPopulate(bool value)
        {
            if (this.JobFilter != null)
            {
                if (JobFilter.Case != null)
                {
                    JobFilter.Case.AutomaticallyPopulate = value;
                }
                if (JobFilter.Category != null)
                {
                    JobFilter.Category.AutomaticallyPopulate = value;
                }
                if (JobFilter.Creator != null)
                {
                    JobFilter.Creator.AutomaticallyPopulate = value;
                }
                if (JobFilter.JobOwner != null)
                {
                    JobFilter.JobOwner.AutomaticallyPopulate = value;
                }
                if (JobFilter.OriginServer != null)
                {
                    JobFilter.OriginServer.AutomaticallyPopulate = value;
                }
                if (JobFilter.Process != null)
                {
                    JobFilter.Process.AutomaticallyPopulate = value;
                }
            }

            if (WorkQueueFilter != null)
            {
                if (WorkQueueFilter.Case != null)
                {
                    WorkQueueFilter.Case.AutomaticallyPopulate = value;
                }
                if (WorkQueueFilter.Category != null)
                {
                    WorkQueueFilter.Category.AutomaticallyPopulate = value;
                }
                if (WorkQueueFilter.LoanResource != null)
                {
                    WorkQueueFilter.LoanResource.AutomaticallyPopulate = value;
                }
                if (WorkQueueFilter.ResourceId != null)
                {
                    WorkQueueFilter.ResourceId.AutomaticallyPopulate = value;
                }
                if (WorkQueueFilter.Process != null)
                {
                    WorkQueueFilter.Process.AutomaticallyPopulate = value;
                }
            }
        }
    }
    #endregion
}
