using System.Runtime.Serialization;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
    /// <summary>
    /// Used in conjunction with automation for a capture activity. An automation action must specify all of these elements
    /// </summary>
    [DataContract()]
    public class CaptureActivityNodeHelper
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CaptureActivityNodeHelper()
        {
            // Every reference and both variable collections start null and both flags start false.
            // An automation action must set all of them because nothing here supplies defaults.
            Initialize();
        }

        /// <summary>
        /// Node to be referenced
        /// </summary>
        [DataMember()]
        public NodeSummary Node { get; set; }

        /// <summary>
        /// Specify whether node to be used
        /// </summary>
        [DataMember()]
        public bool UseNode { get; set; }

        /// <summary>
        /// Process referenced
        /// </summary>
        [DataMember()]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Form referenced
        /// </summary>
        [DataMember()]
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Category referenced
        /// </summary>
        [DataMember()]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Specify whether form is quick app
        /// </summary>
        [DataMember()]
        public bool IsQuickApp { get; set; }

        /// <summary>
        /// Collection of input variables
        /// </summary>
        [DataMember()]
        public Variables.VariableCollection InputVariables { get; set; }

        /// <summary>
        /// Collection of output variables
        /// </summary>
        [DataMember()]
        public Variables.VariableCollection OutputVariables { get; set; }

        private void Initialize()
        {
        }

        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // This mirrors the constructor for deserialization, which bypasses it; members absent
            // from the payload stay null or false.
            Initialize();
        }
    }
}
