using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    [DataContract]
    public class GenerativeAIDebugInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerativeAIDebugInfo"/> class.
        /// </summary>
        public GenerativeAIDebugInfo()
        {
            // inialize variables
            Initialize();  
        }        

        /// <summary>
        /// Gets or sets the InputData.
        /// </summary>
        [DataMember]
        public string InputData { get; set; }

        /// <summary>
        /// Gets or sets ResponseData
        /// </summary>
        [DataMember]
        public string ResponseData { get; set; }
      
        /// <summary>
        /// Called only from the constructor. There is no OnDeserializing hook, so a deserialized
        /// instance missing either member holds null, not an empty string.
        /// </summary>
        private void Initialize()
        {
            InputData = string.Empty;
            ResponseData = string.Empty;
        }
    }
}
