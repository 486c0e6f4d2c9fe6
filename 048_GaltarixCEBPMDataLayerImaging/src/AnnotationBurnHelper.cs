/*
 * Burns annotations into a copy of an image so that the source image is not drawn on.
 * BurnAnnotations makes the copy, converting it to 24-bit BGR first if its pixel format is not one
 * of three accepted colour formats. It then hands each annotation to BurnAnnotationOntoImage,
 * which picks one of two rendering paths: translucent highlighters are rendered onto a bitmap copy
 * that is overlaid back, and every other annotation is drawn straight onto the image's Graphics.
 * The same transform is passed to every annotation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Drawing2D;

using Atalasoft.Annotate;
using Atalasoft.Annotate.Renderer;
using Atalasoft.Imaging;
using Atalasoft.Imaging.ImageProcessing;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    internal static class AnnotationBurnHelper
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Arguments validation is done via calling function.")]
        internal static AtalaImage BurnAnnotations(IEnumerable<AnnotationData> annotations, AtalaImage image, Matrix transformForAnnotations)
        {
            // The image is checked before the annotations, so a null image fails even when there
            // is nothing to burn.
            if (image == null)
            {
                throw new ArgumentNullException("image");
            }

            if (annotations == null)
            {
                // A null annotation list still returns a new clone rather than the input, and
                // keeps its pixel format as it is.
                return (AtalaImage)(image.Clone());
            }

            // A 1-bit or 8-bit image, for example, is not in the accepted list, so it goes through
            // MakeImageBurnable and is drawn on as 24bpp BGR.
            AtalaImage imageClone = IsBurnableImage(image)
                ? (AtalaImage)image.Clone()
                : MakeImageBurnable(image);

            // Annotations are drawn in enumeration order, so later ones cover earlier ones where
            // they overlap; an empty sequence returns the copy unchanged.
            foreach (var annotation in annotations)
            {
                BurnAnnotationOntoImage(annotation, imageClone, transformForAnnotations);
            }

            return imageClone;
        }

        private static bool IsBurnableImage(AtalaImage image)
        {
            return image.PixelFormat == PixelFormat.Pixel24bppBgr ||
                   image.PixelFormat == PixelFormat.Pixel32bppBgra ||
                   image.PixelFormat == PixelFormat.Pixel32bppBgr;
        }

        private static AtalaImage MakeImageBurnable(AtalaImage image)
        {
            return new ChangePixelFormatCommand(PixelFormat.Pixel24bppBgr).Apply(image).Image;
        }

        private static bool IsAnnotationTranslucent(AnnotationData data)
        {
            // Only highlighters whose Translucent flag is set take the overlay path; a
            // non-translucent highlighter is drawn directly like any other annotation.
            return (data is IHighlighter) && (data as IHighlighter).Translucent;
        }

        private static void BurnAnnotationOntoImage(AnnotationData data, AtalaImage image, Matrix transform)
        {
            if (IsAnnotationTranslucent(data))
            {
                BurnTranslucentAnnotationOntoImage(data, image, transform);
                return;
            }

            BurnNonTranslucentAnnotationOntoImage(data, image, transform);
        }

        private static void BurnTranslucentAnnotationOntoImage(AnnotationData data, AtalaImage image, Matrix transform)
        {
            // The annotation is rendered onto a Bitmap made from the current image, which already
            // carries the earlier burns, not onto the image itself.
            var annotationBitmap = image.ToBitmap();
            try
            {
                var renderer = AnnotationRenderers.Get(data.GetType());
                renderer.RenderAnnotation(data, new RenderEnvironment(new AnnotationImage(annotationBitmap), new System.Drawing.PointF(1, 1), AnnotationUnit.Pixel, transform));
            }
            catch (Exception)
            {
                // If rendering throws, the bitmap is released here before rethrowing, because the
                // conversion and overlay below are never reached.
                annotationBitmap.Dispose();
                throw;
            }

            using (AtalaImage annotationImage = AtalaImage.FromBitmap(annotationBitmap, true))
            {
                // Overlaid at the origin; the bitmap was made from this same image, so the two
                // line up pixel for pixel.
                var command = new OverlayCommand(annotationImage, System.Drawing.Point.Empty);
                command.Apply(image);
            }
        }

        private static void BurnNonTranslucentAnnotationOntoImage(AnnotationData data, AtalaImage image, Matrix transform)
        {
            using (var graphics = image.GetGraphics())
            {
                var renderer = AnnotationRenderers.Get(data.GetType());
                // Rendered as a printer device with scale 1, pixel units and the image's X and Y
                // resolution, onto a Graphics that is disposed when the block ends.
                renderer.RenderAnnotation(data, new RenderEnvironment(RenderDevice.Printer, graphics, new System.Drawing.PointF(1, 1), AnnotationUnit.Pixel, transform, new System.Drawing.PointF(image.Resolution.X, image.Resolution.Y)));
            }
        }
    }
}
