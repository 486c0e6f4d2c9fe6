namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// This represents a text annotation data.
    /// </summary>
    [DataContract]
    public class TextAnnotationData : AnnotationData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextAnnotationData"/> class.
        /// </summary>
        public TextAnnotationData()
            : base()
        {
            // Setup is shared with deserialization. Text is left unset, so it can be null.
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the value that determines the contents of the text annotation.
        /// </summary>
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the background color of this text annotation.
        /// </summary>
        [DataMember]
        public Color Fill { get; set; }

        /// <summary>
        /// Gets or sets the AnnotationPen that determines the appearance of this text annotation.
        /// </summary>
        [DataMember]
        public AnnotationPen Outline { get; set; }

        /// <summary>
        /// Gets or sets the color and the font of the text that represents the contents of the text annotation.
        /// </summary>
        [DataMember]
        public AnnotationFont Font { get; set; }

        /// <summary>
        /// Initializes various properties of this class.
        /// </summary>
        private void Initialize()
        {
            // Fill, Outline and Font get defaults, but Text does not. Code rendering this
            // annotation must handle a null Text.
            this.Fill = new Color();
            this.Outline = new AnnotationPen();
            // Font is a reference member. Without this default, a payload lacking it would leave
            // Font null.
            this.Font = new AnnotationFont();
        }

        /// <summary>
        /// Performs necessary initializations during the first step of deserialization.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The constructor does not run on deserialization, so the defaults are reapplied here
            // before the payload values are read.
            this.Initialize();
        }
    }
}
