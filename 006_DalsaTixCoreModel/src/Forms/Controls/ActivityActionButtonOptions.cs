using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Class that defines the Activity Action Button options
    /// </summary>
    [DataContract(Namespace = ServerConstants.TemplateNamespace)]
    public class ActivityActionButtonOptions
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ActivityActionButtonOptions()
        {
            // Every button is shown by default. A chained assignment sets all nine flags to true.
            // This constructor does not run during DataContract deserialization; the owning
            // control's Initialize supplies a fresh instance instead.
            ShowTakeActivity = 
            ShowCompleteActivity =
            ShowAddNote =
            ShowRaisePriority =
            ShowReassign =
            ShowChangeDueDate =
            ShowViewJob =
            ShowEngageSupervisor =
            ShowManageDocuments = true;
        }

        /// <summary>
        /// Gets or sets if the take activity button is shown or not
        /// </summary>
        [DataMember(Name = "ShowTakeActivity")]
        public bool ShowTakeActivity { get; set; }


        /// <summary>
        /// Gets or sets if the complete activity button is shown or not
        /// </summary>
        [DataMember(Name = "ShowCompleteActivity")]
        public bool ShowCompleteActivity { get; set; }

        /// <summary>
        /// Gets or sets if the add note button is shown or not
        /// </summary>
        [DataMember(Name = "ShowAddNote")]
        public bool ShowAddNote { get; set; }

        /// <summary>
        /// Gets or sets if the raise priority button is shown or not
        /// </summary>
        [DataMember(Name = "ShowRaisePriority")]
        public bool ShowRaisePriority { get; set; }
        /// <summary>
        /// Gets or sets if the reasign button is shown or not
        /// </summary>
        [DataMember(Name = "ShowReassign")]
        public bool ShowReassign { get; set; }

        /// <summary>
        /// Gets or sets if the change due date button is shown or not
        /// </summary>
        [DataMember(Name = "ShowChangeDueDate")]
        public bool ShowChangeDueDate { get; set; }

        /// <summary>
        /// Gets or sets if the view job button is shown or not
        /// </summary>
        [DataMember(Name = "ShowViewJob")]
        public bool ShowViewJob { get; set; }

        /// <summary>
        /// Gets or sets if the engage supervisor button is shown or not
        /// </summary>
        [DataMember(Name = "ShowEngageSupervisor")]
        public bool ShowEngageSupervisor { get; set; }

        /// <summary>
        /// Gets or sets if the manage documents button is shown or not
        /// </summary>
        [DataMember(Name = "ShowManageDocuments")]
        public bool ShowManageDocuments { get; set; }
    }
}
