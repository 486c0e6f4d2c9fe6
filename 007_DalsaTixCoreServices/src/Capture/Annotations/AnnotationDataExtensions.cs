using System;
using Atalasoft.Annotate;
using Galtarix.CEBPM.DataLayer.Api;

namespace DalsaTix.Core.Services.Capture.Annotations;

/// <summary>
/// Converts image viewer annotations to the data server's page annotations.
/// </summary>
internal static class AnnotationDataExtensions
{
    /// <summary>
    /// The data server annotation of an image annotation: its position on the page, and the text and
    /// author it carries as extra properties (a text annotation's own text when it has no "text").
    /// </summary>
    public static IAnnotation ConvertToDataLayer(this AnnotationData annotationData)
    {
        return new Galtarix.CEBPM.DataLayer.Implementation.Data.Annotation
        {
            Left = (int)Math.Round(annotationData.Location.X),
            Top = (int)Math.Round(annotationData.Location.Y),
            Text = annotationData.GetExtraProperty("text") ?? (annotationData as TextData)?.Text,
            Author = annotationData.GetExtraProperty("author"),
            Timestamp = DateTime.UtcNow,
        };
    }
}
