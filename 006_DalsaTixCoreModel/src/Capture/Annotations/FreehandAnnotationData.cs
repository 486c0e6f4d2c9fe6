namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Runtime.Serialization;
    using System.Windows;
    using System.Collections.Generic;

    /// <summary>
    /// This represents a freehand annotation data.
    /// </summary>
    [DataContract]
    public class FreehandAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FreehandAnnotationData"/> class.
        /// </summary>
        public FreehandAnnotationData()
            : base()
        {
            // The setup gives a new instance a non-null pen and point list.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the AnnotationPen that determines the appearance of this data.
        /// </summary>
        [DataMember]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Gets or sets the points.
        /// </summary>
        [DataMember]
        public List<Point> Points { get; set; }

        /// <summary>
        /// Initializes various properties of this class.
        /// </summary>
        private void Initialize()
        {
            // The defaults are assigned before members are read. Outline and Points stay non-null
            // when the payload omits them, and are replaced when it includes them.
            this.Outline = new AnnotationPen();
            this.Points = new List<Point>();
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor does not run during deserialization. Without this call, omitted
            // Outline or Points would be null.
            this.Initialize();
        }
    }
}
