// Stand-in for Atalasoft DotAnnotate (Atalasoft.Annotate), the annotations of Atalasoft DotImage
// (see AtalaImage.cs): rectangle and text annotations and their rendering with System.Drawing, and
// the data of the line, freehand and note annotations that the web document viewer (see
// WebDocumentViewer.cs) sends (these are not rendered here).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Atalasoft.Annotate.Renderer;

namespace Atalasoft.Annotate
{
    public abstract class AnnotationData
    {
        public PointF Location { get; set; }

        public SizeF Size { get; set; }

        /// <summary>Degrees clockwise around the centre.</summary>
        public float Rotation { get; set; }

        public AnnotationIdentifier AnnotationId { get; set; }

        private readonly Dictionary<string, string> extraProperties = new Dictionary<string, string>();

        /// <summary>The rectangle the annotation covers (before rotation).</summary>
        public RectangleF Bounds
        {
            get { return new RectangleF(Location, Size); }
        }

        /// <summary>Named text values that travel with the annotation (e.g. "author", "text").</summary>
        public string GetExtraProperty(string name)
        {
            string value;
            return extraProperties.TryGetValue(name, out value) ? value : null;
        }

        public void SetExtraProperty(string name, string value)
        {
            extraProperties[name] = value;
        }

        public Dictionary<string, string> GetAllExtraProperties()
        {
            return new Dictionary<string, string>(extraProperties);
        }
    }

    /// <summary>An annotation that carries text (a note).</summary>
    public class TextData : AnnotationData
    {
        public string Text { get; set; }

        public AnnotationFont Font { get; set; }

        /// <summary>The colour of the text.</summary>
        public AnnotationBrush FontBrush { get; set; }

        public AnnotationBrush Fill { get; set; }

        public AnnotationPen Outline { get; set; }
    }

    /// <summary>The id of an annotation: a number, or a Guid where the viewer gives its annotations Guids.</summary>
    public struct AnnotationIdentifier
    {
        private readonly float number;
        private readonly Guid guid;

        private AnnotationIdentifier(float number, Guid guid)
        {
            this.number = number;
            this.guid = guid;
        }

        public static implicit operator AnnotationIdentifier(float number)
        {
            return new AnnotationIdentifier(number, Guid.Empty);
        }

        public static implicit operator AnnotationIdentifier(Guid guid)
        {
            return new AnnotationIdentifier(0f, guid);
        }

        /// <summary>The number of the id; 0 for a Guid id.</summary>
        public static implicit operator float(AnnotationIdentifier id)
        {
            return id.number;
        }

        /// <summary>The Guid of the id; Guid.Empty for a number id.</summary>
        public static explicit operator Guid(AnnotationIdentifier id)
        {
            return id.guid;
        }

        /// <summary>Reads an id written by <see cref="ToString"/>.</summary>
        public static AnnotationIdentifier Parse(string value)
        {
            Guid guid;
            if (Guid.TryParse(value, out guid))
                return guid;
            return string.IsNullOrEmpty(value) ? 0f : float.Parse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return guid != Guid.Empty ? guid.ToString() : number.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public class AnnotationFont
    {
        public string Name { get; set; }

        /// <summary>The size in points.</summary>
        public float Size { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Underline { get; set; }

        public bool Strikeout { get; set; }

        /// <summary>Whether the font is checked to be installed before it is used.</summary>
        public bool CheckFontAvailability { get; set; }
    }

    /// <summary>The shape at an end of a line.</summary>
    public enum AnnotationLineCapStyle
    {
        Flat,
        Round,
        Square,
        OpenArrow,
        ClosedArrow
    }

    public class AnnotationLineCap
    {
        public AnnotationLineCap(AnnotationLineCapStyle style, SizeF size)
        {
            Style = style;
            Size = size;
        }

        public AnnotationLineCapStyle Style { get; private set; }

        public SizeF Size { get; private set; }
    }

    public class LineData : AnnotationData
    {
        public PointF StartPoint { get; set; }

        public PointF EndPoint { get; set; }

        public AnnotationPen Outline { get; set; }
    }

    /// <summary>A line drawn by hand through its points.</summary>
    public class FreehandData : AnnotationData
    {
        public FreehandData(PointF[] points)
        {
            Points = points ?? new PointF[0];
        }

        public PointF[] Points { get; private set; }

        public AnnotationPen Outline { get; set; }

        public AnnotationBrush Fill { get; set; }
    }

    /// <summary>An annotation shown as an image that the viewer holds (e.g. a note icon).</summary>
    public class ReferencedImageData : AnnotationData
    {
    }

    public class AnnotationDataCollection : System.Collections.ObjectModel.Collection<AnnotationData>
    {
    }

    /// <summary>A layer of annotations: one page's annotations.</summary>
    public class LayerData : AnnotationData
    {
        public LayerData()
        {
            Items = new AnnotationDataCollection();
        }

        public AnnotationDataCollection Items { get; private set; }
    }

    /// <summary>An annotation that marks what is under it and may let it show through.</summary>
    public interface IHighlighter
    {
        bool Translucent { get; }
    }

    public class AnnotationBrush
    {
        public AnnotationBrush(Color color)
        {
            Color = color;
        }

        public Color Color { get; private set; }
    }

    public class AnnotationPen
    {
        public AnnotationPen(Color color, float width)
        {
            Color = color;
            Width = width;
        }

        public Color Color { get; private set; }

        public float Width { get; private set; }

        public AnnotationLineCap StartCap { get; set; }

        public AnnotationLineCap EndCap { get; set; }
    }

    public class RectangleData : AnnotationData
    {
        public RectangleData()
        {
        }

        public RectangleData(RectangleF bounds, AnnotationBrush fill)
        {
            Location = bounds.Location;
            Size = bounds.Size;
            Fill = fill;
        }

        public AnnotationBrush Fill { get; set; }

        public AnnotationPen Outline { get; set; }
    }

    public enum AnnotationUnit
    {
        Pixel
    }

    /// <summary>A bitmap that annotations are rendered on.</summary>
    public class AnnotationImage
    {
        public AnnotationImage(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        internal Bitmap Bitmap { get; private set; }
    }
}

namespace Atalasoft.Annotate.Renderer
{
    public enum RenderDevice
    {
        Printer,
        Display,
    }

    /// <summary>Where and how annotations are rendered.</summary>
    public class RenderEnvironment
    {
        public RenderEnvironment(AnnotationImage image, PointF scale, AnnotationUnit unit, Matrix transform)
        {
            Image = image;
            Scale = scale;
            Transform = transform;
        }

        public RenderEnvironment(RenderDevice device, Graphics graphics, PointF scale, AnnotationUnit unit, Matrix transform, PointF resolution)
        {
            Graphics = graphics;
            Scale = scale;
            Transform = transform;
        }

        internal AnnotationImage Image { get; private set; }

        internal Graphics Graphics { get; private set; }

        internal PointF Scale { get; private set; }

        internal Matrix Transform { get; private set; }
    }

    public interface IAnnotationRenderer
    {
        void RenderAnnotation(AnnotationData data, RenderEnvironment environment);
    }

    /// <summary>The renderers by annotation type.</summary>
    public static class AnnotationRenderers
    {
        private static readonly Dictionary<Type, IAnnotationRenderer> Renderers = new Dictionary<Type, IAnnotationRenderer>
        {
            { typeof(RectangleData), new RectangleRenderer() },
            { typeof(TextData), new RectangleRenderer() }
        };

        /// <summary>Whether annotations of the type have a renderer.</summary>
        public static bool Has(Type annotationType)
        {
            return Renderers.ContainsKey(annotationType);
        }

        public static IAnnotationRenderer Get(Type annotationType)
        {
            IAnnotationRenderer renderer;
            if (!Renderers.TryGetValue(annotationType, out renderer))
                throw new NotSupportedException("No renderer for annotations of type " + annotationType.Name + ".");
            return renderer;
        }

        /// <summary>Draws a rectangle, or a text annotation's box and then its text in it (the font by default sans-serif, 12 points).</summary>
        private sealed class RectangleRenderer : IAnnotationRenderer
        {
            public void RenderAnnotation(AnnotationData data, RenderEnvironment environment)
            {
                var text = data as TextData;
                var rectangle = text == null ? (RectangleData)data : new RectangleData(text.Bounds, text.Fill) { Outline = text.Outline, Rotation = text.Rotation };
                Graphics graphics = environment.Graphics ?? Graphics.FromImage(environment.Image.Bitmap);
                GraphicsState state = graphics.Save();
                try
                {
                    if (environment.Transform != null)
                        graphics.MultiplyTransform(environment.Transform);
                    graphics.ScaleTransform(environment.Scale.X, environment.Scale.Y);
                    var bounds = new RectangleF(rectangle.Location, rectangle.Size);
                    if (rectangle.Rotation != 0)
                    {
                        graphics.TranslateTransform(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
                        graphics.RotateTransform(rectangle.Rotation);
                        graphics.TranslateTransform(-(bounds.X + bounds.Width / 2), -(bounds.Y + bounds.Height / 2));
                    }

                    if (rectangle.Fill != null)
                    {
                        using (var brush = new SolidBrush(rectangle.Fill.Color))
                            graphics.FillRectangle(brush, bounds);
                    }

                    if (rectangle.Outline != null && rectangle.Outline.Color.A > 0)
                    {
                        using (var pen = new Pen(rectangle.Outline.Color, rectangle.Outline.Width))
                            graphics.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                    }

                    if (text != null && !string.IsNullOrEmpty(text.Text) && text.FontBrush != null)
                    {
                        using (var font = new Font(text.Font != null && text.Font.Name != null ? text.Font.Name : FontFamily.GenericSansSerif.Name, text.Font != null && text.Font.Size > 0 ? text.Font.Size : 12f))
                        using (var brush = new SolidBrush(text.FontBrush.Color))
                            graphics.DrawString(text.Text, font, brush, bounds);
                    }
                }
                finally
                {
                    graphics.Restore(state);
                    if (environment.Graphics == null)
                        graphics.Dispose();
                }
            }
        }
    }
}
