namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents a redaction annotation data.
    /// </summary>
    [DataContract]
    public class RedactionAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RedactionAnnotationData"/> class.
        /// </summary>
        public RedactionAnnotationData()
            : base()
        {
            // Setup is shared with deserialization so Fill and Outline always start defined.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the background color of this data.
        /// </summary>
        [DataMember]
        public Color Fill { get; set; }

        /// <summary>
        /// Gets or sets the AnnotationPen that determines the appearance of this data.
        /// </summary>
        [DataMember]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Initializes various properties of this class.
        /// </summary>
        private void Initialize()
        {
            // The default fill is the empty zero-value Color. A redaction deserialized without
            // Fill keeps that value.
            this.Fill = new Color();
            this.Outline = new AnnotationPen();
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // This runs before members are set. Values present in the payload overwrite these
            // defaults, and absent ones keep them.
            this.Initialize();
        }
    }
}
