using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// Both mark and type constructors leave FoundActivity false. A caller must set it explicitly
    /// when the activity was found.
    /// </summary>
    [DataContract]
    public class LiveActivityExtraData
    {
        public LiveActivityExtraData()
        {
        }

        /// <summary>
        /// Constructor for marking an activity
        /// </summary>
        /// <param name="status"></param>
        /// <param name="savedActivityXml"></param>
        public LiveActivityExtraData(LiveActivityStatus status, string savedActivityXml)
        {
            ActivityStatus = status;
            SavedActivityXml = savedActivityXml;
        }

        /// <summary>
        /// This only sets type and node; ActivityStatus and SavedActivityXml keep their defaults.
        /// </summary>
        public LiveActivityExtraData(LiveActivityType liveActivityType, NodeType nodeType)
        {
            LiveActivityType = liveActivityType;
            NodeType = nodeType;
        }

        /// <summary>
        /// Indicates whether the Live Activity was found
        /// </summary>
        [DataMember]
        public bool FoundActivity { get; set; }

        /// <summary>
        /// The activity status
        /// </summary>
        [DataMember]
        public LiveActivityStatus ActivityStatus { get; set; }

        /// <summary>
        /// The saved activity XML. This could be either be a record or field XML
        /// </summary>
        [DataMember]
        public string SavedActivityXml { get; set; }

        /// <summary>
        /// This is set through the type constructor and left at its default by the status
        /// constructor.
        /// </summary>
        [DataMember] public NodeType NodeType { get; set; }

        [DataMember] public LiveActivityType LiveActivityType { get; set; }
    }
}
