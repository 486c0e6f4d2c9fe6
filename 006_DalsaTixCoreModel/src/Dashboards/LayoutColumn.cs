/*
 * Describes one column of a layout by its width percent and by either a control or a nested
 * Layout, so layouts can nest inside columns. It also carries a rectangle and a flag for whether a
 * chart is configured.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class LayoutColumn
    {
        private LayoutControl layoutControl; 
        private Layout layout;
        /// <summary>
        /// Leaves both Control and Layout null.
        /// </summary>
        public LayoutColumn()
        {
        }


        /// <summary>
        /// Fills exactly one slot. ColumnType.Control gets a new LayoutControl and Layout stays
        /// null; any other type gets a new Layout and Control stays null. The width is stored as
        /// given, with no range check, so 50 means half only if callers treat it that way.
        /// </summary>
        public LayoutColumn(double widthPercent, ColumnType columnType)
        {
            this.WidthPercent = widthPercent;

            if (columnType == ColumnType.Control)
            {
                this.Control = new LayoutControl();

            }
            else
            {
                this.Layout = new Layout();
            }

        }

        [DataMember]
        public double WidthPercent { get; set; }

        [DataMember]
        public LayoutControl Control
        {
            get {
                return layoutControl;
            }
            set {
                layoutControl = value; 
            } 
        }

        [DataMember]
        public Layout Layout
        {
            get { 
                return layout; 
            }
            set { 
                layout = value; 
            }
        }

        [DataMember]
        public LayoutRect LayoutRect { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Ischart", Justification = "This is a valid term for us")]
        [DataMember]
        public bool IschartConfigured { get; set; }
    }
}
