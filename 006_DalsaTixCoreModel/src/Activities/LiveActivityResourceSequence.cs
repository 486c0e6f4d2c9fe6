using System.Runtime.Serialization;
using System.Security.Permissions;
using Agility.Common;

using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    ///    For holding Resource sequence information
    /// </summary>
    [DataContractAttribute(IsReference = true, Namespace=Constants.TaldeRoNamespace)]
    public class LiveActivityResourceSequence
    {
        /// <summary>
        /// Set here and again in Initialize; the constructor path sets it twice, but
        /// deserialization only runs Initialize.
        /// </summary>
        private ActivityResourceCollection activityResources = new ActivityResourceCollection();

        /// <summary>
        /// Constructor
        /// </summary>
        public LiveActivityResourceSequence()
        {
            // The serializer does not run this constructor, so the same defaults are also set in
            // OnDeserializing.
            Initialize();
        }

        /// <summary>
        ///   Gets or sets the activity(activity resources) list
        /// </summary>
        /// <value>The LiveActivityResourceSequence collection.</value>
        [DataMember]
        public ActivityResourceCollection ActivityResources
        {
            get
            {
                return activityResources;
            }
            set
            {
                activityResources = value;
            }
        }

        /// <summary>
        /// 0 means no embedded processes, -1 means remove on unlock, and a value above 0 means an
        /// embedded process is active.
        /// </summary>
        private short embeddedProcessCount;
        /// <summary>
        ///   Gets or sets a EmbeddedProcesseCount
        ///   Default value of 0 (no embedded procs). If it is -1 then Remove on Unlock task,
        ///   greater than 0, then processs has active embedded process 
        /// </summary>
        /// <value>The embedded process count.</value>
        [DataMember]
        public short EmbeddedProcessCount
        {
            get
            {
                return embeddedProcessCount;
            }
            set
            {
                embeddedProcessCount = value;
            }
        }

        /// <summary>
        /// Shared by the constructor and OnDeserializing so both creation paths start from the same
        /// defaults.
        /// </summary>
        private void Initialize()
        {
            embeddedProcessCount = 0;
            activityResources = new ActivityResourceCollection();
        }

        /// <summary>
        /// DataContractSerializer skips constructors and field initializers, so without this a
        /// member missing from the payload would stay null or zero instead of the defaults.
        /// </summary>
        [OnDeserializing] 
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
