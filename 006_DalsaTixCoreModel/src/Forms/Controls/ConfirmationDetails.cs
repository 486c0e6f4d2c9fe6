using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    /// <summary>
    /// Represents the configuration details for the control confirmation prompt.
    /// </summary>
    [DataContract]
    public class ConfirmationDetails
    {
        /// <summary>
        /// All fields start at their type defaults: Show is false, DynamicMessageType is 0 (Text),
        /// and Message and Source are null, since Initialize sets nothing.
        /// </summary>
        private string message;
        private bool show;
        private string source;
        private short dynamicMessageType;

        public ConfirmationDetails()
        {
            this.Initialize();
        }

        [DataMember]
        public string Message
        {
             set { message = value; }
             get { return message; }
        }

        [DataMember]
        public bool Show
        {
            set { show = value; }
            get { return show; }
        }

        [DataMember]
        public string Source
        {
            set { source = value; }
            get { return source; }
        }

        /// <summary>
        /// Gets or sets whether the dynamic confirmation message is a "text" or "link" type message
        /// </summary>
        /// <value>
        /// 0 - Text<br />
        /// 1 - Link
        /// </value>
        [DataMember]
        public short DynamicMessageType
        {
            // There is no range check, so values other than 0 and 1 are stored as given.
            set 
            {
              if (this.dynamicMessageType != value)
                {
                    this.dynamicMessageType = value;
                }
            }
            get { return dynamicMessageType; }
        }

        //Initialize
        private void Initialize()
        {

        }


        /// <summary>
        /// The deserialization hook for the ConfirmationDetails class. This method will simply call the initialization method.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

    }
}
