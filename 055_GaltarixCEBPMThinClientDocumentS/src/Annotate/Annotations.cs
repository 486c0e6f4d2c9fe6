/*
 * Data contracts for page annotations: the four annotation kinds derived from BaseAnnotation
 * (freehand, text, line and rectangle), plus the colour, pen, cap and font types they are built
 * from. Every member marked DataMember is part of the serialized contract, and the classes are
 * also Serializable. FreehandAnnotation and AnnotationOutline fill their list and nested objects
 * in their constructors. The other classes leave their reference members null until they are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Annotate
{
    /// <summary>A stroke drawn by hand through its points.</summary>
    [Serializable]
    [DataContract]
    public class FreehandAnnotation : BaseAnnotation
    {
        /// <summary>
        /// Points starts as an empty list, so a new stroke can be added to without a null check.
        /// The data contract serializer does not run constructors, so a received stroke without
        /// Points can still hold null.
        /// </summary>
        public FreehandAnnotation()
        {
            Points = new List<PointF>();
        }

        [DataMember]
        public List<PointF> Points { get; set; }
    }

    /// <summary>A box of text.</summary>
    [Serializable]
    [DataContract]
    public class TextAnnotation : BaseAnnotation
    {
        [DataMember]
        public string Text { get; set; }

        /// <summary>
        /// Fill and Font have no default, so both are null on a new text annotation.
        /// </summary>
        [DataMember]
        public AnnotationColor Fill { get; set; }

        [DataMember]
        public AnnotationTextFont Font { get; set; }
    }

    /// <summary>A straight line, with a cap at each end.</summary>
    [Serializable]
    [DataContract]
    public class LineAnnotation : BaseAnnotation
    {
        /// <summary>
        /// Both points are PointF structs with no explicit default, so a new line runs from (0, 0)
        /// to (0, 0).
        /// </summary>
        [DataMember]
        public PointF StartPoint { get; set; }

        [DataMember]
        public PointF EndPoint { get; set; }
    }

    /// <summary>A filled rectangle: a highlight or a redaction.</summary>
    [Serializable]
    [DataContract]
    public class RectangleAnnotation : BaseAnnotation
    {
        /// <summary>
        /// Fill is null on a new rectangle, as nothing here creates it.
        /// </summary>
        [DataMember]
        public AnnotationColor Fill { get; set; }
    }

    /// <summary>A colour by its channels.</summary>
    [Serializable]
    [DataContract]
    public class AnnotationColor
    {
        /// <summary>
        /// Each channel is a byte from 0 to 255. A new colour has all four channels at 0, which
        /// with Alpha at 0 is fully transparent black.
        /// </summary>
        [DataMember]
        public byte Alpha { get; set; }

        [DataMember]
        public byte Red { get; set; }

        [DataMember]
        public byte Green { get; set; }

        [DataMember]
        public byte Blue { get; set; }
    }

    /// <summary>The pen an annotation is drawn with.</summary>
    [Serializable]
    [DataContract]
    public class AnnotationOutline
    {
        public AnnotationOutline()
        {
            // The pen gets a colour and two caps up front, so callers can set Color.Red or
            // StartCap.Style directly; Width stays 0.
            Color = new AnnotationColor();
            StartCap = new AnnotationOutlineCap();
            EndCap = new AnnotationOutlineCap();
        }

        [DataMember]
        public AnnotationColor Color { get; set; }

        [DataMember]
        public float Width { get; set; }

        [DataMember]
        public AnnotationOutlineCap StartCap { get; set; }

        [DataMember]
        public AnnotationOutlineCap EndCap { get; set; }
    }

    /// <summary>The end of a line.</summary>
    [Serializable]
    [DataContract]
    public class AnnotationOutlineCap
    {
        [DataMember]
        public AnnotationLineCapStyle Style { get; set; }

        [DataMember]
        public SizeF Size { get; set; }
    }

    /// <summary>The font of a text annotation.</summary>
    [Serializable]
    [DataContract]
    public class AnnotationTextFont
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public float Size { get; set; }

        [DataMember]
        public bool Bold { get; set; }

        [DataMember]
        public bool Italic { get; set; }

        /// <summary>
        /// The text colour is separate from TextAnnotation.Fill, and it is null until set because
        /// no constructor creates it.
        /// </summary>
        [DataMember]
        public AnnotationColor Color { get; set; }
    }

    /// <summary>The shape at an end of a line.</summary>
    public enum AnnotationLineCapStyle
    {
        /// <summary>
        /// Values are serialized by name, so renaming or removing one breaks reading data written
        /// with it. NoAnchor is the first value, which makes it the default Style (0) of a new
        /// AnnotationOutlineCap.
        /// </summary>
        [EnumMember]
        NoAnchor,
        [EnumMember]
        ArrowAnchor,
        [EnumMember]
        RoundAnchor,
        [EnumMember]
        RectangularAnchor,
        [EnumMember]
        DiamondAnchor,
        [EnumMember]
        Round,
        [EnumMember]
        Square,
        [EnumMember]
        Flat,
        [EnumMember]
        OpenArrow,
        [EnumMember]
        ClosedArrow
    }
}
