namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents a sticky note data.
    /// </summary>
    [DataContract]
    public class StickyNoteAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StickyNoteAnnotationData"/> class.
        /// </summary>
        public StickyNoteAnnotationData()
            : base()
        {
            // The constructor and deserialization share the same setup. The serializer skips
            // constructors, so both paths produce the same starting state.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the author.
        /// </summary>
        [DataMember]
        public string Author { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the timestamp.
        /// </summary>
        [DataMember]
        public DateTime? Timestamp { get; set; }

        /// <summary>
        /// Initializes various properties of this class.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer does not run the constructor. This hook is the only setup
            // before members are read. It currently sets nothing, so members missing from the
            // payload stay null.
            this.Initialize();
        }
    }
}
