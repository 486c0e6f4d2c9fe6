using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Represents the runtime settings of an ExtractionActivity.
    /// </summary>
    [DataContract]
    public class ExtractionActivityRuntimeSettings : ActivitySettings
    {
        /// <summary>
        /// Default constructor for an activity runtime settings.
        /// </summary>
        public ExtractionActivityRuntimeSettings()
        {
            // Sets the same defaults that OnDeserializing applies.
            Initialize();
        }

        /// <summary>
        /// Gets or sets whether this extraction activity settings allows partial completion.
        /// </summary>
        [DataMember]
        public bool PartialCompletion { get; set; }
        
        /// <summary>
        /// Gets or sets whether this extraction activity settings should perform text extraction from pdf pages.
        /// </summary>
        [DataMember]
        public ExtractionBehaviorType PdfTextExtractionMode { get; set; }
        
        /// <summary>
        /// Gets or sets the characters that will be used to assume that words can be parsed using them.
        /// </summary>
        [DataMember]
        public string PdfTextWordSeparationChars { get; set; }
        
        /// <summary>
        /// Gets or sets the behavior for documents on exceptions.
        /// </summary>
        [DataMember]
        public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }
        
        /// <summary>
        /// Gets or sets the max number of pages that will have their content extracted. 
        /// </summary>
        [DataMember]
        public long PdfTextExtractionMaxNumberOfPages { get; set; }

        /// <summary>
        /// Shared by the constructor and deserialization so both paths start from the same
        /// defaults. Only PartialCompletion is set here; the other members keep their type
        /// defaults, such as a null separator string and a zero page limit.
        /// </summary>
        private void Initialize()
        {
            PartialCompletion = false;
        }

        /// <summary>
        /// Initializes the object after deserialization.
        /// </summary>
        /// <param name="context">Context of the deserialized object.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer never runs the constructor, so this call is what applies the
            // defaults before member values are read; a member absent from the payload keeps the
            // value Initialize set.
            Initialize();
        }
    }
}
