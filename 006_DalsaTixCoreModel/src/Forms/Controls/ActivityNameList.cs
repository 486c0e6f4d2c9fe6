/*
 * A serializable holder for a string array of activity names and a string filtering flag. The
 * constructor and the deserialization hook both run Initialize, which sets nothing, so every
 * member stays null until it is assigned.
 */
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class ActivityNameList
    {
        private string[] activityName;
        private string allowNoFiltering;

        /// <summary>
        /// Initializes a new instance of the ActivityNameList class.
        /// </summary>
        public ActivityNameList()
        {
            this.Initialize();
        }

        /// <summary>
        /// The getter hands out the stored array itself, so changes a caller makes to its elements
        /// show up in this object.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819", Justification = "This should be an arrray")]
        [DataMember]
        public string[] ActivityName
        {
            get { return activityName; }
            set { activityName = value; }
        }

        [DataMember]
        public string AllowNoFiltering
        {
            set { allowNoFiltering = value; }
            get { return allowNoFiltering; }
        }


        //Initialize
        private void Initialize()
        {
        }


        /// <summary>
        /// The deserialization hook for the ActivityNameList class
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }


    }
}
