namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents a highlight annotation data.
    /// </summary>
    [DataContract]
    public class HighlightAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HighlightAnnotationData"/> class.
        /// </summary>
        public HighlightAnnotationData()
            : base()
        {
            // Setup is shared with deserialization so both paths start from the same Fill.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the fill of this annotation.
        /// </summary>
        [DataMember]
        public Color Fill { get; set; }

        /// <summary>
        /// Initializes various properties of this class.
        /// </summary>
        private void Initialize()
        {
            // new Color() is the empty color with all channels zero, not a named color. Code
            // reading Fill should not assume it is visible.
            this.Fill = new Color();
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This restores the default Fill before members are read, because the constructor is
            // bypassed.
            this.Initialize();
        }
    }
}
