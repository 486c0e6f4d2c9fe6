using System;
using System.Drawing;
using Atalasoft.Annotate;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    /// <summary>
    /// Represents a masked area on a document.
    /// </summary>
    public class MaskArea
    {
        #region Fields

        /// <summary>
        /// Backing fields hold 0 until set, so a MaskArea made with the parameterless constructor
        /// has zero size until Width and Height are assigned, even though the setters reject 0.
        /// </summary>
        private int _left;
        private int _top;
        private int _width;
        private int _height;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskArea"/> class.
        /// </summary>
        public MaskArea()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskArea"/> class.
        /// </summary>
        /// <param name="left">Area left coordinate.</param>
        /// <param name="top">Area top coordinate.</param>
        /// <param name="width">Area width.</param>
        /// <param name="height">Area height.</param>
        /// <param name="maskColor">Area color.</param>
        public MaskArea(Int32 left, Int32 top, Int32 width, Int32 height, Color maskColor)
        {
            // Assigned through the validating setters, so bad arguments throw
            // ArgumentOutOfRangeException here.
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            MaskColor = maskColor;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskArea"/> class.
        /// </summary>
        /// <param name="left">Area left coordinate.</param>
        /// <param name="top">Area top coordinate.</param>
        /// <param name="width">Area width.</param>
        /// <param name="height">Area height.</param>
        /// <param name="maskColor">Area color.</param>
        /// <param name="maskAreaId">The area identifier.</param>
        public MaskArea(Int32 left, Int32 top, Int32 width, Int32 height, Color maskColor, float? maskAreaId)
        {
            Left = left;
            Top = top;
            Width = width;
            Height = height;
            MaskColor = maskColor;
            MaskAreaId = maskAreaId;
        }
        #endregion

        /// <summary>
        /// Gets and sets mask color.
        /// </summary>
        public Color MaskColor { get; set; }

        #region Properties

		/// <summary>
        /// Gets and sets left coordinate for a masked area.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Int32 Left
        {
            get { return _left; }
            set
            {
                // The origin may be zero but not negative, so an area always starts inside the
                // positive quadrant.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _left = value;
            }
        }

        /// <summary>
        /// Gets and sets top coordinate for a masked area.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Int32 Top
        {
            get { return _top; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _top = value;
            }
        }

        /// <summary>
        /// Gets and sets a width for a masked area.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Int32 Width
        {
            get { return _width; }
            set
            {
                // Width must be at least 1 pixel. Scaling in ImageFileImpl.MaskImage can truncate
                // a small width to 0 and then throw.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _width = value;
            }
        }

        /// <summary>
        /// Gets and sets a height for a masked area.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public Int32 Height
        {
            get { return _height; }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _height = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="Rectangle"/> object that represents a masked area on the page.
        /// </summary>
        public Rectangle Bounds
        {
            // Built on every call from the current values, so it reflects any later scaling.
            get { return new Rectangle(Left, Top, Width, Height); }
        }

        /// <summary>
        /// Gets identifier mask area. It can be null.
        /// </summary>
        public float? MaskAreaId { get; set; }

        #endregion
        
        /// <summary>
        /// Builds a filled rectangle annotation with a transparent outline, so only the fill colour
        /// is visible.
        /// </summary>
        public AnnotationData ToAnnotationData()
        {
            // Convert mask area to AnnotationData
            var maskArea = new RectangleData
                               {
                                   Rotation = 0f,
                                   Size = new SizeF(Width, Height),
                                   Location = new PointF(Left, Top),
                                   Fill = new AnnotationBrush(MaskColor),
                                   Outline = new AnnotationPen(Color.Transparent, 1f),
                                   AnnotationId = MaskAreaId.GetValueOrDefault()
                               };

            return maskArea;
        }
    }
}
