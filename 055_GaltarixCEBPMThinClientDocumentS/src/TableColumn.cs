/*
 * Serializable copy of a data-layer table column: its identity, name, numeric type, tag, default
 * value, sums, page span, and the rectangles it covers on pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    [Serializable]
    [DataContract]
    public class TableColumn
    {
        public string Id
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int Type
        {
            get;
            set;
        }

        public bool AlwaysValid
        {
            get;
            set;
        }

        public string DefaultValue
        {
            get;
            set;
        }

        public int Tag
        {
            get;
            set;
        }

        public int Sum
        {
            get;
            set;
        }

        public double DoubleSum
        {
            get;
            set;
        }

        public int StartPage
        {
            get;
            set;
        }

        public int EndPage
        {
            get;
            set;
        }

        public IList<PageRectangle> PageRectangles
        {
            get;
            set;
        }

        /// <summary>
        /// Leaves every property at its default, including a null PageRectangles.
        /// </summary>
        public TableColumn()
        {
        }

        internal TableColumn(ITableColumn dlColumn)
        {
            this.Id = dlColumn.Gcid;
            this.Name = dlColumn.Name;
            // ColumnType is stored as its integer value, so callers see a number rather than the
            // enum.
            this.Type = (int)dlColumn.ColumnType;
            this.Tag = dlColumn.Tag;
            this.AlwaysValid = dlColumn.AlwaysValid;
            this.DefaultValue = dlColumn.DefaultValue;
            this.DoubleSum = dlColumn.DoubleSum;
            this.Sum = dlColumn.Sum;
            this.StartPage = dlColumn.StartPage;
            this.EndPage = dlColumn.EndPage;

            // Each rectangle is copied into a new PageRectangle, so this object has its own list.
            // A null PageRectangles on the source makes Select throw ArgumentNullException.
            this.PageRectangles = dlColumn.PageRectangles.Select(r => new PageRectangle(r)).ToList();
        }
    }
}
