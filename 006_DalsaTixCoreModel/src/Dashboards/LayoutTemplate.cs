/*
 * Defines the row and column shape that a Layout copies, built either from deserialized data or by
 * AddRow followed by AddColumn calls. Each column either ends in a control slot or holds a nested
 * template, and NumberOfControls counts those slots on each read. Initialize supplies the Ref and
 * empty Rows that these members rely on.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Dashboards
{
    [DataContract]
    public class LayoutTemplate
    {
        private int numberOfControls;
        public LayoutTemplate()
        {
            Initialize();
        }

        /// <summary>
        /// Runs Initialize first and then replaces its Ref with another new one, whose generated Id
        /// is the one kept, before setting the name.
        /// </summary>
        public LayoutTemplate(string name)
            : this()
        {
            this.Ref = new LayoutTemplateRefEntity();
            Ref.Name = name;
        }

        [DataMember]
        public int NumberOfControls
        {
            get
            {
                numberOfControls = CountNumberOfControls(this);
                return numberOfControls;
            }
            set
            {
                numberOfControls = value;
            }
        }


        [DataMember]
        public LayoutTemplateRefEntity Ref
        {
            get;
            set;
        }

        [DataMember]
        public string Description
        {
            get;
            set;
        }

        [DataMember]
        public LayoutTemplateRowCollection Rows
        {
            get;
            set;
        }

        public void AddRow(double heightPercent)
        {
            var row = new LayoutTemplateRow(heightPercent);
            Rows.Add(row);
        }

        /// <summary>
        /// row is a zero-based index into Rows, so AddRow must already have added that row; the new
        /// column goes after that row's existing columns.
        /// </summary>
        public void AddColumn(int row, double heightPercent)
        {
            var col = new LayoutTemplateColumn(heightPercent);
            Rows[row].Columns.Add(col);
        }


        /// <summary>
        /// Counts leaf columns and recurses into nested templates; a template with no rows counts
        /// 0.
        /// </summary>
        private int CountNumberOfControls(LayoutTemplate layout)
        {
            var count = 0;
            foreach (LayoutTemplateRow row in layout.Rows)
            {
                foreach (LayoutTemplateColumn col in row.Columns)
                {
                    if (col.ColumnTemplateLayout != null)
                    {
                        count += CountNumberOfControls(col.ColumnTemplateLayout);
                    }
                    else
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Sets Ref and an empty Rows, which AddRow, AddColumn and NumberOfControls need.
        /// </summary>
        private void Initialize()
        {
            this.Ref = new LayoutTemplateRefEntity();
            this.Rows = new LayoutTemplateRowCollection();
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
