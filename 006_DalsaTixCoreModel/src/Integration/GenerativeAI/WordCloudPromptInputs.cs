using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    /// <summary>
    /// represents the word cloud prompt inputs.
    /// </summary>
    [DataContract]
    public class WordCloudPromptInputs
    {
        #region Constructor 

        /// <summary>
        /// Initializes a new instance of the <see cref="WordCloudPromptInputs"/> class.
        /// </summary>
        public WordCloudPromptInputs()
        {
            // initialize variables
            Initialize();
        }
        #endregion

        #region Private Variables

        /// <summary>
        /// Initialize variables
        /// </summary>
        private void Initialize()
        {
            // Document is the default only for instances built with the constructor. There is no
            // OnDeserializing hook, so DataContractSerializer leaves SourceFormat at the enum's
            // zero value when the payload omits it. The font sizes get no defaults or range checks
            // here.
            SourceFormat = WordCloudSourceFormat.Document;
        }
        #endregion

        #region  Public Properties 

        /// <summary>
        /// Gets / sets the AI provider name
        /// </summary>
        [DataMember]
        public string AIProviderName { get; set; }

        /// <summary>
        /// Gets / sets the document source
        /// </summary>
        [DataMember]
        public string DocumentSource { get; set; }

        /// <summary>
        /// Gets / sets the prompt source format
        /// </summary>
        [DataMember]
        public WordCloudSourceFormat SourceFormat { get; set; }

        /// <summary>
        /// Gets / sets the font base color
        /// </summary>
        [DataMember]
        public string FontBaseColour { get; set; }

        /// <summary>
        /// Gets / sets the font
        /// </summary>
        [DataMember]
        public string Font { get; set; }

        /// <summary>
        /// Gets / sets the max font size
        /// </summary>
        [DataMember]
        public int MaxFontSize { get; set; }

        /// <summary>
        /// Gets / sets the min font size
        /// </summary>
        [DataMember]
        public int MinFontSize { get; set; }

        #endregion
    }
}
