using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Annotate
{
    /// <summary>
    /// The base of the drawn annotations of a document page.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(FreehandAnnotation))]
    [KnownType(typeof(TextAnnotation))]
    [KnownType(typeof(LineAnnotation))]
    [KnownType(typeof(RectangleAnnotation))]
    public abstract class BaseAnnotation
    {
        protected BaseAnnotation()
        {
            ExtraProperties = new Dictionary<string, string>();
        }

        [DataMember]
        public Guid? AnnotationId { get; set; }

        [DataMember]
        public PointF Location { get; set; }

        [DataMember]
        public SizeF Size { get; set; }

        /// <summary>Degrees clockwise around the centre.</summary>
        [DataMember]
        public float Rotation { get; set; }

        [DataMember]
        public AnnotationOutline Outline { get; set; }

        /// <summary>Named values the viewer keeps with the annotation, such as "annotationType".</summary>
        [DataMember]
        public Dictionary<string, string> ExtraProperties { get; set; }

        /// <summary>
        /// Gets an extra property, or null when the annotation has none of that name.
        /// </summary>
        public string GetExtraProperty(string name)
        {
            string value;
            return ExtraProperties != null && ExtraProperties.TryGetValue(name, out value) ? value : null;
        }
    }
}
