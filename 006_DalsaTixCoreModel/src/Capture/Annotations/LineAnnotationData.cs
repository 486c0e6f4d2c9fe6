namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Drawing;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Capture.Annotations;

    /// <summary>
    /// This represents a line annotation data.
    /// </summary>
    [DataContract]
    public class LineAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LineAnnotationData"/> class.
        /// </summary>
        public LineAnnotationData()
            : base()
        {
            // Setup is shared with deserialization, so a line built either way starts with points
            // and a pen.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the start point of this line.
        /// </summary>
        [DataMember]
        public PointF StartPoint { get; set; }

        /// <summary>
        /// Gets or sets the end point of this line.
        /// </summary>
        [DataMember]
        public PointF EndPoint { get; set; }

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
            // Both points default to (0,0). If the payload omits them, the line collapses to the
            // origin.
            this.StartPoint = new PointF();
            this.EndPoint = new PointF();
            // Outline is the only reference member. Without this default it would be null after
            // deserializing a payload that lacks it.
            this.Outline = new AnnotationPen();
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor is bypassed by the serializer. This call keeps Outline non-null when
            // it is missing from the data.
            this.Initialize();
        }
    }
}
