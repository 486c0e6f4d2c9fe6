/*
 * Maps a work-queue portal dashboard between the serializable SDK contract and the core model.
 * ConvertToCoreModel builds a new core DashboardWorkQueuePortal from the inherited
 * WorkQueueControl settings plus the twelve Use flags this class adds. ConvertFromCoreModel goes
 * the other way: it hands the inherited settings to the base conversion, then copies the Use flags
 * back. Enumerations cross between the two models by integer value, so each SDK enumeration and
 * its core counterpart must keep matching numeric values for the mapping to stay correct.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Forms.Controls;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Dashboards
{
    /// <summary>
    /// Represents a work queue portal dashboard.
    /// </summary>
    [DataContract(Name = "DashboardWorkQueuePortal", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardWorkQueuePortal : WorkQueueControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        #region Properties

        /// <summary>
        /// Gets or sets whether to use the activity name in this dashboard.
        /// </summary>
        [DataMember(Name = "UseActivityName", Order = 1, IsRequired = false)]
        public bool UseActivityName { get; set; }

        /// <summary>
        /// Gets or sets whether to use the activity type in this dashboard.
        /// </summary>
        [DataMember(Name = "UseActivityType", Order = 2, IsRequired = false)]
        public bool UseActivityType { get; set; }

        /// <summary>
        /// Gets or sets whether to use case task only setting in this dashboard.
        /// </summary>
        [DataMember(Name = "UseCaseTaskOnly", Order = 3, IsRequired = false)]
        public bool UseCaseTaskOnly { get; set; }

        /// <summary>
        /// Gets or sets whether to use the activity priority in this dashboard.
        /// </summary>
        [DataMember(Name = "UsePriority", Order = 4, IsRequired = false)]
        public bool UsePriority { get; set; }

        /// <summary>
        /// Gets or sets whether to use assigned to setting in this dashboard.
        /// </summary>
        [DataMember(Name = "UseAssignedTo", Order = 5, IsRequired = false)]
        public bool UseAssignedTo { get; set; }

        /// <summary>
        /// Gets or sets whether to use the activity SLA in this dashboard.
        /// </summary>
        [DataMember(Name = "UseActivitySLA", Order = 6, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseActivitySLA { get; set; }

        /// <summary>
        /// Gets or sets whether to use the job SLA in this dashboard.
        /// </summary>
        [DataMember(Name = "UseJobSLA", Order = 8, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseJobSLA { get; set; }

        /// <summary>
        /// Gets or sets whether to use the case reference in this dashboard.
        /// </summary>
        [DataMember(Name = "UseCaseReference", Order = 9, IsRequired = false)]
        public bool UseCaseReference { get; set; }

        /// <summary>
        /// Gets or sets whether to use the case job id in this dashboard.
        /// </summary>
        [DataMember(Name = "UseJobId", Order = 10, IsRequired = false)]
        public bool UseJobId { get; set; }

        /// <summary>
        /// Gets or sets whether to use the job state in this dashboard.
        /// </summary>
        [DataMember(Name = "UseJobState", Order = 11, IsRequired = false)]
        public bool UseJobState { get; set; }

        /// <summary>
        /// Gets or sets whether to use the number of activities in this dashboard.
        /// </summary>
        [DataMember(Name = "UseNumberOfActivities", Order = 11, IsRequired = false)]
        public bool UseNumberOfActivities { get; set; }

        /// <summary>
        /// Gets or sets whether to use the page size in this dashboard.
        /// </summary>
        [DataMember(Name = "UsePageSize", Order = 12, IsRequired = false)]
        public bool UsePageSize { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Convert this SDK type to its core model counterpart.
        /// </summary>
        /// <returns>Core entity</returns>
        [SuppressMessage("Microsoft.Performance",
            "CA1804:RemoveUnusedLocals", MessageId = "coreModelWorkQueueControl", Justification = "Temparaly suprressing")]
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // The initializer copies the common form-control properties. FormIdentity, Margin and
            // Font are converted through their own ConvertToCoreModel and dereferenced without a
            // check, so they must be non-null here, unlike the optional settings guarded below.
            // ControlType and BorderStyle are cast through int, so an SDK member with value 2
            // becomes whichever core member has value 2, whatever its name.
            var coreModelWorkQueueControl = new DalsaTix.Core.Model.Dashboards.DashboardWorkQueuePortal
                                  {
                                      Id = Id,
                                      Name = Name,
                                      FormIdentity = FormIdentity.ConvertToCoreModel(),
                                      ControlType = (FormControlType)((int)ControlType),
                                      Margin = Margin.ConvertToCoreModel(),
                                      Width = Width,
                                      Height = Height,
                                      TabIndex = TabIndex,
                                      ToolTip = ToolTip,
                                      ForeColor = ForeColor,
                                      BackColor = BackColor,
                                      Enabled = Enabled,
                                      BorderColor = BorderColor,
                                      BorderWidth = BorderWidth,
                                      Font = Font.ConvertToCoreModel(),
                                      BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)((int)BorderStyle),
                                  };

            // Optional nested settings are converted only when present; when null, the core
            // property keeps whatever value the core object was created with.
            if (ActivityNameSettings != null)
            {
                coreModelWorkQueueControl.ActivityNameSettings = ActivityNameSettings.ConvertToCoreModel();
            }

            // Each enumeration is cast through int. A number that has no named member on the core
            // side is still accepted by the cast and passes through unchanged rather than failing.
            coreModelWorkQueueControl.ActivityType = (ActivityTypeFilters)((int)ActivityType);
            coreModelWorkQueueControl.CaseTasksOnly = CaseTasksOnly;
            coreModelWorkQueueControl.Priority = Priority;
            coreModelWorkQueueControl.AssignedTo = (ActivityAssignedTo)((int)AssignedTo);
            coreModelWorkQueueControl.ActivitySLA = (DalsaTix.Core.Model.Enumerations.SLA)((int)ActivitySLA);
            coreModelWorkQueueControl.ActivityStatus = (WorkQueueActivityStatus)((int)ActivityStatus);

            // DueDateSettings follows the same null guard, so a portal without due-date settings
            // converts without error.
            if (DueDateSettings != null)
            {
                coreModelWorkQueueControl.DueDateSettings = DueDateSettings.ConvertToCoreModel();
            }

            // Process is copied as is, while JobSLA goes through the same integer cast as
            // ActivitySLA into the shared core SLA enumeration.
            coreModelWorkQueueControl.Process = Process;
            coreModelWorkQueueControl.JobSLA = (DalsaTix.Core.Model.Enumerations.SLA)((int)JobSLA);

            // CaseReference, CaseJobId and JobState are each guarded separately, so any subset of
            // them may be null on the SDK object.
            if (CaseReference != null)
            {
                coreModelWorkQueueControl.CaseReference = CaseReference.ConvertToCoreModel();
            }

            if (CaseJobId != null)
            {
                coreModelWorkQueueControl.CaseJobId = CaseJobId.ConvertToCoreModel();
            }

            if (JobState != null)
            {
                coreModelWorkQueueControl.JobState = JobState.ConvertToCoreModel();
            }

            // Metadata is converted only when set, like the other nested objects.
            if (Metadata != null)
            {
                coreModelWorkQueueControl.Metadata = Metadata.ConvertToCoreModel();
            }

            // Display flags and the header label are copied across one for one with no
            // translation.
            coreModelWorkQueueControl.ShowSearchOption = ShowSearchOption;
            coreModelWorkQueueControl.ShowPagingBar = ShowPagingBar;
            coreModelWorkQueueControl.ShowColumnNames = ShowColumnNames;
            coreModelWorkQueueControl.ShowHeader = ShowHeader;
            coreModelWorkQueueControl.HeaderLabel = HeaderLabel;
            coreModelWorkQueueControl.ShowAlternateRowColor = ShowAlternateRowColor;
            // The sort column and sort order are converted by integer value, like the other
            // enumerations.
            coreModelWorkQueueControl.SortColumn = (WorkQueueColumn)((int)SortColumn);
            coreModelWorkQueueControl.SortOrder = (DalsaTix.Core.Model.Enumerations.SortOrder)((int)SortOrder);
            // The resource-selection and action permission flags are plain booleans and copy
            // straight across; SubordinateLevel in between uses the integer cast.
            coreModelWorkQueueControl.AllowAnyResourceSelection = AllowAnyResourceSelection;
            coreModelWorkQueueControl.AllowSubordinateResourceSelection = AllowSubordinateResourceSelection;
            coreModelWorkQueueControl.SubordinateLevel = (SubordinateLevel)((int)SubordinateLevel);
            coreModelWorkQueueControl.AllowAutoComplete = AllowAutoComplete;
            coreModelWorkQueueControl.AllowReassign = AllowReassign;
            coreModelWorkQueueControl.AllowAddNote = AllowAddNote;
            coreModelWorkQueueControl.AllowViewJob = AllowViewJob;
            // The Show flags decide which work-queue columns appear, and each maps to the core
            // property of the same name.
            coreModelWorkQueueControl.ShowActivityName = ShowActivityName;
            coreModelWorkQueueControl.ShowCaseReference = ShowCaseReference;
            coreModelWorkQueueControl.ShowJobId = ShowJobId;
            coreModelWorkQueueControl.ShowProcess = ShowProcess;
            coreModelWorkQueueControl.ShowProcessVersion = ShowProcessVersion;
            coreModelWorkQueueControl.ShowActivityPriority = ShowActivityPriority;
            coreModelWorkQueueControl.ShowDueDate = ShowDueDate;
            coreModelWorkQueueControl.ShowAssignedTo = ShowAssignedTo;
            coreModelWorkQueueControl.ShowJobSLA = ShowJobSLA;
            coreModelWorkQueueControl.ShowActivitySLA = ShowActivitySLA;
            coreModelWorkQueueControl.ShowState = ShowState;
            coreModelWorkQueueControl.ShowStatePercentage = ShowStatePercentage;
            coreModelWorkQueueControl.ShowScore = ShowScore;
            coreModelWorkQueueControl.ShowSupportingInfo = ShowSupportingInfo;
            coreModelWorkQueueControl.ShowHelpText = ShowHelpText;
            coreModelWorkQueueControl.ShowActions = ShowActions;

            // SessionId and WorkQueueInfo are nested objects and are converted only when present.
            if (SessionId != null)
            {
                coreModelWorkQueueControl.SessionId = SessionId.ConvertToCoreModel();
            }

            if (WorkQueueInfo != null)
            {
                coreModelWorkQueueControl.WorkQueueInfo = WorkQueueInfo.ConvertToCoreModel();
            }

            // Retrieval limits, page size, activity name, visibility and state values are copied
            // unchanged. No range check is applied here, so, for example, a PageSize of 0 reaches
            // the core model as 0.
            coreModelWorkQueueControl.NumberOfActivitiesToRetrieve = NumberOfActivitiesToRetrieve;
            coreModelWorkQueueControl.PageSize = PageSize;
            coreModelWorkQueueControl.ActivityName = ActivityName;
            coreModelWorkQueueControl.Visible = Visible;
            coreModelWorkQueueControl.Enabled = Enabled;
            coreModelWorkQueueControl.SecurityToken = SecurityToken;
            coreModelWorkQueueControl.State = State;

            // The twelve Use flags are the only members this class adds over WorkQueueControl.
            // This block must stay in step with the matching block in ConvertFromCoreModel so that
            // a round trip keeps every flag.
            coreModelWorkQueueControl.UseActivityName = this.UseActivityName;
            coreModelWorkQueueControl.UseActivityType = this.UseActivityType;
            coreModelWorkQueueControl.UseCaseTaskOnly = this.UseCaseTaskOnly;
            coreModelWorkQueueControl.UsePriority = this.UsePriority;
            coreModelWorkQueueControl.UseAssignedTo = this.UseAssignedTo;
            coreModelWorkQueueControl.UseActivitySLA = this.UseActivitySLA;
            coreModelWorkQueueControl.UseJobSLA = this.UseJobSLA;
            coreModelWorkQueueControl.UseCaseReference = this.UseCaseReference;
            coreModelWorkQueueControl.UseJobId = this.UseJobId;
            coreModelWorkQueueControl.UseJobState = this.UseJobState;
            coreModelWorkQueueControl.UseNumberOfActivities = this.UseNumberOfActivities;
            coreModelWorkQueueControl.UsePageSize = this.UsePageSize;

            // The object is returned as the base core FormControl type, which lets callers holding
            // any SDK form control convert it without knowing the concrete type.
            return coreModelWorkQueueControl;
        }

        /// <summary>
        /// Converts from Core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // The argument is checked by ArgumentValidator before the downcast and before any
            // member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The as cast yields null when the object is some other concrete FormControl. The
            // lines below read its members directly, so callers must pass a core
            // DashboardWorkQueuePortal.
            var coreModelObjectWorkQueueControl = coreModelObject as DalsaTix.Core.Model.Dashboards.DashboardWorkQueuePortal;

            // Inherited properties are left to the base conversion, which receives the downcast
            // object. This method then copies only the portal-specific flags.
            base.ConvertFromCoreModel(coreModelObjectWorkQueueControl);

            // This block mirrors the Use block in ConvertToCoreModel flag for flag, so a flag
            // added to one side must be added to the other.
            this.UseActivityName = coreModelObjectWorkQueueControl.UseActivityName;
            this.UseActivityType = coreModelObjectWorkQueueControl.UseActivityType;
            this.UseCaseTaskOnly = coreModelObjectWorkQueueControl.UseCaseTaskOnly;
            this.UsePriority = coreModelObjectWorkQueueControl.UsePriority;
            this.UseAssignedTo = coreModelObjectWorkQueueControl.UseAssignedTo;
            this.UseActivitySLA = coreModelObjectWorkQueueControl.UseActivitySLA;
            this.UseJobSLA = coreModelObjectWorkQueueControl.UseJobSLA;
            this.UseCaseReference = coreModelObjectWorkQueueControl.UseCaseReference;
            this.UseJobId = coreModelObjectWorkQueueControl.UseJobId;
            this.UseJobState = coreModelObjectWorkQueueControl.UseJobState;
            this.UseNumberOfActivities = coreModelObjectWorkQueueControl.UseNumberOfActivities;
            this.UsePageSize = coreModelObjectWorkQueueControl.UsePageSize;
        }
        #endregion
    }
}
