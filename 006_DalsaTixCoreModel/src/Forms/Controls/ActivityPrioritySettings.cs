using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class ActivityPrioritySettings
    {
        private string priority;
        private string userChangeable;

        /// <summary>
        /// Initializes a new instance of the ActivityPrioritySettings class.
        /// </summary>
        public ActivityPrioritySettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Priority and UserChangeable are free strings that nothing here parses or validates. Both
        /// are null until set, since Initialize assigns nothing.
        /// </summary>
        [DataMember]
        public string Priority
        {
            set { priority = value; }
            get { return priority; }
        }

        [DataMember]
        public string UserChangeable
        {
            set { userChangeable = value; }
            get { return userChangeable; }
        }


        //Initialize
        private void Initialize()
        {
        }


        /// <summary>
        /// The deserialization hook for the ActivityPrioritySettings class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }


    }
}
