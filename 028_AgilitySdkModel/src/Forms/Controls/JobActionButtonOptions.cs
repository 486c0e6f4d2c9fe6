namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.JobActionButtonOptions"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JobActionButtonOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActionButtonOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.JobActionButtonOptions>
    {
        /// <summary>
        /// Gets or sets the show view job.
        /// </summary>
        [DataMember(Name = "ShowViewJob", Order = 1, IsRequired = false)]
        public bool ShowViewJob { get; set; }

        /// <summary>
        /// Gets or sets the show suspend.
        /// </summary>
        [DataMember(Name = "ShowSuspend", Order = 2, IsRequired = false)]
        public bool ShowSuspend { get; set; }

        /// <summary>
        /// Gets or sets the show terminate.
        /// </summary>
        [DataMember(Name = "ShowTerminate", Order = 3, IsRequired = false)]
        public bool ShowTerminate { get; set; }

        /// <summary>
        /// Gets or sets the show reactivate.
        /// </summary>
        [DataMember(Name = "ShowReactivate", Order = 4, IsRequired = false)]
        public bool ShowReactivate { get; set; }

        /// <summary>
        /// Gets or sets the show change owner.
        /// </summary>
        [DataMember(Name = "ShowChangeOwner", Order = 5, IsRequired = false)]
        public bool ShowChangeOwner { get; set; }

        /// <summary>
        /// Gets or sets the show change state.
        /// </summary>
        [DataMember(Name = "ShowChangeState", Order = 6, IsRequired = false)]
        public bool ShowChangeState { get; set; }

        /// <summary>
        /// Gets or sets the show place on hold.
        /// </summary>
        [DataMember(Name = "ShowPlaceOnHold", Order = 7, IsRequired = false)]
        public bool ShowPlaceOnHold { get; set; }

        /// <summary>
        /// Gets or sets the show recover.
        /// </summary>
        [DataMember(Name = "ShowRecover", Order = 8, IsRequired = false)]
        public bool ShowRecover { get; set; }

        /// <summary>
        /// Gets or sets the show re evaluate skin.
        /// </summary>
        [DataMember(Name = "ShowReEvaluateSkin", Order = 9, IsRequired = false)]
        public bool ShowReEvaluateSkin { get; set; }

        /// <summary>
        /// Gets or sets the show re evaluate score.
        /// </summary>
        [DataMember(Name = "ShowReEvaluateScore", Order = 10, IsRequired = false)]
        public bool ShowReEvaluateScore { get; set; }

        /// <summary>
        /// Gets or sets the show re evaluate pre conditions.
        /// </summary>
        [DataMember(Name = "ShowReEvaluatePreConditions", Order = 11, IsRequired = false)]
        public bool ShowReEvaluatePreConditions { get; set; }

        /// <summary>
        /// Gets or sets the show add note.
        /// </summary>
        [DataMember(Name = "ShowAddNote", Order = 12, IsRequired = false)]
        public bool ShowAddNote { get; set; }

        /// <summary>
        /// Gets or sets the show initiate process.
        /// </summary>
        [DataMember(Name = "ShowInitiateProcess", Order = 13, IsRequired = false)]
        public bool ShowInitiateProcess { get; set; }

        /// <summary>
        /// Gets or sets the show add task.
        /// </summary>
        [DataMember(Name = "ShowAddTask", Order = 14, IsRequired = false)]
        public bool ShowAddTask { get; set; }

        /// <summary>
        /// Gets or sets the show suggest redesign.
        /// </summary>
        [DataMember(Name = "ShowSuggestRedesign", Order = 15, IsRequired = false)]
        public bool ShowSuggestRedesign { get; set; }

        /// <summary>
        /// Gets or sets the show raise priority.
        /// </summary>
        [DataMember(Name = "ShowRaisePriority", Order = 16, IsRequired = false)]
        public bool ShowRaisePriority { get; set; }

        /// <summary>
        /// Gets or sets the show engage supervisor.
        /// </summary>
        [DataMember(Name = "ShowEngageSupervisor", Order = 17, IsRequired = false)]
        public bool ShowEngageSupervisor { get; set; }

        /// <summary>
        /// Gets or sets the show manage documents.
        /// </summary>
        [DataMember(Name = "ShowManageDocuments", Order = 18, IsRequired = false)]
        public bool ShowManageDocuments { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.JobActionButtonOptions ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.JobActionButtonOptions();
            coreModelObject.ShowViewJob = this.ShowViewJob;
            coreModelObject.ShowSuspend = this.ShowSuspend;
            coreModelObject.ShowTerminate = this.ShowTerminate;
            coreModelObject.ShowReactivate = this.ShowReactivate;
            coreModelObject.ShowChangeOwner = this.ShowChangeOwner;
            coreModelObject.ShowChangeState = this.ShowChangeState;
            coreModelObject.ShowPlaceOnHold = this.ShowPlaceOnHold;
            coreModelObject.ShowRecover = this.ShowRecover;
            coreModelObject.ShowReEvaluateSkin = this.ShowReEvaluateSkin;
            coreModelObject.ShowReEvaluateScore = this.ShowReEvaluateScore;
            coreModelObject.ShowReEvaluatePreConditions = this.ShowReEvaluatePreConditions;
            coreModelObject.ShowAddNote = this.ShowAddNote;
            coreModelObject.ShowInitiateProcess = this.ShowInitiateProcess;
            coreModelObject.ShowAddTask = this.ShowAddTask;
            coreModelObject.ShowSuggestRedesign = this.ShowSuggestRedesign;
            coreModelObject.ShowRaisePriority = this.ShowRaisePriority;
            coreModelObject.ShowEngageSupervisor = this.ShowEngageSupervisor;
            coreModelObject.ShowManageDocuments = this.ShowManageDocuments;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.JobActionButtonOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ShowViewJob = coreModelObject.ShowViewJob;
            this.ShowSuspend = coreModelObject.ShowSuspend;
            this.ShowTerminate = coreModelObject.ShowTerminate;
            this.ShowReactivate = coreModelObject.ShowReactivate;
            this.ShowChangeOwner = coreModelObject.ShowChangeOwner;
            this.ShowChangeState = coreModelObject.ShowChangeState;
            this.ShowPlaceOnHold = coreModelObject.ShowPlaceOnHold;
            this.ShowRecover = coreModelObject.ShowRecover;
            this.ShowReEvaluateSkin = coreModelObject.ShowReEvaluateSkin;
            this.ShowReEvaluateScore = coreModelObject.ShowReEvaluateScore;
            this.ShowReEvaluatePreConditions = coreModelObject.ShowReEvaluatePreConditions;
            this.ShowAddNote = coreModelObject.ShowAddNote;
            this.ShowInitiateProcess = coreModelObject.ShowInitiateProcess;
            this.ShowAddTask = coreModelObject.ShowAddTask;
            this.ShowSuggestRedesign = coreModelObject.ShowSuggestRedesign;
            this.ShowRaisePriority = coreModelObject.ShowRaisePriority;
            this.ShowEngageSupervisor = coreModelObject.ShowEngageSupervisor;
            this.ShowManageDocuments = coreModelObject.ShowManageDocuments;
        }
    }
}
