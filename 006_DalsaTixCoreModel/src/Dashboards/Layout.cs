/*
 * Models a dashboard layout as a tree: rows split the height by percentage, columns split each
 * row's width, and a column holds either a control or a nested layout. The template constructor
 * copies a LayoutTemplate's row and column shape through BuildLayout and takes the template's name
 * and id. Resize then walks the tree and gives each row and column, and the control of each column
 * without a nested layout, a rectangle in whole units. NumberOfControls counts leaf columns on
 * every read, and AdjustForAspectRatio fits a size to the 1.6 ratio for the current FormFactor.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Dashboards
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "This is class")]
    [DataContract]
    public class Layout
    {
        /// <summary>
        /// Ratio of the long side to the short side; Landscape divides width by it and Portrait
        /// divides height by it.
        /// </summary>
        private const double AspectRatio = 1.6;

        private int numberOfControls;

        public Layout()
        {
            Initialize();
        }

        public Layout(FormFactor formFactor)
            : this()
        {
            FormFactor = formFactor;
        }

        /// <summary>
        /// Chained through the FormFactor constructor, so Rows and Ref already exist when
        /// BuildLayout fills Rows; the template's Ref values then overwrite the Id that Initialize
        /// generated.
        /// </summary>
        public Layout(LayoutTemplate layoutTemplate, FormFactor formFactor)
            : this(formFactor)
        {
            ArgumentValidator.ValidateForNotNull("layoutTemplate", layoutTemplate);

            BuildLayout(layoutTemplate, this);
            Ref.Name = layoutTemplate.Ref.Name;
            Ref.Id = layoutTemplate.Ref.Id;
        }

        [DataMember]
        public int NumberOfControls
        {
            get
            {
                // Recomputes from the tree on each read, so a value given to the setter, including
                // one read back from serialized data, is replaced the next time it is read.
                numberOfControls = CountNumberOfControls(this);
                return numberOfControls;
            }
            set
            {
                numberOfControls = value;
            }
        }

        [DataMember]
        public LayoutRefEntity Ref
        {
            get;
            set;
        }

        [DataMember]
        public FormFactor FormFactor
        {
            get;
            set;
        }

        [DataMember]
        public LayoutRowCollection Rows
        {
            get;
            set;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two primitive types")]
        public void AdjustForAspectRatio(double width, double height, out double outWidth, out double outHeight)
        {
            // Form factors other than Landscape and Portrait leave both outputs at zero.
            outWidth = outHeight = 0;

            if (FormFactor == FormFactor.Landscape)
            {
                // newWidth is the height that matches width at the ratio; e.g. 1600 by 1200 gives
                // 1000, which fits, so the result is 1600 by 1000.
                var newWidth = width / AspectRatio;
                if (newWidth <= height)
                {
                    height = newWidth;
                    outWidth = width;
                    outHeight = height;
                }
                else
                {
                    // Height is too short, so width shrinks by height/newWidth and the call
                    // repeats; e.g. 1600 by 800 gives newWidth 1000, width becomes about 1280, and
                    // the repeat returns about 1280 by 800.
                    width = width * (height / newWidth);
                    AdjustForAspectRatio(width, height, out outWidth, out outHeight);
                }
            }
            else if (FormFactor == FormFactor.Portrait)
            {
                // Mirrors the Landscape case with the axes swapped; e.g. 1200 wide by 1600 high
                // gives newHeight 1000, which fits, so the result is 1000 by 1600.
                var newHeight = height / AspectRatio;
                if (newHeight <= width)
                {
                    width = newHeight;
                    outWidth = width;
                    outHeight = height;
                }
                else
                {
                    height = height * (width / newHeight);
                    AdjustForAspectRatio(width, height, out outWidth, out outHeight);
                }
            }
        }

        public virtual void Resize(double width, double height)
        {
            var rect = new LayoutRect();
            // The rounded full size becomes the limit for every nested level too, and the walk
            // starts from a new LayoutRect.
            Resize(width, height, this, rect, Math.Floor(width + .5), Math.Floor(height + .5));
        }

        /// <summary>
        /// Lays rows out top to bottom from rect, using rect as a cursor: Bottom and Right grow by
        /// each rounded share. A nested layout is given its own rectangle, so the recursive call
        /// does not move this cursor.
        /// </summary>
        private void Resize(double width, double height, Layout layout, LayoutRect rect, double maxWidth, double maxHeight)
        {
            var left = rect.Left;
            foreach (LayoutRow row in layout.Rows)
            {
                rect.Bottom += Math.Floor(height / 100.0 * row.HeightPercent + .5);
                // Snaps the edge to the limit when it is within one unit of it, so rounding
                // neither leaves a gap nor overshoots; a running bottom of 499 against a limit of
                // 500 becomes 500.
                if (rect.Bottom + 1 >= maxHeight)
                {
                    rect.Bottom = maxHeight;
                }

                row.LayoutRect = new LayoutRect(rect);
                // The row spans the full rounded width of this level, starting at the level's left
                // edge.
                row.LayoutRect.Right = rect.Left + Math.Floor(width + .5);
                foreach (LayoutColumn col in row.Columns)
                {
                    rect.Right += Math.Floor(width / 100.0 * col.WidthPercent + .5);
                    if (rect.Right + 1 >= maxWidth)
                    {
                        rect.Right = maxWidth;
                    }

                    col.LayoutRect = new LayoutRect(rect);
                    if (col.Layout != null)
                    {
                        // The nested layout starts as an empty rectangle at the column's top-left
                        // corner and receives the column's width and height to split.
                        var layoutRect = new LayoutRect(rect)
                        {
                            Bottom = rect.Top, 
                            Right = rect.Left
                        };
                        Resize(rect.Width, rect.Height, col.Layout, layoutRect, maxWidth, maxHeight);
                    }
                    else
                    {
                        col.Control.LayoutRect = new LayoutRect(rect);
                    }
                    rect.Left = rect.Right;
                }
                // Returns to this level's left edge and starts the next row directly below the one
                // just placed.
                rect.Left = left;
                rect.Right = left;
                rect.Top = rect.Bottom;
            }
        }

        private void BuildLayout(LayoutTemplate layoutTemplate, Layout layout)
        {
            // Copies the template tree's shape: each row keeps its HeightPercent and each column
            // its WidthPercent. A template column with a nested template becomes a Layout column
            // whose Layout is filled recursively, and any other column becomes a Control column.
            foreach (LayoutTemplateRow row in layoutTemplate.Rows)
            {
                var newRow = new LayoutRow(row.HeightPercent);
                foreach (LayoutTemplateColumn col in row.Columns)
                {
                    LayoutColumn newCol;
                    if (col.ColumnTemplateLayout != null)
                    {
                        newCol = new LayoutColumn(col.WidthPercent, ColumnType.Layout);
                        BuildLayout(col.ColumnTemplateLayout, newCol.Layout);
                    }
                    else
                    {
                        newCol = new LayoutColumn(col.WidthPercent, ColumnType.Control);
                    }
                    newRow.Columns.Add(newCol);
                }
                layout.Rows.Add(newRow);
            }
        }

        private int CountNumberOfControls(Layout layout)
        {
            // Each leaf column counts one and a nested layout adds its own count; e.g. a row with
            // one control column and one nested layout of three controls gives 4, and empty Rows
            // give 0.
            var count = 0;
            foreach (LayoutRow row in layout.Rows)
            {
                foreach (LayoutColumn col in row.Columns)
                {
                    if (col.Layout != null)
                    {
                        count += CountNumberOfControls(col.Layout);
                    }
                    else
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        private void Initialize()
        {
            Ref = new LayoutRefEntity();
            Rows = new LayoutRowCollection();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
