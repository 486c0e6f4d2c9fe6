namespace Agility.Sdk.Model.Dashboards
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Forms.Controls;
    using Interfaces.CoreModelConversion;
    using Variables;
    using Core = DalsaTix.Core;

    /// <summary>
    /// Portal Dashboard JobList class.
    /// </summary>
    [DataContract(Name = "DashboardJobListPortal", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DashboardJobListPortal : JobListControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        /// <summary>
        /// Gets or sets a value indicating whether to use job ID.
        /// </summary>
        [DataMember(Name = "UseJobId", Order = 1, IsRequired = false)]
        public bool UseJobId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use case reference.
        /// </summary>
        [DataMember(Name = "UseCaseReference", Order = 2, IsRequired = false)]
        public bool UseCaseReference { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use creation date.
        /// </summary>
        [DataMember(Name = "UseCreationDate", Order = 3, IsRequired = false)]
        public bool UseCreationDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use completion date.
        /// </summary>
        [DataMember(Name = "UseCompletionDate", Order = 4, IsRequired = false)]
        public bool UseCompletionDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use due date.
        /// </summary>
        [DataMember(Name = "UseDueDate", Order = 5, IsRequired = false)]
        public bool UseDueDate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job status.
        /// </summary>
        [DataMember(Name = "UseJobStatus", Order = 6, IsRequired = false)]
        public bool UseJobStatus { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job owner.
        /// </summary>
        [DataMember(Name = "UseJobOwner", Order = 7, IsRequired = false)]
        public bool UseJobOwner { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use created by.
        /// </summary>
        [DataMember(Name = "UseCreatedBy", Order = 8, IsRequired = false)]
        public bool UseCreatedBy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use category.
        /// </summary>
        [DataMember(Name = "UseCategory", Order = 9, IsRequired = false)]
        public bool UseCategory { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use process.
        /// </summary>
        [DataMember(Name = "UseProcess", Order = 10, IsRequired = false)]
        public bool UseProcess { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use process version.
        /// </summary>
        [DataMember(Name = "UseProcessVersion", Order = 11, IsRequired = false)]
        public bool UseProcessVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job type.
        /// </summary>
        [DataMember(Name = "UseJobType", Order = 12, IsRequired = false)]
        public bool UseJobType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job priority.
        /// </summary>
        [DataMember(Name = "UseJobPriority", Order = 13, IsRequired = false)]
        public bool UseJobPriority { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job state.
        /// </summary>
        [DataMember(Name = "UseJobState", Order = 14, IsRequired = false)]
        public bool UseJobState { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use retrieval limit.
        /// </summary>
        [DataMember(Name = "UseRetrievalLimit", Order = 15, IsRequired = false)]
        public bool UseRetrievalLimit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job SLA.
        /// </summary>
        [DataMember(Name = "UseJobSLA", Order = 16, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1709", Justification = "The name should be required")]
        public bool UseJobSLA { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use score.
        /// </summary>
        [DataMember(Name = "UseScore", Order = 17, IsRequired = false)]
        public bool UseScore { get; set; }

        /// <summary>
        /// Gets or sets created by global variable.
        /// </summary>
        [DataMember(Name = "CreatedByGlobalVariable", Order = 18, IsRequired = false)]
        public SessionVariableIdentity CreatedByGlobalVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use created by global variable.
        /// </summary>
        [DataMember(Name = "UseCreatedByGlobalVariable", Order = 19, IsRequired = false)]
        public bool UseCreatedByGlobalVariable { get; set; }

        /// <summary>
        /// Gets or sets job owner global variable.
        /// </summary>
        [DataMember(Name = "JobOwnerGlobalVariable", Order = 18, IsRequired = false)]
        public SessionVariableIdentity JobOwnerGlobalVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use job owner global variable.
        /// </summary>
        [DataMember(Name = "UseJobOwnerGlobalVariable", Order = 19, IsRequired = false)]
        public bool UseJobOwnerGlobalVariable { get; set; }

        /// <inheritdoc/>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "coreModelWorkQueueControl", Justification = "Temparaly suprressing")]
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            // FormIdentity, Margin, Font and Score are converted without a null check, so each
            // must be set before calling this method or a NullReferenceException follows; the
            // other reference members are passed on as null when missing.
            DalsaTix.Core.Model.Dashboards.DashboardJobListPortal coreModelWorkQueueControl = new DalsaTix.Core.Model.Dashboards.DashboardJobListPortal()
            {
                Id = this.Id,
                Name = this.Name,
                FormIdentity = this.FormIdentity.ConvertToCoreModel(),
                ControlType = (DalsaTix.Core.Model.Enumerations.FormControlType)this.ControlType,
                Margin = this.Margin.ConvertToCoreModel(),
                Width = this.Width,
                Height = this.Height,
                TabIndex = this.TabIndex,
                ToolTip = this.ToolTip,
                ForeColor = this.ForeColor,
                BackColor = this.BackColor,
                Enabled = this.Enabled,
                BorderColor = this.BorderColor,
                BorderWidth = this.BorderWidth,
                Font = this.Font.ConvertToCoreModel(),
                BorderStyle = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.BorderStyle,
                JobPriority = this.JobPriority,
                Process = this.Process == null ? null : this.Process.ConvertToCoreModel(),
                JobSLA = (DalsaTix.Core.Model.Enumerations.SLA)this.JobSLA,
                CaseReference = this.CaseReference == null ? null : this.CaseReference.ConvertToCoreModel(),
                JobId = this.JobId == null ? null : this.JobId.ConvertToCoreModel(),
                JobState = this.JobState == null ? null : this.JobState.ConvertToCoreModel(),
                Score = this.Score.ConvertToCoreModel(),
                JobType = this.JobType,
                ProcessVersion = this.ProcessVersion,
                Category = this.Category == null ? null : this.Category.ConvertToCoreModel(),
                Status = (JobCriteriaStatus)this.Status,
                JobOwner = this.JobOwner == null ? null : this.JobOwner.ConvertToCoreModel(),
                CreatedBy = this.CreatedBy == null ? null : this.CreatedBy.ConvertToCoreModel(),
                DueDate = (DueDateFilter)this.DueDate,
                CompletionDate = (DueDateFilter)this.CompletionDate,
                CreationDate = (DueDateFilter)this.CreationDate,
                Metadata = this.Metadata == null ? null : this.Metadata.ConvertToCoreModel(),
                SessionId = this.SessionId == null ? null : this.SessionId.ConvertToCoreModel(),
                JobListInfo = this.JobListInfo == null ? null : this.JobListInfo.ConvertToCoreModel(),
                Visible = this.Visible,
                SecurityToken = this.SecurityToken,
                State = this.State,
                RetrievalLimit = this.RetrievalLimit,
                UseJobId = this.UseJobId,
                UseCaseReference = this.UseCaseReference,
                UseCreationDate = this.UseCreationDate,
                UseCompletionDate = this.UseCompletionDate,
                UseDueDate = this.UseDueDate,
                UseCreatedBy = this.UseCreatedBy,
                UseJobOwner = this.UseJobOwner,
                UseJobStatus = this.UseJobStatus,
                UseCategory = this.UseCategory,
                UseProcess = this.UseProcess,
                UseProcessVersion = this.UseProcessVersion,
                UseJobType = this.UseJobType,
                UseJobPriority = this.UseJobPriority,
                UseJobState = this.UseJobState,
                UseJobSLA = this.UseJobSLA,
                UseScore = this.UseScore,
                UseRetrievalLimit = this.UseRetrievalLimit,
                UseCreatedByGlobalVariable = this.UseCreatedByGlobalVariable,
                CreatedByGlobalVariable = this.CreatedByGlobalVariable == null ? null : this.CreatedByGlobalVariable.ConvertToCoreModel(),
                UseJobOwnerGlobalVariable = this.UseJobOwnerGlobalVariable,
                JobOwnerGlobalVariable = this.JobOwnerGlobalVariable == null ? null : this.JobOwnerGlobalVariable.ConvertToCoreModel()
            };
            // The result is built as the dashboard subtype but returned as a FormControl, so
            // callers that need the Use flags must cast it back.
            return coreModelWorkQueueControl;
        }

        /// <inheritdoc/>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreModelObject)
        {
            // Throws for a null argument before the cast, so a null here is always reported as an
            // argument error.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The "as" cast yields null when the core control is some other FormControl type; the
            // base conversion and the reads that follow then fail instead of reporting a type
            // mismatch, so callers must pass a core DashboardJobListPortal.
            DalsaTix.Core.Model.Dashboards.DashboardJobListPortal coreModelDashboardJobListPortal = coreModelObject as DalsaTix.Core.Model.Dashboards.DashboardJobListPortal;
            // The base class fills the shared job list control members first; the lines below add
            // only the settings specific to this dashboard.
            base.ConvertFromCoreModel(coreModelDashboardJobListPortal);
            // The Use flags are plain booleans copied straight across; each flag decides whether
            // its matching criterion is applied, while the criterion value itself is set by the
            // base conversion.
            this.UseJobId = coreModelDashboardJobListPortal.UseJobId;
            this.UseCaseReference = coreModelDashboardJobListPortal.UseCaseReference;
            this.UseCreationDate = coreModelDashboardJobListPortal.UseCreationDate;
            this.UseCompletionDate = coreModelDashboardJobListPortal.UseCompletionDate;
            this.UseDueDate = coreModelDashboardJobListPortal.UseDueDate;
            this.UseCreatedBy = coreModelDashboardJobListPortal.UseCreatedBy;
            this.UseJobOwner = coreModelDashboardJobListPortal.UseJobOwner;
            this.UseJobStatus = coreModelDashboardJobListPortal.UseJobStatus;
            this.UseCategory = coreModelDashboardJobListPortal.UseCategory;
            this.UseProcess = coreModelDashboardJobListPortal.UseProcess;
            this.UseProcessVersion = coreModelDashboardJobListPortal.UseProcessVersion;
            this.UseJobType = coreModelDashboardJobListPortal.UseJobType;
            this.UseJobPriority = coreModelDashboardJobListPortal.UseJobPriority;
            this.UseJobState = coreModelDashboardJobListPortal.UseJobState;
            this.UseRetrievalLimit = coreModelDashboardJobListPortal.UseRetrievalLimit;
            this.UseJobSLA = coreModelDashboardJobListPortal.UseJobSLA;
            this.UseScore = coreModelDashboardJobListPortal.UseScore;
            // The flag is copied even when CreatedByGlobalVariable is null, so a true flag with no
            // variable can arrive here and has to be tolerated by whatever reads it.
            this.UseCreatedByGlobalVariable = coreModelDashboardJobListPortal.UseCreatedByGlobalVariable;
            // When the core variable is null, the existing CreatedByGlobalVariable is kept rather
            // than cleared, so a reused instance can keep a variable from an earlier conversion.
            if (coreModelDashboardJobListPortal.CreatedByGlobalVariable != null)
            {
                // A fresh SessionVariableIdentity is created so this object never shares state
                // with an identity set earlier.
                this.CreatedByGlobalVariable = new SessionVariableIdentity();
                this.CreatedByGlobalVariable.ConvertFromCoreModel(coreModelDashboardJobListPortal.CreatedByGlobalVariable);
            }

            // As with the created-by pair, the flag and the variable are copied independently of
            // each other.
            this.UseJobOwnerGlobalVariable = coreModelDashboardJobListPortal.UseJobOwnerGlobalVariable;
            // A null core variable leaves the current JobOwnerGlobalVariable in place rather than
            // setting it to null.
            if (coreModelDashboardJobListPortal.JobOwnerGlobalVariable != null)
            {
                this.JobOwnerGlobalVariable = new SessionVariableIdentity();
                this.JobOwnerGlobalVariable.ConvertFromCoreModel(coreModelDashboardJobListPortal.JobOwnerGlobalVariable);
            }
        }
    }
}
