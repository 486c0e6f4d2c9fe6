using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract]
    public class CalendarDefaultValue
    {
        private string defaultValue;
        private bool allowNulls;

        /// <summary>
        /// Initializes a new instance of the CalendarDefaultValue class.
        /// </summary>
        public CalendarDefaultValue()
        {
            this.Initialize();
        }

        /// <summary>
        /// Stored as raw text and not parsed as a date here, so any string, including null, is
        /// accepted.
        /// </summary>
        [DataMember]
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        /// <summary>
        /// Defaults to false, both when constructed and when absent from a deserialized payload.
        /// </summary>
        [DataMember]
        public bool AllowNulls
        {
            get { return allowNulls; }
            set { allowNulls = value; }
        }

        //Initialize
        private void Initialize()
        {
         

        }

        /// <summary>
        /// The deserialization hook for the CalendarDefaultValue class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        
    }
}
