/*
 * Plain annotation data objects: a page index with a position and size, plus the font, pen and
 * line-cap settings used for drawing, all kept as data contracts. Each class sets its defaults in
 * a private Initialize that runs from the constructor and from an OnDeserializing callback. The
 * callback is needed because data-contract deserialization creates the object without running its
 * constructor, so members missing from the stream get their default rather than a zeroed or null
 * value.
 */
namespace DalsaTix.Core.Model.Capture.Annotations
{
    using System.Xml.Serialization;   
    using System.Runtime.Serialization;
    using System.Drawing;

    /// <summary>
    /// The XmlInclude and KnownType pairs list the concrete subclasses so that both the XML
    /// serializer and the data-contract serializer can write and read them through an
    /// AnnotationData reference. A new subclass needs both attributes here to round-trip.
    /// </summary>
    [DataContract]    
    [XmlInclude(typeof(LineAnnotationData))]
    [KnownType(typeof(LineAnnotationData))]
    [XmlInclude(typeof(FreehandAnnotationData))]
    [KnownType(typeof(FreehandAnnotationData))]
    [XmlInclude(typeof(RedactionAnnotationData))]
    [KnownType(typeof(RedactionAnnotationData))]
    [XmlInclude(typeof(HighlightAnnotationData))]
    [KnownType(typeof(HighlightAnnotationData))]
    [XmlInclude(typeof(TextAnnotationData))]
    [KnownType(typeof(TextAnnotationData))]
    [XmlInclude(typeof(StickyNoteAnnotationData))]
    [KnownType(typeof(StickyNoteAnnotationData))]
    public abstract class AnnotationData
    {
        protected AnnotationData()
        {
            this.Initialize();
        }

        [DataMember]
        public int PageIndex { get; set; }

        [DataMember]
        public PointF Location { get; set; }

        [DataMember]
        public SizeF Size { get; set; }
        
        /// <summary>
        /// Resets position and size to zero. It runs before members are read during
        /// deserialization, so values from the stream overwrite these.
        /// </summary>
        private void Initialize()
        {
            this.Location = new PointF();
            this.Size = new SizeF();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
    
    [DataContract]
    public class AnnotationFont
    {
        public AnnotationFont()
        {
            this.Initialize();
        }

        [DataMember]
        public bool Bold { get; set; }

        [DataMember]
        public bool Italic { get; set; }

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public float Size { get; set; }

        /// <summary>
        /// Name is not set here, so it stays null unless it is assigned or read from the stream.
        /// </summary>
        private void Initialize()
        {
            this.Color = new Color();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    [DataContract]
    public class AnnotationLineCap
    {
        public AnnotationLineCap()
        {
            this.Initialize();
        }

        [DataMember]
        public DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle Style { get; set; }

        [DataMember]
        public SizeF Size { get; set; }

        private void Initialize()
        {
            this.Size = new SizeF();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }

    [DataContract]
    public class AnnotationPen
    {
        public AnnotationPen()
        {
            this.Initialize();
        }

        [DataMember]
        public Color Color { get; set; }

        [DataMember]
        public float Width { get; set; }

        [DataMember]
        public AnnotationLineCap StartCap { get; set; }

        [DataMember]
        public AnnotationLineCap EndCap { get; set; }

        /// <summary>
        /// Both caps get fresh instances, so they are not null after construction or when the
        /// stream leaves them out. Each cap in turn starts with a zero size.
        /// </summary>
        private void Initialize()
        {
            this.StartCap = new AnnotationLineCap();
            this.EndCap = new AnnotationLineCap();
            this.Color = new Color();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
}
