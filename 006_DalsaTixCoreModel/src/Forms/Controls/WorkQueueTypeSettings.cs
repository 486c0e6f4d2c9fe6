/*
 * Carries a WorkQueueType string and a UserChangeable string as a data contract; both are null
 * until set and are stored without parsing or checks.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class WorkQueueTypeSettings
    {
        public WorkQueueTypeSettings()
        {
            this.Initialize();
        }

        string userChangeable;
        [DataMember()]
        public string UserChangeable
        {
            // UserChangeable is kept as text rather than as a bool, so any meaning of its value is
            // worked out by the caller.
            get { return this.userChangeable; }
            set { this.userChangeable = value; }
        }


        string workQueueType;
        [DataMember()]
        public string WorkQueueType
        {
            get { return this.workQueueType; }
            set { this.workQueueType = value; }
        }


        #region Initialization/Constructor
        void Initialize()
        { }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
    }
}
