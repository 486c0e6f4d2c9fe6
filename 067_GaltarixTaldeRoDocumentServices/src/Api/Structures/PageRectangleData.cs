/*
 * Carries one rectangle: its page index, integer position and size, its colour, and an optional
 * annotation id. The class is marked Serializable so it can be serialized as a whole.
 */
using System;
using System.Drawing;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// A coloured rectangle on a document page, such as a mask or a redaction.
    /// </summary>
    [Serializable]
    public class PageRectangleData
    {
        /// <summary>
        /// Copies each argument into its property without checks, so zero or negative sizes pass
        /// through unchanged.
        /// </summary>
        public PageRectangleData(int pageIndex, int top, int left, int height, int width, Color color, float? annotationId)
        {
            PageIndex = pageIndex;
            Top = top;
            Left = left;
            Height = height;
            Width = width;
            Color = color;
            AnnotationId = annotationId;
        }

        public int PageIndex { get; set; }
        public int Top { get; set; }
        public int Left { get; set; }
        public int Height { get; set; }
        public int Width { get; set; }
        public Color Color { get; set; }
        public float? AnnotationId { get; set; }
    }
}
